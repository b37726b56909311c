using System;
using Microsoft.Xna.Framework;

using GoblinXNA.Graphics;
using GoblinXNA.Graphics.Geometry;
using GoblinXNA.Physics;
using GoblinXNA.SceneGraph;

namespace ZavrsniRad
{
    /// <summary>
    /// A player's car as a physics object. It holds the driver's current steering, tire torque
    /// and handbrake for the physics engine.
    /// </summary>
    public class Vozilo : PhysicsObject
    {
        public float Upravljanje { get; private set; }
        public float OkretniMoment { get; private set; }
        public float RucnaKocnica { get; private set; }

        /// <summary>+1 steers left, -1 right, 0 straight.</summary>
        public void SetSteering(float upravljanje)
        {
            Upravljanje = upravljanje;
        }

        /// <summary>+1 drives forward, -1 back, 0 lets the car roll.</summary>
        public void SetTireTorque(float okretniMoment)
        {
            OkretniMoment = okretniMoment;
        }

        /// <summary>1 puts the handbrake on, 0 releases it.</summary>
        public void ApplyHandBrakes(float rucnaKocnica)
        {
            RucnaKocnica = rucnaKocnica;
        }
    }

    public static class FabrikaVozila
    {
        public static float MASA_VOZILA = 100;

        /// <summary>
        /// Builds car 1 (blue) or car 2 (red) under its transform node, the way CreateObjects
        /// builds the walls, and returns its physics object.
        /// </summary>
        public static Vozilo DodajVozilo(Scene scena, TransformNode voziloTransNode, Int32 id)
        {
            GeometryNode voziloNode = new GeometryNode("Vozilo" + id);
            // The chassis is 6 × 4 × 2, small beside the 85 × 66 field and the ball of radius 1.8.
            voziloNode.Model = new Box(6, 4, 2);
            voziloNode.Model.CastShadows = true;
            voziloNode.Model.ReceiveShadows = true;

            Vozilo vozilo = new Vozilo();
            vozilo.Collidable = true;
            vozilo.Interactable = true;
            vozilo.Mass = MASA_VOZILA;
            vozilo.Shape = ShapeType.Box;
            voziloNode.Physics = vozilo;
            voziloNode.AddToPhysicsEngine = true;

            Material materijal = new Material();
            materijal.Diffuse = (id == 1 ? Color.Blue : Color.Red).ToVector4();
            materijal.Specular = Color.White.ToVector4();
            materijal.SpecularPower = 10;
            voziloNode.Material = materijal;

            voziloTransNode.AddChild(voziloNode);
            return vozilo;
        }
    }
}

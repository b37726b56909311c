// Stand-in for GoblinXNA (see README.md): the Newton physics engine. Bodies follow their nodes
// and report sphere-box contact to the collision callbacks; nothing falls or moves by itself.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GoblinXNA.Graphics.Geometry;
using GoblinXNA.SceneGraph;

namespace GoblinXNA.Physics
{
    public enum ShapeType { Box, Sphere }

    public class PhysicsObject
    {
        public bool Collidable;
        public bool Interactable;
        public bool ApplyGravity;
        public float Mass;
        public ShapeType Shape;
        public Vector3 MomentOfInertia;
        public Matrix PhysicsWorldTransform = Matrix.Identity;
    }
}

namespace GoblinXNA.Physics.Newton1
{
    using GoblinXNA.Physics;

    public class NewtonPhysics
    {
        public class CollisionPair
        {
            public PhysicsObject CollisionObject1;
            public PhysicsObject CollisionObject2;

            public CollisionPair(PhysicsObject object1, PhysicsObject object2)
            {
                CollisionObject1 = object1;
                CollisionObject2 = object2;
            }
        }

        public Vector3 GravityDirection;
        List<GeometryNode> bodies = new List<GeometryNode>();
        Dictionary<CollisionPair, Action<CollisionPair>> callbacks = new Dictionary<CollisionPair, Action<CollisionPair>>();

        public void AddCollisionCallback(CollisionPair pair, Action<CollisionPair> callback)
        {
            callbacks.Add(pair, callback);
        }

        /// <summary>A non-zero handle for an object with a body, IntPtr.Zero otherwise.</summary>
        public IntPtr GetBody(PhysicsObject physicsObject)
        {
            // The handle is the node's place in the list plus one, so it is non-zero once
            // UpdateBody has seen the node; GoblinXNA returns the Newton body itself.
            return new IntPtr(bodies.FindIndex(node => node.Physics == physicsObject) + 1);
        }

        internal void UpdateBody(GeometryNode node, Matrix world)
        {
            if (!bodies.Contains(node))
                bodies.Add(node);
            node.Physics.PhysicsWorldTransform = world;
        }

        /// <summary>
        /// A callback runs in every frame its pair touches, and only for a sphere with a box, while
        /// Newton detects contact between any shapes.
        /// </summary>
        internal void Update()
        {
            foreach (KeyValuePair<CollisionPair, Action<CollisionPair>> callback in callbacks)
            {
                GeometryNode node1 = bodies.Find(node => node.Physics == callback.Key.CollisionObject1);
                GeometryNode node2 = bodies.Find(node => node.Physics == callback.Key.CollisionObject2);
                if (node1 != null && node2 != null && (Touch(node1, node2) || Touch(node2, node1)))
                    callback.Value(callback.Key);
            }
        }

        static bool Touch(GeometryNode sphereNode, GeometryNode boxNode)
        {
            Sphere sphere = sphereNode.Model as Sphere;
            Box box = boxNode.Model as Box;
            if (sphere == null || box == null)
                return false;
            // The sphere's centre in the box's frame, against the nearest point of the box.
            Vector3 centre = Vector3.Transform(sphereNode.Physics.PhysicsWorldTransform.Translation,
                Matrix.Invert(boxNode.Physics.PhysicsWorldTransform));
            Vector3 nearest = Vector3.Clamp(centre, -box.Dimension / 2, box.Dimension / 2);
            return Vector3.Distance(centre, nearest) <= sphere.Radius;
        }
    }
}

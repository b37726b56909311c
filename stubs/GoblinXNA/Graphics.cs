// Stand-in for GoblinXNA (see README.md): models, materials and lights. They hold what the game
// gives them; nothing is drawn in 3D.
using Microsoft.Xna.Framework;

namespace GoblinXNA.Graphics
{
    public class Model
    {
        public bool CastShadows;
        public bool ReceiveShadows;
    }

    public class Material
    {
        public Vector4 Diffuse;
        public Vector4 Specular;
        public float SpecularPower;
    }

    public class LightSource
    {
        public Vector3 Direction;
        public Vector4 Diffuse;
        public Vector4 Specular;
    }
}

namespace GoblinXNA.Graphics.Geometry
{
    /// <summary>A box centred on its node, Dimension long along X, Y and Z.</summary>
    public class Box : Model
    {
        public Vector3 Dimension;

        public Box(float xdim, float ydim, float zdim)
        {
            Dimension = new Vector3(xdim, ydim, zdim);
        }
    }

    public class Sphere : Model
    {
        public float Radius;

        public Sphere(float radius, int slices, int stacks)
        {
            Radius = radius;
        }
    }
}

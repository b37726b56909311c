// Stand-in for GoblinXNA (see README.md): the scene graph. It keeps world transforms and hands
// the physics objects to the physics engine; it draws no 3D, and no marker is ever found.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GoblinXNA.Device.Capture;
using GoblinXNA.Device.Vision.Marker;
using GoblinXNA.Graphics;
using GoblinXNA.Physics;
using GoblinXNA.Physics.Newton1;
using GoblinXNA.UI.UI2D;
using KeyboardInput = GoblinXNA.Device.Generic.KeyboardInput;
using Model = GoblinXNA.Graphics.Model;

namespace GoblinXNA.SceneGraph
{
    public class Node
    {
        internal List<Node> Children = new List<Node>();

        public void AddChild(Node node)
        {
            Children.Add(node);
        }
    }

    public class TransformNode : Node
    {
        public Vector3 Translation;
        public Quaternion Rotation = Quaternion.Identity;
    }

    public class MarkerNode : Node
    {
        public MarkerNode(IMarkerTracker tracker, string configFile, int[] markerIds)
        {
        }
    }

    public class LightNode : Node
    {
        public LightSource LightSource;
    }

    public class GeometryNode : Node
    {
        public string Name;
        public Model Model;
        public Material Material;
        public PhysicsObject Physics = new PhysicsObject();
        public bool AddToPhysicsEngine;
        public bool IsOccluder;

        public GeometryNode(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// A drawable component of the game: each update it walks the graph, steps the physics
    /// engine and passes on keyboard and mouse input; each draw it clears the screen and draws
    /// the 2D UI.
    /// </summary>
    public class Scene : DrawableGameComponent
    {
        public Node RootNode = new Node();
        public NewtonPhysics PhysicsEngine;
        public IMarkerTracker MarkerTracker;
        public UI2DRenderer UIRenderer = new UI2DRenderer();
        public bool ShowCameraImage;
        public bool PreferPerPixelLighting;
        public bool EnableShadowMapping;
        SpriteBatch spriteBatch;

        public Scene(Game game) : base(game)
        {
            game.Components.Add(this);
        }

        public void AddVideoCaptureDevice(DirectShowCapture device)
        {
        }

        public override void Update(GameTime gameTime)
        {
            UpdateNode(RootNode, Matrix.Identity);
            PhysicsEngine.Update();
            KeyboardInput.Instance.Update(Keyboard.GetState());
            UIRenderer.Update(Mouse.GetState());
        }

        void UpdateNode(Node node, Matrix world)
        {
            TransformNode transform = node as TransformNode;
            if (transform != null)
                world = Matrix.CreateFromQuaternion(transform.Rotation) * Matrix.CreateTranslation(transform.Translation) * world;

            GeometryNode geometry = node as GeometryNode;
            if (geometry != null && geometry.AddToPhysicsEngine)
                PhysicsEngine.UpdateBody(geometry, world);

            foreach (Node child in node.Children)
                UpdateNode(child, world);
        }

        public override void Draw(GameTime gameTime)
        {
            if (spriteBatch == null)
                spriteBatch = new SpriteBatch(GraphicsDevice);
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            UIRenderer.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}

/*
 * An augmented-reality, two-player car football game built on GoblinXNA with Newton physics.
 * Camera frames are tracked against a board of markers, and a walled field with two goals, two
 * angled obstacles, two vehicles and a ball is placed under one marker node, so the whole field
 * follows the board. Initialize builds the scene in a fixed order: tracking, lights, ground,
 * objects, then the GUI. Newton collision callbacks between the ball and each goal wall raise a
 * score and reset positions. Update runs the clock and declares the result, Draw steers the
 * vehicles from the keyboard and writes the texts, and the Reset button and the mass slider change
 * the same fields.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using GoblinXNA;
using GoblinXNA.Device.Capture;
using GoblinXNA.Device.Generic;
using GoblinXNA.Device.Util;
using GoblinXNA.Device.Vision.Marker;
using GoblinXNA.Graphics;
using GoblinXNA.Graphics.Geometry;
using GoblinXNA.Helpers;
using GoblinXNA.Physics;
using GoblinXNA.SceneGraph;
using GoblinXNA.UI;
using GoblinXNA.UI.UI2D;
using Model = GoblinXNA.Graphics.Model;
using KeyboardInput = GoblinXNA.Device.Generic.KeyboardInput;
using GoblinXNA.Physics.Newton1;

namespace ZavrsniRad
{
    /// <summary>
    /// Holds the scene, the field nodes, both vehicles and the match state, which are shared by the
    /// physics callbacks, the GUI handlers, Update and Draw.
    /// </summary>
    public class ZavrsniRad : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Sets the z-size (height) of every wall, goal and obstacle box. The boxes read it only
        /// while CreateObjects runs, so changing it later does not resize walls already built.
        /// </summary>
        public static float VISINA_ZIDA = 10;
        /// <summary>
        /// Base mass of the ball. The slider adds its own value to it, so a slider value of 40
        /// gives a mass of 50.
        /// </summary>
        public static float MASA_KUGLICE = 10;
        /// <summary>
        /// Serves both as the goal count that ends a match and as the time limit in minutes. With
        /// 5, the match ends when either side reaches exactly 5 goals or when 5 minutes have
        /// passed.
        /// </summary>
        public static Int32 POBJEDNICKI_BROJ = 5;
        
        GraphicsDeviceManager grafika;
        Scene scena;

        MarkerNode markerNode;
        SpriteFont textFont;
        Vozilo prvoVozilo;
        Vozilo drugoVozilo;
        /// <summary>
        /// Slider value shown bottom right. It stays empty until the slider first raises its
        /// state-changed event.
        /// </summary>
        private static String vrijednostSlidera;
        /// <summary>
        /// The only radio button in its group. It is clicked once at setup and again on every
        /// slider change.
        /// </summary>
        private static G2DRadioButton sliderRadio;
        SpriteFont uiFont;
        SpriteFont sliderFont;

        GeometryNode loptaNode;
        TransformNode loptaTransNode;
        TransformNode prvoVoziloTransNode;
        TransformNode drugoVoziloTransNode;

        /// <summary>
        /// Clock text, rebuilt on every Update. Once the match ends, it is replaced by the
        /// instruction text.
        /// </summary>
        private String ispisVremena;
        /// <summary>
        /// Holds either the "goals - goals" score or, after the match ends, the result message.
        /// Draw writes it top centre.
        /// </summary>
        private String stanjeIgre = "0 - 0"; 
        /// <summary>
        /// Gate for counting goals. It is true during play, Update sets it false when the match
        /// ends so later ball-goal contacts are ignored, and Reset sets it true again.
        /// </summary>
        private bool gol = true;
        /// <summary>
        /// Flips on each ResetirajPozicije call and chooses which of the two slightly different
        /// start heights is written.
        /// </summary>
        private bool lokacijskiTester = true;

        /// <summary>
        /// Goals credited by ball contact with Gol1 (x = +43). Update compares this counter against
        /// golDrugi to pick the winner text.
        /// </summary>
        private Int32 golPrvi = 0;
        private Int32 golDrugi = 0;
        /// <summary>
        /// Minutes are kept as a running fraction and seconds as a value that wraps at 60. Both are
        /// fed from the same elapsed time in Update.
        /// </summary>
        private float vrijemeMinute = 0;
        private float vrijemeSekunde = 0;

        public ZavrsniRad()
        {
            // XNA requires the graphics device manager to be created in the constructor, before
            // Initialize runs.
            grafika = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            IsMouseVisible = true;

            // Goblin's global state must be initialized before a Scene is constructed from it.
            State.InitGoblin(grafika, Content, "");
            scena = new Scene(this);

            // Set before building any nodes. CreateObjects casts scena.PhysicsEngine to
            // NewtonPhysics to register collision callbacks, and that cast only succeeds with this
            // engine.
            scena.PhysicsEngine = new GoblinXNA.Physics.Newton1.NewtonPhysics();
            
            // Must run first: CreateGround builds markerNode from scena.MarkerTracker, and
            // CreateObjects attaches every object to markerNode.
            SetupMarkerTracking();
            CreateLights();
            CreateGround();
            CreateObjects();
            Create2DGUI();

            scena.PreferPerPixelLighting = true;
            scena.EnableShadowMapping = true;
            // Gravity points along -Z because the field lies in the XY plane and each box's third
            // size is its height.
            scena.PhysicsEngine.GravityDirection = new Vector3(0, 0, -1);

            State.ShowFPS = true;

            // Escape is handled through Goblin's keyboard event. Vehicle keys are instead polled
            // in Draw.
            KeyboardInput.Instance.KeyPressEvent += new HandleKeyPress(KeyPressHandler);
            
            base.Initialize();
        }

        private void SetupMarkerTracking()
        {
            DirectShowCapture captureDevice = new DirectShowCapture();
            // Opens capture device 0 at 640x480, 60 Hz, with 24-bit RGB frames.
            captureDevice.InitVideoCapture(0, FrameRate._60Hz, Resolution._640x480, ImageFormat.R8G8B8_24, false);
            scena.AddVideoCaptureDevice(captureDevice);

            IMarkerTracker tracker = new ALVARMarkerTracker();
            ((ALVARMarkerTracker)tracker).MaxMarkerError = 0.02f;
            // The tracker is sized from the capture device's width and height, so the capture must
            // already be initialized. The calibration file and the 9.0 size argument are passed as
            // given.
            tracker.InitTracker(captureDevice.Width, captureDevice.Height, "calib.xml", 9.0);
            scena.MarkerTracker = tracker;

            // Draws the camera frame behind the scene so the virtual field overlays the video.
            scena.ShowCameraImage = true;
        }

        private void CreateLights()
        {
            LightSource lightSource = new LightSource();
            // Directional light coming down at an angle. It is the only light added to the scene.
            lightSource.Direction = new Vector3(1, -1, -1);
            lightSource.Diffuse = Color.White.ToVector4();
            lightSource.Specular = new Vector4(0.6f, 0.6f, 0.6f, 1);

            LightNode lightNode = new LightNode();
            lightNode.LightSource = lightSource;
            
            scena.RootNode.AddChild(lightNode);
        }

        private void CreateGround()
        {
            GeometryNode groundNode = new GeometryNode("Ground");
            // An 85 by 66 slab, 0.1 thick. Every wall built in CreateObjects lies within x ±43 and
            // y ±33, inside this slab.
            groundNode.Model = new Box(85,66,0.1f);
            // The ground is kept visible rather than being used only to hide objects behind it.
            groundNode.IsOccluder = false;
            groundNode.Model.ReceiveShadows = true;
            groundNode.Physics.Collidable = true;
            groundNode.AddToPhysicsEngine = true;

            // Create and add a material to the ground node
            Material material = new Material();
            material.Diffuse = Color.Green.ToVector4();
            material.Specular = Color.White.ToVector4();
            material.SpecularPower = 20;

            TransformNode groundTransNode = new TransformNode();
            // Zero translation puts the ground at the origin of the tracked marker array.
            groundTransNode.Translation = new Vector3(0, 0, 0);
           
            groundNode.Material = material;

            // Create an array of marker IDs that are in the "ALVARGroundArray.xml" file
            int[] ids = new int[28];
            // Fills IDs 0 through 27. The count of 28 must match the marker array configuration
            // for the pose to be computed from it.
            for (int i = 0; i < ids.Length; i++)
                ids[i] = i;

            // The marker node is the shared parent for every field object, and its transform
            // follows the tracked board pose.
            markerNode = new MarkerNode(scena.MarkerTracker, "ALVARGroundArray.xml", ids);

            scena.RootNode.AddChild(markerNode);
            // Builds the chain root, marker, transform, ground, so the ground moves with the
            // board.
            markerNode.AddChild(groundTransNode);
            groundTransNode.AddChild(groundNode);
        }

        private void CreateObjects()
        {
            // The two long side walls, each 82 long and 2 thick, sit at y = +32 and y = -32.
            GeometryNode zid1 = new GeometryNode("Zid1");
            zid1.Model = new Box(82, 2, VISINA_ZIDA);
            zid1.Physics.Collidable = true;
            zid1.AddToPhysicsEngine = true;
            zid1.Physics.Shape = ShapeType.Box;
            zid1.Model.CastShadows = true;
            zid1.Model.ReceiveShadows = true;
            TransformNode zidTrans1 = new TransformNode();
            zidTrans1.Translation = new Vector3(0, 32, 0);
            Material materialZid1 = new Material();
            materialZid1.Diffuse = Color.Chocolate.ToVector4();
            materialZid1.Specular = Color.White.ToVector4();
            materialZid1.SpecularPower = 10;
            zid1.Material = materialZid1;
            markerNode.AddChild(zidTrans1);
            zidTrans1.AddChild(zid1);

            GeometryNode zid2 = new GeometryNode("Zid2");
            zid2.Model = new Box(82, 2, VISINA_ZIDA);
            zid2.Physics.Collidable = true;
            zid2.AddToPhysicsEngine = true;
            zid2.Physics.Shape = ShapeType.Box;
            zid2.Model.CastShadows = true;
            zid2.Model.ReceiveShadows = true;
            TransformNode zidTrans2 = new TransformNode();
            zidTrans2.Translation = new Vector3(0, -32, 0);
            Material materialZid2 = new Material();
            materialZid2.Diffuse = Color.Chocolate.ToVector4();
            materialZid2.Specular = Color.White.ToVector4();
            materialZid2.SpecularPower = 10;
            zid2.Material = materialZid2;
            markerNode.AddChild(zidTrans2);
            zidTrans2.AddChild(zid2);

            // The end walls are split to leave goal mouths. At x = ±42, one piece 23 long centred
            // at y = 21.5 covers y 10 to 33, and one piece 20 long centred at y = -23 covers y -33
            // to -13. This leaves the opening from y -13 to 10, which is 23 wide and centred at
            // -1.5.
            GeometryNode zid3 = new GeometryNode("Zid3");
            zid3.Model = new Box(2, 23, VISINA_ZIDA);
            zid3.Physics.Collidable = true;
            zid3.AddToPhysicsEngine = true;
            zid3.Physics.Shape = ShapeType.Box;
            zid3.Model.CastShadows = true;
            zid3.Model.ReceiveShadows = true;
            TransformNode zidTrans3 = new TransformNode();
            zidTrans3.Translation = new Vector3(-42, 21.5f, 0);
            Material materialZid3 = new Material();
            materialZid3.Diffuse = Color.Chocolate.ToVector4();
            materialZid3.Specular = Color.White.ToVector4();
            materialZid3.SpecularPower = 10;
            zid3.Material = materialZid3;
            markerNode.AddChild(zidTrans3);
            zidTrans3.AddChild(zid3);

            GeometryNode zid4 = new GeometryNode("Zid4");
            zid4.Model = new Box(2, 23, VISINA_ZIDA);
            zid4.Physics.Collidable = true;
            zid4.AddToPhysicsEngine = true;
            zid4.Physics.Shape = ShapeType.Box;
            zid4.Model.CastShadows = true;
            zid4.Model.ReceiveShadows = true;
            TransformNode zidTrans4 = new TransformNode();
            zidTrans4.Translation = new Vector3(42, 21.5f, 0);
            Material materialZid4 = new Material();
            materialZid4.Diffuse = Color.Chocolate.ToVector4();
            materialZid4.Specular = Color.White.ToVector4();
            materialZid4.SpecularPower = 10;
            zid4.Material = materialZid4;
            markerNode.AddChild(zidTrans4);
            zidTrans4.AddChild(zid4);

            GeometryNode zid5 = new GeometryNode("Zid5");
            zid5.Model = new Box(2, 20, VISINA_ZIDA);
            zid5.Physics.Collidable = true;
            zid5.AddToPhysicsEngine = true;
            zid5.Physics.Shape = ShapeType.Box;
            zid5.Model.CastShadows = true;
            zid5.Model.ReceiveShadows = true;
            TransformNode zidTrans5 = new TransformNode();
            zidTrans5.Translation = new Vector3(42, -23, 0);
            Material materialZid5 = new Material();
            materialZid5.Diffuse = Color.Chocolate.ToVector4();
            materialZid5.Specular = Color.White.ToVector4();
            materialZid5.SpecularPower = 10;
            zid5.Material = materialZid5;
            markerNode.AddChild(zidTrans5);
            zidTrans5.AddChild(zid5);

            GeometryNode zid6 = new GeometryNode("Zid6");
            zid6.Model = new Box(2, 20, VISINA_ZIDA);
            zid6.Physics.Collidable = true;
            zid6.AddToPhysicsEngine = true;
            zid6.Physics.Shape = ShapeType.Box;
            zid6.Model.CastShadows = true;
            zid6.Model.ReceiveShadows = true;
            TransformNode zidTrans6 = new TransformNode();
            zidTrans6.Translation = new Vector3(-42, -23, 0);
            Material materialZid6 = new Material();
            materialZid6.Diffuse = Color.Chocolate.ToVector4();
            materialZid6.Specular = Color.White.ToVector4();
            materialZid6.SpecularPower = 10;
            zid6.Material = materialZid6;
            markerNode.AddChild(zidTrans6);
            zidTrans6.AddChild(zid6);

            // Thin goal plate just behind the +x opening. At x = 43 with length 23, it covers
            // exactly the gap from y -13 to 10 left between the end walls at x = 42 (2 thick).
            GeometryNode zid7 = new GeometryNode("Gol1");
            zid7.Model = new Box(0.2f, 23, VISINA_ZIDA);
            zid7.Physics.Collidable = true;
            zid7.AddToPhysicsEngine = true;
            zid7.Physics.Shape = ShapeType.Box;
            zid7.Model.CastShadows = true;
            zid7.Model.ReceiveShadows = true;
            TransformNode zidTrans7 = new TransformNode();
            zidTrans7.Translation = new Vector3(43, -1.5f, 0);
            Material materialZid7 = new Material();
            materialZid7.Diffuse = Color.Indigo.ToVector4();
            materialZid7.Specular = Color.White.ToVector4();
            materialZid7.SpecularPower = 10;
            zid7.Material = materialZid7;
            markerNode.AddChild(zidTrans7);
            zidTrans7.AddChild(zid7);

            // Mirror of Gol1 behind the -x opening. Ball contact with this plate is credited to
            // golDrugi.
            GeometryNode zid8 = new GeometryNode("Gol2");
            zid8.Model = new Box(0.2f, 23, VISINA_ZIDA);
            zid8.Physics.Collidable = true;
            zid8.AddToPhysicsEngine = true;
            zid8.Physics.Shape = ShapeType.Box;
            zid8.Model.CastShadows = true;
            zid8.Model.ReceiveShadows = true;
            TransformNode zidTrans8 = new TransformNode();
            zidTrans8.Translation = new Vector3(-43, -1.5f, 0);
            Material materialZid8 = new Material();
            materialZid8.Diffuse = Color.Indigo.ToVector4();
            materialZid8.Specular = Color.White.ToVector4();
            materialZid8.SpecularPower = 10;
            zid8.Material = materialZid8;
            markerNode.AddChild(zidTrans8);
            zidTrans8.AddChild(zid8);

            // Vehicle 1 starts at x = -38, raised 0.5, turned 160° about Z. Vehicle 2 starts at x
            // = +38 unrotated. The returned Vozilo objects are kept so Draw can drive them.
            int prvoVoziloId = 1;
            prvoVoziloTransNode = new TransformNode();
            prvoVoziloTransNode.Translation = new Vector3(-38, 0, 0.5f);
            prvoVoziloTransNode.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, MathHelper.ToRadians(160));
            markerNode.AddChild(prvoVoziloTransNode);
            prvoVozilo = FabrikaVozila.DodajVozilo(scena, prvoVoziloTransNode, prvoVoziloId);

            int drugoVoziloId = 2;
            drugoVoziloTransNode = new TransformNode();
            drugoVoziloTransNode.Translation = new Vector3(38, 0, 0.5f);
            markerNode.AddChild(drugoVoziloTransNode);
            drugoVozilo = FabrikaVozila.DodajVozilo(scena, drugoVoziloTransNode, drugoVoziloId);

            // Obstacles at x = ±20, angled +20° and -20° about Z. Each has the same 23 length and
            // y centre as the goal openings.
            GeometryNode zid11 = new GeometryNode("Prepreka1");
            zid11.Model = new Box(0.2f, 23, VISINA_ZIDA);
            zid11.Physics.Collidable = true;
            zid11.AddToPhysicsEngine = true;
            zid11.Physics.Shape = ShapeType.Box;
            zid11.Model.CastShadows = true;
            zid11.Model.ReceiveShadows = true;
            TransformNode zidTrans11 = new TransformNode();
            zidTrans11.Translation = new Vector3(-20, -1.5f, 0);
            zidTrans11.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, MathHelper.ToRadians(20));
            Material materialZid11 = new Material();
            materialZid11.Diffuse = Color.Indigo.ToVector4();
            materialZid11.Specular = Color.White.ToVector4();
            materialZid11.SpecularPower = 10;
            zid11.Material = materialZid11;
            markerNode.AddChild(zidTrans11);
            zidTrans11.AddChild(zid11);

            GeometryNode zid12 = new GeometryNode("Prepreka2");
            zid12.Model = new Box(0.2f, 23, VISINA_ZIDA);
            zid12.Physics.Collidable = true;
            zid12.AddToPhysicsEngine = true;
            zid12.Physics.Shape = ShapeType.Box;
            zid12.Model.CastShadows = true;
            zid12.Model.ReceiveShadows = true;
            TransformNode zidTrans12 = new TransformNode();
            zidTrans12.Translation = new Vector3(20, -1.5f, 0);
            zidTrans12.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, MathHelper.ToRadians(-20));
            Material materialZid12 = new Material();
            materialZid12.Diffuse = Color.Indigo.ToVector4();
            materialZid12.Specular = Color.White.ToVector4();
            materialZid12.SpecularPower = 10;
            zid12.Material = materialZid12;
            markerNode.AddChild(zidTrans12);
            zidTrans12.AddChild(zid12);

            // Pocetna lopta
            loptaNode = new GeometryNode("Lopta");
            loptaNode.Model = new Sphere(1.8f, 8, 8);
            loptaNode.Physics.Collidable = true;
            loptaNode.Physics.Interactable = true;
            loptaNode.Physics.ApplyGravity = true;
            loptaNode.Physics.Mass = MASA_KUGLICE;
            loptaNode.AddToPhysicsEngine = true;
            loptaNode.Physics.Shape = ShapeType.Sphere;
            loptaNode.Model.CastShadows = true;
            loptaNode.Model.ReceiveShadows = true;

            loptaTransNode = new TransformNode();
            // The ball starts at the field centre, 0.1 above the marker origin. ResetirajPozicije
            // returns it to this spot.
            loptaTransNode.Translation = new Vector3(0, 0, 0.1f);

            // Create and add a material to the ball node
            Material materialLopta = new Material();
            materialLopta.Diffuse = Color.Black.ToVector4();
            materialLopta.Specular = Color.White.ToVector4();
            materialLopta.SpecularPower = 10;
            loptaNode.Material = materialLopta;

            markerNode.AddChild(loptaTransNode);
            loptaTransNode.AddChild(loptaNode);

            // Registers callbacks for ball contact with each goal plate. A hit on Gol1 (+x) calls
            // GolDaoPrviIgrac, and a hit on Gol2 (-x) calls GolDaoDrugiIgrac.
            NewtonPhysics.CollisionPair vsgol = new NewtonPhysics.CollisionPair(loptaNode.Physics, zid7.Physics);
            ((NewtonPhysics)scena.PhysicsEngine).AddCollisionCallback(vsgol, GolDaoPrviIgrac);

            NewtonPhysics.CollisionPair vsgol2 = new NewtonPhysics.CollisionPair(loptaNode.Physics, zid8.Physics);
            ((NewtonPhysics)scena.PhysicsEngine).AddCollisionCallback(vsgol2, GolDaoDrugiIgrac);
        }
        
        private void Create2DGUI()
        {
            G2DPanel panel = new G2DPanel();   
            // Pixel rectangle for the panel. The child bounds below are relative to it.
            panel.Bounds = new Rectangle(300, 450, 200, 130);
            panel.Border = GoblinEnums.BorderFactory.LoweredBevel;
            panel.Transparency = 0.8f;
            vrijednostSlidera = "";

            uiFont = Content.Load<SpriteFont>("UIFont");
            sliderFont = Content.Load<SpriteFont>("SliderFont");

            sliderRadio = new G2DRadioButton("Povecanje mase lopte:");
            sliderRadio.TextFont = uiFont;
            sliderRadio.Bounds = new Rectangle(10, 5, 80, 20);
            // Selects the radio button at startup. The slider handler clicks it again on each
            // change.
            sliderRadio.DoClick();
            
            G2DSlider masaSlider = new G2DSlider();

            masaSlider.TextFont = sliderFont;
            masaSlider.Bounds = new Rectangle(10, 40, 180, 30);

            // Range 0 to 90, snapping to ticks every 10. The starting value of 20 is only shown:
            // the ball keeps mass 10 until the slider raises its state-changed event.
            masaSlider.Maximum = 90;
            masaSlider.Value = 20;
            masaSlider.MajorTickSpacing = 20;
            masaSlider.MinorTickSpacing = 10;
            masaSlider.PaintTicks = true;
            masaSlider.PaintLabels = true;
            masaSlider.SnapToTicks = true;

            masaSlider.StateChangedEvent += PovecanjeMaseKuglice;

            // The group holds only this one radio button.
            ButtonGroup modeGroup = new ButtonGroup();
            modeGroup.Add(sliderRadio);

            G2DButton resetButton = new G2DButton("Reset");
            resetButton.TextFont = uiFont;
            resetButton.Bounds = new Rectangle(75, 90, 50, 20);
            // Clicking Reset calls ResetirajStanjeIgre, which clears the score, the clock and the
            // end-of-match gate.
            resetButton.ActionPerformedEvent += ResetirajStanjeIgre;

            panel.AddChild(sliderRadio);
            panel.AddChild(masaSlider);
            panel.AddChild(resetButton);
            // The panel is drawn by the scene's UI renderer over the 3D view.
            scena.UIRenderer.Add2DComponent(panel);
        }

        /// <summary>
        /// Moves the ball and both vehicles back to their start translations and zeroes the ball's
        /// moment of inertia. Each call alternates between the base heights and the same heights
        /// plus 0.00001, so two consecutive resets never write identical translations. Vehicle
        /// rotations are not changed here.
        /// </summary>
        private void ResetirajPozicije() 
        {
            if (lokacijskiTester == false) 
            {
                loptaTransNode.Translation = new Vector3(0, 0, 0.1f);
                loptaNode.Physics.MomentOfInertia = new Vector3(0, 0, 0);
                prvoVoziloTransNode.Translation = new Vector3(-38, 0, 0.5f);
                drugoVoziloTransNode.Translation = new Vector3(38, 0, 0.5f);
                lokacijskiTester = true;
            }
            else if (lokacijskiTester == true)
            {
                loptaTransNode.Translation = new Vector3(0, 0, 0.1f + 0.00001f);
                loptaNode.Physics.MomentOfInertia = new Vector3(0, 0, 0);
                prvoVoziloTransNode.Translation = new Vector3(-38, 0, 0.5f + 0.00001f);
                drugoVoziloTransNode.Translation = new Vector3(38, 0, 0.5f + 0.00001f);
                lokacijskiTester = false;
            }       
        }

        private void ResetirajStanjeIgre(object source) 
        {
            // The cast assumes every event source is a G2DComponent. Only a G2DButton sender
            // triggers the reset.
            G2DComponent sender = (G2DComponent)source;

            if (sender is G2DButton)
            {
                // Resets positions, the score text, both clock counters and both goal counts, then
                // re-enables goal counting. The time text is rebuilt on the next Update.
                ResetirajPozicije();
                stanjeIgre = "0 - 0";
                vrijemeSekunde = 0;
                vrijemeMinute = 0;
                golPrvi = 0;
                golDrugi = 0;
                gol = true;  
            }
        }

        private void PovecanjeMaseKuglice(object source) 
        {
            G2DComponent sender = (G2DComponent)source;

            if (sender is G2DSlider)
            {
                // Reselects the radio button, then stores the slider value as text for Draw.
                sliderRadio.DoClick();

                vrijednostSlidera = ((G2DSlider)sender).Value.ToString();

                // Copies the ball's current physics position into its transform node before its
                // mass is changed.
                loptaTransNode.Translation = loptaNode.Physics.PhysicsWorldTransform.Translation;
                // The new mass is the base plus the slider value. For example, 10 + 60 = 70. The
                // base is added each time, so masses do not build up across changes.
                loptaNode.Physics.Mass = MASA_KUGLICE + ((G2DSlider)sender).Value;

            }
        }

        /// <summary>
        /// Runs from Newton when the ball touches Gol1. While the match is live it adds one goal
        /// for the first counter, rebuilds the score (for example "1 - 0"), and resets positions.
        /// After the match ends, gol is false and contacts change nothing.
        /// </summary>
        private void GolDaoPrviIgrac(NewtonPhysics.CollisionPair pair)
        {
            if (gol == true) 
            {
                golPrvi++;
                stanjeIgre = golPrvi+" - "+golDrugi;
                ResetirajPozicije();        
            }
        }

       /// <summary>
       /// Same as GolDaoPrviIgrac, but for contact with Gol2, raising golDrugi.
       /// </summary>
       private void GolDaoDrugiIgrac(NewtonPhysics.CollisionPair pair)
       {
           if (gol == true) 
           {
                   golDrugi++;
                   stanjeIgre = golPrvi + " - " + golDrugi;
                   ResetirajPozicije(); 
           }
       }

        /// <summary>
        /// A delegate method called when a key is pressed.
        /// </summary>
        /// <param name="keys">Key pressed</param>
        /// <param name="modifier">Key modifiers (e.g. ctrl, alt, etc)</param>
        void KeyPressHandler(Keys keys, KeyModifier modifier)
        {
            // Escape ends the game at once.
            if (keys == Keys.Escape)
                this.Exit();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Releases everything loaded through this content manager, including the three fonts.
            Content.Unload();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            State.ShowNotifications = true;

            // XNA calls LoadContent from base.Initialize. Draw uses textFont for all three overlay
            // texts.
            textFont = Content.Load<SpriteFont>("Sample");
        }

        protected override void Update(GameTime gameTime)
        {
            // Both counters grow from the same elapsed time. After 90 seconds, the minutes value
            // is 1.5 and the seconds counter, reset to 0 at 60, reads 30, so the display is "1 :
            // 30".
            vrijemeMinute = vrijemeMinute + (float)(gameTime.ElapsedGameTime.TotalMinutes);
            vrijemeSekunde = vrijemeSekunde + (float)(gameTime.ElapsedGameTime.TotalSeconds);

            if (vrijemeSekunde >= 60)
            { 
                vrijemeSekunde = 0;
            }
            
            ispisVremena = (int)vrijemeMinute + " : " + (int)vrijemeSekunde;

            // The match ends when the time limit passes or either side has exactly
            // POBJEDNICKI_BROJ goals. Because gol turns false here, no further goals are counted,
            // so the condition stays true and the result text is rewritten every frame until Reset
            // clears the counters.
            if (vrijemeMinute >= POBJEDNICKI_BROJ || golPrvi == POBJEDNICKI_BROJ || golDrugi == POBJEDNICKI_BROJ)
            {

                // A higher golPrvi (goals from Gol1 contacts) shows the blue player's message, a
                // higher golDrugi shows the red player's, and equal counts show the no-winner
                // message.
                if (golPrvi > golDrugi)
                    stanjeIgre = "Plavi igrac je pobjedio!";
                else if (golDrugi > golPrvi) 
                    stanjeIgre = "Crveni igrac je pobjedio!";
                else
                    stanjeIgre = "Nije nitko pobjedio!";

                ispisVremena = "Resetiraj ili napusti igru (ESC)";
                gol = false;
            }
            
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Vehicle input is read here, once per drawn frame, and only when the vehicle exists
            // and Newton reports a body for it.
            if (prvoVozilo != null && ((NewtonPhysics)scena.PhysicsEngine).GetBody(prvoVozilo) != IntPtr.Zero)
            { 
                    KeyboardState keybdState = Keyboard.GetState();
                    // Arrow keys drive vehicle 1: Right steers -1, Left +1, neither 0. When both
                    // are held, Right wins because it is checked first.
                    if (keybdState.IsKeyDown(Keys.Right))
                        prvoVozilo.SetSteering(-1.0f);
                    else if (keybdState.IsKeyDown(Keys.Left))
                        prvoVozilo.SetSteering(1.0f);
                    else
                        prvoVozilo.SetSteering(0.0f);
                    
                    // Up gives forward torque 1 and Down reverse torque -1. With neither held,
                    // torque is 0.
                    if (keybdState.IsKeyDown(Keys.Up))
                        prvoVozilo.SetTireTorque(1.0f);
                    else if (keybdState.IsKeyDown(Keys.Down))
                        prvoVozilo.SetTireTorque(-1.0f);
                    else
                        prvoVozilo.SetTireTorque(0.0f);

                    // Enter applies full handbrake. Releasing it sets the brake back to 0.
                    if (keybdState.IsKeyDown(Keys.Enter))
                        prvoVozilo.ApplyHandBrakes(1.0f);
                    else
                        prvoVozilo.ApplyHandBrakes(0.0f);              
            }

            if (drugoVozilo != null && ((NewtonPhysics)scena.PhysicsEngine).GetBody(drugoVozilo) != IntPtr.Zero)
            {
                    KeyboardState keybdState = Keyboard.GetState();
                    // Vehicle 2 uses D and A for steering, W and S for torque, and Space for the
                    // handbrake, with the same values and priority as vehicle 1.
                    if (keybdState.IsKeyDown(Keys.D))
                        drugoVozilo.SetSteering(-1.0f);
                    else if (keybdState.IsKeyDown(Keys.A))
                        drugoVozilo.SetSteering(1.0f);
                    else
                        drugoVozilo.SetSteering(0.0f);

                    if (keybdState.IsKeyDown(Keys.W))
                        drugoVozilo.SetTireTorque(1.0f);
                    else if (keybdState.IsKeyDown(Keys.S))
                        drugoVozilo.SetTireTorque(-1.0f);
                    else
                        drugoVozilo.SetTireTorque(0.0f);

                    if (keybdState.IsKeyDown(Keys.Space))
                        drugoVozilo.ApplyHandBrakes(1.0f);
                    else
                        drugoVozilo.ApplyHandBrakes(0.0f);
            }

            // Three overlays are drawn: the score or result at top centre in white, the slider
            // value at bottom right in red, and the clock or instruction at right centre in blue.
            UI2DRenderer.WriteText(Vector2.Zero, stanjeIgre,
            Color.White, textFont, GoblinEnums.HorizontalAlignment.Center, GoblinEnums.VerticalAlignment.Top);

            UI2DRenderer.WriteText(Vector2.Zero, vrijednostSlidera,
            Color.Red, textFont, GoblinEnums.HorizontalAlignment.Right, GoblinEnums.VerticalAlignment.Bottom);

            UI2DRenderer.WriteText(Vector2.Zero, ispisVremena,
            Color.Blue, textFont, GoblinEnums.HorizontalAlignment.Right, GoblinEnums.VerticalAlignment.Center);
         
            // The base call renders the scene, including the camera image, the 3D field and the
            // GUI panel.
            base.Draw(gameTime);
        }
    }
}

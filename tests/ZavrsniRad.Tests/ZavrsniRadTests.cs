/*
 * Drives the game through its first frames and checks the field, scoring, the end of a match, the
 * clock, reset, the ball-mass slider and the exit key. Each test gets a fresh game whose
 * constructor runs one frame, so the scene graph exists before any assertion. Private fields are
 * read by reflection. A moved node only counts once the next frame has walked the graph, moved the
 * bodies and fired the collision callbacks. Clicks go straight to the scene's UI renderer as a
 * press followed by a release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GoblinXNA.Physics.Newton1;
using GoblinXNA.SceneGraph;
using GoblinXNA.UI.UI2D;
using Xunit;
using KeyboardInput = GoblinXNA.Device.Generic.KeyboardInput;

namespace ZavrsniRad.Tests
{
    /// <summary>
    /// Each test starts the game as Program does and runs its first frame; the game's private
    /// state is read by reflection.
    /// </summary>
    public class ZavrsniRadTests : IDisposable
    {
        readonly ZavrsniRad igra = new ZavrsniRad();
        static readonly Vector3 GOL1 = new Vector3(43, -1.5f, 0);
        static readonly Vector3 GOL2 = new Vector3(-43, -1.5f, 0);

        public ZavrsniRadTests()
        {
            igra.RunOneFrame();
        }

        public void Dispose()
        {
            igra.Dispose();
        }

        T Polje<T>(string ime)
        {
            // Static fields are found too, and GetValue ignores the instance for them; a wrong
            // name makes GetField return null and the test fail with a NullReferenceException, and
            // a wrong T fails with an InvalidCastException.
            return (T)typeof(ZavrsniRad).GetField(ime, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(igra);
        }

        string Stanje
        {
            get { return Polje<string>("stanjeIgre"); }
        }

        Scene Scena
        {
            get { return Polje<Scene>("scena"); }
        }

        /// <summary>Moves a transform node and runs the next frame.</summary>
        void Postavi(string cvor, Vector3 mjesto)
        {
            Polje<TransformNode>(cvor).Translation = mjesto;
            // In that frame the body is moved to the new place before collisions are checked, so a
            // goal is counted within this call.
            igra.RunOneFrame();
        }

        /// <summary>A left click at a point of the window, as the mouse reports it.</summary>
        void Klik(int x, int y)
        {
            // A press while the previous state was released is what UIRenderer.Update takes as a
            // click; the default state after it releases the button, so the next Klik counts as
            // well.
            Scena.UIRenderer.Update(new MouseState(x, y, 0, ButtonState.Pressed, ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released));
            Scena.UIRenderer.Update(new MouseState());
        }

        void Igraj(TimeSpan korak, int koraka)
        {
            // Calls the game's own Update with the given elapsed time and a zero total, so the
            // clock advances in large steps without running whole frames.
            MethodInfo update = typeof(ZavrsniRad).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < koraka; i++)
                update.Invoke(igra, new object[] { new GameTime(TimeSpan.Zero, korak) });
        }

        static IEnumerable<Node> Djeca(Node cvor)
        {
            // Children is internal to the stub library, so it is read by reflection.
            return (IEnumerable<Node>)typeof(Node).GetField("Children", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cvor);
        }

        [Fact]
        public void Pocetak_PostavljaTerenPanelIRezultat()
        {
            // Geometry nodes are looked for only among the marker node's grandchildren, in the
            // order the game added them.
            IEnumerable<string> imena = Djeca(Polje<MarkerNode>("markerNode")).SelectMany(Djeca).OfType<GeometryNode>().Select(g => g.Name);
            Assert.Equal(new[] { "Ground", "Zid1", "Zid2", "Zid3", "Zid4", "Zid5", "Zid6", "Gol1", "Gol2",
                "Vozilo1", "Vozilo2", "Prepreka1", "Prepreka2", "Lopta" }, imena);
            IList komponente = (IList)typeof(UI2DRenderer).GetField("components", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Scena.UIRenderer);
            // The game adds exactly one 2D component, the panel, so the buttons and the slider can
            // only be reached through it.
            Assert.IsType<G2DPanel>(Assert.Single(komponente.Cast<object>()));
            Assert.Equal("0 - 0", Stanje);
            Quaternion okret = Polje<TransformNode>("prvoVoziloTransNode").Rotation;
            // A unit quaternion turning by angle a has W = cos(a/2), so for 160 degrees W is about
            // 0.174, and 2 acos(W) gives the angle back, compared to one decimal place.
            Assert.Equal(160, MathHelper.ToDegrees(2 * (float)Math.Acos(okret.W)), 1);
        }

        [Fact]
        public void Gol_LoptaNaPlociZabijaAVoziloNe()
        {
            // A ball on GOL1 counts for blue, the first number, and is then put back in the
            // centre, raised by 0.1 plus 0.00001.
            Postavi("loptaTransNode", GOL1);
            Assert.Equal("1 - 0", Stanje);
            Assert.Equal(new Vector3(0, 0, 0.1f + 0.00001f), Polje<TransformNode>("loptaTransNode").Translation);

            Postavi("loptaTransNode", GOL2);
            Assert.Equal("1 - 1", Stanje);

            Postavi("prvoVoziloTransNode", GOL1);
            Postavi("drugoVoziloTransNode", GOL2);
            Assert.Equal("1 - 1", Stanje);
        }

        [Fact]
        public void KrajUtakmice_PetGolovaIliPetMinuta()
        {
            for (int i = 0; i < 5; i++)
                Postavi("loptaTransNode", GOL1);
            // The fifth goal is counted in its own frame, but the winner text only appears after
            // one more frame.
            igra.RunOneFrame();
            Assert.Equal("Plavi igrac je pobjedio!", Stanje);
            Assert.Equal("Resetiraj ili napusti igru (ESC)", Polje<string>("ispisVremena"));
            // Once the match has ended, a further goal does not raise the count.
            Postavi("loptaTransNode", GOL1);
            Assert.Equal(5, Polje<int>("golPrvi"));

            // The click at (400, 550) resets the match, as Reset_VracaRezultatSatIGolove checks.
            Klik(400, 550);
            for (int i = 0; i < 5; i++)
                Postavi("loptaTransNode", GOL2);
            igra.RunOneFrame();
            Assert.Equal("Crveni igrac je pobjedio!", Stanje);

            Klik(400, 550);
            // One five-minute step runs the clock out at 0 - 0, which ends the match with no
            // winner.
            Igraj(TimeSpan.FromMinutes(5), 1);
            Assert.Equal("Nije nitko pobjedio!", Stanje);
        }

        [Fact]
        public void Sat_DevedesetSekundi()
        {
            // Ninety one-second steps show as one minute and thirty seconds.
            Igraj(TimeSpan.FromSeconds(1), 90);
            Assert.Equal("1 : 30", Polje<string>("ispisVremena"));
        }

        [Fact]
        public void Reset_VracaRezultatSatIGolove()
        {
            // The reset is tried after the time has run out.
            Igraj(TimeSpan.FromMinutes(5), 1);
            Klik(400, 550);
            Assert.Equal("0 - 0", Stanje);
            Assert.Equal(0, Polje<float>("vrijemeMinute"));
            Assert.Equal(0, Polje<float>("vrijemeSekunde"));
            Postavi("loptaTransNode", GOL1);
            Assert.Equal("1 - 0", Stanje);

            // Each reset puts the ball at one of two heights, 0.1 or 0.1 plus 0.00001; two resets
            // in a row give both, in an order the test leaves open.
            Klik(400, 550);
            float prva = Polje<TransformNode>("loptaTransNode").Translation.Z;
            Klik(400, 550);
            float druga = Polje<TransformNode>("loptaTransNode").Translation.Z;
            Assert.Equal(new[] { 0.1f, 0.1f + 0.00001f }, new[] { prva, druga }.OrderBy(z => z));
        }

        [Fact]
        public void Slider_MijenjaMasuLopte()
        {
            // The click lands on the slider and sets it to 50, and the ball's mass becomes 60 with
            // it.
            Klik(410, 505);
            Assert.Equal(60, Polje<GeometryNode>("loptaNode").Physics.Mass);
            Assert.Equal("50", Polje<string>("vrijednostSlidera"));
        }

        [Fact]
        public void VozilaIEsc()
        {
            NewtonPhysics fizika = (NewtonPhysics)Scena.PhysicsEngine;
            // GetBody is non-zero only for objects the engine has been given, so both cars were
            // registered during the first frame.
            Assert.NotEqual(IntPtr.Zero, fizika.GetBody(Polje<Vozilo>("prvoVozilo")));
            Assert.NotEqual(IntPtr.Zero, fizika.GetBody(Polje<Vozilo>("drugoVozilo")));

            bool izlaz = false;
            igra.Exiting += (sender, args) => izlaz = true;
            // Escape was up in the keyboard's last state, so this raises KeyPressEvent at once;
            // the Exiting handler is checked after a frame has run.
            KeyboardInput.Instance.Update(new KeyboardState(Keys.Escape));
            igra.RunOneFrame();
            Assert.True(izlaz);
        }
    }
}

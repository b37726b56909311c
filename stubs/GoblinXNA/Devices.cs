// Stand-in for GoblinXNA (see README.md): the input and tracking devices. The camera gives no
// frames and the marker tracker never finds a marker; the keyboard is real.
using Microsoft.Xna.Framework.Input;
using GoblinXNA.Device.Util;

namespace GoblinXNA.Device.Util
{
    public enum FrameRate { _60Hz }
    public enum Resolution { _640x480 }
    public enum ImageFormat { R8G8B8_24 }
}

namespace GoblinXNA.Device.Capture
{
    public class DirectShowCapture
    {
        public int Width;
        public int Height;

        /// <summary>
        /// Only reads Width and Height out of the resolution's name and opens no camera, unlike
        /// GoblinXNA, which starts DirectShow capture on the device.
        /// </summary>
        public void InitVideoCapture(int videoDeviceID, FrameRate framerate, Resolution resolution,
            ImageFormat format, bool grayscale)
        {
            string[] size = resolution.ToString().Substring(1).Split('x');
            Width = int.Parse(size[0]);
            Height = int.Parse(size[1]);
        }
    }
}

namespace GoblinXNA.Device.Vision.Marker
{
    public interface IMarkerTracker
    {
        void InitTracker(int imageWidth, int imageHeight, string cameraCalibrationFile, double markerSize);
    }

    public class ALVARMarkerTracker : IMarkerTracker
    {
        public float MaxMarkerError;

        /// <summary>
        /// Sets up nothing here, while GoblinXNA's ALVAR tracker loads the calibration file.
        /// </summary>
        public void InitTracker(int imageWidth, int imageHeight, string cameraCalibrationFile, double markerSize)
        {
        }
    }
}

namespace GoblinXNA.Device.Generic
{
    [System.Flags]
    public enum KeyModifier { None = 0, Shift = 1, Ctrl = 2, Alt = 4 }

    public delegate void HandleKeyPress(Keys key, KeyModifier modifier);

    public class KeyboardInput
    {
        public static readonly KeyboardInput Instance = new KeyboardInput();
        public event HandleKeyPress KeyPressEvent;
        KeyboardState previous;

        /// <summary>Raises KeyPressEvent for each key that went down since the last state.</summary>
        public void Update(KeyboardState state)
        {
            KeyModifier modifier = (state.IsKeyDown(Keys.LeftShift) || state.IsKeyDown(Keys.RightShift) ? KeyModifier.Shift : 0)
                | (state.IsKeyDown(Keys.LeftControl) || state.IsKeyDown(Keys.RightControl) ? KeyModifier.Ctrl : 0)
                | (state.IsKeyDown(Keys.LeftAlt) || state.IsKeyDown(Keys.RightAlt) ? KeyModifier.Alt : 0);
            foreach (Keys key in state.GetPressedKeys())
                if (previous.IsKeyUp(key) && KeyPressEvent != null)
                    KeyPressEvent(key, modifier);
            previous = state;
        }
    }
}

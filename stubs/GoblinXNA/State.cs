// Stand-in for GoblinXNA (see README.md): the framework's global state and enums, as far as
// the game uses them.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace GoblinXNA
{
    public static class State
    {
        public static bool ShowFPS;
        public static bool ShowNotifications;

        public static void InitGoblin(GraphicsDeviceManager graphics, ContentManager content, string settingFile)
        {
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            graphics.ApplyChanges();
        }
    }

    public static class GoblinEnums
    {
        public enum BorderFactory { None, LoweredBevel }
        public enum HorizontalAlignment { Left, Center, Right }
        public enum VerticalAlignment { Top, Center, Bottom }
    }
}

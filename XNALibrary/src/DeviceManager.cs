using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// The game's device component. Game1 adds it and ScreenManager holds it; nothing calls on it yet.
    /// </summary>
    public class DeviceManager : GameComponent
    {
        public DeviceManager(Game game)
            : base(game)
        {
        }
    }
}

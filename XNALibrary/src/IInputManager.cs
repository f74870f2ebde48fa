/*
 * Exposes the current keyboard state and an array of game pad states; InputManager registers
 * itself as a game service under this type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    public interface IInputManager
    {
        KeyboardState KeyboardState { get; }
        GamePadState[] GamePads { get; }
    }
}

/*
 * Steers a first-person camera with player one's game pad and the arrow keys, using the angles and
 * axes Camera3D stores. Each HandleInput call turns by the right stick and rebuilds the rotation
 * from the three angles. It then moves along the stick and key directions turned by that rotation.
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
    public class FPSCamera3D : Camera3D
    {
        // Constructor
        public FPSCamera3D( Viewport viewport, Vector3 position, Vector3 target )
            : base( viewport, position, target )
        {}

        public void HandleInput( InputManager input )
        {   
            // Detect input 
            rotationY -= input.ThumbStickPositionX( PlayerIndex.One, true ) / 10.0f;
            // Stick axes run from -1 to 1, so one call turns an angle by at most 0.1 radians. The
            // sign is flipped, so pushing right or up lowers it.
            rotationX -= input.ThumbStickPositionY( PlayerIndex.One, true ) / 10.0f;

            System.Diagnostics.Debug.WriteLine(input.ThumbStickPositionX( PlayerIndex.One, false ).ToString());

            Quaternion rotation = Quaternion.CreateFromAxisAngle( Vector3.Up, rotationY ) * Quaternion.CreateFromAxisAngle( Vector3.Right, rotationX) * Quaternion.CreateFromAxisAngle( Vector3.UnitZ, rotationZ );
            // Left stick X and Y map to X and Z. Unturned, a full forward push gives (0, 0, 1),
            // and subtracting it steps the camera 1/15 toward -Z.
            Vector3 movement = Vector3.Transform( new Vector3( input.ThumbStickPositionX( PlayerIndex.One, false ), 0, input.ThumbStickPositionY( PlayerIndex.One, false ) ), rotation );
            this.Position -= movement / 15.0f;

            // Key and d-pad steps add to the stick movement in the same call.
            if ( input.isKeyDown( Keys.Up ) || input.IsButtonDown( PlayerIndex.One, Buttons.DPadUp ) )
            {
                this.Position += Vector3.Transform( forward, rotation ) / 15.0f;
            }

            if ( input.isKeyDown( Keys.Down ) || input.IsButtonDown( PlayerIndex.One, Buttons.DPadDown ) )
            {
                this.Position -= Vector3.Transform( forward, rotation ) / 15.0f;
            }

            if ( input.isKeyDown( Keys.Right ) || input.IsButtonDown( PlayerIndex.One, Buttons.DPadRight ) )
            {
                this.Position += Vector3.Transform( right, rotation ) / 15.0f;
            }

            if ( input.isKeyDown( Keys.Left ) || input.IsButtonDown( PlayerIndex.One, Buttons.DPadLeft ) )
            {
                this.Position -= Vector3.Transform( right, rotation ) / 15.0f;
            }
        }
    }
}

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    // Keeps track of the status of input (keyboard and GamePads)
    public class InputManager : GameComponent, IInputManager
    {
        // Keyboard
        private KeyboardState keyboardState;
        /// <summary>
        /// Snapshot taken in the most recent Update. Compare it with PrevKeyboardState to detect
        /// edges.
        /// </summary>
        public KeyboardState KeyboardState
        {
            get { return keyboardState; }
        }

        private KeyboardState prevKeyboardState;
        public KeyboardState PrevKeyboardState
        {
            get { return prevKeyboardState; }
        }

        // GamePads
        private GamePadState[] gamePads;
        public GamePadState[] GamePads
        {
            get { return gamePads; }
        }

        private GamePadState[] prevGamePads;
        public GamePadState[] PrevGamePads
        {
            get { return prevGamePads; }
        }

        // Constructor
        public InputManager( Game game ) : base( game )
        {
            // Initialize GamePad information
            gamePads = new GamePadState[ 4 ];
            // Seeding the states means the first Update has a real earlier frame to compare
            // against, once it has moved them into the previous states.
            prevGamePads = new GamePadState[ 4 ];

            prevGamePads[ 0 ] = GamePad.GetState( PlayerIndex.One );
            prevGamePads[ 1 ] = GamePad.GetState( PlayerIndex.Two );
            prevGamePads[ 2 ] = GamePad.GetState( PlayerIndex.Three );
            prevGamePads[ 3 ] = GamePad.GetState( PlayerIndex.Four );
            prevGamePads.CopyTo( gamePads, 0 );

            // Add me to the game
            game.Services.AddService( typeof( IInputManager ), this );
        }

        // Update
        public override void Update( GameTime gameTime )
        {
            // Update keyboard
            prevKeyboardState = keyboardState;
            keyboardState = Keyboard.GetState();

            // Update GamePads
            prevGamePads[ 0 ] = gamePads[ 0 ];
            prevGamePads[ 1 ] = gamePads[ 1 ];
            prevGamePads[ 2 ] = gamePads[ 2 ];
            prevGamePads[ 3 ] = gamePads[ 3 ];

            gamePads[ 0 ] = GamePad.GetState( PlayerIndex.One );
            gamePads[ 1 ] = GamePad.GetState( PlayerIndex.Two );
            gamePads[ 2 ] = GamePad.GetState( PlayerIndex.Three );
            gamePads[ 3 ] = GamePad.GetState( PlayerIndex.Four );

            // Let the parent do its thing
            base.Update( gameTime );
        }

        #region GamePad functions

        /// <summary>
        /// True only on the first frame the button goes down. The PlayerIndex value is used
        /// directly as the array index, from 0 to 3.
        /// </summary>
        public bool ButtonPressed( PlayerIndex playerIndex, Buttons button )
        {
            return gamePads[ (int)playerIndex ].IsButtonDown( button ) &&
                prevGamePads[ (int)playerIndex ].IsButtonUp( button );
        }

        public bool IsButtonDown( PlayerIndex playerIndex, Buttons button )
        {
            return gamePads[ (int)playerIndex ].IsButtonDown( button );
        }

        // Business
        public Vector2 ThumbStickPosition( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
                return gamePads[ (int)playerIndex ].ThumbSticks.Right;
            else
                return gamePads[ (int)playerIndex ].ThumbSticks.Left;
        }

        public float ThumbStickPositionX( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
                return gamePads[ (int)playerIndex ].ThumbSticks.Right.X;
            else
                return gamePads[ (int)playerIndex ].ThumbSticks.Left.X;
        }

        public float ThumbStickPositionY( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
                return gamePads[ (int)playerIndex ].ThumbSticks.Right.Y;
            else
                return gamePads[ (int)playerIndex ].ThumbSticks.Left.Y;
        }

        // Business 2
        public Vector2 PrevThumbStickPosition( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
                return prevGamePads[ (int)playerIndex ].ThumbSticks.Right;
            else
                return prevGamePads[ (int)playerIndex ].ThumbSticks.Left;
        }

        public float PrevThumbStickPositionX( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
                return prevGamePads[ (int)playerIndex ].ThumbSticks.Right.X;
            else
                return prevGamePads[ (int)playerIndex ].ThumbSticks.Left.X;
        }

        public float PrevThumbStickPositionY( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
                return prevGamePads[ (int)playerIndex ].ThumbSticks.Right.Y;
            else
                return prevGamePads[ (int)playerIndex ].ThumbSticks.Left.Y;
        }

        // This function should be called repeatedly until it returns false,
        // in which case, the thumb stick has not been pressed yet, so
        // it should be called repeatedly until that happens
        public bool ThumbStickUp( PlayerIndex playerIndex, bool isRightStick, float tolerance )
        {
            // The tolerance is forced into the 0 to 1 range. For example, passing -0.5 gives 0.5
            // and passing 2 gives 1.
            tolerance = Math.Abs( tolerance );
            tolerance = MathHelper.Clamp( tolerance, 0, 1 );

            // Fires only on the frame the stick crosses the tolerance, not while it is held past
            // it.
            if ( ThumbStickPositionY( playerIndex, isRightStick ) >= tolerance
                && PrevThumbStickPositionY( playerIndex, isRightStick ) < tolerance )
            {
                return true;
            }

            return false;
        }

        // This function should be called repeatedly until it returns false,
        // in which case, the thumb stick has not been pressed yet, so
        // it should be called repeatedly until that happens
        public bool ThumbStickDown( PlayerIndex playerIndex, bool isRightStick, float tolerance )
        {
            // Down and left use a negative threshold, so passing 0.5 tests for a value at or below
            // -0.5.
            tolerance = -Math.Abs( tolerance );
            tolerance = MathHelper.Clamp( tolerance, -1, 0 );

            if ( ThumbStickPositionY( playerIndex, isRightStick ) <= tolerance
                && PrevThumbStickPositionY( playerIndex, isRightStick ) > tolerance )
            {
                return true;
            }

            return false;
        }

        // This function should be called repeatedly until it returns false,
        // in which case, the thumb stick has not been pressed yet, so
        // it should be called repeatedly until that happens
        public bool ThumbStickLeft( PlayerIndex playerIndex, bool isRightStick, float tolerance )
        {
            tolerance = -Math.Abs( tolerance );
            tolerance = MathHelper.Clamp( tolerance, -1, 0 );

            if ( ThumbStickPositionX( playerIndex, isRightStick ) <= tolerance
                && PrevThumbStickPositionX( playerIndex, isRightStick ) > tolerance )
            {
                return true;
            }

            return false;
        }

        // This function should be called repeatedly until it returns false,
        // in which case, the thumb stick has not been pressed yet, so
        // it should be called repeatedly until that happens
        public bool ThumbStickRight( PlayerIndex playerIndex, bool isRightStick, float tolerance )
        {
            tolerance = Math.Abs( tolerance );
            tolerance = MathHelper.Clamp( tolerance, 0, 1 );

            if ( ThumbStickPositionX( playerIndex, isRightStick ) >= tolerance
                && PrevThumbStickPositionX( playerIndex, isRightStick ) < tolerance )
            {
                return true;
            }
            return false;
        }
        
        // Timers
        int thumbStickUpTimer = 15;
        int thumbStickDownTimer = 15;
        int thumbStickLeftTimer = 15;
        int thumbStickRightTimer = 15;

        /// <summary>
        /// These counters are shared by all players and both sticks, so calling with different
        /// arguments in one frame affects the same timer.
        /// </summary>
        public bool ThumbStickTimedUp( PlayerIndex playerIndex, bool isRightStick )
        {
            // Depending on the position of the joystick, up the timer
            if ( ThumbStickPositionY( playerIndex, isRightStick ) > 0.9 )
                thumbStickUpTimer++;
            else
                thumbStickUpTimer = 15;

            // When timer is up, return true and reset the timer
            if ( thumbStickUpTimer > 15 )
            {
                // Resetting to 0 rather than 15 makes the repeat delay longer than the first
                // press.
                thumbStickUpTimer = 0;
                return true;
            }

            return false;
        }


        public bool ThumbStickTimedDown( PlayerIndex playerIndex, bool isRightStick )
        {
            // Depending on the position of the joystick, up the timer
            if ( ThumbStickPositionY( playerIndex, isRightStick ) < -0.9 )
                thumbStickDownTimer++;
            else
                thumbStickDownTimer = 15;

            // When timer is up, return true and reset the timer
            if ( thumbStickDownTimer > 15 )
            {
                thumbStickDownTimer = 0;
                return true;
            }

            return false;
        }


        public bool ThumbStickTimedLeft( PlayerIndex playerIndex, bool isRightStick )
        {
            // Depending on the position of the joystick, up the timer
            if ( ThumbStickPositionX( playerIndex, isRightStick ) < -0.9 )
                thumbStickLeftTimer++;
            else
                thumbStickLeftTimer = 15;

            // When timer is up, return true and reset the timer
            if ( thumbStickLeftTimer > 15 )
            {
                thumbStickLeftTimer = 0;
                return true;
            }

            return false;
        }


        public bool ThumbStickTimedRight( PlayerIndex playerIndex, bool isRightStick )
        {
            // Depending on the position of the joystick, up the timer
            if ( ThumbStickPositionX( playerIndex, isRightStick ) > 0.9 )
                thumbStickRightTimer++;
            else
                thumbStickRightTimer = 15;

            // When timer is up, return true and reset the timer
            if ( thumbStickRightTimer > 15 )
            {
                thumbStickRightTimer = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Frame-to-frame change of the stick. Y is taken as previous minus current, so it is
        /// inverted relative to X: moving the stick up gives a negative Y.
        /// </summary>
        public Vector2 ThumbStickSpeed( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
            {
                return new Vector2(
                    gamePads[ (int)playerIndex ].ThumbSticks.Right.X - prevGamePads[ (int)playerIndex ].ThumbSticks.Right.X,
                    prevGamePads[ (int)playerIndex ].ThumbSticks.Right.Y - gamePads[ (int)playerIndex ].ThumbSticks.Right.Y );
            }
            else
            {
                return new Vector2(
                    gamePads[ (int)playerIndex ].ThumbSticks.Left.X - prevGamePads[ (int)playerIndex ].ThumbSticks.Left.X,
                    prevGamePads[ (int)playerIndex ].ThumbSticks.Left.Y - gamePads[ (int)playerIndex ].ThumbSticks.Left.Y );
            }
        }

        public float ThumbStickSpeedX( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
            {
                return gamePads[ (int)playerIndex ].ThumbSticks.Right.X -
                    prevGamePads[ (int)playerIndex ].ThumbSticks.Right.X;
            }
            else
            {
                return gamePads[ (int)playerIndex ].ThumbSticks.Left.X -
                    prevGamePads[ (int)playerIndex ].ThumbSticks.Left.X;
            }
        }

        public float ThumbStickSpeedY( PlayerIndex playerIndex, bool isRightStick )
        {
            if ( isRightStick )
            {
                return prevGamePads[ (int)playerIndex ].ThumbSticks.Right.Y -
                    gamePads[ (int)playerIndex ].ThumbSticks.Right.Y;
            }
            else
            {
                return prevGamePads[ (int)playerIndex ].ThumbSticks.Left.Y -
                    gamePads[ (int)playerIndex ].ThumbSticks.Left.Y;
            }
        }

        public float TriggerPosition( PlayerIndex playerIndex, bool isRightTrigger )
        {
            if ( isRightTrigger )
                return gamePads[ (int)playerIndex ].Triggers.Right;
            else if ( !isRightTrigger )
                return gamePads[ (int)playerIndex ].Triggers.Left;

            // This is never reached, because the two branches above cover both values of the bool.
            return 1.0f;
        }

        #endregion

        #region Keyboard functions

        public bool isKeyDown( Keys key )
        {
            return keyboardState.IsKeyDown( key );
        }

        /// <summary>
        /// True when the key is down in both this frame and the previous one, so it is false on the
        /// first frame of a press.
        /// </summary>
        public bool isHoldingKey( Keys key )
        {
            return keyboardState.IsKeyDown( key ) && prevKeyboardState.IsKeyDown( key );
        }

        public bool keyPressed( Keys key )
        {
            return keyboardState.IsKeyDown( key ) && prevKeyboardState.IsKeyUp( key );
        }

        public bool keyReleased( Keys key )
        {
            return keyboardState.IsKeyUp( key ) && prevKeyboardState.IsKeyDown( key );
        }

        #endregion
    }
}

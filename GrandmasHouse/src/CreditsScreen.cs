/*
 * Shows a full-screen credits image and exits the game when A is pressed on the gamepad or the
 * keyboard. Update drives HandleInput itself, and input, including base.HandleInput, is handled
 * only while the screen is Active, so presses during a transition are ignored.
 */
using System;
using System.Linq;
using XNALibrary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GrandmasHouse
{
    public class CreditsScreen: Screen
    {
       
        Sprite background;

        public CreditsScreen(ScreenManager screenManager)
        {
            background = new Sprite();
            // Starts Hidden, so HandleInput ignores input until the state becomes Active.
            currentScreenState = ScreenState.Hidden;
            this.screenManager = screenManager;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "Credits");
            

            base.LoadContent();
        }
        public override void HandleInput()
        {
            if (currentScreenState == ScreenState.Active)
            {
                
                // Gamepad A is checked as a press, not a hold, like the A key.
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.A))
                {
                    ScreenManager.Game.Exit();
                }

                base.HandleInput();
            }
        }
        public override void Update(GameTime gameTime)
        {
            HandleInput();
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, base.TransitionAlpha));
           
            base.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}

/*
 * Shows the title image full screen and waits for A; the controller that presses it becomes the
 * shared player index and the screen swaps to MainMenu. Update pauses or resumes the song with
 * window focus before reading input.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace GrandmasHouse
{
    public class TitleScreen : Screen
    {
        Sprite background;

        public TitleScreen(ScreenManager screenManager)
        {
            background = new Sprite();
            // Starts hidden; HandleInput has no state check of its own and acts whenever Update
            // calls it.
            currentScreenState = ScreenState.Hidden;
            this.screenManager = screenManager;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "Title");
            base.LoadContent();
        }

        /// <summary>
        /// Gamepads one to four are tried in order and the first with A pressed wins; the keyboard
        /// A test sits inside the loop, so a key press is caught at i = 0 and picks
        /// PlayerIndex.One.
        /// </summary>
        public override void HandleInput()
        {
            //Move screen on when player presses a button or key
            for (int i = 0; i < 4; i++)
                if (screenManager.Input.ButtonPressed((PlayerIndex)i, Buttons.A)
                    || screenManager.Input.keyPressed(Keys.A))
                {
                    // The chosen index is stored on the shared player, which MainMenuScreen reads
                    // for every button and purchase check.
                    ScreenManager.Player.Index = (PlayerIndex)i;
                    screenManager.SwapScreen("Title", "MainMenu");
                    // Breaking stops a second swap in the same frame when several pads press A
                    // together.
                    break;
                }
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            //sound suppression while window is not open
            if (!ScreenManager.Game.IsActive)
            {
                if (!screenManager.AudioManager.IsSongPaused)
                    screenManager.AudioManager.PauseSong();
            }
            else
            {
                if (screenManager.AudioManager.IsSongPaused)
                    screenManager.AudioManager.ResumeSong();
            }
            HandleInput();
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
                new Color(Color.White, TransitionAlpha));
            base.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}

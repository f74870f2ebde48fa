/*
 * Runs the category menu that picks a minigame, with overlays for trial mode, marketplace sign-in
 * and an exit question. Update pauses or resumes the song with window focus, moves a test polygon
 * with the mouse, then calls HandleInput, which checks the three overlay flags before any game
 * key. Those flags, drawTrial, drawSignin and exitQuestion, are shared by HandleInput and Draw,
 * which paints each set overlay over the background. Choosing a game starts its song, hands the
 * screen manager a newly built screen under that game's name and swaps away from MainMenu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace GrandmasHouse
{
    public class MainMenuScreen : Screen
    {
        Sprite MainMenuBackground;
        Sprite MainMenuBackgroundTrial;
        Sprite exitConfirmation;
        Sprite purchase;
        Sprite signIn;
        /// <summary>
        /// Two triangles given by three vertices each; only poly follows the mouse and rotates,
        /// while poly2 is only drawn.
        /// </summary>
        Polygon2D poly;
        Polygon2D poly2;
        /// <summary>
        /// Set by Back/Escape and cleared by B. While set, A leaves for the credits and no key
        /// starts a game.
        /// </summary>
        bool exitQuestion;
        /// <summary>
        /// Set when X is pressed in trial mode but the player cannot purchase; while set it hides
        /// the purchase controls until B clears it.
        /// </summary>
        bool drawSignin;
        /// <summary>
        /// Starts true so the purchase overlay shows at first; Update clears it every frame outside
        /// trial mode, and A clears it in trial mode.
        /// </summary>
        bool drawTrial = true;

        public MainMenuScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            // Starts hidden, and HandleInput does nothing until the state is Active.
            currentScreenState = ScreenState.Hidden;
            MainMenuBackground = new Sprite();
            MainMenuBackgroundTrial = new Sprite();
            purchase = new Sprite();
            signIn = new Sprite();

            poly = new Polygon2D(new Vector2[]{new Vector2(100,100),
            new Vector2(200,200),
            new Vector2(80,150)});

            poly2 = new Polygon2D(new Vector2[]{new Vector2(120,190),
            new Vector2(145,90),
            new Vector2(90,30)});

            exitConfirmation = new Sprite();
            // Only this overlay keeps a stored position; Draw passes ScreenCenter to the purchase
            // and sign-in sprites but uses the position-less overload for this one.
            exitConfirmation.Position = ScreenManager.ScreenCenter;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            MainMenuBackground.LoadContent(screenManager.Content, "category screen");
            exitConfirmation.LoadContent(screenManager.Content, "Exit confirmation");
            MainMenuBackgroundTrial.LoadContent(screenManager.Content, "MainMenuTrial");
            purchase.LoadContent(screenManager.Content, "purchase screen");
            signIn.LoadContent(screenManager.Content, "signin");
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState == ScreenState.Active)
            {
                // In trial mode, while the purchase overlay is up and no sign-in prompt shows, A
                // dismisses the overlay and X tries to buy; both return so the same key press
                // cannot also reach the menu keys below in that frame.
                if (Guide.IsTrialMode && drawTrial)
                {
                    if (!drawSignin)
                    {
                        //give A answer
                        if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A)
                            || screenManager.Input.keyPressed(Keys.A))
                        {
                            drawTrial = false;
                            return;
                        }
                        //buy game with X
                        if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.X)
                            || screenManager.Input.keyPressed(Keys.X))
                        {
                            //Can you connect to the marketplace (network connection)
                            if (screenManager.Player.IsAbleToPurchaseContent(screenManager.Player.Index))
                            {
                                //You can connect so open the marketplace
                                Guide.ShowMarketplace(screenManager.Player.Index);
                            }
                            else
                            {
                                //You cannot connect to the marketplace so prompt user to to connect
                                drawSignin = true;
                            }
                            return;
                        }
                    }
                }
                //Allow cancelling of Sign in msg when pops-up
                if (drawSignin)
                {
                    // Once B dismisses the prompt, the purchase controls above answer again as
                    // long as drawTrial is still set.
                    if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B)
                        || screenManager.Input.keyPressed(Keys.B))
                    {
                        drawSignin = false;
                    }
                }
                //exit game confirmation
                if (ScreenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back)
                        || screenManager.Input.keyPressed(Keys.Escape))
                {
                    // The question stays open across frames until B or A answers it; until then
                    // the early return below blocks every game key.
                    exitQuestion = true;
                }
                if (exitQuestion)
                {
                    if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B)
                        || screenManager.Input.keyPressed(Keys.B))
                    {
                        exitQuestion = false;
                        return;
                    }
                    if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A)
                        || screenManager.Input.keyPressed(Keys.A))
                    {
                        // Confirming the exit moves to the credits screen; nothing in this method
                        // closes the game itself.
                        screenManager.SwapScreen("MainMenu", "Credits");
                        return;
                    }
                    // No game starts behind the open question.
                    return;
                }

                //determine what minigame is played
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Y)
                 || screenManager.Input.keyPressed(Keys.Y))
                {
                    // Y is checked outside the trial test, so the butterfly game is the only one
                    // that can start in trial mode.
                    screenManager.AudioManager.PlaySong("ButterflySong");
                    // A new ButterflyScreen is built on every choice and passed under the same
                    // name Game1 registered, so each play begins with a freshly constructed
                    // screen.
                    screenManager.ReplaceScreen("Butterfly", "Butterfly",
                        new ButterflyScreen(screenManager));
                    screenManager.SwapScreen("MainMenu", "Butterfly");
                }
                // Car, bubble and coloring games answer only in the full version; in trial mode A
                // and X belong to the purchase overlay instead.
                if (!Guide.IsTrialMode)
                {
                    //Option 2: Car game
                    if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A)
                        || screenManager.Input.keyPressed(Keys.A))
                    {
                        screenManager.AudioManager.PlaySong("RaceSong");
                        screenManager.ReplaceScreen("Car", "Car",
                        new RaceCarScreen(screenManager));
                        screenManager.SwapScreen("MainMenu", "Car");
                    }
                    //X - Bubble Game
                    if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.X)
                     || screenManager.Input.keyPressed(Keys.X))
                    {
                        screenManager.AudioManager.PlaySong("BubbleSong");
                        screenManager.ReplaceScreen("Bubbles", "Bubbles",
                        new BubbleScreen(screenManager));
                        screenManager.SwapScreen("MainMenu", "Bubbles");
                    }
                    //B - coloring page
                    if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B)
                     || screenManager.Input.keyPressed(Keys.B))
                    {
                        // Unlike the other games' songs, this one repeats.
                        screenManager.AudioManager.PlaySong("Kick Shock", true);
                        screenManager.ReplaceScreen("ColorPage", "ColorPage", new ColorPageScreen(screenManager));
                        screenManager.SwapScreen("MainMenu", "ColorPage");
                    }
                }
                // Reached only while Active, so an inactive menu skips the base input handling as
                // well.
                base.HandleInput();
            }
        }

        public override void Update(GameTime gameTime)
        {
            //sound suppression while window is not open
            if (!ScreenManager.Game.IsActive)
            {
                // Pausing only when not already paused, and resuming only when paused, makes each
                // focus change issue one call rather than one every frame.
                if (!screenManager.AudioManager.IsSongPaused)
                    screenManager.AudioManager.PauseSong();
            }
            else
            {
                if (screenManager.AudioManager.IsSongPaused)
                    screenManager.AudioManager.ResumeSong();
            }

            // The mouse is read directly here, not through the screen manager's input object.
            MouseState mouse = Mouse.GetState();
            if (!Guide.IsTrialMode)
                drawTrial = false;

            if (mouse.LeftButton == ButtonState.Pressed)
            {
                // While the left button is held, the polygon's position is the mouse point minus
                // its Center; with the mouse at (300, 400) and a Center of (130, 150) it becomes
                // (170, 250).
                poly.Position = new Vector2(mouse.X - poly.Center.X,mouse.Y - poly.Center.Y);
            }

            if (mouse.RightButton == ButtonState.Pressed)
            {
                // Rotation grows by 2 on every frame the right button is held, so how fast it
                // turns depends on the frame rate.
                poly.Rotation += 2;
            }

            poly.Update(gameTime);
            // Input is handled from Update, after the polygon update and before the base update.
            HandleInput();
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // One of the two backgrounds is drawn, chosen by trial mode and stretched over the
            // full screen rectangle, with TransitionAlpha as the color's alpha.
            if (!Guide.IsTrialMode)
            {
                MainMenuBackground.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
                    new Color(Color.White, TransitionAlpha));
            }
            if (Guide.IsTrialMode)
            {
                MainMenuBackgroundTrial.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
                    new Color(Color.White, TransitionAlpha));
            }
            // Overlays are drawn after the background, in the order purchase, sign-in, exit
            // question. Later ones draw over earlier ones.
            if (drawTrial)
                purchase.Draw(spriteBatch, ScreenManager.ScreenCenter, new Color(Color.White, TransitionAlpha));
            if (drawSignin)
                signIn.Draw(spriteBatch, ScreenManager.ScreenCenter, new Color(Color.White, TransitionAlpha));
            if (exitQuestion)
                exitConfirmation.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            base.Draw(spriteBatch);
            spriteBatch.End();
            // The outlines draw at once, so they come after End draws the batched sprites.
            poly.Draw(screenManager.PrimitiveBatch);
            poly2.Draw(screenManager.PrimitiveBatch);
        }
    }
}

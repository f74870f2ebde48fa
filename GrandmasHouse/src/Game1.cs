using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace GrandmasHouse
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        GamerServicesComponent gComponent;

        ScreenManager screenManager;
        DeviceManager deviceManager;
        AudioManager audioManager;
        InputManager inputManager;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // The back buffer is 1280x720. Screens stretch full-screen backgrounds to ScreenWidth
            // and ScreenHeight.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();

            deviceManager = new DeviceManager(this);
            Components.Add(deviceManager);

            audioManager = new AudioManager(this);
            Components.Add(audioManager);

            inputManager = new InputManager(this);
            Components.Add(inputManager);

            // Created after the device, audio and input managers because it takes them as
            // arguments. Components update in the order they are added.
            screenManager = new ScreenManager(this, inputManager, audioManager, deviceManager, Content, graphics);
            Components.Add(screenManager);

            // The gamer services component is needed for the Guide calls, such as trial mode and
            // the marketplace, used by the menu.
            gComponent = new GamerServicesComponent(this);
            Components.Add(gComponent);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // These paths use a doubled forward slash, while the ones below use verbatim
            // backslashes. Both point into subfolders of Content.
            audioManager.LoadSound("cat", "Race Car//cat");
            audioManager.LoadSound("dog", "Race Car//dog");
            audioManager.LoadSound("rev", "Race Car//rev");
            audioManager.LoadSound("horn", "Race Car//horn");
            audioManager.LoadSound("pop", @"Bubble Game\pop");
            audioManager.LoadSound("swat", @"Butterfly\swat");

            audioManager.LoadSong("ButterflySong", @"Butterfly\Feelin Good");
            audioManager.LoadSong("BubbleSong", @"Bubble Game\Malt Shop Bop");
            audioManager.LoadSong("RaceSong", @"Race Car\Enter the Party");

            // This song asset sits in the content root, so it is loaded by name alone. It is
            // loaded before it is played here.
            audioManager.LoadSong("Happy Boy"); //no folder, in root! - must create song before playing!
            // The title music starts before any screen is registered. Game songs replace it when a
            // mini-game is chosen.
            audioManager.PlaySong("Happy Boy");

            audioManager.LoadSong("Kick Shock", @"ColorPage\Kick Shock");

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Register all our game screens with the screen manager.     
            screenManager.AddScreen("MainMenu", new MainMenuScreen(screenManager));
            // These instances are the initial registrations. The main menu replaces each one with
            // a new instance whenever its game is started.
            screenManager.AddScreen("Butterfly", new ButterflyScreen(screenManager));
            screenManager.AddScreen("Car", new RaceCarScreen(screenManager));
            screenManager.AddScreen("Bubbles", new BubbleScreen(screenManager));
            screenManager.AddScreen("ColorPage", new ColorPageScreen(screenManager));
            screenManager.AddScreen("Title", new TitleScreen(screenManager));
            screenManager.AddScreen("Credits", new CreditsScreen(screenManager));
            screenManager.AddScreen("Company", new CompanyScreen(screenManager));
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            base.Draw(gameTime);
        }
    }
}

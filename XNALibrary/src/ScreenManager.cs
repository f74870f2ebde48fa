/*
 * Game component that owns a dictionary of named screens and the shared services they reach
 * through it: input, audio, device, content, text and player data. AddScreen links a screen to
 * this manager and loads it. Update and Draw then run every screen that is neither Hidden nor
 * CoveredBy, and SwapScreen and ReplaceScreen change which screens those are. Screen size and
 * center are static and set in LoadContent, so screens can read them without a manager reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    public class ScreenManager : DrawableGameComponent
    {
        public string[] Screens
        {
            get { return screens.Keys.ToArray(); }
        }

        private SpriteBatch spriteBatch;
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
            set { spriteBatch = value; }
        }

        private PrimitiveBatch primitiveBatch;
        public PrimitiveBatch PrimitiveBatch
        {
            get { return primitiveBatch; }
            set { primitiveBatch = value; }
        }

        private Rectangle safeArea;
        public Rectangle SafeArea
        {
            get { return safeArea; }
        }

        private Viewport viewPort;
        public Viewport ViewPort
        {
            get { return viewPort; }
        }

        private Dictionary<string, Screen> screens = new Dictionary<string, Screen>();
        
        private InputManager input;
        public InputManager Input
        {
            get { return input; }
            set { input = value; }
        }

        private AudioManager audioManager;
        public AudioManager AudioManager
        {
            get { return audioManager; }
            set { audioManager = value; }
        }

        private DeviceManager deviceManager;
        public DeviceManager DeviceManager
        {
            get { return deviceManager; }
            set { deviceManager = value; }
        }

        private ContentManager content;
        public ContentManager Content
        {
            get { return content; }
            set { content = value; }
        }

        private static Game game;
        public static Game Game
        {
            get { return game; }
        }

        private GraphicsDeviceManager graphics;
        public GraphicsDeviceManager Graphics
        {
            get { return graphics; }
        }

        private Text gameText;
        public Text GameText
        {
            get { return gameText; }
            set { gameText = value; }
        }

        private PlayerData player;
        public PlayerData Player
        {
            get { return player; }
            set { player = value; }
        }

        static int screenWidth;

        public static int ScreenWidth
        {
            get { return screenWidth; }
            set { screenWidth = value; }
        }

        static int screenHeight;

        public static int ScreenHeight
        {
			get { return screenHeight; }
			set { screenHeight= value; }
        }
        
        static Vector2 screenCenter;

        public static Vector2 ScreenCenter
        {
            get { return screenCenter; }
        }

        SafeAreaWindow window;

        public ScreenManager(Game gameParam, InputManager input, AudioManager audioManager, DeviceManager deviceManager, ContentManager content, GraphicsDeviceManager graphics)
            : base(gameParam)
        {
            // Must come before the Game.Services lookup below, which reads this static through the
            // Game property.
            game = gameParam;

            this.input = input;
            this.audioManager = audioManager;
            this.deviceManager = deviceManager;
            this.content = content;
            this.graphics = graphics;
            gameText = new Text(this, "Arial");

            player = new PlayerData();

            // Safe area and viewport are copied once here from the device's viewport, so the
            // device must already exist; these fields are not assigned again later.
            safeArea = graphics.GraphicsDevice.Viewport.TitleSafeArea;
            viewPort = graphics.GraphicsDevice.Viewport;

            // Replaces the graphics argument with the IGraphicsDeviceManager registered in the
            // game's services.
            this.graphics = (GraphicsDeviceManager)Game.Services.GetService(typeof(IGraphicsDeviceManager));
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            PrimitiveBatch = new PrimitiveBatch(graphics.GraphicsDevice);

            gameText.LoadContent();
            gameText.Font.LineSpacing += 5;

            screenWidth = graphics.GraphicsDevice.Viewport.Width;
            screenHeight = graphics.GraphicsDevice.Viewport.Height;
            // Integer division: a 1280x720 viewport gives (640, 360), and an odd width of 1279
            // gives 639.
            screenCenter = new Vector2(screenWidth / 2, screenHeight / 2);

            // Only screens that are not Hidden load here; AddScreen loads each screen itself when
            // it is added.
            foreach (KeyValuePair<string, Screen> screen in screens)
            {
                if (screen.Value.CurrentScreenState != Screen.ScreenState.Hidden)
                {
                    screen.Value.LoadContent();
                }
            }

            window = new SafeAreaWindow(this);
            window.LoadContent(content);

            base.LoadContent();
        }

        public override void Initialize()
        {
            // DrawableGameComponent.Initialize calls LoadContent, so the batches, text and static
            // screen size are ready by the time the screens initialize.
            base.Initialize();
            foreach (KeyValuePair<string, Screen> screen in screens)
            {
                screen.Value.Initialize();
            }
        }
		
		#region Update and Draw

        public override void Update(GameTime gameTime)
        {
            // Hidden and CoveredBy screens are neither updated nor drawn; screens in the
            // transition states still run, in the dictionary's enumeration order.
            for (int i = 0; i < screens.Values.Count(); i++)
            {
                if (screens.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.Hidden &&
                    screens.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.CoveredBy)
                {
                    screens.Values.ElementAt(i).Update(gameTime);
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            for (int i = 0; i < screens.Count(); i++)
            {
                if (screens.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.Hidden &&
                    screens.Values.ElementAt(i).CurrentScreenState != Screen.ScreenState.CoveredBy)
                {
                    screens.Values.ElementAt(i).Draw(spriteBatch);
                }
            }
        }

		#endregion

        public void AddScreen(string name, Screen screen)
        {
            // ScreenManager is set before LoadContent so the screen can use Content and the other
            // services while loading; a name already in use makes Dictionary.Add throw after
            // loading has run.
            screen.ScreenManager = this;
            screen.LoadContent();
            screens.Add(name, screen);
        }

        public void SwapScreen(string fromScreen, string toScreen)
        {
            // A popup leaves the old screen CoveredBy, so Update and Draw skip it; otherwise the
            // old screen starts TransitionOff. A missing name in either argument throws
            // KeyNotFoundException.
            if (!screens[toScreen].IsPopup)
                screens[fromScreen].CurrentScreenState = Screen.ScreenState.TransitionOff;
            else
                screens[fromScreen].CurrentScreenState = Screen.ScreenState.CoveredBy;
            screens[toScreen].CurrentScreenState = Screen.ScreenState.TransitionOn;
        }

        public void ReplaceScreen(string oldScreenName, string newScreenName, Screen newScreen)
        {
            // Remove returns false rather than throwing when the old name is absent, and the
            // removed screen gets no state change before it drops out.
            screens.Remove(oldScreenName);
            AddScreen(newScreenName, newScreen);
        }
    }
}

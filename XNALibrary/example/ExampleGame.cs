/*
 * Sets up a 1280x720 window, a physics world with a collision system, and the input, audio, device
 * and screen-manager components, then builds a box, a static plane and a camera. LoadContent loads
 * the click sound, adds the other-games screen and loads the emitter and both actors. Each Update
 * moves the camera from input and advances the emitter before base.Update runs the components.
 * Each Draw clears the screen, draws the plane and box through the camera's matrices, then the
 * emitter's sprites inside the screen manager's SpriteBatch.
 */
using JigLibX.Collision;
using JigLibX.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace XNALibraryExample
{
    /// <summary>
    /// The host's part for the library: the managers, a physics world, the other-games carousel
    /// (Left/Right browse), a particle emitter, and a box above a plane seen through a free camera.
    /// </summary>
    public class ExampleGame : Game
    {
        public GraphicsDeviceManager graphics;
        public InputManager input;
        public AudioManager audio;
        public ScreenManager screenManager;
        public OtherGamesScreen otherGames;
        public Emitter emitter = new Emitter();
        /// <summary>
        /// Constructing the world makes it PhysicsSystem.CurrentPhysicsSystem.
        /// </summary>
        public PhysicsSystem world = new PhysicsSystem();
        public BoxActor box;
        public PlaneActor plane;
        public FPSCamera3D camera;

        public ExampleGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();

            world.CollisionSystem = new CollisionSystem();
            input = new InputManager(this);
            Components.Add(input);
            audio = new AudioManager(this);
            Components.Add(audio);
            DeviceManager device = new DeviceManager(this);
            Components.Add(device);
            // The screen manager gets the input, audio and device components made above, plus the
            // content manager and graphics.
            screenManager = new ScreenManager(this, input, audio, device, Content, graphics);
            Components.Add(screenManager);

            box = new BoxActor(new Vector3(4, 3, 0), new Vector3(2, 2, 2));
            plane = new PlaneActor(Vector3.Zero, new Vector3(20, 1, 20));
            plane.SetStatic();
            // The camera starts at (0, 5, 15), looking at the origin where the plane sits.
            camera = new FPSCamera3D(GraphicsDevice.Viewport, new Vector3(0, 5, 15), Vector3.Zero);
        }

        protected override void LoadContent()
        {
            audio.LoadSound("Click", "Click");
            otherGames = new OtherGamesScreen(screenManager);
            // The screen is put in its TransitionOn state before it is added.
            otherGames.CurrentScreenState = Screen.ScreenState.TransitionOn;
            screenManager.AddScreen("OtherGames", otherGames);
            emitter.position = new Vector2(250, 200);
            emitter.LoadContent(Content);
            box.LoadContent(Content);
            plane.LoadContent(Content);
        }

        protected override void Update(GameTime gameTime)
        {
            // Input goes to the camera before camera.Update, so the update uses what HandleInput
            // set this frame.
            camera.HandleInput(input);
            camera.Update(gameTime);
            emitter.Update(gameTime);
            // base.Update runs the components' Update, the input manager among them, after the
            // camera has read the input.
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            // SpriteBatch.Begin turns depth testing off, so depth is set back to Default each
            // frame before the 3D draws, or the plane and box would not hide each other.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            plane.Draw(camera.View, camera.Projection);
            box.Draw(camera.View, camera.Projection);
            // The sprites are drawn after the 3D scene, so they appear over it.
            screenManager.SpriteBatch.Begin();
            emitter.Draw(screenManager.SpriteBatch);
            screenManager.SpriteBatch.End();
            base.Draw(gameTime);
        }

        static void Main()
        {
            using (ExampleGame game = new ExampleGame())
                game.Run();
        }
    }
}

/*
 * Shows a coloring page built from separately tinted picture parts under a full-screen outline,
 * with a brush sprite the player steers by D-pad or arrow keys. A color button tints every part
 * whose hit rectangle the brush touches. Each Update pauses or resumes the song with window focus,
 * rebuilds the brush's 10 by 10 hit rectangle from its position, clamps the brush into the safe
 * area and then runs HandleInput, so input is read once per frame. Tints live on the sprites and
 * are read back in Draw, which layers the parts, the outline, the brush and an optional
 * instruction panel, each faded by TransitionAlpha.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace GrandmasHouse
{
    /// <summary>
    /// Each paintable part has two independent pieces of data: a Sprite whose Position sets where
    /// it is drawn, and a hand-placed Rectangle used only for brush hit tests. Moving or resizing a
    /// part means editing both, and nothing here checks that they still line up.
    /// </summary>
    public class ColorPageScreen : Screen
    {
        /// <summary>
        /// Drawn stretched over the whole screen after every part, so its lines sit on top of all
        /// tints; it is never tinted or hit-tested.
        /// </summary>
        Sprite outline;

        /// <summary>
        /// Paintable parts. Each one's Tint is the only record of what the player has painted, and
        /// nothing in this class resets it, so a color stays until another color press over the
        /// same part replaces it.
        /// </summary>
        Sprite island;
        Sprite boat;
        Sprite cloud1;
        Sprite cloud2;
        Sprite ocean;
        /// <summary>
        /// Twelve sun rays, placed clockwise from the top going by their positions: ray1 above the
        /// sun, ray4 to its right, ray7 below and ray10 to its left. Their hit rectangles follow
        /// the same ring.
        /// </summary>
        Sprite ray1;
        Sprite ray2;
        Sprite ray3;
        Sprite ray4;
        Sprite ray5;
        Sprite ray6;
        Sprite ray7;
        Sprite ray8;
        Sprite ray9;
        Sprite ray10;
        Sprite ray11;
        Sprite ray12;
        Sprite sailLeft;
        Sprite sailRight;
        Sprite sky;
        Sprite sun;
        Sprite treeTop;
        Sprite trunk;
        Sprite chest;

        /// <summary>
        /// The cursor: HandleInput moves its Position, Update clamps it, and brushRect is derived
        /// from it.
        /// </summary>
        Sprite brush;

        /// <summary>
        /// Panel drawn over everything while showInstruct is true.
        /// </summary>
        Sprite instructions;
        /// <summary>
        /// Set by RightShoulder or Pause and cleared by B. While it is set, movement and the other
        /// color buttons still work, because the panel only intercepts the B press that closes it.
        /// </summary>
        bool showInstruct;

        /// <summary>
        /// Hit rectangles in screen pixels as (x, y, width, height). A part is painted when its
        /// rectangle overlaps brushRect under Rectangle.Intersects, which uses strict comparisons,
        /// so rectangles that only share an edge do not count. Two parts can be hit at once: with
        /// the brush at (1101, 131), brushRect is (1096, 126, 10, 10), which overlaps ray2Rect in
        /// row 126 (ray2 ends before 127) and ray3Rect in row 135 (ray3 starts there), so both rays
        /// take the color.
        /// </summary>
        Rectangle ray1Rect = new Rectangle(1026, 84, 24, 26);
        Rectangle ray2Rect = new Rectangle(1071, 99, 30, 28);
        Rectangle ray3Rect = new Rectangle(1101, 135, 27, 23);
        Rectangle ray4Rect = new Rectangle(1113, 175, 23, 22);
        Rectangle ray5Rect = new Rectangle(1100, 215, 25, 29);
        Rectangle ray6Rect = new Rectangle(1072, 246, 28, 24);
        Rectangle ray7Rect = new Rectangle(1030, 255, 22, 27);
        Rectangle ray8Rect = new Rectangle(990, 247, 27, 23);
        Rectangle ray9Rect = new Rectangle(950, 214, 23, 23);
        Rectangle ray10Rect = new Rectangle(940, 175, 23, 25);
        Rectangle ray11Rect = new Rectangle(948, 130, 28, 27);
        Rectangle ray12Rect = new Rectangle(980, 93, 25, 30);
        /// <summary>
        /// Sun body, spanning x 1020 to 1055 and y 165 to 197; the ray rectangles sit around it
        /// without touching it.
        /// </summary>
        Rectangle sunRect = new Rectangle(1020, 165, 35, 32);
        Rectangle skyRect = new Rectangle(685, 121, 92, 66);
        /// <summary>
        /// Despite the names, seaRect is paired with the ocean sprite and treeTrunkRect with trunk
        /// in every color block.
        /// </summary>
        Rectangle seaRect = new Rectangle(432, 447, 87, 88);
        Rectangle treeTopRect = new Rectangle(729, 268, 43, 32);
        Rectangle treeTrunkRect = new Rectangle(772, 444, 36, 62);
        Rectangle islandRect = new Rectangle(707, 591, 70, 36);
        Rectangle boatRect = new Rectangle(127, 402, 114, 34);
        Rectangle chestRect = new Rectangle(560, 567, 49, 39);
        Rectangle cloud1Rect = new Rectangle(225, 125, 57, 35);
        Rectangle cloud2Rect = new Rectangle(411, 180, 55, 28);
        Rectangle sailLeftRect = new Rectangle(135, 320, 31, 55);
        Rectangle sailRightRect = new Rectangle(190, 303, 42, 75);
        /// <summary>
        /// Only Width and Height carry over between frames. Update overwrites X and Y every frame
        /// from the brush position, so the starting (-5, -5) matters only if HandleInput runs
        /// before the first Update.
        /// </summary>
        Rectangle brushRect = new Rectangle(-5, -5, 10, 10);

        /// <summary>
        /// Creates every sprite and fixes its draw position. No textures are loaded here; they come
        /// only from LoadContent.
        /// </summary>
        public ColorPageScreen(ScreenManager screenManager)
        {
            // The inherited field that LoadContent, HandleInput, Update and Draw all use for
            // content, input, audio and text.
            this.screenManager = screenManager;

            outline = new Sprite();
            brush = new Sprite();

            island = new Sprite();
            island.Position = new Vector2(710, 595);

            boat = new Sprite();
            boat.Position = new Vector2(185, 369);

            cloud1 = new Sprite();
            cloud1.Position = new Vector2(255, 146);

            cloud2 = new Sprite();
            cloud2.Position = new Vector2(446, 197);

            ocean = new Sprite();
            ocean.Position = new Vector2(641, 542);

            ray1 = new Sprite();
            ray1.Position = new Vector2(1040, 110);
            ray2 = new Sprite();
            ray2.Position = new Vector2(1087, 118);
            ray3 = new Sprite();
            ray3.Position = new Vector2(1112, 148);
            ray4 = new Sprite();
            ray4.Position = new Vector2(1120, 189);
            ray5 = new Sprite();
            ray5.Position = new Vector2(1111, 228);
            ray6 = new Sprite();
            ray6.Position = new Vector2(1087, 255);
            ray7 = new Sprite();
            ray7.Position = new Vector2(1040, 268);
            ray8 = new Sprite();
            ray8.Position = new Vector2(997, 261);
            ray9 = new Sprite();
            ray9.Position = new Vector2(965, 230);
            ray10 = new Sprite();
            ray10.Position = new Vector2(959, 189);
            ray11 = new Sprite();
            ray11.Position = new Vector2(966, 146);
            ray12 = new Sprite();
            ray12.Position = new Vector2(996, 116);

            sailLeft = new Sprite();
            sailLeft.Position = new Vector2(155, 349);

            sailRight = new Sprite();
            sailRight.Position = new Vector2(214, 342);

            sky = new Sprite();
            sky.Position = new Vector2(640, 184);

            sun = new Sprite();
            sun.Position = new Vector2(1038, 188);

            treeTop = new Sprite();
            treeTop.Position = new Vector2(749, 356);

            trunk = new Sprite();
            trunk.Position = new Vector2(775, 455);

            chest = new Sprite();
            chest.Position = new Vector2(614, 567);

            instructions = new Sprite();
            // Uses the same screen-center point the brush is given in LoadContent.
            instructions.Position = ScreenManager.ScreenCenter;
        }

        /// <summary>
        /// Loads every texture through the shared ContentManager from the ColorPage folder. The
        /// asset names, spaces included, must match the built content exactly or the load fails.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            outline.LoadContent(screenManager.Content, @"ColorPage//color page sprite");
            island.LoadContent(screenManager.Content, @"ColorPage//island");
            boat.LoadContent(screenManager.Content, @"ColorPage//boat");
            cloud1.LoadContent(screenManager.Content, @"ColorPage//cloud1");
            cloud2.LoadContent(screenManager.Content, @"ColorPage//cloud2");
            ocean.LoadContent(screenManager.Content, @"ColorPage//ocean sprite");
            ray1.LoadContent(screenManager.Content, @"ColorPage//ray1");
            ray2.LoadContent(screenManager.Content, @"ColorPage//ray2");
            ray3.LoadContent(screenManager.Content, @"ColorPage//ray3");
            ray4.LoadContent(screenManager.Content, @"ColorPage//ray4");
            ray5.LoadContent(screenManager.Content, @"ColorPage//ray5");
            ray6.LoadContent(screenManager.Content, @"ColorPage//ray6");
            ray7.LoadContent(screenManager.Content, @"ColorPage//ray7");
            ray8.LoadContent(screenManager.Content, @"ColorPage//ray8");
            ray9.LoadContent(screenManager.Content, @"ColorPage//ray9");
            ray10.LoadContent(screenManager.Content, @"ColorPage//ray10");
            ray11.LoadContent(screenManager.Content, @"ColorPage//ray11");
            ray12.LoadContent(screenManager.Content, @"ColorPage//ray12");
            sailLeft.LoadContent(screenManager.Content, @"ColorPage//sail left");
            sailRight.LoadContent(screenManager.Content, @"ColorPage//sail right");
            sky.LoadContent(screenManager.Content, @"ColorPage//sky");
            sun.LoadContent(screenManager.Content, @"ColorPage//sun");
            treeTop.LoadContent(screenManager.Content, @"ColorPage//tree top");
            trunk.LoadContent(screenManager.Content, @"ColorPage//trunk");
            chest.LoadContent(screenManager.Content, @"ColorPage//chest");
            brush.LoadContent(screenManager.Content, @"ColorPage//brush");
            // Set after the brush texture loads, so each load of this screen puts the brush back
            // at the center.
            brush.Position = ScreenManager.ScreenCenter;
            instructions.LoadContent(screenManager.Content, @"ColorPage//instruct");
        }

        /// <summary>
        /// Runs once per Update and checks input in a fixed order: instruction close, movement,
        /// menu exit, instruction open, then red, blue, yellow and green. Only the instruction
        /// close returns early, so later checks still run after earlier ones fire. For example,
        /// pressing X and A together over a part leaves it green, because the green block runs
        /// last.
        /// </summary>
        public override void HandleInput()
        {
            // No input is acted on unless the inherited screen state is Active.
            if (currentScreenState != ScreenState.Active)
                return;

            // The return after closing the panel uses up that B press, so it does not also fall
            // through to the red block and paint whatever is under the brush.
            if (showInstruct)
            {
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B) || screenManager.Input.keyPressed(Keys.B))
                {
                    showInstruct = false;
                    return;
                }
            }

            // Move Brush
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadDown) || screenManager.Input.isHoldingKey(Keys.Down))
            {
                // These are held checks, so the brush moves one pixel per call, which is one pixel
                // per frame on each held axis. Opposite directions held together cancel, and keys
                // on two axes move it diagonally.
                brush.Position += new Vector2(0.0f, 1.0f);
            }
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadUp) || screenManager.Input.isHoldingKey(Keys.Up))
            {
                brush.Position += new Vector2(0.0f, -1.0f);
            }
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadLeft) || screenManager.Input.isHoldingKey(Keys.Left))
            {
                brush.Position += new Vector2(-1.0f, 0.0f);
            }
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadRight) || screenManager.Input.isHoldingKey(Keys.Right))
            {
                brush.Position += new Vector2(1.0f, 0.0f);
            }

            // Change Screens
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back) || screenManager.Input.keyPressed(Keys.Escape))
            {
                // The swap is not followed by a return, so color presses in the same frame still
                // tint parts after the menu has been requested.
                screenManager.AudioManager.PlaySong("Happy Boy", true);
                screenManager.SwapScreen("ColorPage", "MainMenu");
            }

            // Info Screen
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.RightShoulder) || screenManager.Input.keyPressed(Keys.Pause))
            {
                // Opening does not return, so a B press in the same frame still paints red. The
                // panel then stays open until B is pressed again on a later frame.
                showInstruct = true;
            }

            // Color Red
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B) || screenManager.Input.keyPressed(Keys.B))
            {
                // Each part is tested separately with no else, so one press paints every part
                // whose rectangle the brush overlaps, not just one of them.
                if (boatRect.Intersects(brushRect))
                {
                    boat.Tint = Color.Red;
                }
                if (chestRect.Intersects(brushRect))
                {
                    chest.Tint = Color.Red;
                }
                if (cloud1Rect.Intersects(brushRect))
                {
                    cloud1.Tint = Color.Red;
                }
                if (cloud2Rect.Intersects(brushRect))
                {
                    cloud2.Tint = Color.Red;
                }
                if (islandRect.Intersects(brushRect))
                {
                    island.Tint = Color.Red;
                }
                if (ray1Rect.Intersects(brushRect))
                {
                    ray1.Tint = Color.Red;
                }
                if (ray2Rect.Intersects(brushRect))
                {
                    ray2.Tint = Color.Red;
                }
                if (ray3Rect.Intersects(brushRect))
                {
                    ray3.Tint = Color.Red;
                }
                if (ray4Rect.Intersects(brushRect))
                {
                    ray4.Tint = Color.Red;
                }
                if (ray5Rect.Intersects(brushRect))
                {
                    ray5.Tint = Color.Red;
                }
                if (ray6Rect.Intersects(brushRect))
                {
                    ray6.Tint = Color.Red;
                }
                if (ray7Rect.Intersects(brushRect))
                {
                    ray7.Tint = Color.Red;
                }
                if (ray8Rect.Intersects(brushRect))
                {
                    ray8.Tint = Color.Red;
                }
                if (ray9Rect.Intersects(brushRect))
                {
                    ray9.Tint = Color.Red;
                }
                if (ray10Rect.Intersects(brushRect))
                {
                    ray10.Tint = Color.Red;
                }
                if (ray11Rect.Intersects(brushRect))
                {
                    ray11.Tint = Color.Red;
                }
                if (ray12Rect.Intersects(brushRect))
                {
                    ray12.Tint = Color.Red;
                }
                if (sailLeftRect.Intersects(brushRect))
                {
                    sailLeft.Tint = Color.Red;
                }
                if (sailRightRect.Intersects(brushRect))
                {
                    sailRight.Tint = Color.Red;
                }
                if (seaRect.Intersects(brushRect))
                {
                    ocean.Tint = Color.Red;
                }
                if (skyRect.Intersects(brushRect))
                {
                    sky.Tint = Color.Red;
                }
                if (sunRect.Intersects(brushRect))
                {
                    sun.Tint = Color.Red;
                }
                if (treeTopRect.Intersects(brushRect))
                {
                    treeTop.Tint = Color.Red;
                }
                if (treeTrunkRect.Intersects(brushRect))
                {
                    trunk.Tint = Color.Red;
                }
            }// End red

            // Color Blue
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.X) || screenManager.Input.keyPressed(Keys.X))
            {
                // Same 24 part tests as the red block, with Blue. When a part is added, the part
                // list and its rectangle pairing must be repeated identically in all four color
                // blocks.
                if (boatRect.Intersects(brushRect))
                {
                    boat.Tint = Color.Blue;
                }
                if (chestRect.Intersects(brushRect))
                {
                    chest.Tint = Color.Blue;
                }
                if (cloud1Rect.Intersects(brushRect))
                {
                    cloud1.Tint = Color.Blue;
                }
                if (cloud2Rect.Intersects(brushRect))
                {
                    cloud2.Tint = Color.Blue;
                }
                if (islandRect.Intersects(brushRect))
                {
                    island.Tint = Color.Blue;
                }
                if (ray1Rect.Intersects(brushRect))
                {
                    ray1.Tint = Color.Blue;
                }
                if (ray2Rect.Intersects(brushRect))
                {
                    ray2.Tint = Color.Blue;
                }
                if (ray3Rect.Intersects(brushRect))
                {
                    ray3.Tint = Color.Blue;
                }
                if (ray4Rect.Intersects(brushRect))
                {
                    ray4.Tint = Color.Blue;
                }
                if (ray5Rect.Intersects(brushRect))
                {
                    ray5.Tint = Color.Blue;
                }
                if (ray6Rect.Intersects(brushRect))
                {
                    ray6.Tint = Color.Blue;
                }
                if (ray7Rect.Intersects(brushRect))
                {
                    ray7.Tint = Color.Blue;
                }
                if (ray8Rect.Intersects(brushRect))
                {
                    ray8.Tint = Color.Blue;
                }
                if (ray9Rect.Intersects(brushRect))
                {
                    ray9.Tint = Color.Blue;
                }
                if (ray10Rect.Intersects(brushRect))
                {
                    ray10.Tint = Color.Blue;
                }
                if (ray11Rect.Intersects(brushRect))
                {
                    ray11.Tint = Color.Blue;
                }
                if (ray12Rect.Intersects(brushRect))
                {
                    ray12.Tint = Color.Blue;
                }
                if (sailLeftRect.Intersects(brushRect))
                {
                    sailLeft.Tint = Color.Blue;
                }
                if (sailRightRect.Intersects(brushRect))
                {
                    sailRight.Tint = Color.Blue;
                }
                if (seaRect.Intersects(brushRect))
                {
                    ocean.Tint = Color.Blue;
                }
                if (skyRect.Intersects(brushRect))
                {
                    sky.Tint = Color.Blue;
                }
                if (sunRect.Intersects(brushRect))
                {
                    sun.Tint = Color.Blue;
                }
                if (treeTopRect.Intersects(brushRect))
                {
                    treeTop.Tint = Color.Blue;
                }
                if (treeTrunkRect.Intersects(brushRect))
                {
                    trunk.Tint = Color.Blue;
                }
            }// End blue

            // Color Yellow
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Y) || screenManager.Input.keyPressed(Keys.Y))
            {
                // Yellow runs after blue, so pressing X and Y together over a part leaves it
                // yellow.
                if (boatRect.Intersects(brushRect))
                {
                    boat.Tint = Color.Yellow;
                }
                if (chestRect.Intersects(brushRect))
                {
                    chest.Tint = Color.Yellow;
                }
                if (cloud1Rect.Intersects(brushRect))
                {
                    cloud1.Tint = Color.Yellow;
                }
                if (cloud2Rect.Intersects(brushRect))
                {
                    cloud2.Tint = Color.Yellow;
                }
                if (islandRect.Intersects(brushRect))
                {
                    island.Tint = Color.Yellow;
                }
                if (ray1Rect.Intersects(brushRect))
                {
                    ray1.Tint = Color.Yellow;
                }
                if (ray2Rect.Intersects(brushRect))
                {
                    ray2.Tint = Color.Yellow;
                }
                if (ray3Rect.Intersects(brushRect))
                {
                    ray3.Tint = Color.Yellow;
                }
                if (ray4Rect.Intersects(brushRect))
                {
                    ray4.Tint = Color.Yellow;
                }
                if (ray5Rect.Intersects(brushRect))
                {
                    ray5.Tint = Color.Yellow;
                }
                if (ray6Rect.Intersects(brushRect))
                {
                    ray6.Tint = Color.Yellow;
                }
                if (ray7Rect.Intersects(brushRect))
                {
                    ray7.Tint = Color.Yellow;
                }
                if (ray8Rect.Intersects(brushRect))
                {
                    ray8.Tint = Color.Yellow;
                }
                if (ray9Rect.Intersects(brushRect))
                {
                    ray9.Tint = Color.Yellow;
                }
                if (ray10Rect.Intersects(brushRect))
                {
                    ray10.Tint = Color.Yellow;
                }
                if (ray11Rect.Intersects(brushRect))
                {
                    ray11.Tint = Color.Yellow;
                }
                if (ray12Rect.Intersects(brushRect))
                {
                    ray12.Tint = Color.Yellow;
                }
                if (sailLeftRect.Intersects(brushRect))
                {
                    sailLeft.Tint = Color.Yellow;
                }
                if (sailRightRect.Intersects(brushRect))
                {
                    sailRight.Tint = Color.Yellow;
                }
                if (seaRect.Intersects(brushRect))
                {
                    ocean.Tint = Color.Yellow;
                }
                if (skyRect.Intersects(brushRect))
                {
                    sky.Tint = Color.Yellow;
                }
                if (sunRect.Intersects(brushRect))
                {
                    sun.Tint = Color.Yellow;
                }
                if (treeTopRect.Intersects(brushRect))
                {
                    treeTop.Tint = Color.Yellow;
                }
                if (treeTrunkRect.Intersects(brushRect))
                {
                    trunk.Tint = Color.Yellow;
                }
            }// End Yellow

            // Color Green
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.A))
            {
                // Green runs last of the four, so it wins whenever it is pressed together with any
                // other color.
                if (boatRect.Intersects(brushRect))
                {
                    boat.Tint = Color.Green;
                }
                if (chestRect.Intersects(brushRect))
                {
                    chest.Tint = Color.Green;
                }
                if (cloud1Rect.Intersects(brushRect))
                {
                    cloud1.Tint = Color.Green;
                }
                if (cloud2Rect.Intersects(brushRect))
                {
                    cloud2.Tint = Color.Green;
                }
                if (islandRect.Intersects(brushRect))
                {
                    island.Tint = Color.Green;
                }
                if (ray1Rect.Intersects(brushRect))
                {
                    ray1.Tint = Color.Green;
                }
                if (ray2Rect.Intersects(brushRect))
                {
                    ray2.Tint = Color.Green;
                }
                if (ray3Rect.Intersects(brushRect))
                {
                    ray3.Tint = Color.Green;
                }
                if (ray4Rect.Intersects(brushRect))
                {
                    ray4.Tint = Color.Green;
                }
                if (ray5Rect.Intersects(brushRect))
                {
                    ray5.Tint = Color.Green;
                }
                if (ray6Rect.Intersects(brushRect))
                {
                    ray6.Tint = Color.Green;
                }
                if (ray7Rect.Intersects(brushRect))
                {
                    ray7.Tint = Color.Green;
                }
                if (ray8Rect.Intersects(brushRect))
                {
                    ray8.Tint = Color.Green;
                }
                if (ray9Rect.Intersects(brushRect))
                {
                    ray9.Tint = Color.Green;
                }
                if (ray10Rect.Intersects(brushRect))
                {
                    ray10.Tint = Color.Green;
                }
                if (ray11Rect.Intersects(brushRect))
                {
                    ray11.Tint = Color.Green;
                }
                if (ray12Rect.Intersects(brushRect))
                {
                    ray12.Tint = Color.Green;
                }
                if (sailLeftRect.Intersects(brushRect))
                {
                    sailLeft.Tint = Color.Green;
                }
                if (sailRightRect.Intersects(brushRect))
                {
                    sailRight.Tint = Color.Green;
                }
                if (seaRect.Intersects(brushRect))
                {
                    ocean.Tint = Color.Green;
                }
                if (skyRect.Intersects(brushRect))
                {
                    sky.Tint = Color.Green;
                }
                if (sunRect.Intersects(brushRect))
                {
                    sun.Tint = Color.Green;
                }
                if (treeTopRect.Intersects(brushRect))
                {
                    treeTop.Tint = Color.Green;
                }
                if (treeTrunkRect.Intersects(brushRect))
                {
                    trunk.Tint = Color.Green;
                }
            }// End Green
            // Base input handling runs after all of this screen's checks, including after the swap
            // request above.
            base.HandleInput();
        }

        /// <summary>
        /// The order of steps matters. brushRect is taken from the position the previous frame's
        /// HandleInput left, before clamping; then the brush is clamped; then HandleInput moves it
        /// again. So a frame's hit tests use last frame's position, and the drawn brush can sit one
        /// pixel past the safe area until the next Update clamps it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Game.IsActive is false while the window lacks focus. The IsSongPaused checks make
            // pause and resume fire once per focus change rather than every frame.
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

            // The hit box runs from five pixels before the brush position to five after it on each
            // axis. The int cast truncates toward zero, so a position of (100.7, 50.2) gives
            // brushRect (95, 45, 10, 10).
            brushRect.X = (int)(brush.Position.X - 5);
            brushRect.Y = (int)(brush.Position.Y - 5);

            // MathHelper.Clamp keeps X between SafeArea Left and Right and Y between Top and
            // Bottom, both ends included. For example, with Left 64 and Right 1216, an X of 1230
            // becomes 1216 and an X of 20 becomes 64.
            brush.Position = new Vector2(MathHelper.Clamp(brush.Position.X, base.ScreenManager.SafeArea.Left,
                base.ScreenManager.SafeArea.Right), MathHelper.Clamp(brush.Position.Y,
                base.ScreenManager.SafeArea.Top, base.ScreenManager.SafeArea.Bottom));

            // HandleInput is driven from here, so input is read only while Update runs.
            HandleInput();
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws back to front within one SpriteBatch: parts first, then the outline over them,
        /// then the brush, the panel and the mouse text. Each later item covers earlier ones where
        /// they overlap.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            // new Color(tint, alpha) keeps the painted color and takes TransitionAlpha as its
            // alpha, so all parts fade by the same amount as the base screen reports.
            sky.Draw(spriteBatch, new Color(sky.Tint, TransitionAlpha));
            ocean.Draw(spriteBatch, new Color(ocean.Tint, TransitionAlpha));
            island.Draw(spriteBatch, new Color(island.Tint, TransitionAlpha));
            chest.Draw(spriteBatch, new Color(chest.Tint, TransitionAlpha));
            boat.Draw(spriteBatch, new Color(boat.Tint, TransitionAlpha));
            cloud2.Draw(spriteBatch, new Color(cloud2.Tint, TransitionAlpha));
            cloud1.Draw(spriteBatch, new Color(cloud1.Tint, TransitionAlpha));
            ray1.Draw(spriteBatch, new Color(ray1.Tint, TransitionAlpha));
            ray2.Draw(spriteBatch, new Color(ray2.Tint, TransitionAlpha));
            ray3.Draw(spriteBatch, new Color(ray3.Tint, TransitionAlpha));
            ray4.Draw(spriteBatch, new Color(ray4.Tint, TransitionAlpha));
            ray5.Draw(spriteBatch, new Color(ray5.Tint, TransitionAlpha));
            ray6.Draw(spriteBatch, new Color(ray6.Tint, TransitionAlpha));
            ray7.Draw(spriteBatch, new Color(ray7.Tint, TransitionAlpha));
            ray8.Draw(spriteBatch, new Color(ray8.Tint, TransitionAlpha));
            ray9.Draw(spriteBatch, new Color(ray9.Tint, TransitionAlpha));
            ray10.Draw(spriteBatch, new Color(ray10.Tint, TransitionAlpha));
            ray11.Draw(spriteBatch, new Color(ray11.Tint, TransitionAlpha));
            ray12.Draw(spriteBatch, new Color(ray12.Tint, TransitionAlpha));
            sailLeft.Draw(spriteBatch, new Color(sailLeft.Tint, TransitionAlpha));
            sailRight.Draw(spriteBatch, new Color(sailRight.Tint, TransitionAlpha));
            sun.Draw(spriteBatch, new Color(sun.Tint, TransitionAlpha));
            // The trunk is drawn before treeTop, so the tree top covers the trunk where they
            // overlap.
            trunk.Draw(spriteBatch, new Color(trunk.Tint, TransitionAlpha));
            treeTop.Draw(spriteBatch, new Color(treeTop.Tint, TransitionAlpha));

            // The outline is stretched to a ScreenWidth by ScreenHeight rectangle whatever its
            // texture size. It is drawn white, so its own colors show unchanged apart from the
            // fade.
            outline.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
               new Color(Color.White, TransitionAlpha));

            // Drawn after the outline so the brush stays visible on top of the lines.
            brush.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));

            // The panel is the last sprite drawn, covering the page and brush while it is open.
            if (showInstruct)
            {
                instructions.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));
            }

            // Reads the mouse directly rather than through screenManager.Input, then prints its x
            // and y in blue at the cursor point itself.
            MouseState mouse = Mouse.GetState();
            screenManager.GameText.Draw(mouse.X.ToString() + ", " + mouse.Y.ToString(), new Vector2(
                mouse.X, mouse.Y), Color.Blue);

            // The batch is ended before base.Draw, so anything the base class draws falls outside
            // this Begin and End pair.
            spriteBatch.End();
            base.Draw(spriteBatch);
        }
    }
}

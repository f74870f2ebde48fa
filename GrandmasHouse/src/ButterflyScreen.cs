/*
 * Runs a butterfly-swatting minigame in which ten Butterfly objects loop along two shared waypoint
 * lists. Each Update advances every butterfly and, while the character is Swatting, removes the
 * first one within 100 units of a hand point 150 units to the side the character faces. Each catch
 * adds a stamp to a column on the right. An empty list sets gameWon, which shows the good job
 * sprite until B rebuilds the butterflies and clears the stamps. HandleInput, called from Update,
 * walks the character, starts swats and returns to the main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace GrandmasHouse
{
    public class Butterfly
    {
        Sprite butterflySprite;
        /// <summary>
        /// The list is kept by reference, so all butterflies on one path share the same list
        /// object; currWaypoint indexes into it and wraps to 0 after the last point.
        /// </summary>
        List<Vector2> waypoints;
        int currWaypoint;
        float rotation;
        Random rand;
        Color color;
        public Vector2 Position
        {
            get
            {
                return butterflySprite.Position;
            }
        }
        /// <summary>
        /// The initial heading is computed from the sprite's starting position before the sprite is
        /// placed on its waypoint, so the first Update finds it within 100 units and moves on.
        /// Worked: index 1 of the first path starts at (625, 215) and first heads for (964, 91).
        /// </summary>
        public Butterfly(List<Vector2> waypoints, int currWaypoint, Color color)
        {
            this.waypoints = waypoints;
            this.currWaypoint = currWaypoint;
            butterflySprite = new Sprite(1, 2, 50, 50, 2, 10f);
            rand = new Random();
            this.color = color;
            rotation = Movement.TurnToTarget(butterflySprite.Position, this.waypoints[this.currWaypoint], rotation, rand.Next(7, 30) / 1000f);
            butterflySprite.Position = this.waypoints[this.currWaypoint];
            
        }
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            butterflySprite.LoadContent(content, "Butterfly//butterfly sprites");
        }

        /// <summary>
        /// Each call passes TurnToTarget a random rate of rand.Next(20, 30) / 1000, 0.020 to 0.029,
        /// then moves 3 units along the new heading; within 100 units the index advances, so on the
        /// eight-point path index 7 wraps to 0.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            butterflySprite.Update(gameTime);
            rotation = Movement.TurnToTarget(butterflySprite.Position, waypoints[currWaypoint], rotation, rand.Next(20, 30) / 1000f);
            butterflySprite.Rotation = rotation;
            butterflySprite.Position += Movement.MoveDirection(rotation, 3f);
            if (Vector2.Distance(butterflySprite.Position, waypoints[currWaypoint]) < 100)
            {
                if (currWaypoint < waypoints.Count() - 1)
                    currWaypoint++;
                else
                    currWaypoint = 0;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            butterflySprite.Tint = color;
            butterflySprite.Draw(spriteBatch);
        }
    }
    public class ButterflyScreen : Screen
    {
        public enum State { Swatting, walking, None };
        List<Vector2> waypoints1 = new List<Vector2>();
        List<Vector2> waypoints2 = new List<Vector2>();
        /// <summary>
        /// Swatting lasts until HandleInput sees LoopNumber 0 on the character; Update only catches
        /// butterflies in that state.
        /// </summary>
        State currState;

        Sprite MainBackground, character;
        List<Butterfly> butterflys;
        /// <summary>
        /// One stamp per catch; the count sets the row of the next stamp.
        /// </summary>
        List<Sprite> stamps;
        Sprite goodJob;
        bool gameWon;

        
        public ButterflyScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            currState = State.None;

            //creates the waypoints for the butterflies
            waypoints1.Add(new Vector2(248, 82));
            waypoints1.Add(new Vector2(625, 215));
            waypoints1.Add(new Vector2(964, 91));
            waypoints1.Add(new Vector2(1118, 284));
            waypoints1.Add(new Vector2(986, 495));
            waypoints1.Add(new Vector2(721, 405));
            waypoints1.Add(new Vector2(583, 522));
            waypoints1.Add(new Vector2(409, 393));
            waypoints1.Add(new Vector2(223, 476));
            waypoints1.Add(new Vector2(160, 278));


            // The second path has eight points; starting indices 0, 2, 4, 6 and 7 spread its five
            // butterflies along it, as indices 0 to 4 do on the ten-point path.
            waypoints2.Add(new Vector2(169, 375));
            waypoints2.Add(new Vector2(261, 530));
            waypoints2.Add(new Vector2(452, 448));
            waypoints2.Add(new Vector2(655, 555));
            waypoints2.Add(new Vector2(1030, 445));
            waypoints2.Add(new Vector2(945, 145));
            waypoints2.Add(new Vector2(600, 292));
            waypoints2.Add(new Vector2(273, 154));
            
            stamps = new List<Sprite>();
           
            butterflys = new List<Butterfly>();
         
            butterflys.Add(new Butterfly(waypoints1, 0, Color.White));
            butterflys.Add(new Butterfly(waypoints1, 1, Color.Red));
            butterflys.Add(new Butterfly(waypoints1, 2, Color.Purple));
            butterflys.Add(new Butterfly(waypoints1, 3, Color.Blue));
            butterflys.Add(new Butterfly(waypoints1, 4, Color.Green));


            butterflys.Add(new Butterfly(waypoints2, 0, Color.Yellow));
            butterflys.Add(new Butterfly(waypoints2, 2, Color.Coral));
            butterflys.Add(new Butterfly(waypoints2, 4, Color.DarkKhaki));
            butterflys.Add(new Butterfly(waypoints2, 6, Color.Orange));
            butterflys.Add(new Butterfly(waypoints2, 7, Color.Turquoise));


            MainBackground = new Sprite();
            character = new Sprite(1, 4, 280, 320, 4, 7.5f);
            character.AddAnimation("swat",5,  12, true, Color.White);
            character.Position = new Vector2(300, 500);

            goodJob = new Sprite();
            goodJob.Position = ScreenManager.ScreenCenter;

            
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// HandleInput calls this again on a reset, reloading the background, character and good
        /// job sprites along with the new butterflies.
        /// </summary>
        public override void LoadContent()
        {
            MainBackground.LoadContent(screenManager.Content, @"Butterfly//Butterfly Game Background");
            character.LoadContent(screenManager.Content, @"Butterfly//butterflyboy");
            goodJob.LoadContent(screenManager.Content, @"Butterfly//good job");
            foreach (Butterfly butterfly in butterflys)
            {
                butterfly.LoadContent(screenManager.Content);
            }
            base.LoadContent();
        }

        public override void HandleInput()
        {
            // fps is zeroed when the frame is below 4 unless a branch below sets it to 7.5 or 15
            // in the same call.
            if (character.CurrFrame < 4) character.fps = 0;

            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadLeft) || screenManager.Input.isHoldingKey(Keys.Left))
            {
                if (currState != State.Swatting)
                {
                    character.PlayAnimation("NONE");
                    character.Effect = SpriteEffects.None;
                    character.Position -= new Vector2(3, 0);
                    character.fps = 7.5f;
                    // Facing left pivots on half the frame width, while facing right pins origin X
                    // at 100, so the flipped sprite turns about a different point.
                    character.Origin = new Vector2(character.FrameRect.Width / 2, character.Origin.Y);
                    currState = State.walking;
                }
            }
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadRight) || screenManager.Input.isHoldingKey(Keys.Right))
            {
                if (currState != State.Swatting)
                {
                    character.PlayAnimation("NONE");
                    character.Effect = SpriteEffects.FlipHorizontally;
                    character.Position += new Vector2(3, 0);
                    character.fps = 7.5f;
                    character.Origin = new Vector2(100, character.Origin.Y);
                 
                    currState = State.walking;
                }
            }
            // Gamepad A counts while held, Enter only on the press; a swat runs at 15 fps and
            // plays "swat" unless that sound is still playing, and walking is ignored until the
            // state leaves Swatting.
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.Enter))
            {
                if (currState != State.Swatting)
                {
                    currState = State.Swatting;
                    character.fps = 15f;
                    if (!screenManager.AudioManager.IsSoundPlaying("swat"))
                        screenManager.AudioManager.PlaySound("swat");
                    character.PlayAnimation("swat");
                }
            }
            // A newly built MainMenuScreen is passed to ReplaceScreen under the MainMenu name
            // before this "Butterfly" screen is swapped for "MainMenu".
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back) || screenManager.Input.keyPressed(Keys.Escape))
            {
                screenManager.AudioManager.PlaySong("Happy Boy", true);
                screenManager.ReplaceScreen("MainMenu", "MainMenu", new MainMenuScreen(screenManager));
                screenManager.SwapScreen("Butterfly", "MainMenu");
            }
            character.Position = new Vector2(MathHelper.Clamp(character.Position.X, screenManager.SafeArea.Left, screenManager.SafeArea.Right), character.Position.Y);
            // LoopNumber 0 on the character returns currState to None, ending a walk or swat
            // state.
            if (character.LoopNumber == 0)
                currState = State.None;

            // B only acts after a win: it builds the same ten butterflies as the constructor,
            // reloads content so the new sprites get textures, and clears the stamps so the next
            // one returns to the top row.
            if (gameWon)
            {
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.B) || screenManager.Input.keyPressed(Keys.B))
                {
                    gameWon = false;
                    butterflys = new List<Butterfly>();

                    butterflys.Add(new Butterfly(waypoints1, 0, Color.White));
                    butterflys.Add(new Butterfly(waypoints1, 1, Color.Red));
                    butterflys.Add(new Butterfly(waypoints1, 2, Color.Purple));
                    butterflys.Add(new Butterfly(waypoints1, 3, Color.Blue));
                    butterflys.Add(new Butterfly(waypoints1, 4, Color.Green));


                    butterflys.Add(new Butterfly(waypoints2, 0, Color.Yellow));
                    butterflys.Add(new Butterfly(waypoints2, 2, Color.Coral));
                    butterflys.Add(new Butterfly(waypoints2, 4, Color.DarkKhaki));
                    butterflys.Add(new Butterfly(waypoints2, 6, Color.Orange));
                    butterflys.Add(new Butterfly(waypoints2, 7, Color.Turquoise));
                    LoadContent();
                    stamps.Clear();
                }
            }
            base.HandleInput();
        }
        public override void Update(GameTime gameTime)
        {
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
            foreach (Butterfly butterfly in butterflys)
            {
                butterfly.Update(gameTime);
                // Worked: a character at (300, 500) facing left reaches butterflies within 100
                // units of (150, 500); flipped, the hand point moves to (450, 500).
                Vector2 handPosition = new Vector2(-150, 0);
                if (character.Effect == SpriteEffects.FlipHorizontally)
                {
                    handPosition.X = 150;
                }
                if (Vector2.Distance(character.Position + handPosition, butterfly.Position) < 100)
                {
                    if (currState == State.Swatting)
                    {
                        // The break is needed because changing the list inside its foreach would
                        // make the next enumeration step throw, so at most one butterfly is caught
                        // per Update.
                        butterflys.Remove(butterfly);
                        Sprite stamp = new Sprite();
                        // Stamps stack 53 pixels apart at X 1119: the first at Y 120, the second
                        // at 173, the tenth at 597.
                        stamp.Position = new Vector2(1119, 120 + stamps.Count * 53);
                        stamp.LoadContent(screenManager.Content, @"Butterfly//butterfly");

                        stamps.Add(stamp);
                        break;
                    }
                }
            }
            // The flag is set on every Update while the list is empty and cleared only by the B
            // reset.
            if (butterflys.Count == 0)
            {
                gameWon = true;
                
            }
            character.Update(gameTime);
            HandleInput();
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Layers go background, stamps, character, butterflies, then good job after a win;
            // only the background, character and good job use TransitionAlpha.
            MainBackground.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, base.TransitionAlpha));
            foreach (Sprite stamp in stamps)
            {
                stamp.Draw(spriteBatch);
            }
            character.Draw(spriteBatch, character.Position, new Color(Color.White, base.TransitionAlpha));
            foreach (Butterfly butterfly in butterflys)
                butterfly.Draw(spriteBatch);
            if (gameWon)
                goodJob.Draw(spriteBatch, new Color(Color.White, base.TransitionAlpha));
            base.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}

/*
 * Runs a backyard screen where the player drives a toy car over a background picture and gets
 * sounds from it. The D-pad or arrow keys move the car, A and Y play horn and rev sounds, and Back
 * or Escape plays "Happy Boy" and swaps to "MainMenu". Each Update runs in a fixed order: pause or
 * resume the song with window focus, scale the car by its height on screen, clamp it to the safe
 * area and save that position. It then applies input and puts the saved position back if the car
 * hits an obstacle. Draw shows only the background and the car, both faded by TransitionAlpha.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using XNALibrary;

namespace GrandmasHouse
{
    public class RaceCarScreen: Screen
    {
        //Background Sprite
        Sprite background;


        Sprite car;
        Sprite carCollision;

        Sprite tree;
        Sprite bench;
        Sprite dogHouse;
        Sprite swing;
        Sprite rocks;

        /// <summary>
        /// Obstacles in screen pixels: the rectangles are tested against the car's SpriteRect,
        /// while flowerVec and treeVec are circle centres tested by distance in Update (radius 80
        /// and 110).
        /// </summary>
        Rectangle swingRect = new Rectangle(1063, 151, 138, 100);
        Vector2 flowerVec = new Vector2(634, 500);
        Rectangle treeRect = new Rectangle(110, 100, 47, 200);
        Vector2 treeVec = new Vector2(133, 133);
        Rectangle dogHouseRect = new Rectangle(375, 244, 75, 56);
        Rectangle benchRect = new Rectangle(577, 109, 131, 61);

        /// <summary>
        /// The clamped position from before this frame's input, put back when the moved car hits an
        /// obstacle.
        /// </summary>
        Vector2 prevPos;

        public RaceCarScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            background = new Sprite();

            car = new Sprite();
            carCollision = new Sprite();

            tree = new Sprite();
            tree.Position = new Vector2(130, 195);

            bench = new Sprite();
            // A scale of 4 enlarges the scenery art, and the positions place it over the matching
            // spots of the background.
            bench.Scale = new Vector2(4f, 4f);
            bench.Position = new Vector2(650, 160);

            dogHouse = new Sprite();
            dogHouse.Scale = new Vector2(4f, 4f);
            dogHouse.Position = new Vector2(410, 280);

            swing = new Sprite();
            swing.Position = new Vector2(1134, 213);
            swing.Scale = new Vector2(4f, 4f);

            rocks = new Sprite();
            rocks.Position = new Vector2(633, 504);
            rocks.Scale = new Vector2(4f, 4f);

            // The car starts at the screen centre.
            car.Position = ScreenManager.ScreenCenter;
        }
        public override void Initialize()
        {
            base.Initialize();
        }
        public override void LoadContent()
        {
            background.LoadContent(screenManager.Content, "Race Car//car background");

            car.LoadContent(screenManager.Content, "Race Car//car");
            carCollision.LoadContent(screenManager.Content, "Race Car//carCollision");

            tree.LoadContent(screenManager.Content, "Race Car//tree");
            bench.LoadContent(screenManager.Content, "Race Car//bench");
            dogHouse.LoadContent(screenManager.Content, "Race Car//Dog House");
            swing.LoadContent(screenManager.Content, "Race Car//swing");
            rocks.LoadContent(screenManager.Content, "Race Car//rocks");

            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState == ScreenState.Active)
            {
                // Each held direction moves the car 2 pixels per call, and left and right also
                // flip the sprite so it faces the way it drives.
                if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadLeft) || screenManager.Input.isHoldingKey(Keys.Left))
                {
                    car.Effect = SpriteEffects.FlipHorizontally;
                    car.Position += new Vector2(-2, 0);
                }
                if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadRight) || screenManager.Input.isHoldingKey(Keys.Right))
                {
                    car.Effect = SpriteEffects.None;
                    car.Position += new Vector2(2, 0);
                }
                if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadUp) || screenManager.Input.isHoldingKey(Keys.Up))
                {
                    // Upward moves stop once Y is 141 or less, so the car can't drive above that
                    // line; downward moves are limited only by the safe-area clamp in Update.
                    if (car.Position.Y > 141)
                        car.Position += new Vector2(0, -2);
                }
                if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadDown) || screenManager.Input.isHoldingKey(Keys.Down))
                {
                    car.Position += new Vector2(0, 2);

                }
                // The pad button counts only on the frame it is pressed, but the key counts while
                // held, so the IsSoundPlaying check keeps a held key from restarting the sound
                // every frame.
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) || screenManager.Input.isHoldingKey(Keys.A))
                {
                    if (!screenManager.AudioManager.IsSoundPlaying("horn"))
                        screenManager.AudioManager.PlaySound("horn");
                }
                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Y) || screenManager.Input.isHoldingKey(Keys.Y))
                {
                    if (!screenManager.AudioManager.IsSoundPlaying("rev"))
                        screenManager.AudioManager.PlaySound("rev");
                }

                if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back) || screenManager.Input.isHoldingKey(Keys.Escape))
                {
                    // Plays the menu song and swaps this screen, known to the manager as "Car",
                    // for "MainMenu".
                    screenManager.AudioManager.PlaySong("Happy Boy", true);
                    screenManager.SwapScreen("Car", "MainMenu");
                }
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            //Mutes music when alt+tab pressed
            if (!ScreenManager.Game.IsActive)
            {
                // Pauses the song while the game window is out of focus and resumes it once focus
                // returns.
                if (!screenManager.AudioManager.IsSongPaused)
                    screenManager.AudioManager.PauseSong();
            }
            else
            {
                if (screenManager.AudioManager.IsSongPaused)
                    screenManager.AudioManager.ResumeSong();
            }


            // Scale is Y/648 + 0.5, so the car looks bigger lower on screen: Y=0 gives 0.5, Y=324
            // gives 1.0 and Y=648 gives 1.5.
            car.Scale = new Vector2((car.Position.Y / 648) + .5f, (car.Position.Y / 648) + .5f);
            // The collision sprite follows the car's position from before the clamp.
            carCollision.Position = car.Position;
            car.Position = new Vector2(MathHelper.Clamp(car.Position.X, base.ScreenManager.SafeArea.Left, base.ScreenManager.SafeArea.Right), MathHelper.Clamp(car.Position.Y, base.ScreenManager.SafeArea.Top, base.ScreenManager.SafeArea.Bottom));

            // Saved after clamping, so going back to it never leaves the car outside the safe
            // area.
            prevPos = car.Position;

            // Input runs here so the collision checks below test the position this frame's input
            // produced.
            HandleInput();
            //Collisions
            if (Vector2.Distance(car.Position, new Vector2(872,316)) < 50 )
            {
                if (!screenManager.AudioManager.IsSoundPlaying("dog"))
                    screenManager.AudioManager.PlaySound("dog");
            }
            if (Vector2.Distance(car.Position, new Vector2(313, 392)) < 50)
            {
                if (!screenManager.AudioManager.IsSoundPlaying("cat"))
                    screenManager.AudioManager.PlaySound("cat");
            }
            // Any hit puts back the whole move on both axes. For example, a car at (133, 200) is
            // 67 pixels from treeVec, under 110, so it returns to prevPos.
            if (car.SpriteRect.Intersects(dogHouseRect) || car.SpriteRect.Intersects(benchRect) || car.SpriteRect.Intersects(swingRect) || car.SpriteRect.Intersects(treeRect) || Vector2.Distance(car.Position, treeVec) < 110 || Vector2.Distance(car.Position, flowerVec) < 80)
            {
                car.Position = prevPos;
            }

            // Same exit check as in HandleInput.
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back) || screenManager.Input.isHoldingKey(Keys.Escape))
            {
                screenManager.AudioManager.PlaySong("Happy Boy", true);
                screenManager.SwapScreen("Car", "MainMenu");
            }


            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            // The background is stretched over the whole screen.
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight),
                new Color(Color.White, TransitionAlpha));

            // Drawn with the scale and flip set in Update and HandleInput.
            car.Draw(spriteBatch, new Color(Color.White, TransitionAlpha));

            spriteBatch.End();
            base.Draw(spriteBatch);
        }
    }
}

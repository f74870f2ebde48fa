/*
 * Runs a bubble-catching minigame from a pool of twenty Bubble objects created up front and
 * reused, each cycling from None (idle) to Dropping to Animating and back to None. Update releases
 * one idle bubble after a random wait of 0 to 6 whole seconds. It pops bubbles that pass Y 540 or
 * touch the character, and returns finished pops to the pool. It then calls HandleInput, which
 * walks and jumps the character, and applies velocity and gravity with a floor at Y 450. Draw
 * renders the background and character, then the bubbles in a second alpha-blended batch.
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
    public class Bubble
    {
        public enum BubbleState { Dropping, None, Animating};
        public BubbleState bubbleState;

        public Sprite bubble;
        public Vector2 position;

        public Bubble(Vector2 pos, BubbleState state)
        {
            bubbleState = state;
            bubble = new Sprite(1, 2, 140, 140, 2, 10f);
            bubble.Play(0, true);
            position = pos;
            bubble.Position = pos;
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            bubble.LoadContent(content, "Bubble Game\\bubble");
        }

        /// <summary>
        /// Only Dropping bubbles move, one pixel per call, so a bubble released at Y -20 passes the
        /// screen's pop line of 540 after 561 calls; the sprite is still synced and updated in
        /// every state, so a pop keeps animating after the bubble stops.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (bubbleState == BubbleState.Dropping)
                position += new Vector2(0, 1);
            bubble.Position = position;
            bubble.Update(gameTime);

        }
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            if(bubbleState != BubbleState.None)
            bubble.Draw(spriteBatch, color);
        }
    }
    public class BubbleScreen : Screen
    {
        public enum States {  Jumping, walking, None };
        States currState;

        Sprite background, character;
        Vector2 velocity, gravity;
        Random rand = new Random();

        List<Bubble> bubbles;
        /// <summary>
        /// collectedTime counts seconds since the last release; timeTilNextBubble comes from
        /// rand.Next(7), a whole number from 0 to 6, and a release happens once collectedTime
        /// exceeds it.
        /// </summary>
        float timeTilNextBubble, collectedTime;

        public BubbleScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            currState = States.None;
            bubbles = new List<Bubble>();
            // All twenty bubbles wait above the screen at Y -20 at a random X inside the safe
            // area; only bubble 0 starts falling, and Update releases the rest.
            for (int i = 0; i < 20; ++i)
            {

                bubbles.Add(new Bubble(new Vector2(rand.Next(ScreenManager.SafeArea.Left, ScreenManager.SafeArea.Right), -20), Bubble.BubbleState.None));
            }
            bubbles[0].bubbleState = Bubble.BubbleState.Dropping;
            timeTilNextBubble = rand.Next(7);

            background = new Sprite();
            character = new Sprite(1, 10, 160, 270, 10, 10f);
            character.Position = new Vector2(200, 450);
            character.AddAnimation("walk", 0, 5, true, Color.White);
            character.AddAnimation("jump", 6, 10, false, Color.White);
            gravity = new Vector2(0, 1f);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            foreach (Bubble bubble in bubbles)
                bubble.LoadContent(screenManager.Content);
            background.LoadContent(screenManager.Content, "Bubble Game\\Bubble game background");
            character.LoadContent(screenManager.Content, "Bubble Game\\bubble character");
            

            base.LoadContent();
        }

        #region Input
        public override void HandleInput()
        {
            // fps is zeroed whenever the current frame is below 4; each walk or jump branch below
            // sets it back to 7.5 in the same call, so it stays 0 only when none of them runs.
            if (character.CurrFrame < 4)character.fps = 0;
            // Left and right are checked independently: holding both moves 3 left then 3 right for
            // no net change, and the right branch leaves the sprite flipped. Both are ignored
            // while Jumping.
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadLeft) || screenManager.Input.isHoldingKey(Keys.Left))
            {
                if (currState != States.Jumping)
                {
                    if (!character.IsAnimationPlaying("walk"))
                        character.PlayAnimation("walk", -1);
                    character.Effect = SpriteEffects.None;
                    character.Position -= new Vector2(3, 0);
                    character.fps = 7.5f;
                    currState = States.walking;
                }
            }
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.DPadRight) || screenManager.Input.isHoldingKey(Keys.Right))
            {
                if (currState != States.Jumping)
                {
                    if (!character.IsAnimationPlaying("walk"))
                        character.PlayAnimation("walk", -1);
                    character.Effect = SpriteEffects.FlipHorizontally;
                    character.Position += new Vector2(3, 0);
                    character.fps = 7.5f;
                    currState = States.walking;
                }
            }
            // Gamepad A counts while held, Enter only on the press; a jump starts only when not
            // already Jumping. Worked: with gravity 1 per Update, speed -15 lifts the character 15
            // + 14 + ... + 1 = 120 pixels over 15 updates before it falls back.
            if (screenManager.Input.IsButtonDown(screenManager.Player.Index, Buttons.A) || screenManager.Input.keyPressed(Keys.Enter))
            {
                if (currState != States.Jumping)
                {
                    currState = States.Jumping;
                    character.fps = 7.5f;
                    character.PlayAnimation("jump");
                    velocity = new Vector2(0, -15f);
                }
            }
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.Back) || screenManager.Input.keyPressed(Keys.Escape))
            {
                screenManager.AudioManager.PlaySong("Happy Boy", true);
                screenManager.SwapScreen("Bubbles", "MainMenu");
            }
            character.Position = new Vector2(MathHelper.Clamp(character.Position.X, screenManager.SafeArea.Left, screenManager.SafeArea.Right), character.Position.Y);
            // A jump clip reporting LoopNumber 0 is put back on the walk clip at frame 0, and the
            // next check clears currState to None, so walking and jumping are accepted again.
            if (character.IsAnimationPlaying("jump"))
            {
                if (character.LoopNumber == 0) 
                {
                    character.PlayAnimation("walk", -1);
                    character.CurrFrame = 0;
                }
            }
            if (character.LoopNumber == 0) 
            currState = States.None;
            base.HandleInput();
        }
        #endregion

        #region Update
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
            collectedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Worked: with timeTilNextBubble 3, the first Update after 3.0 seconds picks the
            // lowest-index idle bubble, places it at a random X at Y -20 and sets it Dropping; a
            // draw of 0 releases on the next Update.
            if (collectedTime > timeTilNextBubble)
            {
                // If no bubble is idle, idleBubble stays 0 and bubble 0 is pulled back to the top,
                // even if it is still falling or popping.
                int idleBubble = 0;
                for (int i = 0; i < bubbles.Count; ++i )
                {
                    if (bubbles[i].bubbleState == Bubble.BubbleState.None)
                    {
                        idleBubble = i;
                        break;
                    }
                }
                bubbles[idleBubble].position = new Vector2(rand.Next(ScreenManager.SafeArea.Left, ScreenManager.SafeArea.Right), -20);
                bubbles[idleBubble].bubbleState = Bubble.BubbleState.Dropping;
                bubbles[idleBubble].bubble.Play(0, true);
                timeTilNextBubble = rand.Next(7);
                collectedTime = 0;
            }
            foreach (Bubble bubble in bubbles)
            {
                // A Dropping bubble past Y 540 plays "pop" unless one is already playing, then
                // switches to clip 1 and Animating; the Dropping check keeps a bubble that is
                // already popping from restarting.
                if (bubble.position.Y > 540)
                {
                    if (!screenManager.AudioManager.IsSoundPlaying("pop") && bubble.bubbleState == Bubble.BubbleState.Dropping)
                        screenManager.AudioManager.PlaySound("pop");
                    if (bubble.bubbleState == Bubble.BubbleState.Dropping)
                    {
                        bubble.bubble.Play(1, true);
                        bubble.bubbleState = Bubble.BubbleState.Animating;
                    }
                }
                // Touching the character pops a falling bubble exactly as reaching the bottom
                // does.
                if (bubble.bubble.SpriteRect.Intersects(character.SpriteRect))
                {
                    if (!screenManager.AudioManager.IsSoundPlaying("pop") && bubble.bubbleState == Bubble.BubbleState.Dropping)
                        screenManager.AudioManager.PlaySound("pop");
                    if (bubble.bubbleState == Bubble.BubbleState.Dropping)
                    {
                        bubble.bubble.Play(1, true);
                        bubble.bubbleState = Bubble.BubbleState.Animating;
                    }
                }
                // A nonzero LoopNumber ends the pop and returns the bubble to the pool, where the
                // release step can reuse it.
                if (bubble.bubble.LoopNumber != 0 && bubble.bubbleState == Bubble.BubbleState.Animating)
                {
                    bubble.bubbleState = Bubble.BubbleState.None;
                   
                }
            }
            HandleInput();
            character.Update(gameTime);
        
            base.Update(gameTime);
           
            character.Position += velocity;
            velocity += gravity;

            foreach (Bubble bubble in bubbles)
            {
                bubble.Update(gameTime);
            }
            
            // Landing snaps the character to Y 450, clears velocity and returns currState to None,
            // so a new jump can start.
            if (character.Position.Y > 450)
            {
                character.SetPositionY(450);
                velocity = Vector2.Zero;
                currState = States.None;
            }
        }
        #endregion

        #region Draw
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            background.Draw(spriteBatch, new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight), new Color(Color.White, base.TransitionAlpha));
            character.Draw(spriteBatch, new Color(Color.White, base.TransitionAlpha));
            spriteBatch.End();

            // Bubbles use a back-to-front alpha-blended batch with alpha 125 times
            // TransitionPosition cast to a byte, e.g. 0.5 gives 62.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            foreach (Bubble bubble in bubbles)
                bubble.Draw(spriteBatch,new Color(Color.White,(byte) (125*base.TransitionPosition)));

            base.Draw(spriteBatch);
            spriteBatch.End();
        }
        #endregion

    }
}

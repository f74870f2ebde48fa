/*
 * Horizontal carousel menu of game thumbnails. Each Update lays the sprites out around the
 * selected one and then reads left/right input to move the selection. Draw orders the sprites by
 * depth so the selected one is in front. The sprite list, not menuEntries, sets the wrap range,
 * and HandleMenuInput is not used here. One shadow sprite is drawn under every entry, with its
 * depth and scale set again before each draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public class OtherGamesScreen : MenuScreen
    {
        Sprite shadow;
        Sprite hangEmHigh;
        Sprite mouseMaze;
        Sprite mouseMaze2;
        Sprite mouseMaze3;

        /// <summary>
        /// Carousel items in display order, indexed like selectedEntry; the shadow stays out of
        /// this list, so it is never laid out or selected.
        /// </summary>
        List<Sprite> spriteEntries;
        
        public OtherGamesScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "Hang em High"));
            menuEntries.Add(new MenuEntry(1, "Mouse Maze"));

            spriteEntries = new List<Sprite>();

            shadow = new Sprite();
            shadow.Scale = new Vector2(0.5f, 0.5f);

            hangEmHigh = new Sprite();
            hangEmHigh.Scale = new Vector2(0.5f, 0.5f);
            spriteEntries.Add(hangEmHigh);

            mouseMaze = new Sprite();
            mouseMaze.Scale = new Vector2(0.5f, 0.5f);
            spriteEntries.Add(mouseMaze);

            mouseMaze2 = new Sprite();
            mouseMaze2.Scale = new Vector2(0.5f, 0.5f);
            spriteEntries.Add(mouseMaze2);

            mouseMaze3 = new Sprite();
            mouseMaze3.Scale = new Vector2(0.5f, 0.5f);
            spriteEntries.Add(mouseMaze3);
        }

        public override void LoadContent()
        {
            shadow.LoadContent(screenManager.Content, "Other Games//Shadow");
            hangEmHigh.LoadContent(screenManager.Content, "Other Games//Hang em High");
            mouseMaze.LoadContent(screenManager.Content, "Other Games//Mouse Maze");
            // Both extra maze sprites load the same asset as mouseMaze.
            mouseMaze2.LoadContent(screenManager.Content, "Other Games//Mouse Maze");
            mouseMaze3.LoadContent(screenManager.Content, "Other Games//Mouse Maze");
            
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (screenManager.Input.keyPressed(Keys.Left) ||
                screenManager.Input.ButtonPressed
                (screenManager.Player.Index, Buttons.DPadLeft) ||
                screenManager.Input.ThumbStickTimedLeft
                (screenManager.Player.Index, false))
            {
                screenManager.AudioManager.PlaySound("Click");
                selectedEntry--;
            }
            if (screenManager.Input.keyPressed(Keys.Right) ||
                screenManager.Input.ButtonPressed
                (screenManager.Player.Index, Buttons.DPadRight) ||
                screenManager.Input.ThumbStickTimedRight
                (screenManager.Player.Index, false))
            {
                screenManager.AudioManager.PlaySound("Click");
                selectedEntry++;
            }
            // Wraps over the four sprites: Left at 0 selects 3, and Right at 3 selects 0.
            if (selectedEntry < 0) selectedEntry = spriteEntries.Count - 1;
            if (selectedEntry > spriteEntries.Count - 1) selectedEntry = 0;

            HandleMenuSelection();

            base.HandleInput();
        }

        public void HandleMenuSelection()
        {
            // Confirming takes A on the player's pad or Enter, and the case is chosen by
            // selectedEntry.
            if (screenManager.Input.ButtonPressed(screenManager.Player.Index, Buttons.A) ||
                screenManager.Input.keyPressed(Keys.Enter))
            {
                switch (selectedEntry)
                {
                    case 0:

                        break;

                    case 1:
                        
                        break;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Entries before the selection stack at the safe-area left edge and entries after it
            // at the right edge, each kept clear of the edge by its origin and pushed 10 pixels
            // inward per index. With selection 1, left edge 64 and origin X 100, entry 0 sits at x
            // 164 and entry 3 at Right - 130.
            for (int i = 0; i < spriteEntries.Count; i++)
            {
                if (i < selectedEntry)
					spriteEntries[i].Position = new Vector2(this.ScreenManager.SafeArea.Left + spriteEntries[i].Origin.X + (i * 10), ScreenManager.ScreenCenter.Y);
				else if (i == selectedEntry)
					spriteEntries[i].Position = new Vector2(ScreenManager.ScreenCenter.X, ScreenManager.ScreenCenter.Y);
				else if (i > selectedEntry)
                    spriteEntries[i].Position = new Vector2(this.ScreenManager.SafeArea.Right - spriteEntries[i].Origin.X - (i * 10), ScreenManager.ScreenCenter.Y);
            }

            // Layout uses the selection from before this frame's input, so a change shows in the
            // positions on the next Update.
            HandleInput();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // BackToFront draws larger depths first, so a depth of X/ScreenWidth puts sprites
            // further right behind those on the left, and depth 0 brings the selected one to the
            // front.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            
            for (int i = spriteEntries.Count - 1; i >= 0; i--)
            {
                shadow.Depth = spriteEntries[i].Position.X / ScreenManager.ScreenWidth;
                // The shadow shrinks as X nears the safe-area right edge: at X equal to half of
                // Right, its first scale argument is 0.7.
                shadow.SetScale(1.2f - (spriteEntries[i].Position.X / this.ScreenManager.SafeArea.Right), .5f);
                if (i == selectedEntry)
                    shadow.Depth = 0;
                shadow.Draw(spriteBatch, spriteEntries[i].Position, Color.White);

                spriteEntries[i].Depth = spriteEntries[i].Position.X / ScreenManager.ScreenWidth;

                // Only sprites at or right of center are rescaled, to 0.5 at half of Right;
                // sprites left of center keep their last scale.
                if (spriteEntries[i].Position.X >= ScreenManager.ScreenCenter.X)
                    spriteEntries[i].SetScale(1f - (spriteEntries[i].Position.X / this.ScreenManager.SafeArea.Right), .5f);
                
                if (i == selectedEntry)
                    spriteEntries[i].Depth = 0;
				
                spriteEntries[i].Draw(spriteBatch);
            }

            spriteBatch.End();

            base.Draw(spriteBatch);
        }

    }
}

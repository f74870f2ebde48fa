/*
 * Draws four border sprites along the edges of the screen manager's safe area, each centred on the
 * middle of the screen along its edge and tinted with one colour. LoadContent must run before
 * Draw, since it loads each sprite's texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class SafeAreaWindow
    {
        private ScreenManager screenManager;
        private Sprite leftBorder;
        private Sprite rightBorder;
        private Sprite topBorder;
        private Sprite bottomBorder;

        public SafeAreaWindow(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            leftBorder = new Sprite();
            rightBorder = new Sprite();
            topBorder = new Sprite();
            bottomBorder = new Sprite();
        }

        public void LoadContent(ContentManager content)
        {
            // Left and right share one texture, and top and bottom share another.
            leftBorder.LoadContent(content, "HorizontalBorder");
            rightBorder.LoadContent(content, "HorizontalBorder");
            topBorder.LoadContent(content, "VerticleBorder");
            bottomBorder.LoadContent(content, "VerticleBorder");
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            // Draw opens and closes its own batch, so it must be called outside any other
            // Begin/End pair on the same SpriteBatch.
            spriteBatch.Begin();
            leftBorder.Draw(spriteBatch, new Vector2(screenManager.SafeArea.Left, ScreenManager.ScreenCenter.Y), color);
            rightBorder.Draw(spriteBatch, new Vector2(screenManager.SafeArea.Right - 0.5f, ScreenManager.ScreenCenter.Y), color);
            topBorder.Draw(spriteBatch, new Vector2(ScreenManager.ScreenCenter.X, screenManager.SafeArea.Top), color);
            bottomBorder.Draw(spriteBatch, new Vector2(ScreenManager.ScreenCenter.X, screenManager.SafeArea.Bottom - 0.5f), color);
            spriteBatch.End();
        }
    }
}

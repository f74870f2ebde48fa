using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A sprite font loaded through the screen manager's content, drawn through its SpriteBatch inside
    /// the caller's Begin and End.
    /// </summary>
    public class Text
    {
        private ScreenManager screenManager;
        private string fontAssetName;
        private SpriteFont font;

        public SpriteFont Font
        {
            get { return font; }
        }

        public Text(ScreenManager screenManager, string fontAssetName)
        {
            this.screenManager = screenManager;
            this.fontAssetName = fontAssetName;
        }

        public void LoadContent()
        {
            font = screenManager.Content.Load<SpriteFont>(fontAssetName);
        }

        public void Draw(string text, Vector2 position, Color color)
        {
            screenManager.SpriteBatch.DrawString(font, text, position, color);
        }
    }
}

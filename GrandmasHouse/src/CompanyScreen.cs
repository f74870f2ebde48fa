/*
 * Plays a full-screen video loaded in LoadContent and, once the player reports Stopped, swaps the
 * "Company" screen for "Title". Draw fetches a new frame texture only while the video is not
 * stopped, so the last fetched frame stays on screen during the swap.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using XNALibrary;

namespace GrandmasHouse
{
    public class CompanyScreen : Screen
    {
        public VideoPlayer player;
        public Texture2D companyVideoTexture;
        public Video companyVideo;
        public Rectangle videoRect;

        public CompanyScreen(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
            // Starts in TransitionOn; Draw tints the video with TransitionAlpha.
            CurrentScreenState = ScreenState.TransitionOn;
        }
        public override void LoadContent()
        {
            companyVideo = screenManager.Content.Load<Video>("DalvaLin");
            player = new VideoPlayer();
            player.Play(companyVideo);

            // The rectangle covers the whole screen, stretching the video to fit.
            videoRect = new Rectangle(0, 0, ScreenManager.ScreenWidth, ScreenManager.ScreenHeight);
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            if (player.State == MediaState.Stopped)
            { 
                screenManager.SwapScreen("Company", "Title");
            }
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            if (player.State != MediaState.Stopped)
                companyVideoTexture = player.GetTexture();


            spriteBatch.Draw(companyVideoTexture, videoRect, new Color(Color.White, base.TransitionAlpha));
            spriteBatch.End();
        }
    }
}

/*
 * Runs the library example (ExampleGame), and Game1 where songs are needed, to check the carousel,
 * the particle pool, physics-backed actors drawn through the camera, text and polygon drawing, and
 * song and sound handling. Render is also used by the other test classes: it draws into an
 * off-screen 1280 × 720 target cleared to black, so untouched pixels read Color.Black and any
 * pixel is pixels[row * 1280 + column]. SetActive reaches MonoGame's platform object by reflection
 * to fake the window losing or gaining focus.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
using XNALibraryExample;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The library's own jobs, through the example program that hosts them, and the rules they rest on.
    /// </summary>
    [Collection("Game")]
    public class LibraryTests
    {
        public LibraryTests()
        {
            Harness.Reset();
        }

        private static ExampleGame Start()
        {
            ExampleGame game = new ExampleGame();
            // The first RunOneFrame initializes the game and loads its content, so the fields the
            // tests read exist.
            game.RunOneFrame();
            return game;
        }

        /// <summary>Draws into a render target and gives back its pixels.</summary>
        public static Color[] Render(Game game, Action draw)
        {
            // The 24-bit depth buffer lets the 3D plane draw with depth testing in the physics
            // test.
            RenderTarget2D target = new RenderTarget2D(game.GraphicsDevice, 1280, 720, false, SurfaceFormat.Color, DepthFormat.Depth24);
            game.GraphicsDevice.SetRenderTarget(target);
            game.GraphicsDevice.Clear(Color.Black);
            draw();
            // The target is unbound before its pixels are read and before the game draws to the
            // back buffer again.
            game.GraphicsDevice.SetRenderTarget(null);
            Color[] pixels = new Color[1280 * 720];
            target.GetData(pixels);
            return pixels;
        }

        [Fact]
        public void CarouselBrowsesWithAClickAndWrapsBothWays()
        {
            using (ExampleGame game = Start())
            {
                game.Tap(Keys.Left);
                // Left lands on 3, and two Rights then give 1, so 3 wraps to 0 and then goes to 1.
                // That fits four entries, 0 to 3, with the selection starting at 0.
                Assert.Equal(3, game.otherGames.selectedEntry);
                Assert.True(game.audio.IsSoundPlaying("Click"));
                game.Tap(Keys.Right);
                game.Tap(Keys.Right);
                Assert.Equal(1, game.otherGames.selectedEntry);
                // One more frame lets the sprites settle: entry 1's sprite sits at the screen
                // centre and its left neighbour lies to the left.
                game.RunOneFrame();
                Assert.Equal(ScreenManager.ScreenCenter, Harness.Field<Sprite>(game.otherGames, "mouseMaze").Position);
                Assert.True(Harness.Field<Sprite>(game.otherGames, "hangEmHigh").Position.X < ScreenManager.ScreenCenter.X);
            }
        }

        [Fact]
        public void EmitterRecyclesItsPoolRoundRobin()
        {
            using (ExampleGame game = Start())
            {
                Emitter emitter = new Emitter();
                emitter.LoadContent(game.Content);
                List<Particle> particles = Harness.Field<List<Particle>>(emitter, "particles");
                Assert.Equal(1000, particles.Count);
                // One particle an update: after 1000 the first has outlived its life and its slot is next.
                GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.002));
                for (int i = 0; i < 1000; i++)
                    emitter.Update(frame);
                Assert.False(particles[0].isAlive);
                Assert.True(particles[999].isAlive);
                // The 1001st update reuses slot 0, sets it one step along its own direction from
                // the emitter, and moves nextParticle on to 1.
                emitter.Update(frame);
                Assert.True(particles[0].isAlive);
                Assert.Equal(emitter.position + Movement.MoveDirection(particles[0].direction, particles[0].velocity), particles[0].position);
                Assert.Equal(1, Harness.Field<int>(emitter, "nextParticle"));
            }
        }

        [Fact]
        public void BoxAndPlaneDrawThroughTheCameraWithMassFromTheirShapes()
        {
            using (ExampleGame game = Start())
            {
                Assert.Equal(1f, game.box.Body.Mass);
                Assert.Equal(new Vector3(4, 3, 0), game.box.Body.Position);
                // 1/12 × 8 fits the solid-box formula m(b² + c²)/12 with m = 1 and b² + c² = 8,
                // compared to 4 decimal places.
                Assert.Equal(1f / 12 * 8, game.box.Body.BodyInertia.M11, 4);
                // Made static, the plane weighs the box of its scale that its new skin holds.
                Assert.Equal(1f, game.plane.Body.Mass);

                Color[] pixels = Render(game, () =>
                {
                    // SpriteBatch leaves depth testing off after drawing, so it is turned back on
                    // before the 3D plane is drawn.
                    game.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                    game.plane.Draw(game.camera.View, game.camera.Projection);
                });
                // Row 700 near the bottom centre shows the plane, while row 10 near the top stays
                // at the clear colour.
                Assert.NotEqual(Color.Black, pixels[700 * 1280 + 640]);
                Assert.Equal(Color.Black, pixels[10 * 1280 + 640]);

                Vector3 before = game.camera.Position;
                Harness.Hold(Keys.Up);
                game.RunOneFrame();
                game.RunOneFrame();
                // Held keys stay in MonoGame's static keyboard state until changed, so they are
                // released before the next test's game.
                Harness.Hold();
                Assert.True(game.camera.Position.Z < before.Z);
            }
        }

        [Fact]
        public void TextAndPolygonOutlinesDrawInTheirColours()
        {
            using (ExampleGame game = Start())
            {
                ScreenManager manager = game.screenManager;
                Polygon2D square = new Polygon2D(new Vector2(100, 100), new Vector2(200, 100), new Vector2(200, 200), new Vector2(100, 200));
                Color[] pixels = Render(game, () =>
                {
                    manager.SpriteBatch.Begin();
                    manager.GameText.Draw("WWWW", new Vector2(400, 400), Color.Blue);
                    square.Draw(manager.PrimitiveBatch);
                    manager.SpriteBatch.End();
                });
                // The outline's top edge may land on row 99 or row 100 depending on rasterising,
                // so either pixel is accepted. The left edge is checked the same way in the next
                // line.
                Assert.Contains(Color.Orange, new[] { pixels[99 * 1280 + 150], pixels[100 * 1280 + 150] });
                Assert.Contains(Color.Orange, new[] { pixels[150 * 1280 + 99], pixels[150 * 1280 + 100] });
                // The square's inside stays black, so only the outline is drawn.
                Assert.Equal(Color.Black, pixels[150 * 1280 + 150]);
                // The segment covers rows 400 to 439 in full, where the text drawn at y = 400 must
                // leave at least one blue pixel.
                Assert.Contains(Color.Blue, new ArraySegment<Color>(pixels, 400 * 1280, 40 * 1280));
            }
        }

        /// <summary>The window loses or gains focus, and the screens run a frame.</summary>
        private static void SetActive(Game game, bool active)
        {
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            // IsActive has only a non-public setter, so it is invoked through GetSetMethod(true).
            platform.GetType().GetProperty("IsActive").GetSetMethod(true).Invoke(platform, new object[] { active });
            // Updating the manager directly lets the screens react to the focus change without
            // running a whole game frame.
            game.Manager().Update(new GameTime());
        }

        [Fact]
        public void SongsStartPauseResumeAndSwitchAndSoundsReportPlaying()
        {
            using (GrandmasHouse.Game1 game = GameTests.StartAtTitle())
            {
                AudioManager audio = game.Manager().AudioManager;
                Assert.Equal("Happy Boy", MediaPlayer.Queue.ActiveSong.Name);
                SetActive(game, false);
                // Losing focus pauses the song, and regaining it in the next call resumes it.
                Assert.True(audio.IsSongPaused);
                SetActive(game, true);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // PlaySong takes the asset name, while ActiveSong.Name reports the song's own
                // title.
                audio.PlaySong("ButterflySong");
                Assert.Equal("Feelin Good", MediaPlayer.Queue.ActiveSong.Name);
                Assert.False(audio.IsSoundPlaying("pop"));
                audio.PlaySound("pop");
                Assert.True(audio.IsSoundPlaying("pop"));
            }
        }
    }
}

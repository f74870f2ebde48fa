/*
 * Runs Game1's four mini-games as the menu starts them and checks movement, sounds, winning and
 * restarting, and the way back to the menu. Play chooses trial or full mode, opens the menu,
 * answers the buy prompt in trial, taps the game's key and waits for its screen to be Active. Get
 * and Audio read the screen's private fields and the manager's AudioManager. Several tests set a
 * sprite's position or a timer directly, so the next frame meets the case being checked.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GrandmasHouse;
using XNALibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each mini-game as the menu starts it and the screen manager runs it. The car, bubble and
    /// colouring games sit behind the trial check, so those tests turn the trial off first.
    /// </summary>
    [Collection("Game")]
    public class MiniGameTests
    {
        public MiniGameTests()
        {
            Harness.Reset();
        }

        private static Game1 Play(Keys key, string screen, bool fullVersion)
        {
            // Set before the menu opens, because the buy prompt (drawTrial) follows trial mode, as
            // GameTests shows.
            Guide.SimulateTrialMode = !fullVersion;
            Game1 game = GameTests.StartAtMenu();
            // In trial mode the buy prompt must first be answered with A, or the game's key would
            // not start it.
            if (!fullVersion)
                game.Tap(Keys.A);
            game.Tap(key);
            game.Until(() => GameTests.IsOn(game, screen));
            return game;
        }

        /// <summary>
        /// A wrong field name fails here with a NullReferenceException from Harness.Field.
        /// </summary>
        private static T Get<T>(Game game, string screen, string field)
        {
            return Harness.Field<T>(game.Screen(screen), field);
        }

        private static AudioManager Audio(Game game)
        {
            return game.Manager().AudioManager;
        }

        [Fact]
        public void ButterflyBoyWalksSwatsCatchesAndStartsAgain()
        {
            using (Game1 game = Play(Keys.Y, "Butterfly", false))
            {
                Sprite boy = Get<Sprite>(game, "Butterfly", "character");
                Vector2 start = boy.Position;
                Harness.Hold(Keys.Right);
                game.Run(0.3);
                Harness.Hold();
                // Walking right moves the boy right and mirrors his sprite. He keeps facing right
                // for the swat below.
                Assert.True(boy.Position.X > start.X);
                Assert.Equal(SpriteEffects.FlipHorizontally, boy.Effect);

                // The hand reaches 150 px to the facing side; put a butterfly within reach and swat.
                List<Butterfly> butterflies = Get<List<Butterfly>>(game, "Butterfly", "butterflys");
                boy.Position = butterflies[0].Position - new Vector2(150, 0);
                game.Tap(Keys.Enter);
                // The swat sound plays within the tap's two frames, before any butterfly is
                // counted as caught.
                Assert.True(Audio(game).IsSoundPlaying("swat"));
                List<Sprite> stamps = Get<List<Sprite>>(game, "Butterfly", "stamps");
                game.Until(() => stamps.Count > 0);
                // Each stamp matches one butterfly taken from the ten the game starts with.
                Assert.Equal(10 - stamps.Count, butterflies.Count);
                Assert.Equal(new Vector2(1119, 120), stamps[0].Position);

                butterflies.Clear();
                game.RunOneFrame();
                // With no butterflies left, one frame is enough to set gameWon.
                Assert.True(Get<bool>(game, "Butterfly", "gameWon"));
                game.Tap(Keys.B);
                Assert.False(Get<bool>(game, "Butterfly", "gameWon"));
                Assert.Equal(10, Get<List<Butterfly>>(game, "Butterfly", "butterflys").Count);
                // The stamps list read before the restart is now empty, so the screen cleared that
                // same list rather than swapping in a new one.
                Assert.Empty(stamps);

                Screen menu = game.Screen("MainMenu");
                game.Tap(Keys.Escape);
                // Escape leaves a new MainMenu instance in the dictionary, coming on with the menu
                // song again.
                Assert.NotSame(menu, game.Screen("MainMenu"));
                Assert.Equal(Screen.ScreenState.TransitionOn, game.Screen("MainMenu").CurrentScreenState);
                Assert.Equal("Happy Boy", MediaPlayer.Queue.ActiveSong.Name);
            }
        }

        [Fact]
        public void RaceCarDrivesStopsAtObstaclesAndSounds()
        {
            using (Game1 game = Play(Keys.A, "Car", true))
            {
                Sprite car = Get<Sprite>(game, "Car", "car");
                Vector2 start = car.Position;
                Harness.Hold(Keys.Left, Keys.Down);
                game.Run(0.3);
                Harness.Hold();
                // The extra frame after release lets the last movement show before the position is
                // read.
                game.RunOneFrame();
                Assert.True(car.Position.X < start.X && car.Position.Y > start.Y);
                Assert.Equal(SpriteEffects.FlipHorizontally, car.Effect);
                // The car's height scale grows with its Y position: at Y = 324 it is 324 / 648 +
                // 0.5 = 1.0, and at Y = 648 it is 1.5.
                Assert.Equal(car.Position.Y / 648 + .5f, car.Scale.Y, 2);

                // Driving right into the dog house puts the car back where it stood.
                car.Position = new Vector2(300, 272);
                Harness.Hold(Keys.Right);
                game.Run(0.5);
                Harness.Hold();
                // Only the right edge is bounded, at 380, so the car may move up to the dog house
                // but not into it.
                Assert.True(car.SpriteRect.Right <= 380, "the car drove into the dog house");

                car.Position = new Vector2(872, 316);
                // After one frame at each of these two spots, the dog and then the cat sound
                // plays.
                game.RunOneFrame();
                Assert.True(Audio(game).IsSoundPlaying("dog"));
                car.Position = new Vector2(313, 392);
                game.RunOneFrame();
                Assert.True(Audio(game).IsSoundPlaying("cat"));
                // The car reads these keys while they are held.
                Harness.Hold(Keys.A, Keys.Y);
                game.Run(0.1);
                Assert.True(Audio(game).IsSoundPlaying("horn"));
                // Both sounds are checked together, so the test does not show which key plays
                // which.
                Assert.True(Audio(game).IsSoundPlaying("rev"));
                // Escape is held rather than tapped here, and it still brings the menu back on
                // with its song.
                Harness.Hold(Keys.Escape);
                game.Run(0.1);
                Assert.Equal(Screen.ScreenState.TransitionOn, game.Screen("MainMenu").CurrentScreenState);
                Assert.Equal("Happy Boy", MediaPlayer.Queue.ActiveSong.Name);
            }
        }

        [Fact]
        public void BubblesPopAtTheGroundAndTheCharacterJumpsBack()
        {
            using (Game1 game = Play(Keys.X, "Bubbles", true))
            {
                List<Bubble> bubbles = Get<List<Bubble>>(game, "Bubbles", "bubbles");
                Assert.Equal(20, bubbles.Count);
                Bubble bubble = bubbles.Find(b => b.bubbleState == Bubble.BubbleState.Dropping);
                // The bubble is moved low enough that the coming frames take it to the ground,
                // where it must turn to Animating and play pop.
                bubble.position = new Vector2(1000, 539);
                game.Until(() => bubble.bubbleState != Bubble.BubbleState.Dropping);
                Assert.Equal(Bubble.BubbleState.Animating, bubble.bubbleState);
                Assert.True(Audio(game).IsSoundPlaying("pop"));
                game.Until(() => bubble.bubbleState == Bubble.BubbleState.None);
                // Dropped again, it floats on row 0 and not the pop row.
                typeof(BubbleScreen).GetField("timeTilNextBubble", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game.Screen("Bubbles"), -1f);
                game.Until(() => bubble.bubbleState == Bubble.BubbleState.Dropping);
                // Had the pop row been kept, FrameRect.Y would be that row's offset rather than 0.
                Assert.Equal(0, bubble.bubble.FrameRect.Y);

                Sprite character = Get<Sprite>(game, "Bubbles", "character");
                game.Tap(Keys.Enter);
                // The jump lifts the character above Y = 450 within the tap's frames.
                Assert.True(character.Position.Y < 450);
                Assert.True(character.IsAnimationPlaying("jump"));
                // The character is back on the ground only when it is at Y = 450 and its velocity
                // is zero.
                game.Until(() => character.Position.Y == 450 && Get<Vector2>(game, "Bubbles", "velocity") == Vector2.Zero);
                game.Tap(Keys.Escape);
                Assert.Equal(Screen.ScreenState.TransitionOn, game.Screen("MainMenu").CurrentScreenState);
            }
        }

        [Fact]
        public void ColouringPagePaintsEveryPartUnderTheBrush()
        {
            using (Game1 game = Play(Keys.B, "ColorPage", true))
            {
                Sprite brush = Get<Sprite>(game, "ColorPage", "brush");
                Vector2 start = brush.Position;
                Harness.Hold(Keys.Up);
                game.Run(0.2);
                Harness.Hold();
                Assert.True(brush.Position.Y < start.Y);

                // Two rays lie within the brush's reach of (1101, 131).
                brush.Position = new Vector2(1101, 131);
                // A frame runs before the tap, so the screen has seen the brush's new position
                // before X paints.
                game.RunOneFrame();
                game.Tap(Keys.X);
                Assert.Equal(Color.Blue, Get<Sprite>(game, "ColorPage", "ray2").Tint);
                Assert.Equal(Color.Blue, Get<Sprite>(game, "ColorPage", "ray3").Tint);
                // The ray outside the brush's reach keeps its White tint.
                Assert.Equal(Color.White, Get<Sprite>(game, "ColorPage", "ray4").Tint);

                game.Tap(Keys.Pause);
                Assert.True(Get<bool>(game, "ColorPage", "showInstruct"));
                game.Tap(Keys.B);
                Assert.False(Get<bool>(game, "ColorPage", "showInstruct"));
                // B first closes the instructions without painting, so ray2 stays Blue. Only the
                // next B paints it Red.
                Assert.Equal(Color.Blue, Get<Sprite>(game, "ColorPage", "ray2").Tint);
                game.Tap(Keys.B);
                Assert.Equal(Color.Red, Get<Sprite>(game, "ColorPage", "ray2").Tint);

                brush.Position = new Vector2(-50, 2000);
                game.RunOneFrame();
                // A position far off-screen is pulled back to the safe area's bottom-left corner:
                // (-50, 2000) becomes (Left, Bottom).
                Assert.Equal(new Vector2(game.Manager().SafeArea.Left, game.Manager().SafeArea.Bottom), brush.Position);
            }
        }
    }
}

/*
 * Starts Game1 and checks what the player meets: the company video and its song, the title, the
 * main menu's prompts in trial and full mode, the song each mini-game starts with, and the exit
 * through the credits. StartAtTitle and StartAtMenu run frames until a screen reads Active, and
 * the other test files reuse them. Screen states are read through CurrentScreenState, and menu
 * flags are read from private fields by reflection, so a renamed field fails only when the test
 * runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GrandmasHouse;
using XNALibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game as a player meets it: the company video, the title, the main menu and the exit.
    /// </summary>
    [Collection("Game")]
    public class GameTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so trial mode, the sound system and the video
        /// reader are set up again before every game.
        /// </summary>
        public GameTests()
        {
            Harness.Reset();
        }

        /// <summary>
        /// Only Active counts, so a screen still in TransitionOn or TransitionOff reads as off.
        /// </summary>
        public static bool IsOn(Game game, string screen)
        {
            return game.Screen(screen).CurrentScreenState == Screen.ScreenState.Active;
        }

        /// <summary>Starts the game and waits for the title, as the player sees it after the video.</summary>
        public static Game1 StartAtTitle()
        {
            Game1 game = new Game1();
            game.RunOneFrame();
            // Also waiting for Company to be Hidden means the video screen has finished going off
            // before the caller starts tapping keys. Until fails after its default 10 seconds, so
            // the video must end within that time.
            game.Until(() => IsOn(game, "Title") && game.Screen("Company").CurrentScreenState == Screen.ScreenState.Hidden);
            return game;
        }

        public static Game1 StartAtMenu()
        {
            Game1 game = StartAtTitle();
            game.Tap(Keys.A);
            game.Until(() => IsOn(game, "MainMenu"));
            return game;
        }

        /// <summary>
        /// A misspelt flag name makes GetField return null, and the Field call then throws a
        /// NullReferenceException rather than failing an assertion.
        /// </summary>
        public static bool MenuFlag(Game game, string flag)
        {
            return Harness.Field<bool>(game.Screen("MainMenu"), flag);
        }

        [Fact]
        public void StartPlaysTheCompanyVideoThenShowsTheTitle()
        {
            using (Game1 game = new Game1())
            {
                game.RunOneFrame();
                CompanyScreen company = (CompanyScreen)game.Screen("Company");
                Assert.Equal(MediaState.Playing, company.player.State);
                Assert.Equal("Happy Boy", MediaPlayer.Queue.ActiveSong.Name);
                // Keys pressed while the video plays reach no screen behind it.
                game.Run(1.2);
                // These taps come about 1.2 s in, and the check two lines below needs the video to
                // last longer than that plus four frames.
                game.Tap(Keys.Y);
                game.Tap(Keys.A);
                Assert.Equal(MediaState.Playing, company.player.State);
                Assert.Equal(Screen.ScreenState.Hidden, game.Screen("Butterfly").CurrentScreenState);
                Assert.Equal(Screen.ScreenState.Hidden, game.Screen("MainMenu").CurrentScreenState);
                game.Until(() => IsOn(game, "Title"));
                // Once the title is on, the clock has passed the video's Duration, so State reads
                // Stopped.
                Assert.Equal(MediaState.Stopped, company.player.State);
            }
        }

        [Fact]
        public void AOnTheTitleChoosesThePlayerAndOpensTheMenuWithItsBuyPrompt()
        {
            using (Game1 game = StartAtTitle())
            {
                game.Tap(Keys.A);
                Assert.Equal(PlayerIndex.One, game.Manager().Player.Index);
                Assert.Equal(Screen.ScreenState.TransitionOff, game.Screen("Title").CurrentScreenState);
                game.Until(() => IsOn(game, "MainMenu"));
                // Trial mode, set by Reset, is what makes the menu raise its buy prompt.
                Assert.True(MenuFlag(game, "drawTrial"));
            }
        }

        [Fact]
        public void TrialMenuAnswersThePromptsAndOpensOnlyTheButterflyGame()
        {
            using (Game1 game = StartAtMenu())
            {
                // X raises the sign-in prompt over the buy prompt. A leaves the buy prompt set
                // while sign-in is up. B then closes sign-in, and only the next A clears the buy
                // prompt.
                game.Tap(Keys.X);
                Assert.True(MenuFlag(game, "drawSignin"));
                game.Tap(Keys.A);
                Assert.True(MenuFlag(game, "drawTrial"));
                game.Tap(Keys.B);
                Assert.False(MenuFlag(game, "drawSignin"));
                game.Tap(Keys.A);
                Assert.False(MenuFlag(game, "drawTrial"));
                // Render draws into a 1280-wide target, so pixels[row * 1280 + column] is read
                // here at row 700, column 1000.
                Color[] pixels = LibraryTests.Render(game, () => game.Screen("MainMenu").Draw(game.Manager().SpriteBatch));
                Assert.Equal(new Color(141, 110, 99), pixels[700 * 1280 + 1000]);
                Assert.True(System.Array.FindAll(pixels, pixel => pixel == Color.Orange).Length > 200, "the polygon outlines are drawn");
                // In trial mode A, X and B start no game, so the menu is still the Active screen
                // afterwards.
                game.Tap(Keys.A);
                game.Tap(Keys.X);
                game.Tap(Keys.B);
                Assert.True(IsOn(game, "MainMenu"));
                game.Tap(Keys.Y);
                Assert.Equal(Screen.ScreenState.TransitionOn, game.Screen("Butterfly").CurrentScreenState);
                Assert.Equal("Feelin Good", MediaPlayer.Queue.ActiveSong.Name);
            }
        }

        [Theory]
        [InlineData(Keys.A, "Car", "Enter the Party")]
        [InlineData(Keys.X, "Bubbles", "Malt Shop Bop")]
        [InlineData(Keys.B, "ColorPage", "Kick Shock")]
        [InlineData(Keys.Y, "Butterfly", "Feelin Good")]
        public void FullVersionMenuStartsEachGameWithItsSong(Keys key, string screen, string song)
        {
            // Set after the constructor's Reset and before the menu opens, so this run is the full
            // version and the menu shows no buy prompt.
            Guide.SimulateTrialMode = false;
            using (Game1 game = StartAtMenu())
            {
                Assert.False(MenuFlag(game, "drawTrial"));
                game.Tap(key);
                // Read straight after the tap: the swap has begun within its two frames, with the
                // game coming on and the menu going off.
                Assert.Equal(Screen.ScreenState.TransitionOn, game.Screen(screen).CurrentScreenState);
                Assert.Equal(Screen.ScreenState.TransitionOff, game.Screen("MainMenu").CurrentScreenState);
                Assert.Equal(song, MediaPlayer.Queue.ActiveSong.Name);
            }
        }

        [Fact]
        public void EscapeAsksToExitAndTheCreditsEndTheProgram()
        {
            using (Game1 game = StartAtMenu())
            {
                bool exiting = false;
                game.Exiting += (sender, args) => exiting = true;
                // A first answers the buy prompt, as in the trial menu test.
                game.Tap(Keys.A);
                game.Tap(Keys.Escape);
                Assert.True(MenuFlag(game, "exitQuestion"));
                // Y is no answer to the exit question, since the menu stays the Active screen. B
                // then clears the question.
                game.Tap(Keys.Y);
                Assert.True(IsOn(game, "MainMenu"));
                game.Tap(Keys.B);
                Assert.False(MenuFlag(game, "exitQuestion"));
                Assert.True(IsOn(game, "MainMenu"));
                game.Tap(Keys.Escape);
                game.Tap(Keys.A);
                game.Until(() => IsOn(game, "Credits"));
                // Reaching the credits does not end the program; only the A pressed on them raises
                // Exiting.
                Assert.False(exiting);
                game.Tap(Keys.A);
                Assert.True(exiting);
            }
        }
    }
}

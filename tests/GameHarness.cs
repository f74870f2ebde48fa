using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives a real game frame by frame. Keys are handed to MonoGame's keyboard as the window
    /// would hand them. One game runs at a time, so every test that makes one is in this collection.
    /// </summary>
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection { }

    public static class Harness
    {
        private static readonly MethodInfo setKeys =
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// Each test starts in trial mode. A disposed game shuts the sound system down for the
        /// process and clears the content readers registered by hand (the video stand-in's); this
        /// gives the next game both again.
        /// </summary>
        public static void Reset()
        {
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true;
            typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
            typeof(GrandmasHouse.Game1).Assembly.GetType("Microsoft.Xna.Framework.Media.VideoReader")
                .GetMethod("Register", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        public static void Hold(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>Runs frames for the given time; the game's clock follows the wall clock.</summary>
        public static void Run(this Game game, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
                game.RunOneFrame();
        }

        /// <summary>Presses the keys for one frame, then lets them go for another.</summary>
        public static void Tap(this Game game, params Keys[] keys)
        {
            Hold(keys);
            game.RunOneFrame();
            Hold();
            game.RunOneFrame();
        }

        public static ScreenManager Manager(this Game game)
        {
            return game.Components.OfType<ScreenManager>().Single();
        }

        public static Screen Screen(this Game game, string name)
        {
            return Field<Dictionary<string, Screen>>(game.Manager(), "screens")[name];
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Runs frames until the condition holds, failing after a time limit.</summary>
        public static void Until(this Game game, Func<bool> condition, double seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                game.RunOneFrame();
            }
        }
    }
}

// Stand-in for Microsoft.Xna.Framework.GamerServices, the sign-in and marketplace services that MonoGame
// does not have. It answers as a machine with no one signed in: the game is a trial, no gamer is signed in,
// and the marketplace buys nothing. Only a test's own call to SimulateTrialMode changes the trial answer.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static void ShowMarketplace(PlayerIndex player) { }
    }

    public class SignedInGamer { }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }
}

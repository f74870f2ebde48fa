using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary
{
    /// <summary>
    /// The player: the controller chosen on the title screen, and whether that player may buy.
    /// </summary>
    public class PlayerData
    {
        private PlayerIndex index;

        public PlayerIndex Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Buying needs a gamer signed in on that controller.
        /// </summary>
        public bool IsAbleToPurchaseContent(PlayerIndex playerIndex)
        {
            return Gamer.SignedInGamers[playerIndex] != null;
        }
    }
}

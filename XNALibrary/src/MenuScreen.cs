/*
 * Base menu screen that keeps a list of entries and the index of the highlighted one.
 * HandleMenuInput moves that index with the arrow keys, the D-pad or the timed thumbstick of the
 * screenManager's current player, wrapping at both ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public class MenuScreen : Screen
    {
        public List<MenuEntry> menuEntries;
        public int selectedEntry;
        public int selection;

        public MenuScreen()
        {
            
        }

        public virtual void HandleMenuInput()
        {
            if (screenManager.Input.keyPressed(Keys.Up) ||
                screenManager.Input.ButtonPressed
                (screenManager.Player.Index, Buttons.DPadUp) ||
                screenManager.Input.ThumbStickTimedUp
                (screenManager.Player.Index, false))
                selectedEntry--;
            if (screenManager.Input.keyPressed(Keys.Down) ||
                screenManager.Input.ButtonPressed
                (screenManager.Player.Index, Buttons.DPadDown) ||
                screenManager.Input.ThumbStickTimedDown
                (screenManager.Player.Index, false))
                selectedEntry++;
            // Wrapping is checked after both moves, so with three entries Up at 0 gives -1 and
            // becomes 2, and Down at 2 gives 3 and becomes 0.
            if (selectedEntry < 0) selectedEntry = menuEntries.Count - 1;
            if (selectedEntry > menuEntries.Count - 1) selectedEntry = 0;
        }
        
    }
}

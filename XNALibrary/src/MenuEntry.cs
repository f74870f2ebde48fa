/*
 * Holds one menu item's index and text, plus an optional position and rotation for drawing it.
 */
using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    public class MenuEntry
    {
        private int entryIndex;
        private String entryText;
        private Vector2 position;
        private float rotation;

        public int EntryIndex
        {
            get { return entryIndex; }
            set { entryIndex = value; }
        }

        public String EntryText
        {
            get { return entryText; }
            set { entryText = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// Position and rotation keep their defaults, the zero vector and 0, until set through the
        /// properties.
        /// </summary>
        public MenuEntry(int entryIndex, String entryText)
        {
            this.entryIndex = entryIndex;
            this.entryText = entryText;
        }

        /// <summary>
        /// Sets every field at once, for entries whose placement is known when they are built.
        /// </summary>
        public MenuEntry(int entryIndex, String entryText, Vector2 position, float rotation)
        {
            this.entryIndex = entryIndex;
            this.entryText = entryText;

            this.position = position;
            this.rotation = rotation;
        }
    }
}

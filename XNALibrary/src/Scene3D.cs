using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Base class for scenes. All of its members do nothing, so a subclass overrides only what it
    /// needs.
    /// </summary>
    public class Scene3D
    {
        // Scene reader
        protected XmlTextReader reader;

        // Constructor
        public Scene3D()
        {
        }

        #region Scene building

        // Load the scene by building the sub-objects within it
        public virtual void LoadXML()
        {
        }

        // Load content calls
        public virtual void LoadContent()
        {
        }

        // Initialize the scene
        public virtual void Initialize()
        {
        }

        #endregion

        #region XNA methods

        // Update
        public virtual void Update( GameTime gameTime )
        {
        }

        // Draw
        public virtual void Draw( SpriteBatch spriteBatch )
        {
        }

        #endregion
    }
}

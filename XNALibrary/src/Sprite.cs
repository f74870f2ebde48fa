using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A texture drawn about its Origin, which LoadContent puts at the centre of a frame. A plain
    /// sprite's one frame is the whole texture. A sheet is laid out in rows of frames: Play(row, loop)
    /// runs the first frames of a row, and a named animation runs any range of frames, counted across
    /// the rows. While a row plays, LoopNumber counts its finished loops; while a named animation plays,
    /// it counts down the loops left (a negative count never ends).
    /// </summary>
    public class Sprite
    {
        private class Animation
        {
            public int FirstFrame;
            public int LastFrame;
            public bool Loop;
            public Color Color;
        }

        public Texture2D texture;
        public float fps;

        private Vector2 position;
        private Vector2 origin;
        private Vector2 scale = Vector2.One;
        private float rotation;
        private SpriteEffects effect = SpriteEffects.None;
        private Color tint = Color.White;
        private float depth;

        private bool animated;
        private int columns;
        private int frameWidth;
        private int frameHeight;
        private int framesPerRow;

        private int currFrame;
        private int firstFrame;
        private int lastFrame;
        private bool loop = true;
        private bool stopped;
        private int loopNumber;
        private double timeSinceFrame;

        private Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        private string currentAnimation;

        public Sprite()
        {
        }

        /// <summary>
        /// A sheet of frameWidth x frameHeight frames, columns to a row. A row's loop is its first
        /// frames frames, played at fps; row 0 plays from the start. All the callers pass 1 for rows:
        /// the rows a sheet holds follow from the frames it is asked for.
        /// </summary>
        public Sprite(int rows, int columns, int frameWidth, int frameHeight, int frames, float fps)
        {
            animated = true;
            this.columns = columns;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            framesPerRow = frames;
            this.fps = fps;
            Play(0, true);
        }

        public void LoadContent(ContentManager content, string assetName)
        {
            texture = content.Load<Texture2D>(assetName);
            origin = new Vector2(FrameRect.Width / 2, FrameRect.Height / 2);
        }

        #region Properties

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public void SetPositionY(float y)
        {
            position.Y = y;
        }

        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public Vector2 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public void SetScale(float x, float y)
        {
            scale = new Vector2(x, y);
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public SpriteEffects Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        public Color Tint
        {
            get { return tint; }
            set { tint = value; }
        }

        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public int CurrFrame
        {
            get { return currFrame; }
            set { currFrame = value; }
        }

        public int LoopNumber
        {
            get { return loopNumber; }
        }

        /// <summary>
        /// The current frame inside the texture.
        /// </summary>
        public Rectangle FrameRect
        {
            get
            {
                if (!animated)
                    return texture.Bounds;
                return new Rectangle((currFrame % columns) * frameWidth, (currFrame / columns) * frameHeight, frameWidth, frameHeight);
            }
        }

        /// <summary>
        /// The bounds the current frame covers on screen, unrotated.
        /// </summary>
        public Rectangle SpriteRect
        {
            get
            {
                Rectangle frame = FrameRect;
                return new Rectangle((int)(position.X - origin.X * scale.X), (int)(position.Y - origin.Y * scale.Y),
                    (int)(frame.Width * scale.X), (int)(frame.Height * scale.Y));
            }
        }

        #endregion

        #region Animation

        /// <summary>
        /// Runs the row's loop from its first frame and starts LoopNumber counting from 0.
        /// </summary>
        public void Play(int row, bool loop)
        {
            currentAnimation = null;
            Run(row * columns, row * columns + framesPerRow - 1, loop, 0);
        }

        public void AddAnimation(string name, int firstFrame, int lastFrame, bool loop, Color color)
        {
            animations[name] = new Animation { FirstFrame = firstFrame, LastFrame = lastFrame, Loop = loop, Color = color };
        }

        public void PlayAnimation(string name)
        {
            PlayAnimation(name, 1);
        }

        /// <summary>
        /// Runs a named animation from its first frame for the given number of loops; -1 loops for
        /// ever. A name that was never added goes back to row 0 unless that row is already running.
        /// </summary>
        public void PlayAnimation(string name, int loops)
        {
            Animation animation;
            if (!animations.TryGetValue(name, out animation))
            {
                if (currentAnimation != null)
                    Play(0, true);
                return;
            }
            currentAnimation = name;
            tint = animation.Color;
            Run(animation.FirstFrame, animation.LastFrame, animation.Loop, loops);
        }

        public bool IsAnimationPlaying(string name)
        {
            return currentAnimation == name;
        }

        private void Run(int first, int last, bool loop, int loops)
        {
            firstFrame = first;
            lastFrame = last;
            this.loop = loop;
            loopNumber = loops;
            currFrame = first;
            stopped = false;
            timeSinceFrame = 0;
        }

        /// <summary>
        /// Steps one frame each 1/fps seconds. At the end of the range a loop starts again from the
        /// first frame and anything else holds the last. A named animation stops once its loops
        /// are used up.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!animated || stopped || fps <= 0)
                return;
            timeSinceFrame += gameTime.ElapsedGameTime.TotalSeconds;
            while (timeSinceFrame >= 1.0 / fps && !stopped)
            {
                timeSinceFrame -= 1.0 / fps;
                if (currFrame < lastFrame)
                {
                    currFrame++;
                    continue;
                }
                if (loop)
                    currFrame = firstFrame;
                if (currentAnimation == null)
                {
                    loopNumber++;
                    stopped = !loop;
                }
                else
                {
                    if (loopNumber > 0)
                        loopNumber--;
                    stopped = !loop || loopNumber == 0;
                }
            }
        }

        #endregion

        #region Drawing

        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, position, tint);
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            Draw(spriteBatch, position, color);
        }

        /// <summary>
        /// The tint's alpha is straight alpha, as the callers give it; SpriteBatch's blend wants it premultiplied.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            spriteBatch.Draw(texture, position, FrameRect, Color.FromNonPremultiplied(color.ToVector4()), rotation, origin, scale, effect, depth);
        }

        /// <summary>
        /// Stretches the current frame over the rectangle.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Rectangle destination, Color color)
        {
            spriteBatch.Draw(texture, destination, FrameRect, Color.FromNonPremultiplied(color.ToVector4()), rotation, Vector2.Zero, effect, depth);
        }

        #endregion
    }
}

/*
 * Base for game screens driven by a screen manager, with a state and a fade position between 0 and
 * 1. Update moves the fade toward 1 while the state is TransitionOn and toward 0 while it is
 * TransitionOff, switching to Active or Hidden when it reaches the end. The other virtual methods
 * are empty hooks for subclasses. Subclasses that override Update need to call this version for
 * transitions to advance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public abstract class Screen
    {
        public enum ScreenState
        {
            Active,
            Hidden,
            TransitionOn,
            TransitionOff,
            CoveredBy,
        }

        private bool isPopup = false;

        public bool IsPopup
        {
            get { return isPopup; }
            protected set { isPopup = value; }
        }

        protected ScreenManager screenManager;

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            set { screenManager = value; }
        }

        protected Screen.ScreenState currentScreenState = Screen.ScreenState.Hidden;

        public ScreenState CurrentScreenState
        {
            get { return currentScreenState; }
            set { currentScreenState = value; }
        }

        protected float transitionPosition = 0f;
        protected byte transitionAlpha = 0;

        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }

        public byte TransitionAlpha
        {
            // Derived from transitionPosition, not from the transitionAlpha field: a position of
            // 0.5 gives 127.
            get { return (byte)(transitionPosition * 255); }
        }

        protected System.TimeSpan transitionOnTime = System.TimeSpan.FromSeconds(1.0);

        public System.TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            set { transitionOnTime = value; }
        }

        protected System.TimeSpan transitionOffTime = System.TimeSpan.FromSeconds(1.0);

        public System.TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            set { transitionOffTime = value; }
        }

        public Screen()
        {
        }

        public virtual void LoadContent() { }

        public virtual void Initialize() { }

        public virtual void HandleInput()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
            if (currentScreenState == Screen.ScreenState.TransitionOn)
            {
                // UpdateTransition returns true while the fade is still moving, so the state stays
                // unchanged until the call that reaches the end.
                if (UpdateTransition(gameTime, 1))
                    currentScreenState = Screen.ScreenState.TransitionOn;
                else
                    currentScreenState = Screen.ScreenState.Active;
            }

            if (currentScreenState == Screen.ScreenState.TransitionOff)
            {
                if (UpdateTransition(gameTime, -1))
                    currentScreenState = Screen.ScreenState.TransitionOff;
                else
                    currentScreenState = Screen.ScreenState.Hidden;
            }
        }

        private bool UpdateTransition(GameTime gameTime, int direction)
        {
            // Any negative direction means fade out and anything else means fade in, so only -1
            // and 1 reach the steps below.
            if (direction < 0)
                direction = -1;
            else direction = 1;

            // Each call adds the elapsed share of the transition time: with the default one
            // second, a 16 ms frame adds 0.016, so about 63 frames reach 1.
            if (direction == 1)
                transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOnTime.TotalMilliseconds) * direction;

            if (direction == -1)
                transitionPosition += (float)(gameTime.ElapsedGameTime.TotalMilliseconds / transitionOffTime.TotalMilliseconds) * direction;

            // Overshoot is clamped back to the end value before reporting that the transition is
            // finished.
            if ((direction < 0 && transitionPosition <= 0) || (direction > 0 && transitionPosition >= 1))
            {
                transitionPosition = MathHelper.Clamp(transitionPosition, 0.0f, 1.0f);
                return false;
            }

            return true;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        public virtual void Reset()
        {
        }
    }
}

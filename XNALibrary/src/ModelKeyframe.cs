using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// Describes the position of a single bone at a single point in time.
    /// </summary>
    public struct ModelKeyframe
    {
        /// <summary>
        /// this() is required before a struct constructor assigns auto-implemented properties.
        /// </summary>
        public ModelKeyframe(int bone, TimeSpan time, Matrix transform)
            : this()
        {
            // Bone indexes the player's transform arrays, so it must be below the bind pose count.
            Bone = bone;
            // A keyframe with Time at or past Duration is never applied, because playback time
            // always wraps below Duration.
            Time = time;
            Transform = transform;
        }


        /// <summary>
        /// Gets which bone this keyframe modifies.
        /// </summary>
        public int Bone
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets the time offset from the start of the animation to this keyframe.
        /// </summary>
        public TimeSpan Time
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets the bone transform for this keyframe.
        /// </summary>
        public Matrix Transform
        {
            get;
            private set;
        }
    }
}

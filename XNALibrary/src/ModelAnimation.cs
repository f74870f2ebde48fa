using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;


namespace XNALibrary
{
    /// <summary>
    /// Animation clip for a model, containing keyframes and length.
    /// </summary>
    public class ModelAnimation
    {
        /// <summary>
        /// Constructs a new animation clip object.
        /// </summary>
        public ModelAnimation(ModelSkinningData skinningData,
                              TimeSpan duration,
                              List<ModelKeyframe> keyframes)
        {
            // ModelAnimationPlayer reads Keyframes in list order and stops at the first one later
            // than the current time, so the list must be sorted by Time.
            SkinningData = skinningData;
            // Duration must be greater than zero. The player wraps time by subtracting it in a
            // loop.
            Duration = duration;
            Keyframes = keyframes;
        }


        // For the XML content pipeline serializer.
        private ModelAnimation()
        { }

        /// <summary>
        /// The animation's skinning data.
        /// </summary>
        [ContentSerializer]
        public ModelSkinningData SkinningData { get; private set; }

        /// <summary>
        /// Duration of the animation.
        /// </summary>
        [ContentSerializer]
        public TimeSpan Duration { get; private set; }


        /// <summary>
        /// List of keyframes making up the animation.
        /// </summary>
        [ContentSerializer]
        public List<ModelKeyframe> Keyframes { get; private set; }
    }
}

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// The skeleton an animation plays on: each bone's bind pose, the inverse of its absolute bind
    /// pose, and its parent's index.
    /// </summary>
    public class ModelSkinningData
    {
        public ModelSkinningData(List<Matrix> bindPose, List<Matrix> inverseBindPose, List<int> skeletonHierarchy)
        {
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
        }

        // For the XML content pipeline serializer.
        private ModelSkinningData()
        { }

        /// <summary>
        /// Bind pose of each bone, relative to its parent.
        /// </summary>
        [ContentSerializer]
        public List<Matrix> BindPose { get; private set; }

        /// <summary>
        /// Inverse of each bone's absolute bind pose.
        /// </summary>
        [ContentSerializer]
        public List<Matrix> InverseBindPose { get; private set; }

        /// <summary>
        /// Index of each bone's parent.
        /// </summary>
        [ContentSerializer]
        public List<int> SkeletonHierarchy { get; private set; }
    }
}

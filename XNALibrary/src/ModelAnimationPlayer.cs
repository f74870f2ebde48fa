using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;


namespace XNALibrary
{
    /// <summary>
    /// Controls playback of an Animation object. This class
    /// pulls all the keyframe data out of the animation, and
    /// calculates the current bone and skin transform matrices.
    /// </summary>
    public class ModelAnimationPlayer
    {
        /// <summary>
        /// Constructs a new animation player.
        /// </summary>
        public ModelAnimationPlayer()
        {
            animations = new Dictionary<string, ModelAnimation>();
        }

        Dictionary<string, ModelAnimation> animations;
        string currentAnimation;

        TimeSpan currentTime = new TimeSpan(0);
        int currentKeyframe = 0;

        Matrix[] boneTransforms;
        Matrix[] worldTransforms;
        public Matrix[] skinTransforms;

        /// <summary>
        /// Adds a new animation to the animation list.
        /// </summary>
        public void AddModelAnimation(string name, ModelAnimation animation)
        {
            animations.Add(name, animation);
            // The transform arrays are sized from the bind pose of the last animation added, so
            // all animations need the same bone count.
            boneTransforms = new Matrix[animation.SkinningData.BindPose.Count];
            worldTransforms = new Matrix[animation.SkinningData.BindPose.Count];
            skinTransforms = new Matrix[animation.SkinningData.BindPose.Count];
        }

        /// <summary>
        /// Starts the given animation, when its called
        /// </summary>
        public void StartAnimation(string name)
        {
            currentTime = TimeSpan.Zero;
            currentKeyframe = 0;
            // Starting from the bind pose keeps bones without early keyframes from holding another
            // animation's pose.
            animations[name].SkinningData.BindPose.CopyTo(boneTransforms, 0);
            currentAnimation = name;
        }

        /// <summary>
        /// Stops the current animation
        /// </summary>
        public void StopAnimation(string name)
        {
            // An empty currentAnimation makes Update skip all work, and the transform arrays keep
            // their last values.
            currentAnimation = "";
        }

        /// <summary>
        /// Updates the Animation, if it playing
        /// </summary>
        public void Update(TimeSpan time, Matrix rootTransform)
        {
            if (!string.IsNullOrEmpty(currentAnimation))
            {
                UpdateBoneTransforms(time);
                UpdateWorldTransforms(rootTransform, boneTransforms);
                UpdateSkinTransforms();
            }
        }

        /// <summary>
        /// Updates/Loads the Animation Transforms
        /// </summary>
        public void UpdateBoneTransforms(TimeSpan time)
        {
            // time is a delta added to currentTime. With Duration 2 s, currentTime 1.8 s and a
            // delta of 0.5 s, time becomes 2.3 s and wraps to 0.3 s.
            time += currentTime;

            while (time >= animations[currentAnimation].Duration) 
                time -= animations[currentAnimation].Duration;

            // Time went backwards after wrapping, so keyframes replay from index 0 starting at the
            // bind pose.
            if (time < currentTime)
            {
                currentKeyframe = 0;
                animations[currentAnimation].SkinningData.BindPose.CopyTo(boneTransforms, 0);
            }

            currentTime = time;

            IList<ModelKeyframe> keyframes = animations[currentAnimation].Keyframes;

            // currentKeyframe carries over between updates, so each keyframe is applied once per
            // loop, in list order.
            while (currentKeyframe < keyframes.Count)
            {
                ModelKeyframe keyframe = keyframes[currentKeyframe];

                if (keyframe.Time > currentTime)
                {
                    break;
                }

                boneTransforms[keyframe.Bone] = keyframe.Transform;

                currentKeyframe++;
            }
        }

        /// <summary>
        /// Updates the transform of the given Model Bone Transforms
        /// </summary>
        public void UpdateWorldTransforms(Matrix rootTransform, Matrix[] boneTransforms)
        {
            // The root bone takes rootTransform. Every other bone multiplies by its parent's world
            // transform, so each parent index must be lower than its child's.
            worldTransforms[0] = this.boneTransforms[0] * rootTransform;

            for (int bone = 1; bone < worldTransforms.Length; bone++)
            {
				int parentBone = animations[currentAnimation].SkinningData.SkeletonHierarchy[bone];

                worldTransforms[bone] = this.boneTransforms[bone] * worldTransforms[parentBone];
            }
        }

        /// <summary>
        /// Updates the Skin Transforms for the animation
        /// </summary>
        public void UpdateSkinTransforms()
        {
            for (int bone = 0; bone < skinTransforms.Length; bone++)
            {
                // The inverse bind pose moves a vertex into bone space, and the world transform
                // then places it in the animated pose.
                skinTransforms[bone] = animations[currentAnimation].SkinningData.InverseBindPose[bone] * worldTransforms[bone];
            }
        }
    }
}

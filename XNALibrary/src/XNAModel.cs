/*
 * Loads a model and one effect, puts that effect on every mesh part, and makes room for one matrix
 * per bone; LoadContent has to run before any Draw. Draw without a world matrix builds one from
 * Orientation and Position. The world-matrix Draw fetches the absolute bone transforms each time
 * and, for each mesh in turn, sets the shared effect's world, view and projection before drawing
 * it. The skinning overload sets bone transforms first, then draws the same way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A model drawn with one effect of its own in place of the effects it was built with. Draw
    /// without a world matrix places it at Position turned by Orientation.
    /// </summary>
    public class XNAModel
    {
        private string modelAssetName;
        private string effectAssetName;
        private Model model;
        private Effect effect;
        /// <summary>
        /// Filled afresh at each Draw; sized to the bone count in LoadContent.
        /// </summary>
        private Matrix[] transforms;

        private Vector3 position;
        private Matrix orientation = Matrix.Identity;

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Matrix Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        public XNAModel(string modelAssetName, string effectAssetName)
        {
            this.modelAssetName = modelAssetName;
            this.effectAssetName = effectAssetName;
        }

        public void LoadContent(ContentManager content)
        {
            model = content.Load<Model>(modelAssetName);
            effect = content.Load<Effect>(effectAssetName);
            // Every part gets the same effect instance, so all the meshes share its parameters;
            // Draw therefore sets the matrices again just before each mesh is drawn.
            foreach (ModelMesh mesh in model.Meshes)
                foreach (ModelMeshPart part in mesh.MeshParts)
                    part.Effect = effect;
            transforms = new Matrix[model.Bones.Count];
        }

        public void Draw(Matrix view, Matrix projection)
        {
            // XNA multiplies row vectors, so the model is turned by Orientation about its own
            // origin first and then moved to Position.
            Draw(orientation * Matrix.CreateTranslation(position), view, projection);
        }

        public void Draw(Matrix world, Matrix view, Matrix projection)
        {
            // Copied on every call, so any change to the model's bones shows in the next draw.
            model.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in model.Meshes)
            {
                // An effect that does not implement IEffectMatrices makes this cast throw
                // InvalidCastException.
                IEffectMatrices matrices = (IEffectMatrices)effect;
                // The mesh's bone places it within the model, then world places the model in the
                // scene.
                matrices.World = transforms[mesh.ParentBone.Index] * world;
                matrices.View = view;
                matrices.Projection = projection;
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draws with the skin's bone transforms, for an effect that skins.
        /// </summary>
        public void Draw(Matrix world, Matrix view, Matrix projection, Matrix[] bones)
        {
            // With any effect other than SkinnedEffect, the bones are ignored and the model draws
            // as in the overload without them.
            SkinnedEffect skinned = effect as SkinnedEffect;
            if (skinned != null)
                skinned.SetBoneTransforms(bones);
            Draw(world, view, projection);
        }
    }
}

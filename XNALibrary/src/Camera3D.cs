/*
 * Keeps a perspective camera's position, orientation and matrices for 3D drawing. InitializeCamera
 * builds the projection and view from the stored position, target and up. Update then rebuilds all
 * three from the rotation angles each frame, so a target or up set directly lasts only until the
 * next Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class Camera3D
    {
        protected Vector3 position;
        protected Vector3 target;
        protected Vector3 up = Vector3.Up;
        protected Vector3 forward = Vector3.Forward;
        protected Vector3 right = Vector3.Right;

        protected float rotationX;
        protected float rotationY;
        protected float rotationZ;

        protected Matrix projection;
        protected Matrix view;

        protected Viewport viewport;

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector3 Target
        {
            get { return target; }
            set { target = value; }
        }

        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }

        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }

        public Vector3 Right
        {
            get { return right; }
            set { right = value; }
        }

        public float RotationX
        {
            get { return rotationX; }
            set { rotationX = value; }
        }

        public float RotationY
        {
            get { return rotationY; }
            set { rotationY = value; }
        }

        public float RotationZ
        {
            get { return rotationZ; }
            set { rotationZ = value; }
        }

        public Matrix Projection
        {
            get { return projection; }
            set { projection = value; }
        }

        public Matrix View
        {
            get { return view; }
            set { view = value; }
        }

        public Viewport Viewport
        {
            get { return viewport; }
            set { viewport = value; }
        }

        public Camera3D(Viewport viewport, Vector3 position, Vector3 target)
        {
            this.viewport = viewport;
            this.position = position;
            this.target = target;
        }

        public void InitializeCamera()
        {
            // Assumes a viewport with nonzero height. The projection uses a 45-degree field of
            // view and draws only between distances 0.1 and 1000.
            float aspectRatio = (float)viewport.Width / (float)viewport.Height;
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 0.1f, 1000.0f);

            view = Matrix.CreateLookAt(position, target, up);
        }

        public void Update(GameTime gameTime)
        {
            // The angles are absolute, not added per call: each Update rotates the unchanged
            // forward and world up vectors, so setting RotationY to the same value twice leaves
            // the camera where it was.
            Quaternion combinedRotation = Quaternion.CreateFromAxisAngle(Vector3.Up, rotationY) *
                                        Quaternion.CreateFromAxisAngle(Vector3.Right, rotationX) *
                                        Quaternion.CreateFromAxisAngle(Vector3.UnitZ, rotationZ);

            Vector3 tarloc = Vector3.Transform(forward, combinedRotation);
            // The target is one forward-length ahead of the position, so the view looks along the
            // rotated forward direction.
            target = Vector3.Add(position, tarloc);

            // Rotating world up by the same rotation keeps up square to the look direction when
            // the camera pitches or rolls, as long as forward stays square to world up.
            up = Vector3.Transform(Vector3.Up, combinedRotation);

            float aspectRatio = (float)viewport.Width / (float)viewport.Height;
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 0.1f, 1000.0f);
            view = Matrix.CreateLookAt(position, target, up);
        }
    }
}

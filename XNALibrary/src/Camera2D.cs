/*
 * Holds a 2D camera's scale, position and rotation, builds the matrix that applies them about the
 * screen centre, and animates a zoom toward a rectangle. Zoom is called once per frame with that
 * frame's elapsed time and the whole zoom duration. Each call moves the camera by the elapsed
 * share of fixed offsets and raises the scale so the visible width shrinks by the same share.
 */
using System;
using Microsoft.Xna.Framework;
using JigLibX;
using JigLibX.Physics;
using JigLibX.Geometry;
using JigLibX.Collision;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace XNALibrary
{
    public class Camera2D
    {
        public ScreenManager screenManager;

        private float scale = 1.0f;

        Vector2 differencePos;
        Vector2 differenceSize;
        Rectangle zoomTarget;

        private Matrix transform;

        private Vector2 position;
        private float rotation;

        public Matrix getTransform()
        {
            // Row vectors are transformed left to right: points are shifted so the screen centre
            // sits at the origin, then rotated and scaled about it, then moved by the camera
            // position. The result is also kept in the transform field.
            return transform = Matrix.CreateTranslation(new Vector3(-ScreenManager.ScreenCenter.X, -ScreenManager.ScreenCenter.Y, 0)) *
                                    Matrix.CreateRotationZ(rotation) *
                                     Matrix.CreateScale(scale, scale, 0) *
                                     Matrix.CreateTranslation(position.X, position.Y, 0);

        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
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

        public Camera2D(float scale, Vector2 position, float rotation)
        {
            this.scale = scale;
            this.position = position;
            this.rotation = rotation;
        }

        public void Zoom(Rectangle zoomRect, GameTime gameTime, TimeSpan totalTime)
        {
            // The visible area in world units is the screen size divided by the scale; at scale 2
            // an 800-pixel-wide screen shows 400 units.
            float height = ScreenManager.ScreenHeight / scale;
            float width = ScreenManager.ScreenWidth / scale;

            Rectangle camera = new Rectangle((int)position.X, (int)position.Y, (int)width, (int)height);

            // The offsets to a zoom target are captured on the first call for that target, so
            // later calls for it keep stepping by the same offsets.
            if (differencePos.Length() == 0 || zoomRect != zoomTarget)
            {
                zoomTarget = zoomRect;
                differencePos = new Vector2((zoomRect.X + (zoomRect.Width / 2)) - position.X, (zoomRect.Y + (zoomRect.Height / 2)) - position.Y);
                differenceSize = new Vector2(camera.Width - zoomRect.Width, camera.Height - zoomRect.Height);
            }

            // Nothing here ends the zoom when totalTime has passed, so the caller must stop
            // calling to end it. Example: 16 ms of a 1000 ms zoom moves the camera 6.4 units along
            // a 400-unit offset, and an 800-wide view at scale 1 with differenceSize.X of 400 gets
            // scale 800 / 793.6, about 1.008.
            position.X += ((float)gameTime.ElapsedGameTime.TotalMilliseconds / (float)totalTime.TotalMilliseconds) * differencePos.X;
            position.Y += ((float)gameTime.ElapsedGameTime.TotalMilliseconds / (float)totalTime.TotalMilliseconds) * differencePos.Y;
            // The visible width shrinks by the same fraction of differenceSize, which sets the scale.
            scale = ScreenManager.ScreenWidth / (width - ((float)gameTime.ElapsedGameTime.TotalMilliseconds / (float)totalTime.TotalMilliseconds) * differenceSize.X);
        }
    }
}

/*
 * Tests two kinds of 2D overlap: textured sprites pixel by pixel, and polygons edge by edge.
 * PerPixelCollision first rejects sprites whose rectangles miss. It then maps each pixel of sprite
 * A's current frame into sprite B's frame through both sprites' transforms, and it reports a hit
 * on the first pair of non-transparent pixels. PolygonCollision tests every edge of one polygon
 * against every edge of the other with LineCross. The sprite matrices are kept in static fields
 * shared by all calls.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using System;
using JigLibX.Physics;
using JigLibX.Geometry;

namespace XNALibrary
{
    public static class Collision
    {
        private static Matrix spriteAMatrix;
        private static Matrix spriteBMatrix;
        private static Matrix transformAtoB;

        public static bool PerPixelCollision(Sprite spriteA, Sprite spriteB)
        {
            Rectangle rectangle = spriteA.SpriteRect;

            if (!rectangle.Intersects(spriteB.SpriteRect))
                return false;

            // The whole texture is copied out on each call past the rectangle test, because a
            // frame is a sub-rectangle of it and is indexed through FrameRect below.
            Color[] dataA = new Color[spriteA.texture.Width * spriteA.texture.Height];
            spriteA.texture.GetData<Color>(dataA);

            Color[] dataB = new Color[spriteB.texture.Width * spriteB.texture.Height];
            spriteB.texture.GetData<Color>(dataB);

            if (spriteA.Effect == SpriteEffects.None)
            {
                // Each matrix takes a frame pixel to world space: subtract the origin, scale,
                // rotate, then move to the position. A flip is the same chain with a negated scale
                // on the flipped axis, which mirrors the pixel about the origin.
                spriteAMatrix =
                    Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f)) *
                    Matrix.CreateScale(spriteA.Scale.X, spriteA.Scale.Y, 1) *
                    Matrix.CreateRotationZ(spriteA.Rotation) *
                    Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
            }
            if (spriteA.Effect == SpriteEffects.FlipHorizontally)
            {
                spriteAMatrix =
                    Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f)) *
                    Matrix.CreateScale(spriteA.Scale.X * (-1), spriteA.Scale.Y, 1) *
                    Matrix.CreateRotationZ(spriteA.Rotation) *
                    Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
            }
            if (spriteA.Effect == SpriteEffects.FlipVertically)
            {
                spriteAMatrix =
                   Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f)) *
                   Matrix.CreateScale(spriteA.Scale.X, spriteA.Scale.Y * (-1), 1) *
                   Matrix.CreateRotationZ(spriteA.Rotation) *
                   Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
            }
            if (spriteB.Effect == SpriteEffects.None)
            {
                spriteBMatrix =
                    Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f)) *
                    Matrix.CreateScale(spriteB.Scale.X, spriteB.Scale.Y, 1) *
                    Matrix.CreateRotationZ(spriteB.Rotation) *
                    Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
            }
            if (spriteB.Effect == SpriteEffects.FlipHorizontally)
            {
                spriteBMatrix =
                    Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f)) *
                    Matrix.CreateScale(spriteB.Scale.X * (-1), spriteB.Scale.Y, 1) *
                    Matrix.CreateRotationZ(spriteB.Rotation) *
                    Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
            }
            if (spriteB.Effect == SpriteEffects.FlipVertically)
            {
                spriteBMatrix =
                   Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f)) *
                   Matrix.CreateScale(spriteB.Scale.X, spriteB.Scale.Y * (-1), 1) *
                   Matrix.CreateRotationZ(spriteB.Rotation) *
                   Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
            }

            // Going out of A's space and back through the inverse of B's matrix takes a pixel of
            // A's frame straight to the matching pixel position in B's frame.
            transformAtoB = spriteAMatrix * Matrix.Invert(spriteBMatrix);

            for (int heightY = 0; heightY < spriteA.FrameRect.Height; heightY++)
            {
                for (int widthX = 0; widthX < spriteA.FrameRect.Width; widthX++)
                {
                    Vector2 positionInB = Vector2.Transform(new Vector2(widthX, heightY), transformAtoB);

                    int xB = (int)Math.Round(positionInB.X);
                    int yB = (int)Math.Round(positionInB.Y);

                    // Pixels of A that land outside B's frame are skipped, so the loop costs one
                    // pass over A's frame whatever B's size.
                    if ((0 <= xB && xB < spriteB.FrameRect.Width) && 0 <= yB && yB < spriteB.FrameRect.Height)
                    {
                        // Frame coordinates are offset into the texture's row-major data: a frame
                        // at Left 32, Top 0 in a 128-wide texture puts pixel (5, 2) at 32 + 5 + 2
                        // * 128 = 293.
                        Color colorA = dataA[spriteA.FrameRect.Left + widthX + ((spriteA.FrameRect.Top + heightY) * spriteA.texture.Width)];
                        Color colorB = dataB[spriteB.FrameRect.Left + xB + ((spriteB.FrameRect.Top + yB) * spriteB.texture.Width)];

                        // Any nonzero alpha counts as solid, so faint edge pixels can register a
                        // hit.
                        if (colorA.A > 0 && colorB.A > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static bool PolygonCollision(Polygon2D polyA, Polygon2D polyB)
        {
            // A polygon with no points gives false. Because only edges are tested, a polygon lying
            // wholly inside the other, with no edges crossing, also gives false.
            for (int a = 0; a < polyA.Points.Count; a++)
            {
                for (int b = 0; b < polyB.Points.Count; b++)
                {
                    Vector2 p1 = polyB.Points[b];
                    Vector2 p2;

                    // The last point pairs with the first to close the polygon, so a polygon of n
                    // points has n edges.
                    if (b + 1 >= polyB.Points.Count)
                    {
                        p2 = polyB.Points[0];
                    }
                    else
                    {
                        p2 = polyB.Points[b + 1];
                    }

                    Vector2 p3 = polyA.Points[a];
                    Vector2 p4;

                    if (a + 1 >= polyA.Points.Count)
                    {
                        p4 = polyA.Points[0];
                    }
                    else
                    {
                        p4 = polyA.Points[a + 1];
                    }

                    if (LineCross(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Intersects the two infinite lines in slope-intercept form (an upright line by its x),
        /// then accepts the point only when it lies strictly inside both segments' x and y ranges;
        /// a segment's range of zero width holds the point by construction.
        /// </summary>
        private static bool LineCross(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            /* SET UP LINE SLOPES */
            float m1;
            // Line 1 slope
            if (x2 > x1)
                m1 = (y2 - y1) / (x2 - x1);
            else
                m1 = (y1 - y2) / (x1 - x2);

            float m2;
            // Line 2 slope
            if (x4 > x3)
                m2 = (y4 - y3) / (x4 - x3);
            else
                m2 = (y3 - y4) / (x3 - x4);

            /* CALCULATE INTERSECTION COORDINATES */
            float b1 = y1 - m1 * x1;
            float b2 = y3 - m2 * x3;

            // Equal slopes give an infinite or NaN x here; the strict range tests below reject it,
            // so parallel segments that are not upright never count as crossing.
            float xi = (b2 - b1) / (m1 - m2);
            float yi = m1 * xi + b1;
            // An upright line has no slope: the crossing lies at its x, on the other line.
            if (x1 == x2)
            {
                xi = x1;
                yi = m2 * xi + b2;
            }
            else if (x3 == x4)
            {
                xi = x3;
                yi = m1 * xi + b1;
            }

            /* CHECK INTERSECTIONS TO SEE IF THEY OVERLAP */
            float x1Max;
            float x1Min;
            float x2Max;
            float x2Min;

            x1Max = System.Math.Max(x1, x2);
            x1Min = System.Math.Min(x1, x2);
            x2Max = System.Math.Max(x3, x4);
            x2Min = System.Math.Min(x3, x4);

            // The bounds are strict, so a crossing exactly at an end point of either segment does
            // not count. Example: (0,0)-(2,2) and (0,2)-(2,0) give slopes 1 and -1, intercepts 0
            // and 2, and xi = 2 / 2 = 1, inside both open x ranges (0, 2).
            if ((xi < x1Max && xi > x1Min || x1Max == x1Min) && (xi < x2Max && xi > x2Min || x2Max == x2Min))
            {
                // The same variables now hold the y bounds of each segment.
                x1Max = System.Math.Max(y1, y2);
                x1Min = System.Math.Min(y1, y2);
                x2Max = System.Math.Max(y3, y4);
                x2Min = System.Math.Min(y3, y4);
                if ((yi < x1Max && yi > x1Min || x1Max == x1Min) && (yi < x2Max && yi > x2Min || x2Max == x2Min))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

    }
}

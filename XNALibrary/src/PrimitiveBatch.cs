/*
 * Gathers vertices into a growable array between Begin and End; End works out how many primitives
 * the vertices make for the current type and draws them with a vertex-coloured BasicEffect whose
 * projection maps screen pixels, y pointing down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Draws coloured points, lines or triangles given in screen pixels. Vertices gather between
    /// Begin and End, and End draws them.
    /// </summary>
    public class PrimitiveBatch
    {
        private GraphicsDevice device;
        private BasicEffect effect;
        private VertexPositionColor[] vertices = new VertexPositionColor[500];
        private int count;
        private PrimitiveType primitiveType;

        public PrimitiveBatch(GraphicsDevice device)
        {
            this.device = device;
            effect = new BasicEffect(device);
            effect.VertexColorEnabled = true;
        }

        public void Begin(PrimitiveType primitiveType)
        {
            this.primitiveType = primitiveType;
            count = 0;
        }

        public void AddVertex(Vector2 position, Color color)
        {
            if (count == vertices.Length)
                System.Array.Resize(ref vertices, count * 2);
            vertices[count++] = new VertexPositionColor(new Vector3(position, 0), color);
        }

        public void End()
        {
            // For example, 7 vertices make 3 lines in a LineList, with the last vertex unused, or
            // 5 triangles in a strip; any type not named here is counted as count - 2.
            int primitives = primitiveType == PrimitiveType.LineList ? count / 2
                : primitiveType == PrimitiveType.LineStrip ? count - 1
                : primitiveType == PrimitiveType.TriangleList ? count / 3 : count - 2;
            // Too few vertices, such as one vertex for a line, give 0 or fewer primitives, and
            // nothing is drawn.
            if (primitives <= 0)
                return;
            Viewport viewport = device.Viewport;
            // Top is 0 and bottom is the viewport height, so y grows downward as screen pixels do.
            // The projection is rebuilt at each End, so it follows a change of viewport.
            effect.Projection = Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, 1);
            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserPrimitives(primitiveType, vertices, 0, primitives);
        }
    }
}

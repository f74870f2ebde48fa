// Stand-in for the pipeline's model importer (assimp), which does not load here. It imports a Wavefront .obj
// of vertices ("v") and triangular faces ("f") into one mesh with a basic material, for the ModelProcessor.
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace ObjImporter
{
    [ContentImporter(".obj", DisplayName = "Obj Importer", DefaultProcessor = "ModelProcessor")]
    public class ObjImporter : ContentImporter<NodeContent>
    {
        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            MeshBuilder builder = MeshBuilder.StartMesh(Path.GetFileNameWithoutExtension(filename));
            // .obj faces turn counter-clockwise; XNA's front faces turn clockwise.
            builder.SwapWindingOrder = true;
            builder.SetMaterial(new BasicMaterialContent());
            foreach (string line in File.ReadAllLines(filename))
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                if (parts[0] == "v")
                    builder.CreatePosition(Number(parts[1]), Number(parts[2]), Number(parts[3]));
                if (parts[0] == "f")
                    for (int i = 1; i <= 3; i++)
                        builder.AddTriangleVertex(int.Parse(parts[i].Split('/')[0]) - 1);
            }
            return builder.FinishMesh();
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}

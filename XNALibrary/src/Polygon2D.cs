/*
 * 2D outline whose Offset list keeps the points as they were added, while Points holds them after
 * Update places them in the world. Draw renders Points as a closed orange line loop through a
 * PrimitiveBatch.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

public class Polygon2D
{
    Vector2 position;
    public Vector2 Position {
    	get { return position; }
    	set { position = value; }
    }
    float rotation;
    public float Rotation {
    	get { return rotation; }
    	set { rotation = value; }
    }
    Vector2 scale = Vector2.One;
    public Vector2 Scale {
    	get { return scale; }
    	set { scale = value; }
    }
    List<Vector2> points = new List<Vector2>();
    public List<Vector2> Points {
    	get { return points; }
    }
    List<Vector2> offset = new List<Vector2>();
    public List<Vector2> Offset {
    	get { return offset; }
    }
    Vector2 center;
    public Vector2 Center {
    	get { return center; }
		set { center = value; }    	
    }
	public void AddPoint(Vector2 point) {
		points.Add(point);
		offset.Add(point);
		center = ComputeCenter();
	}	

	public Polygon2D(params Vector2[] points) {
		for (int i = 0; i < points.Count(); i++) {
				AddPoint(points[i]);
		}			
		// Center is the vertex average; AddPoint keeps it up to date, and an empty polygon's is
		// NaN until its first point.
		center = ComputeCenter();		
	}

	public Vector2 ComputeCenter() {
		int pointsCount = 0;    // number of points in polygon
		Vector2 pointAccum = Vector2.Zero;
		for (int i = 0; i < points.Count; i++) {
			pointAccum += points[i];
			pointsCount++;
		}		
		// Plain average of the vertices, not an area centroid: for (0,0), (2,0), (2,2), (0,2) it
		// is (1,1).
		return new Vector2(pointAccum.X/pointsCount, pointAccum.Y/pointsCount);
	}

	public void Update(GameTime gameTime) {
		// Each point is rebuilt from its Offset: moved so the center sits at the origin, rotated
		// by Rotation in degrees, scaled, moved back, then moved by Position. For the square above
		// with rotation 90 and position (10,0), offset (2,0) becomes (1,-1), then (1,1), then
		// (12,2).
		for (int i = 0; i < points.Count; i++) {
			//Collider translation		
			Matrix transform =
				Matrix.CreateTranslation(new Vector3(-center, 0f))*
				//Rotation
				Matrix.CreateRotationZ(MathHelper.ToRadians(rotation)) *
				//Scale
				Matrix.CreateScale(scale.X, scale.Y, 0) *
				//Coming from center
				Matrix.CreateTranslation(new Vector3(center, 0)) *
				Matrix.CreateTranslation(new Vector3(position, 0));

			points[i] = Vector2.Transform(offset[i], transform);
		}
	}

	public void Draw(PrimitiveBatch batch) {
		batch.Begin(PrimitiveType.LineList);
			// LineList takes vertex pairs, so each point adds an edge to the next and the last
			// adds one back to the first; n points give 2n vertices.
			for (int i = 0; i < points.Count; i++) {
				batch.AddVertex(points[i], Color.Orange);
				if (i + 1 < points.Count) {
					batch.AddVertex(points[i+1], Color.Orange);
				} else {
					batch.AddVertex(points[0], Color.Orange);
					break;
				}
			}
		batch.End();
	}
}

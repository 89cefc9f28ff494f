/*
 * Vertex that keeps the terrain segments attached to it, with equality loosened to any distance
 * below 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainVertex : Vertex
{

	private List<TerrainSegment> segments  = new List<TerrainSegment>();

	public TerrainVertex(Vector2 point) : base(point) {}

	public TerrainVertex (double x, double y) : base(x,y) {}

	public void link(TerrainSegment s)
	{
		this.segments.Add(s);
	}

	public override bool Equals(object obj)
	{

		TerrainVertex vertex = obj as TerrainVertex;
		if (vertex == null)
		{
			return false;
		}


		return (vertex.vec - this.vec).magnitude < 1; 
	}

	public override int GetHashCode()
	{
		// Rounds each coordinate, so (12.4, 7.6) gives 12*10000 + 8 = 120008.
		return (int)(Mathf.Round(this.vec.x) * 10000 + Mathf.Round(this.vec.y));
	}

}

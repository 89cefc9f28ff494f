/*
 * Edge of the terrain mesh that records up to two adjacent triangles, so getOther can step across
 * it. The constructor also stores its unit direction and length.
 */
using UnityEngine;

public class TerrainSegment : Segment
{

	private Vector direction;
	private float length;
	private TerrainVertex v1;
	private TerrainVertex v2;
	private TerrainTriangle t1;
	private TerrainTriangle t2;

	public TerrainSegment(TerrainVertex firstPoint, TerrainVertex secondPoint) : base(firstPoint,secondPoint)
	{
		direction = (secondPoint - firstPoint).normalized();
		length = firstPoint.distance(secondPoint);
		v1 = firstPoint;
		v2 = secondPoint;
	}

	public void link(TerrainTriangle terrainTriangle)
	{
		// The first call fills t1; every later call overwrites t2.
		if (t1 == null)
		{
			t1 = terrainTriangle;
		}
		else
		{
			t2 = terrainTriangle;
		}
	}

	public TerrainTriangle getOther(TerrainTriangle terrainTriangle)
	{
		if (t1 == terrainTriangle)
		{
			return t2;	
		} 
		else if (t2 == terrainTriangle) 
		{
			return t1;	
		}
		// Returns null for a boundary edge or for a triangle not linked here.
		return null;
	}

	public bool hasTwoTriangles()
	{
		return t1 != null && t2 != null;
	}
}

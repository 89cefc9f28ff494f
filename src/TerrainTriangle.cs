/*
 * Triangle of the terrain mesh linked to its three TerrainSegment edges. Its neighbours are read
 * across those edges through getOther once all links are made.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainTriangle : Triangle
{

	private TerrainVertex v1;
	private TerrainVertex v2;
	private TerrainVertex v3;

	private TerrainSegment s1;
	private TerrainSegment s2;
	private TerrainSegment s3;

	private DTerrain terrain;

	private List<TerrainTriangle> neighborgs;

	public TerrainTriangle(TerrainVertex v1, TerrainVertex v2, TerrainVertex v3, DTerrain terrain) : base(v1,v2,v3)
	{
		this.v1 = v1;
		this.v2 = v2;
		this.v3 = v3;
		this.terrain = terrain;
	}

	public void link(TerrainSegment s)
	{
		// Slots follow vertex order in either direction: s1 is v1-v2, s2 is v2-v3 and s3 is v3-v1.
		// Endpoints are matched by exact coordinates, and an unmatched segment is only logged.
		if (s.getFirstPoint() == v1 && s.getSecondPoint() == v2)
		{
			s1 = s;
		} 
		else if (s.getFirstPoint() == v2 && s.getSecondPoint() == v1) 
		{
			s1 = s;
		} 
		else if (s.getFirstPoint() == v2 && s.getSecondPoint() == v3) 
		{
			s2 = s;
		}
		else if (s.getFirstPoint() == v3 && s.getSecondPoint() == v2) 
		{
			s2 = s;
		}
		else if (s.getFirstPoint() == v3 && s.getSecondPoint() == v1) 
		{
			s3 = s;
		}
		else if (s.getFirstPoint() == v1 && s.getSecondPoint() == v3) 
		{
			s3 = s;
		} 
		else 
		{
			Debug.Log("Bad link");
		}
	}

	public bool hasThreeNeighbors()
	{
		// Needs all three edges linked, because an unset slot is null.
		return s1.hasTwoTriangles() && s2.hasTwoTriangles() && s3.hasTwoTriangles();
	}

	public DTerrain getTerrain()
	{
		return this.terrain;
	}

	public List<TerrainTriangle> getNeighborgs()
	{
		// The list is built on the first call and cached, so later links are not seen. It holds
		// zero to three triangles, and boundary edges add none.
		if (this.neighborgs != null)
		{
			return this.neighborgs;
		}
		else
		{
			this.neighborgs = new List<TerrainTriangle>();
			this.addNeighborgs(this.s1);
			this.addNeighborgs(this.s2);
			this.addNeighborgs(this.s3);
			return this.neighborgs;
		}
	}

	private void addNeighborgs(TerrainSegment segment)
	{
		TerrainTriangle neighborg = segment.getOther(this);
		if (neighborg != null)
		{
			this.neighborgs.Add(neighborg);
		}
	}

	/// <summary>
	/// Scratch state for code that walks the neighbour graph; this class only stores it.
	/// </summary>
	public TerrainTriangle previous { get; set; }
	public double weight { get; set; }
	public bool processed { get; set; }
}

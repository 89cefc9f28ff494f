/*
 * Triangle with three Vertex corners. The constructor also builds its edges as Segments v1-v2,
 * v2-v3 and v3-v1, which the shared-edge and distance queries walk. Point containment uses the
 * signs of three cross products.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Triangle
{

	protected Vertex firstPoint;
	protected Vertex secondPoint;
	protected Vertex thirdPoint;
	protected List<Segment> segments;

	public Triangle(Vertex v1, Vertex v2, Vertex v3)
	{
		this.firstPoint = v1;
		this.secondPoint = v2;
		this.thirdPoint = v3;
		createSegments();
	}

	private void createSegments()
	{
		this.segments = new List<Segment>();
		this.segments.Add(new Segment(this.firstPoint,this.secondPoint));
		this.segments.Add(new Segment(this.secondPoint,this.thirdPoint));
		this.segments.Add(new Segment(this.thirdPoint,this.firstPoint));
	}

	/// <summary>
	/// Indexes 0 to 2 give the corners in order; any other index gives null, and assigning does
	/// nothing.
	/// </summary>
	public Vertex this[int index]
	{
		get
		{
			if (index == 0)
			{
				return this.firstPoint;
			}
			if (index == 1)
			{
				return this.secondPoint;
			}
			if (index == 2)
			{
				return this.thirdPoint;
			}
			return null;
		}
		set
		{
		}
	}

	public Contour getContour()
	{
		ContourBuilder builder = new ContourBuilder();
		builder.addVertex(this.firstPoint);
		builder.addVertex(this.secondPoint);
		builder.addVertex(this.thirdPoint);
		return builder.build();
	}

	/// <summary>
	/// Returns twice the signed area of p1 p2 p3, whose sign depends on winding.
	/// </summary>
	private float sign (Vector2 p1, Vector2 p2, Vector2 p3)
	{
		return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
	}

	/// <summary>
	/// A point is inside when all three signs agree, so either winding works. Example: corners
	/// (0,0), (4,0), (0,4) and p=(1,1) give 4, 8 and 4, none negative, so the result is true.
	/// </summary>
	public bool isPointInside(Vertex p)
	{
		
		bool b1 = sign (p.getVector(), this.firstPoint.getVector(), this.secondPoint.getVector()) < 0.0f;
		bool b2 = sign (p.getVector(), this.secondPoint.getVector(), this.thirdPoint.getVector()) < 0.0f;
		bool b3 = sign (p.getVector(), this.thirdPoint.getVector(), this.firstPoint.getVector()) < 0.0f;
		
		return ((b1 == b2) && (b2 == b3));
	}

	/// <summary>
	/// Compares all nine edge pairs with Segment.Equals, which ignores direction. The last match is
	/// kept, and null means there is none.
	/// </summary>
	public Segment edgeShared(Triangle other)
	{
		Segment shared = null;
		foreach (Segment seg1 in this.segments)
		{
			foreach (Segment seg2 in other.segments)
			{
				if (seg1.Equals(seg2))
				{
					shared = seg1;
				}
			}
		}
		return shared;
	}

	/// <summary>
	/// Checks corners in a fixed order and reports the first exact match. With no match, shared is
	/// a vertex at NaN and the result is false.
	/// </summary>
	public bool vertexShared(Triangle other, out Vertex shared)
	{
		bool result = false;
		shared = new Vertex(new Vector2(Single.NaN,Single.NaN));
		if (this.firstPoint == other.firstPoint)
		{
			result = true;
			shared = this.firstPoint;
		}
		else if (this.firstPoint == other.secondPoint)
		{
			result = true;
			shared = this.firstPoint;
		}
		else if (this.firstPoint == other.thirdPoint)
		{
			result = true;
			shared = this.firstPoint;
		} 
		else if(this.secondPoint == other.firstPoint)
		{
			result = true;
			shared = this.secondPoint;
		}
		else if (this.secondPoint == other.secondPoint)
		{
			result = true;
			shared = this.secondPoint;
		}
		else if (this.secondPoint == other.thirdPoint)
		{
			result = true;
			shared = this.secondPoint;
		}
		else if(this.thirdPoint == other.firstPoint)
		{
			result = true;
			shared = this.thirdPoint;
		}
		else if (this.thirdPoint == other.secondPoint)
		{
			result = true;
			shared = this.thirdPoint;
		}
		else if (this.thirdPoint == other.thirdPoint)
		{
			result = true;
			shared = this.thirdPoint;
		}
		return result;
	}

	/// <summary>
	/// Returns squared distances, as Segment.distanceTo does, taking the smallest over the three
	/// edges.
	/// </summary>
	public float minDistanceTo(Segment seg)
	{
		float min = float.MaxValue;
		foreach (Segment edge in this.segments)
		{
			min = Math.Min(min, edge.distanceTo(seg));
		}
		return min;
	}

	/// <summary>
	/// Returns the largest of the three edge-to-segment squared distances, not the farthest point
	/// of the triangle.
	/// </summary>
	public float maxDistanceTo(Segment seg)
	{
		float max = float.MinValue;
		foreach (Segment edge in this.segments)
		{
			max = Math.Max(max, edge.distanceTo(seg));
		}
		return max;
	}

	public float minDistanceTo(Vertex pt)
	{
		float min = float.MaxValue;
		foreach (Segment edge in this.segments)
		{
			min = Math.Min(min, edge.distanceTo(pt));
		}
		return min;
	}

	public float maxDistanceTo(Vertex pt)
	{
		float max = float.MinValue;
		foreach (Segment edge in this.segments)
		{
			max = Math.Max(max, edge.distanceTo(pt));
		}
		return max;
	}

}

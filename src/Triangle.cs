using System;
using System.Collections.Generic;
using UnityEngine;

public class Triangle
{

	protected Vertex g;
	protected Vertex h;
	protected Vertex m;
	protected List<Segment> segments;

	public Triangle(Vertex v1, Vertex v2, Vertex v3)
	{
		this.g = v1;
		this.h = v2;
		this.m = v3;
		createSegments();
	}

	private void createSegments()
	{
		this.segments = new List<Segment>();
		this.segments.Add(new Segment(this.g,this.h));
		this.segments.Add(new Segment(this.h,this.m));
		this.segments.Add(new Segment(this.m,this.g));
	}

	/// <summary>
	/// Indices 0 to 2 return the corners in construction order; any other index returns null, and
	/// the setter ignores the value.
	/// </summary>
	public Vertex this[int index]
	{
		get
		{
			if (index == 0)
			{
				return this.g;
			}
			if (index == 1)
			{
				return this.h;
			}
			if (index == 2)
			{
				return this.m;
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
		builder.addVertex(this.g);
		builder.addVertex(this.h);
		builder.addVertex(this.m);
		return builder.build();
	}

	private float sign (Vector2 p1, Vector2 p2, Vector2 p3)
	{
		return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
	}

	/// <summary>
	/// The point is inside when it lies on the same side of all three edges, whatever the winding
	/// order.
	/// </summary>
	public bool isPointInside(Vertex p)
	{
		
		bool b1 = sign (p.getVector(), this.g.getVector(), this.h.getVector()) < 0.0f;
		bool b2 = sign (p.getVector(), this.h.getVector(), this.m.getVector()) < 0.0f;
		bool b3 = sign (p.getVector(), this.m.getVector(), this.g.getVector()) < 0.0f;
		
		return ((b1 == b2) && (b2 == b3));
	}

	/// <summary>
	/// Compares edges by endpoint equality regardless of direction; if several match, the last one
	/// found is returned.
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

	public bool vertexShared(Triangle other, out Vertex shared)
	{
		bool result = false;
		// When no vertex is shared, shared is set to a vertex holding NaN coordinates instead of
		// null.
		shared = new Vertex(new Vector2(Single.NaN,Single.NaN));
		if (this.g == other.g)
		{
			result = true;
			shared = this.g;
		}
		else if (this.g == other.h)
		{
			result = true;
			shared = this.g;
		}
		else if (this.g == other.m)
		{
			result = true;
			shared = this.g;
		} 
		else if(this.h == other.g)
		{
			result = true;
			shared = this.h;
		}
		else if (this.h == other.h)
		{
			result = true;
			shared = this.h;
		}
		else if (this.h == other.m)
		{
			result = true;
			shared = this.h;
		}
		else if(this.m == other.g)
		{
			result = true;
			shared = this.m;
		}
		else if (this.m == other.h)
		{
			result = true;
			shared = this.m;
		}
		else if (this.m == other.m)
		{
			result = true;
			shared = this.m;
		}
		return result;
	}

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
	/// Starts from float.MinValue, so the result is the largest of the three edge distances, which
	/// are squared.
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

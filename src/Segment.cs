/*
 * Two-dimensional segment between two Vertex endpoints. Its closest-point and distance queries
 * rest on two private helpers that work on Vector2 values and return a point together with a
 * squared distance. Equality ignores endpoint order and compares endpoints by exact coordinates.
 */
using UnityEngine;
using System;

public class Segment
{
	protected Vertex firstPoint;
	protected Vertex secondPoint;

	public Segment(Vertex firstPoint, Vertex secondPoint)
	{
		this.firstPoint = firstPoint;
		this.secondPoint = secondPoint;
	}

	public Vertex getFirstPoint()
	{
		return firstPoint;
	}

	public Vertex getSecondPoint()
	{
		return secondPoint;
	}

	public void addToGame()
	{
		// Debug.DrawLine only draws in the editor views; this line stays for 10000 seconds.
		UnityEngine.Debug.DrawLine(new Vector3(firstPoint.x(), firstPoint.y(), -2.1f), new Vector3(secondPoint.x(), secondPoint.y(), -2.1f), Color.black, 10000f);
	}

	/// <summary>
	/// Gets the closest point to another segment.
	/// </summary>
	/// <returns>The closest point.</returns>
	/// <param name="other">The other segment.</param>
	public Vertex closestPointTo(Segment other)
	{
		// The point returned lies on this segment, not on other.
		Tuple<Vector2, float> computation = Segment.closestPointAndDistance(this.firstPoint.getVector(), this.secondPoint.getVector(), other.firstPoint.getVector(), other.secondPoint.getVector());
		return new Vertex(computation._1);
	}

	public Vertex closestPointTo(Vertex point)
	{
		Tuple<Vector2, float> computation = Segment.closestPoint(this.firstPoint.getVector(), this.secondPoint.getVector(), point.getVector());
		return new Vertex(computation._1);
	}

	public float distanceTo(Segment other)
	{
		Tuple<Vector2, float> computation = Segment.closestPointAndDistance(this.firstPoint.getVector(), this.secondPoint.getVector(), other.firstPoint.getVector(), other.secondPoint.getVector());
		return computation._2;
	}

	public float distanceTo(Vertex point)
	{
		Tuple<Vector2, float> computation = Segment.closestPoint(this.firstPoint.getVector(), this.secondPoint.getVector(), point.getVector());
		return computation._2;
	}

	public bool intersect(Segment other)
	{
		// distanceTo is squared, so this holds when the gap is under 0.01.
		return distanceTo(other) < 0.0001;
	}

	public Vertex vertexShared(Segment other)
	{
		// Uses Vertex == for exact coordinates and checks the first endpoint first; returns null
		// when no endpoint is shared.
		if (other.firstPoint == this.firstPoint || other.secondPoint == this.firstPoint)
		{
			return this.firstPoint;
		}
		if (other.firstPoint == this.secondPoint || other.secondPoint == this.secondPoint)
		{
			return this.secondPoint;
		}
		return null;
	}

	public bool pointOnSegment(Vertex point)
	{
		return this.distanceTo(point) < 0.0001;
	}

	public override bool Equals(object obj)
	{
		Segment seg = obj as Segment;
		if (seg == null)
		{
			return false;
		}
		return (seg.firstPoint == firstPoint && seg.secondPoint == secondPoint) || (seg.secondPoint == firstPoint && seg.firstPoint == secondPoint);
	}

	public override int GetHashCode()
	{
		return firstPoint.GetHashCode() + secondPoint.GetHashCode();
	}

	public override string ToString()
	{
		return firstPoint.ToString() + " ; " + secondPoint.ToString();
	}

	/// <summary>
	/// Finds the closest points of p1p2 and p3p4. The parameters s and t are kept as numerators
	/// over detS and detT and divided only at the end. Example: (0,0)-(2,0) against (1,1)-(1,3)
	/// gives a=4, b=0, c=4, d=-2, e=-2, det=16, s=8 and t=-8. t is clamped to 0 and s becomes 2
	/// over 4, so the point is (1,0) and the squared distance is 1.
	/// </summary>
	private static Tuple<Vector2, float> closestPointAndDistance(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
	{
		Vector2 segment1 = p2 - p1;
		Vector2 segment2 = p4 - p3;
		Vector2 diff = p1 - p3;
		float a = Segment.dot(segment1, segment1);
		float b = Segment.dot(segment1, segment2);
		float c = Segment.dot(segment2, segment2);
		float d = Segment.dot(segment1, diff);
		float e = Segment.dot(segment2, diff);
		float det = a * c - b * b;

		float s, t, detS = det, detT = det;

		// For near-parallel segments, s is fixed at the first endpoint and t is solved alone as e
		// over c.
		if (det < float.Epsilon)
		{
			s = 0;
			detS = 1;
			t = e;
			detT = c;
		}
		else
		{
			s = b * e - c * d;
			t = a * e - b * d;
			// An s outside [0, detS] is clamped, and t is re-solved for that end of the first
			// segment.
			if (s < 0)
			{
				s = 0;
				t = e;
				detT = c;
			}
			else if (s > detS)
			{
				s = detS;
				t = e + b;
				detT = c;
			}
		}

		// Clamping t forces s to be re-solved against the matching end of the second segment.
		if (t < 0)
		{
			t = 0;
			if (-d < 0)
			{
				s = 0;
			}
			else if (-d > a)
			{
				s = detS;
			}
			else
			{
				s = -d;
				detS = a;
			}
		}

		else if (t > detT)
		{
			t = detT;
			if (-d + b < 0)
			{
				s = 0;
			}
			else if (-d + b > a)
			{
				s = detS;
			}
			else
			{
				s = -d + b;
				detS = a;
			}
		}

		// Numerators within 1e-5 of zero become 0 without dividing, so a zero denominator paired
		// with them gives 0 rather than NaN.
		float sd = Math.Abs(s) <= 0.00001 ? 0 : s / detS;
		float td = Math.Abs(t) <= 0.00001 ? 0 : t / detT;

		Vector2 pointOnFirst = p1 + sd * segment1;
		Vector2 dist = diff + sd * segment1 - td * segment2;
		return new Tuple<Vector2, float>(pointOnFirst, dist.sqrMagnitude);
	}

	/// <summary>
	/// Projects p onto ab and clamps the parameter to [0,1]. Example: a=(0,0), b=(4,0) and p=(5,3)
	/// give 20/16 = 1.25, clamped to 1, so the point is (4,0) and the squared distance is 10.
	/// </summary>
	private static Tuple<Vector2, float> closestPoint(Vector2 a, Vector2 b, Vector2 p)
	{
		Vector2 ab = b - a;
		Vector2 ap = p - a;
		float dotP = Segment.dot(ab, ap) / ab.sqrMagnitude;
		if (dotP < 0)
		{
			dotP = 0;
		}
		else if (dotP > 1)
		{
			dotP = 1;
		}
		return new Tuple<Vector2, float>(a+dotP*ab, ((a+dotP*ab)-p).sqrMagnitude);
	}

	public static float dot(Vector2 a, Vector2 b)
	{
		return a.x * b.x + a.y * b.y;
	}

	public static float cross(Vector2 a, Vector2 b)
	{
		return a.x * b.y - a.y * b.x;
	}

	public static float angle(Vector2 a, Vector2 b)
	{
		// Returns an angle in radians between 0 and pi.
		return Mathf.Acos(Segment.dot(a.normalized, b.normalized));
	}

}

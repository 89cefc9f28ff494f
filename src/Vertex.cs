/*
 * Point kept both as a float Vector2 and as a Clipper IntPoint scaled by 100. Every constructor
 * sets both through Converter, and arithmetic returns new objects. Equality compares the float
 * coordinates exactly, while hashing uses the integer point.
 */
using System;
using ClipperLib;
using UnityEngine;
using System.Collections.Generic;

public class Vertex
{

	protected readonly Vector2 vec;
	protected readonly IntPoint pt;
	private List<Segment> segments;

	/// <summary>
	/// Copies both stored forms without rescaling.
	/// </summary>
	public Vertex(Vertex vertex) {
		this.vec = vertex.vec;
		this.pt = vertex.pt;
	}

	public Vertex(IntPoint point)
	{
		vec = Converter.intPointToVector(point);
		pt = point;
	}

	public Vertex(Vector2 point)
	{
		pt = Converter.vectorToIntPoint(point);
		vec = point;
	}

	public Vertex(double x, double y)
	{
		this.vec = new Vector2((float)x,(float)y);
		pt = Converter.vectorToIntPoint(vec);
	}

	public Vector2 getVector()
	{
		return vec;
	}

	public Vector3 getVector3(float z) {
		return new Vector3(vec.x, vec.y, z);
	}

	public IntPoint getIntPoint()
	{
		return pt;
	}

	public DoublePoint getDoublePoint() {
		return new DoublePoint (x(), y ());
	}

	public float x() {
		return this.vec.x;
	}

	public float y() {
		return this.vec.y;
	}

	public float distance(Vertex other) {
		// Gives the real Euclidean distance, not the squared one.
		return (this - other).norm();
	}

	/// <summary>
	/// Moving the point builds a new Vertex, so both forms are recomputed from the new Vector2.
	/// </summary>
	public static Vertex operator +(Vertex v1, Vector v2)
	{
		return new Vertex(v1.getVector() + v2.getValue());
	}

	public static Vertex operator -(Vertex v1, Vector v2)
	{
		return new Vertex(v1.getVector() - v2.getValue());
	}

	public static Vertex operator +(Vertex v1, Vertex v2)
	{
		return new Vertex(v1.getVector() + v2.getVector());
	}

	/// <summary>
	/// The difference of two vertices is a Vector, not a Vertex.
	/// </summary>
	public static Vector operator -(Vertex v1, Vertex v2)
	{
		return new Vector(v1.getVector() - v2.getVector());
	}

	public static Vertex operator /(Vertex v1, float v2)
	{
		return new Vertex(v1.getVector() / v2);
	}

	public static bool operator ==(Vertex v1, Vertex v2){  
		// Checks references first, so two nulls are equal and a single null is unequal, and no
		// member is called on null.
		if (System.Object.ReferenceEquals(v1, v2))
			return true;  
		if (System.Object.ReferenceEquals(v1, null))
			return false;  
		if (System.Object.ReferenceEquals(v2, null))
			return false;  
		return v1.vec == v2.vec;  
	}  

	public static bool operator !=(Vertex v1, Vertex v2){  
		return !(v1 == v2);  
	}  

	public override bool Equals(object obj)
	{
		Vertex vertex = obj as Vertex;
		if (vertex == null)
		{
			return false;
		}
		return vertex.vec == this.vec;
	}

	public override int GetHashCode()
	{
		// For example, (1.5, 2.25) stores IntPoint (150, 225), which hashes to 375.
		return (int)(pt.X + pt.Y);
	}
}

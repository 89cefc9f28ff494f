/*
 * Static conversions between Unity vectors, Clipper integer points and Triangle.NET vertices,
 * using a scale of 100.
 */
using UnityEngine;
using ClipperLib;
using TriangleNet;
using TriangleNet.Geometry;

public abstract class Converter {
	/// <summary>
	/// For example, Vector2 (1.25, 3) becomes IntPoint (125, 300), and dividing by 100 maps it
	/// back.
	/// </summary>
	private static float coeff = 100;

	protected Converter(){}

	public static Vector2 intPointToVector (IntPoint point)
	{
		return new Vector2 (point.X / coeff, point.Y / coeff);
	}

	public static Vector2 netVertexToVector (TriangleNet.Geometry.Vertex point)
	{
		return new Vector2 ((float)point.X/coeff,(float)point.Y/coeff);
	}

	public static IntPoint vectorToIntPoint (Vector2 point)
	{
		return new IntPoint (point.x * coeff, point.y * coeff);
	}

	/// <summary>
	/// Takes the vertex coordinates unscaled, with z supplied by the caller.
	/// </summary>
	public static Vector3 mapToGameCoo(Vertex v, float z) {
		return new Vector3(v.x(),v.y(),z);
	}

}

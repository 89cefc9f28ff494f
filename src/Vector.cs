/*
 * Wrapper around a Vector2, returned by Vertex subtraction, offering length, a normalized copy and
 * scaling by a float.
 */
using UnityEngine;

public class Vector
{
	private Vector2 vec;

	public Vector(Vector2 vec)
	{
		this.vec = vec;
	}

	public Vector2 getValue()
	{
		return this.vec;
	}

	public float norm()
	{
		return vec.magnitude;
	}

	public Vector normalized()
	{
		return new Vector(vec.normalized);
	}

	public static Vector operator *(Vector v, float val)
	{
		return new Vector(v.vec * val);
	}
}

/*
 * Shared static tuning values. The abstract class with a protected constructor cannot be created
 * directly, and NORMAL alone is not readonly.
 */
using UnityEngine;

public abstract class Constants {
	protected Constants(){}
	public static readonly float MAX_DISTANCE_IN_CONTOUR = 9;
	public static readonly int GRIDE_SIZE = 5;
	public static readonly float MAX_DISTANCE_SLOPE = 10000;
	public static Vector3 NORMAL = new Vector3(0,0,-1);
	public static readonly float ZOOM_SPEED = 0.9f;
	public static readonly float CAMERA_SPEED = 10;
	public static readonly int BUFFER_SIZE = 1024;
}

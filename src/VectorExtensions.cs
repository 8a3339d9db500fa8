/*
 * Return a copy of a Vector2 or Vector3 with only x replaced; the caller's vector is unchanged,
 * because structs are passed by value.
 */
using UnityEngine;

public static class VectorExtensions
{
	public static Vector2 SetX(this Vector2 vector, float x)
	{
		vector.x = x;
		return vector;
	}

	public static Vector3 SetX(this Vector3 vector, float x)
	{
		vector.x = x;
		return vector;
	}
}

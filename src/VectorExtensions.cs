/*
 * Vector helpers: flatten onto the XZ plane, mix XZ from one vector with Y from another, and a
 * random vector within the unit sphere.
 */
using UnityEngine;

public static class VectorExtensions
{
	public static Vector3 XZ(Vector3 v)
	{
		return new Vector3(v.x, 0, v.z);
	}

	public static Vector3 XZ(Vector3 xz, Vector3 y)
	{
		return new Vector3(xz.x, y.y, xz.z);
	}

	public static Vector3 RandomVector()
	{
		return Random.insideUnitSphere;
	}
}

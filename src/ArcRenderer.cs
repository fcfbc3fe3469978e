/*
 * Builds a flat ring segment (from startAngle through arcAngle degrees, between the two radii)
 * into the MeshFilter on its object, for the segments of the FUT boss's game-show wheel.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class ArcRenderer : MonoBehaviour
{
	public float innerRadius = 1.0f;
	public float outerRadius = 2.0f;
	public float startAngle = 0.0f;
	public float arcAngle = 90.0f;
	public int segments = 8;

	void Awake()
	{
		Vector3[] vertices = new Vector3[(segments + 1) * 2];
		int[] triangles = new int[segments * 6];
		for (int i = 0; i <= segments; i++)
		{
			Vector3 direction = Quaternion.Euler(0, 0, startAngle + arcAngle * i / segments) * Vector3.up;
			vertices[i * 2] = direction * innerRadius;
			vertices[i * 2 + 1] = direction * outerRadius;
			if (i == segments) break;
			int v = i * 2;
			int[] quad = { v, v + 1, v + 2, v + 1, v + 3, v + 2 };
			quad.CopyTo(triangles, i * 6);
		}
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.vertices = vertices;
		mesh.triangles = triangles;
	}
}

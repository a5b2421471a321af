/*
 * Tests whether a point lies within a triangle by checking that the point sees each pair of
 * corners turning the same way as the triangle's normal.
 */
using UnityEngine;

namespace ShatterToolkit {
	//========================================================
	public static class Tools {
		public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2) {
			Vector3 triangleNormal = Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0);
			return IsPointInsideTriangle(ref point, ref triangle0, ref triangle1, ref triangle2, ref triangleNormal);
		}

		public static bool IsPointInsideTriangle(ref Vector3 point, ref Vector3 triangle0, ref Vector3 triangle1, ref Vector3 triangle2, ref Vector3 triangleNormal) {
			if (Vector3.Cross(triangle1 - triangle0, triangle2 - triangle0) == Vector3.zero) {
				return false; //degenerate triangle. All points form a line
			}
		
			Vector3 v0 = (triangle0 - point);
			Vector3 v1 = (triangle1 - point);
			Vector3 v2 = (triangle2 - point);

			// Each cross product is dotted with the normal. Any negative sign puts the point
			// outside that edge, while zero counts as inside, so points on an edge pass.
			if (Vector3.Dot(Vector3.Cross(v0, v1), triangleNormal) < 0) return false;
			if (Vector3.Dot(Vector3.Cross(v1, v2), triangleNormal) < 0) return false;
			if (Vector3.Dot(Vector3.Cross(v2, v0), triangleNormal) < 0) return false;

			return true;
		}
	}
}

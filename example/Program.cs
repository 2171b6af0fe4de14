/*
 * Builds sample 2D shapes, axis-aligned and oriented 3D boxes and a plane, runs each Math2d and
 * Math3d query on them once, and prints one numbered line per result. Show turns point arrays and
 * vectors into the text for those lines.
 */
using System;
using System.Collections.Generic;
using Common;
using Math3d;
using UnityEngine;

/// <summary>
/// Calls each query of the library once and prints its result.
/// </summary>
public static class Program {
	private static string Show(Vector2[] points) {
		// The intersection queries return null when the line misses the circle, so that case
		// prints as the word null.
		if (points == null) {
			return "null";
		}
		List<string> list = new List<string>();
		foreach (Vector2 p in points) {
			list.Add("(" + p.x + ", " + p.y + ")");
		}
		return "[" + string.Join(", ", list) + "]";
	}

	private static string Show(Vector3 v) {
		return "(" + v.x + ", " + v.y + ", " + v.z + ")";
	}

	public static void Main() {
		Math2d.Circle circle = new Math2d.Circle(new Vector2(0f, 0f), 1f);
		// The centres are 2 apart and the radii sum to 2, so the circles touch at (1, 0), and
		// touching counts as colliding.
		Math2d.Circle other = new Math2d.Circle(new Vector2(2f, 0f), 1f);
		Math2d.LineSegment line = new Math2d.LineSegment { start = new Vector2(-2f, 0.5f), end = new Vector2(2f, 0.5f) };
		// The last argument is the half angle in radians, about 28.6 degrees. Point (2, 0.2) is
		// about 5.7 degrees off +x and 2.01 from the apex, inside radius 3.
		Math2d.Sector sector = new Math2d.Sector(new Vector2(0f, 0f), 3f, new Vector2(1f, 0f), 0.5f);
		Vector2 point = new Vector2(2f, 0.2f);
		Math2d.Obb obb = new Math2d.Obb(new Vector2(0f, 0f), new Vector2(0f, 1f), 2f, 4f);
		Math2d.Obb fromSide = new Math2d.Obb(new Vector2(0f, 0f), new Vector2(0f, 1f), 1f, 4f, 0);

		Console.WriteLine("1. circles touching: " + Math2d.CollisionTest(ref circle, ref other));
		Console.WriteLine("2. circle meets segment: " + Math2d.CollisionTest(ref circle, ref line));
		Console.WriteLine("3. sector meets circle: " + Math2d.CollisionTest(ref sector, ref other));
		Console.WriteLine("4. point in sector: " + Math2d.CollisionTest(ref sector, ref point));
		Console.WriteLine("5. closest point on box to (3, 5): " + Show(new[] { Math2d.ClosestPointOnObb(obb, new Vector2(3f, 5f)) }) + ", box from a side centred at " + Show(new[] { fromSide.center }));
		Console.WriteLine("6. box meets circle: " + Math2d.CollisionTest(obb, other));
		Console.WriteLine("7. point in box: " + Math2d.CollisionTest(ref obb, point));
		Console.WriteLine("8. (1, 0.5) on segment: " + Math2d.IsPointOnSegment(new Vector2(1f, 0.5f), line.start, line.end));
		Console.WriteLine("9. segment crosses circle at: " + Show(Math2d.Intersect_LineSegment_Circle(circle, line)));
		Console.WriteLine("10. line crosses circle at: " + Show(Math2d.Intersect_Line_Circle(circle, line)));

		// The arguments are the min and max corners, so these two boxes share only the corner (1,
		// 1, 1).
		AABB box = new AABB(Vector3.zero, Vector3.one);
		AABB touching = new AABB(Vector3.one, Vector3.one * 2f);
		Console.WriteLine("11. AABB centre " + Show(box.GetCenter()) + ", touches neighbour: " + box.IntersectsWithBox(touching));
		// The points wind counter-clockwise seen from +z, so (0, 0, 5) lies 5 on the positive
		// side.
		Plane3d plane = new Plane3d(Vector3.zero, Vector3.right, Vector3.up);
		Console.WriteLine("12. distance of (0, 0, 5) to the z = 0 plane: " + plane.GetDistanceTo(new Vector3(0f, 0f, 5f)));

		OBB a = new OBB(Vector3.zero, new Vector3(2f, 2f, 2f));
		OBB b = new OBB(new Bounds(new Vector3(1.5f, 0f, 0f), new Vector3(2f, 2f, 2f)));
		List<Vector3> corners = new List<Vector3>();
		a.GetCorners(ref corners);
		Console.WriteLine("13. corner 0 " + Show(corners[0]) + ", edge 0 " + Show(a.GetEdgeDirection(0)) + ", face 0 " + Show(a.GetFaceDirection(0)));
		Console.WriteLine("14. boxes overlap: " + a.Intersects(b));

		// A new matrix is all zeros, so the diagonal is set to 1 before the x translation of 10
		// goes into row 0, column 3.
		Matrix4x4 move = new Matrix4x4();
		for (int i = 0; i < 4; i++) {
			move[i, i] = 1f;
		}
		move[0, 3] = 10f;
		OBB c = new OBB();
		// The copy gets a's centre and size 2. Transform starts from the current centre, so the
		// centre ends at x = 15 and corner 0, at (-1, 1, 1) from it, at (14, 1, 1).
		c.Copy(a);
		c.UpdateCenter(new Vector3(5f, 0f, 0f));
		c.Transform(move);
		c.GetCorners(ref corners);
		Console.WriteLine("15. copy moved to x = 5, then by +10: corner 0 " + Show(corners[0]));
	}
}

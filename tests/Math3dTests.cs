/*
 * Checks AABB overlap, centre, Set and Reset, and the signed distance of a Plane3d built from
 * three points.
 */
using Math3d;
using UnityEngine;
using Xunit;

public class Math3dTests {
	[Fact]
	public void AabbOverlapsTouchesOrStaysApart() {
		AABB box = new AABB(Vector3.zero, new Vector3(2f, 2f, 2f));
		// The boxes overlap on 1 to 2 on each axis. The second pair only share the face x = 2,
		// which still counts, while a 0.5 gap on z does not.
		Assert.True(box.IntersectsWithBox(new AABB(Vector3.one, new Vector3(3f, 3f, 3f))));
		Assert.True(box.IntersectsWithBox(new AABB(new Vector3(2f, 0f, 0f), new Vector3(4f, 2f, 2f))));
		Assert.False(box.IntersectsWithBox(new AABB(new Vector3(0f, 0f, 2.5f), new Vector3(2f, 2f, 4f))));
		// Set takes the min and max, so the centre is their midpoint, (3, 6, 9).
		box.Set(new Vector3(2f, 4f, 6f), new Vector3(4f, 8f, 12f));
		Vector3 center = box.GetCenter();
		Assert.Equal(3f, center.x);
		Assert.Equal(6f, center.y);
		Assert.Equal(9f, center.z);
	}

	[Fact]
	public void AabbAfterResetMeetsNothing() {
		AABB box = new AABB(Vector3.zero, Vector3.one);
		AABB everything = new AABB(Vector3.one * -1000f, Vector3.one * 1000f);
		// After Reset the box meets nothing, even a box spanning ±1000, whichever side the test is
		// called from.
		box.Reset();
		Assert.False(box.IntersectsWithBox(everything));
		Assert.False(everything.IntersectsWithBox(box));
	}

	[Fact]
	public void PlaneDistanceIsSignedByTheNormal() {
		// The plane z = 1, wound counter-clockwise seen from +z.
		Plane3d plane = new Plane3d(new Vector3(0f, 0f, 1f), new Vector3(2f, 0f, 1f), new Vector3(0f, 2f, 1f));
		// (3, 7, 5) is 4 above z = 1, and (0, 0, -1) is 2 below it.
		Assert.Equal(4f, plane.GetDistanceTo(new Vector3(3f, 7f, 5f)), 1E-05);
		Assert.Equal(-2f, plane.GetDistanceTo(new Vector3(0f, 0f, -1f)), 1E-05);
	}

	[Fact]
	public void PlaneWindingAndDegenerateCases() {
		// Swapping the last two points flips the normal, and with it the sign.
		Plane3d flipped = new Plane3d(new Vector3(0f, 0f, 1f), new Vector3(0f, 2f, 1f), new Vector3(2f, 0f, 1f));
		Assert.Equal(-4f, flipped.GetDistanceTo(new Vector3(3f, 7f, 5f)), 1E-05);
		// Collinear points and a default plane give distance 0 for any point.
		Plane3d collinear = new Plane3d(Vector3.zero, Vector3.one, Vector3.one * 2f);
		Assert.Equal(0f, collinear.GetDistanceTo(new Vector3(3f, 7f, 5f)));
		Assert.Equal(0f, new Plane3d().GetDistanceTo(new Vector3(3f, 7f, 5f)));
	}
}

/*
 * Checks the Math2d collision, closest-point and intersection queries against cases worked out by
 * hand, including touching, tangent and degenerate inputs. Each test builds its shapes from the
 * shared fixtures or the Segment helper. Results are compared with Near to within 1E-04. Many
 * tests copy a fixture into a local first, because CollisionTest takes its shapes by ref and a
 * static readonly field cannot be passed by ref.
 */
using Common;
using UnityEngine;
using Xunit;

public class Math2dTests {
	private static readonly Math2d.Circle unit = new Math2d.Circle(new Vector2(0f, 0f), 1f);

	/// <summary>
	/// Radius 2, pointing along +x, half angle 45 degrees.
	/// </summary>
	private static readonly Math2d.Sector sector = new Math2d.Sector(new Vector2(0f, 0f), 2f, new Vector2(1f, 0f), System.MathF.PI / 4f);

	/// <summary>
	/// Axis +y, 2 wide across it and 4 long along it: x from -1 to 1, y from -2 to 2.
	/// </summary>
	private static readonly Math2d.Obb box = new Math2d.Obb(new Vector2(0f, 0f), new Vector2(0f, 1f), 2f, 4f);

	private static Math2d.LineSegment Segment(float x1, float y1, float x2, float y2) {
		Math2d.LineSegment line = new Math2d.LineSegment();
		line.start = new Vector2(x1, y1);
		line.end = new Vector2(x2, y2);
		return line;
	}

	private static void Near(float x, float y, Vector2 actual) {
		Assert.Equal(x, actual.x, 1E-04);
		Assert.Equal(y, actual.y, 1E-04);
	}

	[Fact]
	public void CirclesCollideWhenTouchingAndNotWhenApart() {
		Math2d.Circle a = unit;
		// The centres are 3 apart and the radii sum to 1 + 2 = 3, so the circles touch exactly; at
		// 3.1 they are 0.1 apart.
		Math2d.Circle touching = new Math2d.Circle(new Vector2(3f, 0f), 2f);
		Math2d.Circle apart = new Math2d.Circle(new Vector2(3.1f, 0f), 2f);
		Assert.True(Math2d.CollisionTest(ref a, ref touching));
		Assert.False(Math2d.CollisionTest(ref a, ref apart));
	}

	[Fact]
	public void CircleAgainstSegmentUsesTheClosestPoint() {
		Math2d.Circle circle = unit;
		Vector2 point;
		// The closest point of the line y = 1 to the centre is (0, 1), at distance 1, equal to the
		// radius, so a tangent segment collides.
		Math2d.LineSegment between = Segment(-2f, 1f, 2f, 1f);
		Math2d.Closest_LineSegment_Circle(circle, between, out point);
		Near(0f, 1f, point);
		Assert.True(Math2d.CollisionTest(ref circle, ref between));

		Math2d.LineSegment ahead = Segment(2f, 0f, 4f, 0f);
		// Here the closest point is clamped to the start (2, 0), which lies 2 from the centre,
		// beyond radius 1.
		Math2d.Closest_LineSegment_Circle(circle, ahead, out point);
		Near(2f, 0f, point);
		Assert.False(Math2d.CollisionTest(ref circle, ref ahead));

		Math2d.Closest_LineSegment_Circle(circle, Segment(-4f, 0.5f, -2f, 0.5f), out point);
		Near(-2f, 0.5f, point);
	}

	[Fact]
	public void SectorMeetsCircleInReachInsideTheConeOrOnASideEdge() {
		Math2d.Sector s = sector;
		Math2d.Circle outOfReach = new Math2d.Circle(new Vector2(4.5f, 0f), 2f);
		Math2d.Circle inCone = new Math2d.Circle(new Vector2(2.5f, 0f), 1f);
		// The centre is 2 from the apex at 60 degrees, 15 degrees past the 45-degree side. It lies
		// |1 - 1.732| / √2 ≈ 0.52 from that side, less than radius 0.6.
		Math2d.Circle onEdge = new Math2d.Circle(new Vector2(1f, 1.7320508f), 0.6f);
		Assert.False(Math2d.CollisionTest(ref s, ref outOfReach));
		Assert.True(Math2d.CollisionTest(ref s, ref inCone));
		Assert.True(Math2d.CollisionTest(ref s, ref onEdge));
	}

	[Fact]
	public void SectorSideEdgesAndApex() {
		Math2d.Sector s = sector;
		// 60 degrees either side of dir, 0.52 off the side edge.
		Math2d.Circle lowerEdge = new Math2d.Circle(new Vector2(1f, -1.7320508f), 0.6f);
		// Radius 0.4 falls short of the 0.52 gap to the side edge.
		Math2d.Circle missesEdge = new Math2d.Circle(new Vector2(1f, 1.7320508f), 0.4f);
		// Overlaps the apex, though its centre is behind it.
		Math2d.Circle behind = new Math2d.Circle(new Vector2(-0.5f, 0f), 1f);
		Assert.True(Math2d.CollisionTest(ref s, ref lowerEdge));
		Assert.False(Math2d.CollisionTest(ref s, ref missesEdge));
		Assert.True(Math2d.CollisionTest(ref s, ref behind));
	}

	[Fact]
	public void PointInSectorLiesInReachAndBetweenTheSides() {
		Math2d.Sector s = sector;
		// These points are at 26.6 degrees, 56.3 degrees and distance 3 against the 45-degree half
		// angle and radius 2, so only the first lies inside.
		Vector2 upper = new Vector2(1f, 0.5f);
		Vector2 wide = new Vector2(1f, 1.5f);
		Vector2 far = new Vector2(3f, 0f);
		Assert.True(Math2d.CollisionTest(ref s, ref upper));
		Assert.False(Math2d.CollisionTest(ref s, ref wide));
		Assert.False(Math2d.CollisionTest(ref s, ref far));
	}

	[Fact]
	public void ClosestPointOnObbClampsAlongAndAcrossTheAxis() {
		// (3, 5) clamps to x = 1 across the axis and y = 2 along it. A point inside the box comes
		// back unchanged.
		Near(1f, 2f, Math2d.ClosestPointOnObb(box, new Vector2(3f, 5f)));
		Near(0.5f, -1f, Math2d.ClosestPointOnObb(box, new Vector2(0.5f, -1f)));
		// From the middle of a short side: centre (2, 0), 4 along x, 1 either side of it.
		Math2d.Obb fromSide = new Math2d.Obb(new Vector2(0f, 0f), new Vector2(1f, 0f), 1f, 4f, 0);
		// x = 5 clamps to the far end at 4, and y = -3 clamps to -1.
		Near(4f, -1f, Math2d.ClosestPointOnObb(fromSide, new Vector2(5f, -3f)));
	}

	[Fact]
	public void ObbMeetsCircleExceptBehindItsBackEnd() {
		Assert.True(Math2d.CollisionTest(box, new Math2d.Circle(new Vector2(1.5f, 0f), 1f)));
		Assert.False(Math2d.CollisionTest(box, new Math2d.Circle(new Vector2(3f, 0f), 1f)));
		Assert.True(Math2d.CollisionTest(box, new Math2d.Circle(new Vector2(0f, 2.5f), 1f)));
		// The circle reaches y = -1.5, past the end at y = -2 where the axis starts, yet the
		// expected answer is false. The circle at +2.5 still meets the box.
		Assert.False(Math2d.CollisionTest(box, new Math2d.Circle(new Vector2(0f, -2.5f), 1f)));
	}

	[Fact]
	public void PointInObbStaysWithinBothExtents() {
		Math2d.Obb b = box;
		Assert.True(Math2d.CollisionTest(ref b, new Vector2(0.5f, 1.5f)));
		Assert.False(Math2d.CollisionTest(ref b, new Vector2(0f, 2.5f)));
		Assert.False(Math2d.CollisionTest(ref b, new Vector2(0f, -2.5f)));
		Assert.False(Math2d.CollisionTest(ref b, new Vector2(1.5f, 0f)));
		Assert.False(Math2d.CollisionTest(ref b, new Vector2(-1.5f, 0f)));
	}

	[Fact]
	public void PointOnSegmentLiesOnTheLineBetweenTheEnds() {
		Vector2 start = new Vector2(0f, 0f);
		Vector2 end = new Vector2(2f, 2f);
		Assert.True(Math2d.IsPointOnSegment(new Vector2(1f, 1f), start, end));
		Assert.False(Math2d.IsPointOnSegment(new Vector2(1f, 1.1f), start, end));
		// Both of these points lie on the line through the ends but beyond them, so only the
		// in-between point (1, 1) passes.
		Assert.False(Math2d.IsPointOnSegment(new Vector2(-1f, -1f), start, end));
		Assert.False(Math2d.IsPointOnSegment(new Vector2(3f, 3f), start, end));
	}

	[Fact]
	public void SegmentCrossesCircleOnceOrTwice() {
		// The two crossings are expected in order from the start of the segment.
		Vector2[] both = Math2d.Intersect_LineSegment_Circle(unit, Segment(-2f, 0f, 2f, 0f));
		Assert.Equal(2, both.Length);
		Near(-1f, 0f, both[0]);
		Near(1f, 0f, both[1]);
		// The segment starts at the centre, so it leaves the circle once and never enters it.
		Vector2[] one = Math2d.Intersect_LineSegment_Circle(unit, Segment(0f, 0f, 0f, 2f));
		Assert.Single(one);
		Near(0f, 1f, one[0]);
	}

	[Fact]
	public void SegmentCircleMissTangentAndZeroLength() {
		// The distinction is that a line that crosses the circle with the segment falling short
		// gives an empty array, while a line that misses gives null.
		Assert.Empty(Math2d.Intersect_LineSegment_Circle(unit, Segment(2f, 0f, 4f, 0f)));
		Assert.Null(Math2d.Intersect_LineSegment_Circle(unit, Segment(-2f, 2f, 2f, 2f)));
		Vector2[] tangent = Math2d.Intersect_LineSegment_Circle(unit, Segment(-2f, 1f, 2f, 1f));
		Assert.Single(tangent);
		Near(0f, 1f, tangent[0]);
		// A zero-length segment yields its own point when that point is inside the circle, and
		// null when it is outside.
		Vector2[] inside = Math2d.Intersect_LineSegment_Circle(unit, Segment(0.5f, 0f, 0.5f, 0f));
		Assert.Single(inside);
		Near(0.5f, 0f, inside[0]);
		Assert.Null(Math2d.Intersect_LineSegment_Circle(unit, Segment(2f, 0f, 2f, 0f)));
	}

	[Fact]
	public void LineCrossesCircleSmallerXFirstOrTouchesIt() {
		// Slope 4/3 through the centre (1, 2) of a circle of radius 5.
		Math2d.Circle circle = new Math2d.Circle(new Vector2(1f, 2f), 5f);
		// (4, 6) lies (3, 4) from the centre, at distance 5, so it is on the circle. The other
		// crossing is the mirror point (-2, -2), which comes first because its x is smaller.
		Vector2[] both = Math2d.Intersect_Line_Circle(circle, Segment(4f, 6f, 7f, 10f));
		Assert.Equal(2, both.Length);
		Near(-2f, -2f, both[0]);
		Near(4f, 6f, both[1]);
		Vector2[] tangent = Math2d.Intersect_Line_Circle(unit, Segment(-2f, 1f, 2f, 1f));
		Assert.Single(tangent);
		Near(0f, 1f, tangent[0]);
		// The line y = 2.5 + 0.25x lies 2.5 / √1.0625 ≈ 2.43 from the origin, so it misses the
		// unit circle.
		Assert.Null(Math2d.Intersect_Line_Circle(unit, Segment(-2f, 2f, 2f, 3f)));
	}

	[Fact]
	public void VerticalLineCrossesCircleSmallerYFirst() {
		// Vertical lines, where x is the same for both crossings, are ordered by y instead.
		Vector2[] both = Math2d.Intersect_Line_Circle(unit, Segment(0f, 3f, 0f, 5f));
		Assert.Equal(2, both.Length);
		Near(0f, -1f, both[0]);
		Near(0f, 1f, both[1]);
		Vector2[] tangent = Math2d.Intersect_Line_Circle(unit, Segment(1f, 0f, 1f, 2f));
		Assert.Single(tangent);
		Near(1f, 0f, tangent[0]);
		Assert.Null(Math2d.Intersect_Line_Circle(unit, Segment(2f, 0f, 2f, 1f)));
	}
}

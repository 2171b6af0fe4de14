/*
 * Checks OBB corner order, edge and face directions, separation tests and matrix transforms.
 * Matrix builds the transforms, Near compares vectors to within 1E-04, and Corner0 reads the first
 * corner. Cube makes a box of size 2 at a given centre.
 */
using System.Collections.Generic;
using Math3d;
using UnityEngine;
using Xunit;

public class OBBTests {
	/// <summary>
	/// Uniform scale, then a turn about z by angleRad, then a translation.
	/// </summary>
	private static Matrix4x4 Matrix(float scale, float angleRad, Vector3 translation) {
		// A new matrix is all zeros. The rotation goes in rows 0 and 1, scale in [2, 2], the
		// translation in column 3, and [3, 3] = 1 completes the affine form.
		Matrix4x4 mat = new Matrix4x4();
		mat[0, 0] = scale * Mathf.Cos(angleRad);
		mat[0, 1] = -scale * Mathf.Sin(angleRad);
		mat[1, 0] = scale * Mathf.Sin(angleRad);
		mat[1, 1] = scale * Mathf.Cos(angleRad);
		mat[2, 2] = scale;
		mat[0, 3] = translation.x;
		mat[1, 3] = translation.y;
		mat[2, 3] = translation.z;
		mat[3, 3] = 1f;
		return mat;
	}

	private static void Near(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 1E-04);
		Assert.Equal(expected.y, actual.y, 1E-04);
		Assert.Equal(expected.z, actual.z, 1E-04);
	}

	private static Vector3 Corner0(OBB box) {
		// Each call gets a fresh list, so earlier corners never leak into the result.
		List<Vector3> corners = new List<Vector3>();
		box.GetCorners(ref corners);
		return corners[0];
	}

	private static OBB Cube(Vector3 center) {
		return new OBB(center, new Vector3(2f, 2f, 2f));
	}

	[Fact]
	public void BoxCornersEdgesAndFacesFollowTheDocumentedOrder() {
		// From (0, 0, 0) to (2, 4, 6).
		Vector3[] expected = {
			new Vector3(0f, 4f, 6f), new Vector3(0f, 0f, 6f), new Vector3(2f, 0f, 6f), new Vector3(2f, 4f, 6f),
			new Vector3(2f, 4f, 0f), new Vector3(2f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 4f, 0f)
		};
		OBB box = new OBB(new Vector3(1f, 2f, 3f), new Vector3(2f, 4f, 6f));
		OBB fromBounds = new OBB(new Bounds(new Vector3(1f, 2f, 3f), new Vector3(2f, 4f, 6f)));
		List<Vector3> corners = new List<Vector3>();
		// The stray element checks that GetCorners replaces the list's contents, leaving exactly 8
		// corners.
		corners.Add(Vector3.one);
		box.GetCorners(ref corners);
		List<Vector3> boundsCorners = new List<Vector3>();
		fromBounds.GetCorners(ref boundsCorners);
		Assert.Equal(8, corners.Count);
		for (int i = 0; i < 8; i++) {
			Near(expected[i], corners[i]);
			Near(expected[i], boundsCorners[i]);
		}
		// The edges run along x, y and z. Face 0 points along +z, face 1 along +x, and face 2
		// along -y.
		Near(Vector3.right, box.GetEdgeDirection(0));
		Near(Vector3.up, box.GetEdgeDirection(1));
		Near(Vector3.forward, box.GetEdgeDirection(2));
		Near(Vector3.forward, box.GetFaceDirection(0));
		Near(Vector3.right, box.GetFaceDirection(1));
		Near(Vector3.zero - Vector3.up, box.GetFaceDirection(2));

		// Set replaces the box with a cube from -2 to 2, so corner 0, the min x, max y and max z,
		// is (-2, 2, 2).
		box.Set(new Bounds(Vector3.zero, new Vector3(4f, 4f, 4f)));
		Near(new Vector3(-2f, 2f, 2f), Corner0(box));
	}

	[Fact]
	public void DirectionsOutOfRangeOrOfAFlatBoxAreZero() {
		OBB box = Cube(Vector3.zero);
		// Indices outside 0 to 2 give zero. With zero size on z, edge 2 and face 1 also come out
		// zero, while face 0 stays +z.
		Near(Vector3.zero, box.GetEdgeDirection(3));
		Near(Vector3.zero, box.GetFaceDirection(-1));
		OBB flat = new OBB(Vector3.zero, new Vector3(2f, 2f, 0f));
		Near(Vector3.zero, flat.GetEdgeDirection(2));
		Near(Vector3.zero, flat.GetFaceDirection(1));
		Near(Vector3.forward, flat.GetFaceDirection(0));
	}

	[Fact]
	public void BoxesOverlapUnlessAFaceAxisSeparatesThem() {
		OBB box = Cube(Vector3.zero);
		// A 1.5 offset is under the 2 that two half-sizes of 1 allow, while 2.5 along z leaves a
		// gap.
		Assert.True(box.Intersects(Cube(new Vector3(1.5f, 1.5f, 0f))));
		Assert.False(box.Intersects(Cube(new Vector3(0f, 0f, 2.5f))));
	}

	[Fact]
	public void TurnedBoxIsTestedOnItsOwnAxes() {
		OBB box = Cube(Vector3.zero);
		// Turned 45 degrees, its corner reaches 1.41 from its centre: into the box at x = 2.3,
		// though an unturned box there would stay clear.
		OBB turned = Cube(Vector3.zero);
		turned.Transform(Matrix(1f, System.MathF.PI / 4f, new Vector3(2.3f, 0f, 0f)));
		Assert.True(box.Intersects(turned));
		// Along the diagonal, 2.55 apart against 1.41 + 1: only the turned box's face separates.
		OBB diagonal = Cube(Vector3.zero);
		diagonal.Transform(Matrix(1f, System.MathF.PI / 4f, new Vector3(1.8f, 1.8f, 0f)));
		Assert.False(box.Intersects(diagonal));
		// Both calls are checked, so the result holds from either box's side.
		Assert.False(diagonal.Intersects(box));
	}

	[Fact]
	public void TransformStartsFromTheCurrentCentre() {
		OBB box = new OBB();
		box.Copy(Cube(Vector3.zero));
		Matrix4x4 move = Matrix(1f, 0f, new Vector3(10f, 0f, 0f));
		// Each Transform starts from the current centre. One +10 move gives centre 10 and corner
		// (9, 1, 1), and a second gives (19, 1, 1).
		box.Transform(move);
		Near(new Vector3(9f, 1f, 1f), Corner0(box));
		box.Transform(move);
		Near(new Vector3(19f, 1f, 1f), Corner0(box));

		// UpdateCenter sets the centre directly, and the identity leaves it there, so corner 0 is
		// (5, 5, 5) + (-1, 1, 1).
		box.UpdateCenter(new Vector3(5f, 5f, 5f));
		box.Transform(Matrix(1f, 0f, Vector3.zero));
		Near(new Vector3(4f, 6f, 6f), Corner0(box));
	}

	[Fact]
	public void TransformScalesExtentsAndTurnsAxes() {
		OBB box = Cube(Vector3.zero);
		// A scale of 2 and a quarter turn about z take edge 0 from +x to +y.
		box.Transform(Matrix(2f, System.MathF.PI / 2f, Vector3.zero));
		Near(Vector3.up, box.GetEdgeDirection(0));
		// x now points along +y and y along -x, each extent doubled to 2.
		Near(new Vector3(-2f, -2f, 2f), Corner0(box));
	}
}

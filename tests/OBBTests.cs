using System.Collections.Generic;
using Math3d;
using UnityEngine;
using Xunit;

public class OBBTests {
	/// <summary>
	/// Uniform scale, then a turn about z by angleRad, then a translation.
	/// </summary>
	private static Matrix4x4 Matrix(float scale, float angleRad, Vector3 translation) {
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
		List<Vector3> corners = new List<Vector3>();
		box.GetCorners(ref corners);
		return corners[0];
	}

	[Fact]
	public void TransformStartsFromTheCurrentCentre() {
		OBB box = new OBB();
		box.Copy(new OBB(Vector3.zero, new Vector3(2f, 2f, 2f)));
		Matrix4x4 move = Matrix(1f, 0f, new Vector3(10f, 0f, 0f));
		box.Transform(move);
		Near(new Vector3(9f, 1f, 1f), Corner0(box));
		box.Transform(move);
		Near(new Vector3(19f, 1f, 1f), Corner0(box));

		box.UpdateCenter(new Vector3(5f, 5f, 5f));
		box.Transform(Matrix(1f, 0f, Vector3.zero));
		Near(new Vector3(4f, 6f, 6f), Corner0(box));
	}
}

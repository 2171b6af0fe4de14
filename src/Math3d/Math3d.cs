/*
 * Holds 3D helpers: AABB stores min and max corners and tests overlap on all three axes, and
 * Plane3d stores a unit normal and an offset, built from three points, to give signed distances.
 */
using UnityEngine;

namespace Math3d {
	public class AABB {
		private const float defaultMaxValue = 99999f;

		private Vector3 m_min;

		private Vector3 m_max;

		public Vector3 min {
			get {
				return m_min;
			}
		}

		public Vector3 max {
			get {
				return m_max;
			}
		}

		public AABB(Vector3 min, Vector3 max) {
			Set(min, max);
		}

		public void Set(Vector3 min, Vector3 max) {
			m_min = min;
			m_max = max;
		}

		public Vector3 GetCenter() {
			Vector3 result = default(Vector3);
			result.x = 0.5f * (m_min.x + m_max.x);
			result.y = 0.5f * (m_min.y + m_max.y);
			result.z = 0.5f * (m_min.z + m_max.z);
			return result;
		}

		/// <summary>
		/// Inverts the box to min 99999 and max -99999, so it fails IntersectsWithBox against any
		/// box whose max stays below 99999.
		/// </summary>
		public void Reset() {
			m_min.Set(defaultMaxValue, defaultMaxValue, defaultMaxValue);
			m_max.Set(-defaultMaxValue, -defaultMaxValue, -defaultMaxValue);
		}

		public bool IntersectsWithBox(AABB box) {
			// Boxes whose faces just touch count as intersecting.
			return min.x <= box.max.x && min.y <= box.max.y && min.z <= box.max.z && max.x >= box.min.x && max.y >= box.min.y && max.z >= box.min.z;
		}
	}

	public class Plane3d {
		public Vector3 normal = Vector3.zero;

		public float distance;

		public Plane3d() {
			normal = Vector3.zero;
			RecalculateD(Vector3.zero);
		}

		public Plane3d(Vector3 point1, Vector3 point2, Vector3 point3) {
			SetPlane(point1, point2, point3);
		}

		private void SetPlane(Vector3 point1, Vector3 point2, Vector3 point3) {
			// The normal follows the cross product of the two edges from point1, so swapping two
			// points flips its sign, and collinear points give a zero normal.
			normal = Vector3.Cross(point2 - point1, point3 - point1);
			normal = normal.normalized;
			RecalculateD(point1);
		}

		private void RecalculateD(Vector3 mpoint) {
			// Chosen so that Dot(p, normal) + distance is zero for every point p on the plane.
			distance = -Vector3.Dot(mpoint, normal);
		}

		/// <summary>
		/// Signed distance, positive on the side the normal points to; with the default
		/// constructor's zero normal it is always 0.
		/// </summary>
		public float GetDistanceTo(Vector3 point) {
			return Vector3.Dot(point, normal) + distance;
		}
	}
}

// Stand-in for Unity's engine type, so that the library builds and runs off the engine.
namespace UnityEngine {
	public struct Vector3 {
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get {
				return new Vector3(0f, 0f, 0f);
			}
		}

		public static Vector3 one {
			get {
				return new Vector3(1f, 1f, 1f);
			}
		}

		public static Vector3 right {
			get {
				return new Vector3(1f, 0f, 0f);
			}
		}

		public static Vector3 up {
			get {
				return new Vector3(0f, 1f, 0f);
			}
		}

		public static Vector3 forward {
			get {
				return new Vector3(0f, 0f, 1f);
			}
		}

		public void Set(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Multiplies this vector by scale component by component.
		/// </summary>
		public void Scale(Vector3 scale) {
			x *= scale.x;
			y *= scale.y;
			z *= scale.z;
		}

		public float magnitude {
			get {
				return Mathf.Sqrt(Dot(this, this));
			}
		}

		/// <summary>
		/// A vector of length 1E-05 or less normalizes to zero.
		/// </summary>
		public Vector3 normalized {
			get {
				float length = magnitude;
				return length > 1E-05f ? this * (1f / length) : zero;
			}
		}

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		/// <summary>
		/// Right-handed: Cross(right, up) is forward.
		/// </summary>
		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>
		/// A direction widens to w = 0, so a matrix leaves out its translation.
		/// </summary>
		public static implicit operator Vector4(Vector3 v) {
			return new Vector4(v.x, v.y, v.z, 0f);
		}

		public static implicit operator Vector3(Vector4 v) {
			return new Vector3(v.x, v.y, v.z);
		}
	}
}

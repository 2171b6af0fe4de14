// Stand-in for Unity's engine type, so that the library builds and runs off the engine.
namespace UnityEngine {
	public struct Vector2 {
		public float x;

		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get {
				return new Vector2(0f, 0f);
			}
		}

		public float sqrMagnitude {
			get {
				return x * x + y * y;
			}
		}

		/// <summary>
		/// A vector of length 1E-05 or less normalizes to zero.
		/// </summary>
		public Vector2 normalized {
			get {
				float length = Mathf.Sqrt(sqrMagnitude);
				return length > 1E-05f ? new Vector2(x / length, y / length) : zero;
			}
		}

		public void Normalize() {
			this = normalized;
		}

		public static float Dot(Vector2 a, Vector2 b) {
			return a.x * b.x + a.y * b.y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) {
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b) {
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float d) {
			return new Vector2(a.x * d, a.y * d);
		}

		public static Vector2 operator *(float d, Vector2 a) {
			return a * d;
		}
	}
}

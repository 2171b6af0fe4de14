// Stand-in for Unity's engine type, so that the library builds and runs off the engine.
using System.Runtime.CompilerServices;

namespace UnityEngine {
	/// <summary>
	/// 4x4 matrix acting on column vectors; new Matrix4x4() is all zeros. The elements are held
	/// inline, so a copy never shares them with the original.
	/// </summary>
	public struct Matrix4x4 {
		[InlineArray(16)]
		private struct Elements {
			private float element;
		}

		private Elements elements;

		public float this[int row, int column] {
			get {
				return elements[row * 4 + column];
			}
			set {
				elements[row * 4 + column] = value;
			}
		}

		private float RowDot(int row, Vector4 v) {
			return this[row, 0] * v.x + this[row, 1] * v.y + this[row, 2] * v.z + this[row, 3] * v.w;
		}

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 vector) {
			return new Vector4(lhs.RowDot(0, vector), lhs.RowDot(1, vector), lhs.RowDot(2, vector), lhs.RowDot(3, vector));
		}
	}
}

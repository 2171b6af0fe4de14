// Stand-in for Unity's engine type, so that the library builds and runs off the engine.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static float Cos(float f) {
			return MathF.Cos(f);
		}

		public static float Sin(float f) {
			return MathF.Sin(f);
		}

		public static float Sqrt(float f) {
			return MathF.Sqrt(f);
		}

		public static float Acos(float f) {
			return MathF.Acos(f);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}
}

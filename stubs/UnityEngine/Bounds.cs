// Stand-in for Unity's engine type, so that the library builds and runs off the engine.
namespace UnityEngine {
	/// <summary>
	/// Axis-aligned box given by its centre and full size.
	/// </summary>
	public struct Bounds {
		private Vector3 center;

		private Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 min {
			get {
				return center - extents;
			}
		}

		public Vector3 max {
			get {
				return center + extents;
			}
		}
	}
}

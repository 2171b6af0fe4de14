using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common {
	public static class Math2d {
		/// <summary>
		/// Shared scratch list reused by Intersect_LineSegment_Circle to avoid per-call allocation,
		/// so that method is not reentrant and must not be called from several threads at once.
		/// </summary>
		private static List<Vector2> SOLVES_HOLDER = new List<Vector2>(2);

		public struct Circle {
			public Vector2 center;

			public float radius;

			public Circle(Vector2 center, float radius) {
				this.center = center;
				this.radius = radius;
			}
		}

		/// <summary>
		/// Circle sector: dir is the centre direction, sideDir1 and sideDir2 are dir rotated by
		/// plus and minus the half angle. The tests assume dir has unit length.
		/// </summary>
		public struct Sector {
			public Vector2 center;

			public float radius;

			public Vector2 sideDir1;

			public Vector2 sideDir2;

			public Vector2 dir;

			public float cosHalfAngle;

			public Circle ToCircle() {
				return new Circle(center, radius);
			}

			/// <summary>
			/// Rotates centerDir by +a into sideDir1 and by -a into sideDir2. Example: centerDir
			/// (1,0), a of 90 degrees gives (0,1) and (0,-1).
			/// </summary>
			private static void RotateDir(Vector2 centerDir, float cos_a, float sin_a, out Vector2 sideDir1, out Vector2 sideDir2) {
				float num5 = -sin_a;
				sideDir1 = new Vector2(centerDir.x * cos_a - centerDir.y * sin_a, centerDir.x * sin_a + centerDir.y * cos_a);
				sideDir2 = new Vector2(centerDir.x * cos_a - centerDir.y * num5, centerDir.x * num5 + centerDir.y * cos_a);
			}

			private static void RotateDir(Vector2 centerDir, float halfAngle, out Vector2 sideDir1, out Vector2 sideDir2) {
				float num = Mathf.Cos(halfAngle);
				float num2 = Mathf.Sin(halfAngle);
				float num4 = -num2;
				sideDir1 = new Vector2(centerDir.x * num - centerDir.y * num2, centerDir.x * num2 + centerDir.y * num);
				sideDir2 = new Vector2(centerDir.x * num - centerDir.y * num4, centerDir.x * num4 + centerDir.y * num);
			}

			public Sector(Vector2 center, float radius, Vector2 dir, float halfAngleRad) {
				this.center = center;
				this.radius = radius;
				this.dir = dir;
				float num = Mathf.Cos(halfAngleRad);
				float num2 = Mathf.Sin(halfAngleRad);
				// Only cos and sin of the half angle are kept, so a half angle beyond pi folds
				// back onto the same cosine.
				RotateDir(dir, num, num2, out sideDir1, out sideDir2);
				cosHalfAngle = num;
			}
		}

		public struct Obb {
			public Vector2 center;

			public Vector2 exterts;

			public Vector2 axis;

			/// <summary>
			/// width and height are full sizes; exterts.x is measured across axis and exterts.y
			/// along it.
			/// </summary>
			public Obb(Vector2 center, Vector2 axisDir, float width, float height) {
				axis = axisDir;
				this.center = center;
				exterts = new Vector2(width * 0.5f, height * 0.5f);
			}

			/// <summary>
			/// Builds the box from the middle of one short side, reaching length along axisDir.
			/// Example: sideCenter (0,0), axis (0,1), length 4 gives center (0,2) and exterts.y 2.
			/// </summary>
			public Obb(Vector2 sideCenter, Vector2 axisDir, float halfWidth, float length, int unused) {
				Vector2 vector = sideCenter + axisDir * length;
				center = (sideCenter + vector) * 0.5f;
				axis = axisDir;
				exterts = new Vector2(halfWidth, length * 0.5f);
			}
		}

		public struct LineSegment {
			public Vector2 start;

			public Vector2 end;
		}

		public static float VectorDot(ref Vector2 a, ref Vector2 b) {
			return a.x * b.x + a.y * b.y;
		}

		public static bool CollisionTest(ref Circle circle1, ref Circle circle2) {
			Vector2 vector = circle1.center - circle2.center;
			float num = circle1.radius + circle2.radius;
			num *= num;
			return vector.sqrMagnitude <= num;
		}

		/// <summary>
		/// Touching counts as a hit because the comparison is inclusive.
		/// </summary>
		public static bool CollisionTest(ref Circle circle, ref LineSegment line) {
			Vector2 point;
			Closest_LineSegment_Circle(circle, line, out point);
			float num = point.x - circle.center.x;
			float num2 = point.y - circle.center.y;
			float num3 = num * num + num2 * num2;
			if (num3 <= circle.radius * circle.radius) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Cheap bounding circle rejection first; only survivors pay for the square root.
		/// </summary>
		public static bool CollisionTest(ref Sector sector, ref Circle circle) {
			Circle circle2 = sector.ToCircle();
			float num = circle2.radius + circle.radius;
			num *= num;
			Vector2 vector = circle.center - circle2.center;
			float num2 = vector.sqrMagnitude;
			if (num2 > num) {
				return false;
			}
			// A circle whose centre sits exactly on the sector centre gives a zero distance here
			// and a non-finite direction below; the side edges, which start there, then decide.
			num2 = Mathf.Sqrt(num2);
			float num3 = 1f / num2;
			vector.x *= num3;
			vector.y *= num3;
			float num4 = VectorDot(ref sector.dir, ref vector);
			// Centre direction inside the cone: the overlap already found is enough.
			if (num4 >= sector.cosHalfAngle) {
				return true;
			}
			// Otherwise the circle meets the sector only where it meets a side edge, the apex
			// included, whichever side of the apex its centre lies.
			LineSegment line = default(LineSegment);
			line.start = sector.center;
			line.end = sector.center + sector.sideDir1 * sector.radius;
			if (CollisionTest(ref circle, ref line)) {
				return true;
			}
			line.end = sector.center + sector.sideDir2 * sector.radius;
			if (CollisionTest(ref circle, ref line)) {
				return true;
			}
			return false;
		}

		public static bool CollisionTest(ref Sector sector, ref Vector2 point) {
			Circle circle = sector.ToCircle();
			float num = circle.radius;
			num *= num;
			Vector2 vector = point - circle.center;
			float num2 = vector.sqrMagnitude;
			if (num2 > num) {
				return false;
			}
			// Full opening angle. A point is inside when it lies within that angle of both side
			// edges, which holds only between them.
			float num3 = Mathf.Acos(sector.cosHalfAngle) * 2f;
			Vector2 normalized = vector.normalized;
			// Floating error can push the dot slightly past 1, where Acos returns NaN and the
			// comparison fails.
			float num4 = Mathf.Acos(Vector2.Dot(sector.sideDir1, normalized));
			float num5 = Mathf.Acos(Vector2.Dot(sector.sideDir2, normalized));
			if (num4 <= num3 && num5 <= num3) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Projects onto axis and its perpendicular, clamps each to the half extents, then rebuilds
		/// the point. Assumes axis is unit length.
		/// </summary>
		public static Vector2 ClosestPointOnObb(Obb obb, Vector2 pt) {
			Vector2 a = pt - obb.center;
			Vector2 vector = obb.center;
			float num = VectorDot(ref a, ref obb.axis);
			if (num > obb.exterts.y) {
				num = obb.exterts.y;
			}
			if (num < -obb.exterts.y) {
				num = -obb.exterts.y;
			}
			vector += num * obb.axis;
			Vector2 b = new Vector2(-obb.axis.y, obb.axis.x);
			num = VectorDot(ref a, ref b);
			if (num > obb.exterts.x) {
				num = obb.exterts.x;
			}
			if (num < -obb.exterts.x) {
				num = -obb.exterts.x;
			}
			vector += num * b;
			return vector;
		}

		/// <summary>
		/// After the overlap test, a circle whose centre lies beyond the far end opposite axis is
		/// rejected even when its edge reaches the box.
		/// </summary>
		public static bool CollisionTest(Obb obb, Circle circle) {
			Vector2 pt = ClosestPointOnObb(obb, circle.center);
			Vector2 vector = pt - circle.center;
			if (vector.sqrMagnitude <= circle.radius * circle.radius) {
				Vector2 a = circle.center - obb.center;
				float num = VectorDot(ref a, ref obb.axis);
				if (num < -obb.exterts.y) {
					return false;
				}
				return true;
			}
			return false;
		}

		public static bool CollisionTest(ref Obb obb, Vector2 point) {
			Vector2 a = point - obb.center;
			float num = VectorDot(ref a, ref obb.axis);
			if (num > obb.exterts.y) {
				return false;
			}
			if (num < -obb.exterts.y) {
				return false;
			}
			Vector2 b = new Vector2(-obb.axis.y, obb.axis.x);
			num = VectorDot(ref a, ref b);
			if (num > obb.exterts.x) {
				return false;
			}
			if (num < -obb.exterts.x) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Needs the point ahead of start, off the line by under 1E-05 in cross product, and no
		/// farther from start than end is. The tolerance scales with segment length.
		/// </summary>
		public static bool IsPointOnSegment(Vector2 point, Vector2 start, Vector2 end) {
			Vector2 vector = end - start;
			Vector2 a2 = point - start;
			if (Vector2.Dot(a2, vector) >= 0f) {
				Vector2 b = new Vector2(-vector.y, vector.x);
				float num = VectorDot(ref a2, ref b);
				if (Mathf.Abs(num) < 1E-05f && a2.sqrMagnitude <= vector.sqrMagnitude) {
					return true;
				}
			}
			return false;
		}

		public static Vector2[] Intersect_LineSegment_Circle(Circle circle, LineSegment line) {
			Vector2[] array = null;
			Vector2 vector = line.end - line.start;
			float num = vector.sqrMagnitude;
			float num2 = circle.radius * circle.radius;
			// A degenerate segment is handled as the single point start, reported only when
			// strictly inside the circle.
			if (num > float.Epsilon) {
				Vector2 vector2 = new Vector2(-vector.y, vector.x);
				vector2.Normalize();
				Vector2 vector3 = line.start - circle.center;
				float num3 = VectorDot(ref vector3, ref vector2);
				// Strict inequality: the tangent case goes to the exact equality branch, which
				// float error rarely hits.
				if (Mathf.Abs(num3) < circle.radius) {
					float num4 = Mathf.Sqrt(num2 - num3 * num3);
					Vector2 vector4 = circle.center + num3 * vector2;
					// Reuses vector as the unit direction along the line, rebuilt from the normal.
					vector.x = vector2.y;
					vector.y = -vector2.x;
					Vector2 vector5 = vector4 - num4 * vector;
					Vector2 vector6 = vector4 + num4 * vector;
					Vector2 vector7 = line.start - vector5;
					Vector2 vector8 = line.end - vector5;
					List<Vector2> list = SOLVES_HOLDER;
					list.Clear();
					// A crossing counts only if start and end lie on opposite sides of it or touch
					// it.
					if (VectorDot(ref vector7, ref vector8) <= 0f) {
						Vector2 vector9 = vector5 - line.start;
						float num5 = vector9.sqrMagnitude;
						if (num5 <= num) {
							list.Add(vector5);
						}
					}
					Vector2 vector10 = line.start - vector6;
					Vector2 vector11 = line.end - vector6;
					if (VectorDot(ref vector10, ref vector11) <= 0f) {
						Vector2 vector12 = vector6 - line.start;
						float num6 = vector12.sqrMagnitude;
						if (num6 <= num) {
							list.Add(vector6);
						}
					}
					// Copies the shared list so callers do not hold the reused buffer. Returns an
					// empty array when the line crosses the circle outside the segment.
					array = list.ToArray();
				} else if (Mathf.Abs(num3) == circle.radius) {
					Vector2 vector13 = circle.center + num3 * vector2;
					Vector2 vector14 = line.start - vector13;
					Vector2 vector15 = line.end - vector13;
					if (Vector2.Dot(vector14, vector15) <= 0f) {
						array = new Vector2[1];
						array[0] = vector13;
					}
				}
			} else {
				float num7 = (line.start - circle.center).sqrMagnitude;
				if (num7 < num2) {
					array = new Vector2[1];
					array[0] = line.start;
				}
			}
			return array;
		}

		/// <summary>
		/// Infinite line through both points. Works in coordinates relative to the circle centre as
		/// y = k*x + m and solves the quadratic for x. Returns null when there is no intersection.
		/// </summary>
		public static Vector2[] Intersect_Line_Circle(Circle circle, LineSegment _line) {
			Vector2[] array = null;
			Vector2 vector = _line.start - circle.center;
			Vector2 vector2 = _line.end - circle.center;
			float num = vector2.x - vector.x;
			float num2 = circle.radius * circle.radius;
			if (Mathf.Abs(num) > float.Epsilon) {
				float num3 = vector2.y - vector.y;
				float num4 = num3 / num;
				float num5 = vector.y - num4 * vector.x;
				float num6 = num5 * num5;
				float num7 = 1f + num4 * num4;
				float num8 = 2f * num4 * num5;
				float num9 = num6 - num2;
				float num10 = num8 * num8 - 4f * num7 * num9;
				if (num10 < 0f) {
					return null;
				}
				float num11 = 0.5f / num7;
				// Zero discriminant gives the single tangent point.
				float num12 = num10 > 0f ? Mathf.Sqrt(num10) : 0f;
				float num13 = (-num8 + num12) * num11;
				if (num10 == 0f) {
					array = new Vector2[1];
					array[0].x = circle.center.x + num13;
					array[0].y = circle.center.y + num4 * num13 + num5;
					return array;
				}
				float num14 = (-num8 - num12) * num11;
				float num15 = num13 - vector.x;
				float num16 = num14 - vector.x;
				// Orders the two hits by x so that the first is the smaller x.
				if (num15 > num16) {
					float num17 = num13;
					num13 = num14;
					num14 = num17;
				}
				array = new Vector2[2];
				array[0].x = circle.center.x + num13;
				array[0].y = circle.center.y + num4 * num13 + num5;
				array[1].x = circle.center.x + num14;
				array[1].y = circle.center.y + num4 * num14 + num5;
				return array;
			}
			// Vertical line: x is fixed at the start's x and y comes from the circle equation.
			float num18 = num2 - vector.x * vector.x;
			if (num18 < 0f) {
				return null;
			}
			float num19 = Mathf.Sqrt(num18);
			if (num18 > 0f) {
				float num20 = -num19;
				float num21 = num19 - vector.y;
				float num22 = num20 - vector.y;
				// Swaps so the first result has the smaller y.
				if (num21 > num22) {
					float num23 = num19;
					num19 = num20;
					num20 = num23;
				}
				array = new Vector2[2];
				array[0].x = _line.start.x;
				array[0].y = circle.center.y + num19;
				array[1].x = _line.start.x;
				array[1].y = circle.center.y + num20;
				return array;
			}
			if (num18 == 0f) {
				array = new Vector2[1];
				array[0].x = _line.start.x;
				array[0].y = circle.center.y + num19;
				return array;
			}
			return array;
		}

		public static void Closest_LineSegment_Circle(Circle circle, LineSegment line, out Vector2 point) {
			Vector2 vector = line.end - line.start;
			Vector2 a = circle.center - line.start;
			Vector2 b = circle.center - line.end;
			float num = VectorDot(ref a, ref vector);
			float num2 = VectorDot(ref b, ref vector);
			// Opposite signs mean the projection of the centre falls strictly between the ends.
			if (num * num2 < 0f) {
				float num3 = vector.sqrMagnitude;
				// Divides by the length; a zero-length segment never reaches here because both
				// dots are then zero.
				float num4 = 1f / Mathf.Sqrt(num3);
				vector *= num4;
				num *= num4;
				point = line.start + vector * num;
			} else if (num <= 0f) {
				point = line.start;
			} else if (num2 >= 0f) {
				point = line.end;
			} else {
				point = line.start;
			}
		}
	}
}

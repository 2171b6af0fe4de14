/*
 * Provides 2D shape structs (circle, sector, oriented box and segment) and static tests that
 * decide whether shapes overlap or where they intersect. The compound tests build on the simpler
 * ones. The sector-circle test falls back to circle-segment tests on the sector's side edges, and
 * the circle-segment test relies on Closest_LineSegment_Circle for the nearest point.
 * Intersect_LineSegment_Circle gathers its hits in a shared static list that it clears on each
 * call. The overlap tests compare squared distances where they can and count exact touching as a
 * hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common {
	public static class Math2d {
		/// <summary>
		/// Scratch list for Intersect_LineSegment_Circle, cleared on each use and copied out with
		/// ToArray, so the arrays returned to callers never share it.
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
		/// Wedge of a circle. dir is the middle direction, sideDir1 and sideDir2 are dir rotated by
		/// plus and minus the half angle, and cosHalfAngle caches the cosine used by the angular
		/// tests.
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
			/// Rotates centerDir by +a and by -a with the 2D rotation matrix. Rotation keeps
			/// centerDir's length, so the side directions have unit length only when centerDir
			/// does.
			/// </summary>
			private static void RotateDir(Vector2 centerDir, float cos_a, float sin_a, out Vector2 sideDir1, out Vector2 sideDir2) {
				float sin_minus_a = -sin_a;
				sideDir1 = new Vector2(centerDir.x * cos_a - centerDir.y * sin_a, centerDir.x * sin_a + centerDir.y * cos_a);
				sideDir2 = new Vector2(centerDir.x * cos_a - centerDir.y * sin_minus_a, centerDir.x * sin_minus_a + centerDir.y * cos_a);
			}

			/// <summary>
			/// Same rotation, but takes the half angle in radians and computes its cosine and sine
			/// itself.
			/// </summary>
			private static void RotateDir(Vector2 centerDir, float halfAngle, out Vector2 sideDir1, out Vector2 sideDir2) {
				float cos_a = Mathf.Cos(halfAngle);
				float sin_a = Mathf.Sin(halfAngle);
				float sin_minus_a = -sin_a;
				sideDir1 = new Vector2(centerDir.x * cos_a - centerDir.y * sin_a, centerDir.x * sin_a + centerDir.y * cos_a);
				sideDir2 = new Vector2(centerDir.x * cos_a - centerDir.y * sin_minus_a, centerDir.x * sin_minus_a + centerDir.y * cos_a);
			}

			/// <summary>
			/// halfAngleRad is half the opening. For example, dir (1,0) with a half angle of π/4
			/// gives side directions of about (0.707,0.707) and (0.707,-0.707) and a cosHalfAngle
			/// of about 0.707.
			/// </summary>
			public Sector(Vector2 center, float radius, Vector2 dir, float halfAngleRad) {
				this.center = center;
				this.radius = radius;
				this.dir = dir;
				float cosHalf = Mathf.Cos(halfAngleRad);
				float sinHalf = Mathf.Sin(halfAngleRad);
				RotateDir(dir, cosHalf, sinHalf, out sideDir1, out sideDir2);
				cosHalfAngle = cosHalf;
			}
		}

		/// <summary>
		/// Oriented box. axis is the length direction, exterts.y is the half length along it, and
		/// exterts.x is the half width along the perpendicular (-axis.y, axis.x). The tests treat
		/// axis as having unit length.
		/// </summary>
		public struct Obb {
			public Vector2 center;

			public Vector2 exterts;

			public Vector2 axis;

			public Obb(Vector2 center, Vector2 axisDir, float width, float height) {
				axis = axisDir;
				this.center = center;
				exterts = new Vector2(width * 0.5f, height * 0.5f);
			}

			/// <summary>
			/// Builds the box from the centre of one short side, reaching length units along
			/// axisDir. For example, sideCenter (0,0), axis (0,1), halfWidth 1 and length 4 give
			/// center (0,2) and exterts (1,2).
			/// </summary>
			public Obb(Vector2 sideCenter, Vector2 axisDir, float halfWidth, float length, int unused) {
				Vector2 farSideCenter = sideCenter + axisDir * length;
				center = (sideCenter + farSideCenter) * 0.5f;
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

		/// <summary>
		/// The circles overlap when the distance between centres is at most the sum of the radii;
		/// both sides are compared squared, so no square root is needed.
		/// </summary>
		public static bool CollisionTest(ref Circle circle1, ref Circle circle2) {
			Vector2 offset = circle1.center - circle2.center;
			float limit = circle1.radius + circle2.radius;
			limit *= limit;
			return offset.sqrMagnitude <= limit;
		}

		/// <summary>
		/// Measures from the segment point nearest the circle centre; a point exactly on the rim
		/// counts as a hit.
		/// </summary>
		public static bool CollisionTest(ref Circle circle, ref LineSegment line) {
			Vector2 point;
			Closest_LineSegment_Circle(circle, line, out point);
			float dx = point.x - circle.center.x;
			float dy = point.y - circle.center.y;
			float distSqr = dx * dx + dy * dy;
			if (distSqr <= circle.radius * circle.radius) {
				return true;
			}
			return false;
		}

		public static bool CollisionTest(ref Sector sector, ref Circle circle) {
			// Quick reject: a circle farther away than the sector radius plus its own radius
			// cannot overlap.
			Circle bounds = sector.ToCircle();
			float limit = bounds.radius + circle.radius;
			limit *= limit;
			Vector2 toCircle = circle.center - bounds.center;
			float distance = toCircle.sqrMagnitude;
			if (distance > limit) {
				return false;
			}
			// A circle whose centre sits exactly on the sector centre gives a zero distance here
			// and a non-finite direction below; the side edges, which start there, then decide.
			distance = Mathf.Sqrt(distance);
			float invDistance = 1f / distance;
			toCircle.x *= invDistance;
			toCircle.y *= invDistance;
			// Cosine of the angle between the sector's middle direction and the unit direction to
			// the circle centre. A value of at least cosHalfAngle puts the centre within the
			// wedge's angle, which counts as a hit without any further arc check.
			float cosAngle = VectorDot(ref sector.dir, ref toCircle);
			if (cosAngle >= sector.cosHalfAngle) {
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
			Circle bounds = sector.ToCircle();
			float limit = bounds.radius;
			limit *= limit;
			Vector2 offset = point - bounds.center;
			float distSqr = offset.sqrMagnitude;
			if (distSqr > limit) {
				return false;
			}
			// A point inside the radius passes when its angle to each side direction is at most
			// the full opening, which is found by taking Acos of cosHalfAngle and doubling it.
			float openingAngle = Mathf.Acos(sector.cosHalfAngle) * 2f;
			Vector2 normalized = offset.normalized;
			float angle1 = Mathf.Acos(Vector2.Dot(sector.sideDir1, normalized));
			float angle2 = Mathf.Acos(Vector2.Dot(sector.sideDir2, normalized));
			if (angle1 <= openingAngle && angle2 <= openingAngle) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Projects the offset onto the axis and its perpendicular, clamps each projection to the
		/// half extents, and rebuilds the point. A point inside the box comes back unchanged, and a
		/// point outside comes back as the nearest point on the boundary.
		/// </summary>
		public static Vector2 ClosestPointOnObb(Obb obb, Vector2 pt) {
			Vector2 offset = pt - obb.center;
			Vector2 result = obb.center;
			float projection = VectorDot(ref offset, ref obb.axis);
			if (projection > obb.exterts.y) {
				projection = obb.exterts.y;
			}
			if (projection < -obb.exterts.y) {
				projection = -obb.exterts.y;
			}
			result += projection * obb.axis;
			Vector2 perp = new Vector2(-obb.axis.y, obb.axis.x);
			projection = VectorDot(ref offset, ref perp);
			if (projection > obb.exterts.x) {
				projection = obb.exterts.x;
			}
			if (projection < -obb.exterts.x) {
				projection = -obb.exterts.x;
			}
			result += projection * perp;
			return result;
		}

		/// <summary>
		/// Requires the nearest box point to lie within the radius. It also rejects any circle
		/// whose centre projects behind -exterts.y along the axis, even when that circle touches
		/// the box.
		/// </summary>
		public static bool CollisionTest(Obb obb, Circle circle) {
			Vector2 closest = ClosestPointOnObb(obb, circle.center);
			Vector2 offset = closest - circle.center;
			if (offset.sqrMagnitude <= circle.radius * circle.radius) {
				Vector2 toCentre = circle.center - obb.center;
				float projection = VectorDot(ref toCentre, ref obb.axis);
				if (projection < -obb.exterts.y) {
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// The point is inside when both projections fall within the half extents; points exactly
		/// on an edge count as inside.
		/// </summary>
		public static bool CollisionTest(ref Obb obb, Vector2 point) {
			Vector2 offset = point - obb.center;
			float projection = VectorDot(ref offset, ref obb.axis);
			if (projection > obb.exterts.y) {
				return false;
			}
			if (projection < -obb.exterts.y) {
				return false;
			}
			Vector2 perp = new Vector2(-obb.axis.y, obb.axis.x);
			projection = VectorDot(ref offset, ref perp);
			if (projection > obb.exterts.x) {
				return false;
			}
			if (projection < -obb.exterts.x) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Makes three checks: the point is not behind start, its cross product with the segment is
		/// near zero so it lies on the line, and it is no farther from start than end is. The 1E-05
		/// tolerance applies to the unnormalized cross product, so the allowed angle shrinks as the
		/// segment grows.
		/// </summary>
		public static bool IsPointOnSegment(Vector2 point, Vector2 start, Vector2 end) {
			Vector2 segment = end - start;
			Vector2 toPoint = point - start;
			if (Vector2.Dot(toPoint, segment) >= 0f) {
				Vector2 perp = new Vector2(-segment.y, segment.x);
				float cross = VectorDot(ref toPoint, ref perp);
				if (Mathf.Abs(cross) < 1E-05f && toPoint.sqrMagnitude <= segment.sqrMagnitude) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns null when the line misses the circle. Returns an empty array when the line
		/// crosses the circle but both crossings lie outside the segment. Example: a circle at the
		/// origin with radius 5 and the segment (-10,3) to (0,3) give distance 3 and half chord 4,
		/// so the candidates are (-4,3) and (4,3), and only (-4,3) lies between the endpoints.
		/// </summary>
		public static Vector2[] Intersect_LineSegment_Circle(Circle circle, LineSegment line) {
			Vector2[] result = null;
			Vector2 dir = line.end - line.start;
			float lengthSqr = dir.sqrMagnitude;
			float radiusSqr = circle.radius * circle.radius;
			if (lengthSqr > float.Epsilon) {
				Vector2 normal = new Vector2(-dir.y, dir.x);
				normal.Normalize();
				Vector2 toStart = line.start - circle.center;
				// Signed distance from the centre to the line along the unit normal; moving the
				// centre this far along the normal gives foot, the nearest point on the line.
				float distance = VectorDot(ref toStart, ref normal);
				if (Mathf.Abs(distance) < circle.radius) {
					float halfChord = Mathf.Sqrt(radiusSqr - distance * distance);
					Vector2 foot = circle.center + distance * normal;
					// Reuses dir as the unit direction along the line, rebuilt from the normal.
					dir.x = normal.y;
					dir.y = -normal.x;
					Vector2 hit1 = foot - halfChord * dir;
					Vector2 hit2 = foot + halfChord * dir;
					Vector2 startToHit1 = line.start - hit1;
					Vector2 endToHit1 = line.end - hit1;
					List<Vector2> hits = SOLVES_HOLDER;
					hits.Clear();
					// A hit lies between the endpoints when the vectors from it to the two
					// endpoints point opposite ways, giving a non-positive dot product.
					if (VectorDot(ref startToHit1, ref endToHit1) <= 0f) {
						Vector2 hitOffset1 = hit1 - line.start;
						float hitDistSqr1 = hitOffset1.sqrMagnitude;
						if (hitDistSqr1 <= lengthSqr) {
							hits.Add(hit1);
						}
					}
					Vector2 startToHit2 = line.start - hit2;
					Vector2 endToHit2 = line.end - hit2;
					if (VectorDot(ref startToHit2, ref endToHit2) <= 0f) {
						Vector2 hitOffset2 = hit2 - line.start;
						float hitDistSqr2 = hitOffset2.sqrMagnitude;
						if (hitDistSqr2 <= lengthSqr) {
							hits.Add(hit2);
						}
					}
					result = hits.ToArray();
				} else if (Mathf.Abs(distance) == circle.radius) {
					Vector2 tangentPoint = circle.center + distance * normal;
					Vector2 startToTangent = line.start - tangentPoint;
					Vector2 endToTangent = line.end - tangentPoint;
					if (Vector2.Dot(startToTangent, endToTangent) <= 0f) {
						result = new Vector2[1];
						result[0] = tangentPoint;
					}
				}
			} else {
				// A zero-length segment reports only its start, and only when the start is
				// strictly inside the circle.
				float distSqr = (line.start - circle.center).sqrMagnitude;
				if (distSqr < radiusSqr) {
					result = new Vector2[1];
					result[0] = line.start;
				}
			}
			return result;
		}

		/// <summary>
		/// Intersects the infinite line through the two points, ignoring where they end. It shifts
		/// coordinates so the circle sits at the origin, writes the line as y = kx + m, and solves
		/// (1+k²)x² + 2kmx + (m²−r²) = 0; two roots come back ordered by increasing x. Example: a
		/// circle at the origin with radius 5 and the line through (-10,3) and (10,3) give k 0 and
		/// m 3, so the roots are ±4 and the result is (-4,3) then (4,3).
		/// </summary>
		public static Vector2[] Intersect_Line_Circle(Circle circle, LineSegment _line) {
			Vector2[] result = null;
			Vector2 start = _line.start - circle.center;
			Vector2 end = _line.end - circle.center;
			float dx = end.x - start.x;
			float radiusSqr = circle.radius * circle.radius;
			if (Mathf.Abs(dx) > float.Epsilon) {
				float dy = end.y - start.y;
				float k = dy / dx;
				float m = start.y - k * start.x;
				float mSqr = m * m;
				float a = 1f + k * k;
				float b = 2f * k * m;
				float c = mSqr - radiusSqr;
				float discriminant = b * b - 4f * a * c;
				if (discriminant < 0f) {
					return null;
				}
				float halfInvA = 0.5f / a;
				float root = discriminant > 0f ? Mathf.Sqrt(discriminant) : 0f;
				float x1 = (-b + root) * halfInvA;
				if (discriminant == 0f) {
					result = new Vector2[1];
					result[0].x = circle.center.x + x1;
					result[0].y = circle.center.y + k * x1 + m;
					return result;
				}
				float x2 = (-b - root) * halfInvA;
				float offset1 = x1 - start.x;
				float offset2 = x2 - start.x;
				if (offset1 > offset2) {
					float swap = x1;
					x1 = x2;
					x2 = swap;
				}
				result = new Vector2[2];
				result[0].x = circle.center.x + x1;
				result[0].y = circle.center.y + k * x1 + m;
				result[1].x = circle.center.x + x2;
				result[1].y = circle.center.y + k * x2 + m;
				return result;
			}
			// Near-vertical line: x is fixed at the start's offset, so y² = r² − x². The result is
			// two points ordered by increasing y, one point when tangent, and null on a miss.
			float ySqr = radiusSqr - start.x * start.x;
			if (ySqr < 0f) {
				return null;
			}
			float y1 = Mathf.Sqrt(ySqr);
			if (ySqr > 0f) {
				float y2 = -y1;
				float offset1 = y1 - start.y;
				float offset2 = y2 - start.y;
				if (offset1 > offset2) {
					float swap = y1;
					y1 = y2;
					y2 = swap;
				}
				result = new Vector2[2];
				result[0].x = _line.start.x;
				result[0].y = circle.center.y + y1;
				result[1].x = _line.start.x;
				result[1].y = circle.center.y + y2;
				return result;
			}
			if (ySqr == 0f) {
				result = new Vector2[1];
				result[0].x = _line.start.x;
				result[0].y = circle.center.y + y1;
				return result;
			}
			return result;
		}

		/// <summary>
		/// Projects the centre onto the segment from each end. Opposite signs place the foot of the
		/// perpendicular between the endpoints; otherwise the nearer endpoint is used. A
		/// zero-length segment gives zero projections and returns start.
		/// </summary>
		public static void Closest_LineSegment_Circle(Circle circle, LineSegment line, out Vector2 point) {
			Vector2 segment = line.end - line.start;
			Vector2 fromStart = circle.center - line.start;
			Vector2 fromEnd = circle.center - line.end;
			float alongStart = VectorDot(ref fromStart, ref segment);
			float alongEnd = VectorDot(ref fromEnd, ref segment);
			if (alongStart * alongEnd < 0f) {
				float lengthSqr = segment.sqrMagnitude;
				// Normalizes both the direction and the start projection, so the foot is start
				// moved that distance along the unit direction.
				float invLength = 1f / Mathf.Sqrt(lengthSqr);
				segment *= invLength;
				alongStart *= invLength;
				point = line.start + segment * alongStart;
			} else if (alongStart <= 0f) {
				point = line.start;
			} else if (alongEnd >= 0f) {
				point = line.end;
			} else {
				point = line.start;
			}
		}
	}
}

/*
 * Builds and tests oriented boxes: a box is a center, three unit axes and half-sizes along them,
 * and each axis scaled by its half-size is cached so the eight corners can be formed by adding and
 * subtracting. Set and Transform rebuild those cached vectors through computeExtAxis. Intersects
 * is a separating-axis test that projects the eight corners of both boxes onto face normals and
 * edge cross products. Corners are written into one static list shared by all instances, so every
 * corner query overwrites the previous one and callers must read it before the next query.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Math3d
{
    public class OBB
    {
        /// <summary>
        /// Shared scratch list of corners; GetCorners refills it, and GetInterval and the direction
        /// methods read it right after.
        /// </summary>
        private static List<Vector3> s_internalCache = new List<Vector3>(8);
        /// <summary>
        /// Scratch storage for the unnormalized axes inside Transform, kept so their lengths can
        /// scale the extents.
        /// </summary>
        private static Vector3[] s_mappedAxes = new Vector3[3];

        private Vector4 m_centerV4;    // center of the cube, one more element for the homogeneous coordinate
        private Vector3 m_center;    // center of the cube
        private Vector3 m_xAxis;    // x axis of the cube (these axes must be mutually orthogonal)
        private Vector3 m_yAxis;    // y axis of the cube
        private Vector3 m_zAxis;    // z axis of the cube
        private Vector3 m_extentX;        // extent along x axis
        private Vector3 m_extentY;        // extent along y axis
        private Vector3 m_extentZ;        // extent along z axis

        /// <summary>
        /// Half-sizes along the local x, y and z axes, always half of the size passed to Set.
        /// </summary>
        private Vector3 m_extents;

        public OBB()
        {
            // Leaves all axes and extents zero, so every corner sits at the origin until Set or
            // Copy is called.
            reset();
        }

        public OBB(Vector3 center, Vector3 size)
        {
            Set(center, size);
        }

        public OBB(Bounds bounds)
        {
            Set(bounds);
        }

        /// <summary>
        /// Returns the population covariance of the points in the upper-left 3x3 block, as E[ab] -
        /// E[a]E[b]; for x values 1 and 3, (10 - 16/2)/2 = 1. The fourth row and column stay zero,
        /// and an empty list gives NaN from 0/0.
        /// </summary>
        private static Matrix4x4 GetCovarianceMatrix(ref List<Vector3> vertPos)
        {
            float[] meanValue = new float[3];
            float[,] sum = { { 0, 0, 0 }, { 0, 0, 0 }, { 0, 0, 0 } };
            meanValue[0] = meanValue[1] = meanValue[2] = 0;
            for (int i = 0; i < vertPos.Count; i++)
            {
                meanValue[0] += vertPos[i].x;
                meanValue[1] += vertPos[i].y;
                meanValue[2] += vertPos[i].z;
                sum[0, 0] += vertPos[i].x * vertPos[i].x;
                sum[1, 1] += vertPos[i].y * vertPos[i].y;
                sum[2, 2] += vertPos[i].z * vertPos[i].z;
                sum[0, 1] += vertPos[i].x * vertPos[i].y;
                sum[0, 2] += vertPos[i].x * vertPos[i].z;
                sum[1, 2] += vertPos[i].y * vertPos[i].z;

            }
            Matrix4x4 result = new Matrix4x4();
            float counter = vertPos.Count;
            result[0, 0] = (sum[0, 0] - (meanValue[0] * meanValue[0]) / counter)/counter;
            result[1, 1] = (sum[1, 1] - (meanValue[1] * meanValue[1]) / counter) / counter;
            result[2, 2] = (sum[2, 2] - (meanValue[2] * meanValue[2]) / counter) / counter;
            result[0, 1] = (sum[0, 1] - (meanValue[0] * meanValue[1]) / counter) / counter;
            result[0, 2] = (sum[0, 2] - (meanValue[0] * meanValue[2]) / counter) / counter;
            result[1, 2] = (sum[1, 2] - (meanValue[1] * meanValue[2]) / counter) / counter;

            // The matrix is symmetric, so the lower triangle mirrors the upper one.
            result[1, 0] = result[0, 1];
            result[2, 0] = result[0, 2];
            result[2, 1] = result[1, 2];
            return result;
        }


        private static float GetElement(Vector3 point, int index)
        {
            if (index == 0)
            {
                return point.x;
            }
            else if (index == 1)
            {
                return point.y;
            }
            else if (index == 2)
            {
                return point.z;
            }
            // Any index outside 0..2 falls back to x.
            return point.x;
        }
        public static void CopyVector3d(ref Vector3 from, ref Vector3 to)
        {
            to.Set(from.x, from.y, from.z);
        }

        public void Set(Bounds bounds)
        {
            reset();
            Vector3 tmp = Vector3.one * 0.5f;
            // Center is the midpoint: min (0,0,0) and max (2,4,6) give (1,2,3) and extents
            // (1,2,3).
            m_center = bounds.min + bounds.max;
            m_center.Scale(tmp);
            m_centerV4.Set(m_center.x, m_center.y, m_center.z, 1);
            m_xAxis = Vector3.right;
            m_yAxis = Vector3.up;
            m_zAxis = Vector3.forward;

            m_extents = (bounds.max - bounds.min);
            m_extents.Scale(tmp);
            computeExtAxis();
        }

        public void Set(Vector3 center, Vector3 size)
        {
            reset();
            Vector3 tmp = Vector3.one * 0.5f;

            m_center = center;
            m_centerV4.Set(m_center.x, m_center.y, m_center.z, 1);

            m_extents = size;
            m_extents.Scale(tmp);
            m_xAxis = Vector3.right;
            m_yAxis = Vector3.up;
            m_zAxis = Vector3.forward;
            computeExtAxis();
        }

        /// <summary>
        /// Only the 3D center changes here; the homogeneous copy is rebuilt by Transform and Copy
        /// before use.
        /// </summary>
        public void UpdateCenter(Vector3 center)
        {
            m_center = center;
        }
        private void computeExtAxis()
        {
            m_extentX = m_xAxis * m_extents.x;
            m_extentY = m_yAxis * m_extents.y;
            m_extentZ = m_zAxis * m_extents.z;
        }
        private void reset()
        {
            m_centerV4 = Vector4.zero;
            m_center = Vector3.zero;
            m_xAxis = Vector3.zero;
            m_yAxis = Vector3.zero;
            m_zAxis = Vector3.zero;
            m_extentX = Vector3.zero;
            m_extentY = Vector3.zero;
            m_extentZ = Vector3.zero;

            m_extents = Vector3.zero;
        }

        private float ProjectPoint(Vector3 axis, Vector3 point)
        {
            float lengthOffSet = Vector3.Dot(point, axis);
            // Scales the dot product by the axis length; both boxes go through the same scaling,
            // so comparing their intervals is unaffected when the axis is not unit length.
            float d = lengthOffSet * axis.magnitude;
            return d;
        }

        private void GetInterval(OBB box, Vector3 axis, ref float min, ref float max)
        {
            // Refills the shared cache with the corners of box, not this, before reading it.
            box.GetCorners();
            min = max = ProjectPoint(axis, s_internalCache[0]);

            float temp;
            for (int i = 1; i < 8; i++)
            {
                temp = ProjectPoint(axis, s_internalCache[i]);
                min = min > temp ? temp : min;
                max = max < temp ? temp : max;
            }
        }

        /// <summary>
        /// Corners 5 and 6 differ only in the sign of the x extent, 7 and 6 in y, 1 and 6 in z, so
        /// indices 0, 1 and 2 give the local x, y and z axes; other indices give zero.
        /// </summary>
        public Vector3 GetEdgeDirection(int index)
        {
            GetCorners();
            Vector3 p = Vector3.zero;
            switch (index)
            {
                case 0:
                    p = s_internalCache[5] - s_internalCache[6];
                    p = p.normalized;
                    break;
                case 1:
                    p = s_internalCache[7] - s_internalCache[6];
                    p = p.normalized;
                    break;
                case 2:
                    p = s_internalCache[1] - s_internalCache[6];
                    p = p.normalized;
                    break;
            }
            return p;
        }

        /// <summary>
        /// Normals from two edges of a face: case 0 crosses +x by +y, giving the local z axis; case
        /// 1 crosses -z by +y, giving x; case 2 crosses -x by -z, giving -y. Sign does not matter
        /// to Intersects. A zero extent yields a zero normal.
        /// </summary>
        public Vector3 GetFaceDirection(int index)
        {
            GetCorners();

            Vector3 normal = Vector3.zero;
            Vector3 expr1;
            Vector3 expr2;
            switch (index)
            {
                case 0:
                    expr1 = s_internalCache[2] - s_internalCache[1];
                    expr2 = s_internalCache[0] - s_internalCache[1];
                    normal = Vector3.Cross(expr1, expr2);
                    normal = normal.normalized;
                    break;
                case 1:
                    expr1 = s_internalCache[5] - s_internalCache[2];
                    expr2 = s_internalCache[3] - s_internalCache[2];
                    normal = Vector3.Cross(expr1, expr2);
                    normal = normal.normalized;
                    break;
                case 2:
                    expr1 = s_internalCache[1] - s_internalCache[2];
                    expr2 = s_internalCache[5] - s_internalCache[2];
                    normal = (Vector3.Cross(expr1, expr2));
                    normal = normal.normalized;
                    break;
            }
            return normal;
        }

        public void GetCorners(ref List<Vector3> verts)
        {
            verts.Clear();
            GetCorners();
            // Copies the shared cache so the caller's list survives later corner queries.
            verts.AddRange(s_internalCache);
        }

        private void GetCorners()
        {
            s_internalCache.Clear();
            // Corner order fixes what the edge and face methods compute: 0..3 lie on the +z side,
            // 4..7 on the -z side.
            s_internalCache.Add(m_center - m_extentX + m_extentY + m_extentZ);
            s_internalCache.Add(m_center - m_extentX - m_extentY + m_extentZ);
            s_internalCache.Add(m_center + m_extentX - m_extentY + m_extentZ);
            s_internalCache.Add(m_center + m_extentX + m_extentY + m_extentZ);
            s_internalCache.Add(m_center + m_extentX + m_extentY - m_extentZ);
            s_internalCache.Add(m_center + m_extentX - m_extentY - m_extentZ);
            s_internalCache.Add(m_center - m_extentX - m_extentY - m_extentZ);
            s_internalCache.Add(m_center - m_extentX + m_extentY - m_extentZ);
        }

        public bool Intersects(OBB box)
        {
            float min = 0;
            float max = 0;
            float min2 = 0;
            float max2 = 0;
            for (int i = 0; i < 3; i++)
            {
                // The direction argument is evaluated before GetInterval refills the cache with
                // this box's corners.
                GetInterval(this, GetFaceDirection(i), ref min, ref max);
                GetInterval(box, GetFaceDirection(i), ref min2, ref max2);
                // Strict comparisons make touching intervals count as overlapping; the first
                // separating axis ends the test with false.
                if (max < min2 || max2 < min)
                {
                    return false;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                GetInterval(this, box.GetFaceDirection(i), ref min, ref max);
                GetInterval(box, box.GetFaceDirection(i), ref min2, ref max2);
                if (max < min2 || max2 < min)
                {
                    return false;
                }
            }

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Parallel edges give a zero cross product, so every projection is 0 and that
                    // axis never separates the boxes.
                    Vector3 cross = Vector3.Cross(GetEdgeDirection(i), box.GetEdgeDirection(j));
                    GetInterval(this, cross, ref min, ref max);
                    GetInterval(box, cross, ref min2, ref max2);
                    if (max < min2 || max2 < min)
                    {
                        return false;
                    }
                }
            }

            // No separating axis among the 15 candidates (3 + 3 face normals, 9 edge crosses), so
            // the boxes overlap.
            return true;
        }

        public void Copy(OBB obb)
        {
            CopyVector3d(ref obb.m_center, ref this.m_center);
            CopyVector3d(ref obb.m_extents, ref this.m_extents);
            CopyVector3d(ref obb.m_extentX, ref this.m_extentX);
            CopyVector3d(ref obb.m_extentY, ref this.m_extentY);
            CopyVector3d(ref obb.m_extentZ, ref this.m_extentZ);
            CopyVector3d(ref obb.m_xAxis, ref this.m_xAxis);
            CopyVector3d(ref obb.m_yAxis, ref this.m_yAxis);
            CopyVector3d(ref obb.m_zAxis, ref this.m_zAxis);
            // The homogeneous center is rebuilt from the copied center instead of copied.
            m_centerV4.Set(m_center.x, m_center.y, m_center.z, 1);
        }

        public void Transform(Matrix4x4 mat)
        {
            // w = 1 makes the matrix's translation column move the center.
            m_centerV4.Set(m_center.x, m_center.y, m_center.z, 1);
            Vector4 vt = mat * m_centerV4;

            m_center.x = vt.x;
            m_center.y = vt.y;
            m_center.z = vt.z;

            // The Vector3 widens to a Vector4 with w = 0, so axes are rotated and scaled but not
            // translated.
            m_xAxis = mat * m_xAxis;
            m_yAxis = mat * m_yAxis;
            m_zAxis = mat * m_zAxis;

            // The lengths of the mapped axes give the scale along each local axis. A uniform
            // scale of 2 doubles every extent.
            s_mappedAxes[0] = m_xAxis;
            s_mappedAxes[1] = m_yAxis;
            s_mappedAxes[2] = m_zAxis;

            m_xAxis = m_xAxis.normalized;
            m_yAxis = m_yAxis.normalized;
            m_zAxis = m_zAxis.normalized;

            // A matrix that collapses an axis gives zero length, so that extent becomes zero and
            // the normalized axis is zero.
            this.m_extents.x *= s_mappedAxes[0].magnitude;
            this.m_extents.y *= s_mappedAxes[1].magnitude;
            this.m_extents.z *= s_mappedAxes[2].magnitude;

            // Must follow the extent update so the cached corner offsets match the new axes and
            // sizes.
            computeExtAxis();
        }
    }
}

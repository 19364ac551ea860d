using ZalreNor.Algorithm.Octree.Data;

namespace ZalreNor.Algorithm
{
    /// <summary>
    /// 三维的轴对齐矩形框
    /// </summary>
    public abstract class AABBDATAThreeD
    {
        /// <summary>
        /// 轴对齐包围盒的边框
        /// </summary>
        private BoundingBox m_AABB;
        /// <summary>
        /// 构造一个AABBData
        /// </summary>
        protected AABBDATAThreeD()
        {

        }
        /// <summary>
        /// 设置边框
        /// </summary>
        /// <param name="inputMaxX"></param>
        /// <param name="inputMaxY"></param>
        /// <param name="inputMaxZ"></param>
        /// <param name="inputMinX"></param>
        /// <param name="inputMinY"></param>
        /// <param name="inputMinZ"></param>
        protected void SetBoxPoint(float inputMaxX, float inputMaxY, float inputMaxZ,
            float inputMinX, float inputMinY, float inputMinZ)
        {
            // Parameters arrive max first, but SetMinMax receives the min point first and the max
            // point second.
            Point maxPoint = new Point(inputMaxX, inputMaxY, inputMaxZ);
            Point minPoint = new Point(inputMinX, inputMinY, inputMinZ);
            // This method does not compare min with max; the six values go on as given.
            m_AABB.SetMinMax(minPoint, maxPoint);
        }

        /// <summary>
        /// 轴对齐包围盒的边框坐标
        /// </summary>
        internal BoundingBox GetBoundingBox()
        {
            // Returns the box as last set by SetBoxPoint.
            return m_AABB;
        }
    }
}

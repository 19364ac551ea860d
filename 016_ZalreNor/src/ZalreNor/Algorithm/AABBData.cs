using NetTopologySuite.Geometries;
namespace ZalreNor.Algorithm
{
    /// <summary>
    /// AABBDATA（Axis-aligned bounding box）轴对齐包围盒。
    /// </summary>
    public abstract class AABBDATA
    {
        /// <summary>
        /// 轴对齐包围盒的边框
        /// </summary>
        private Envelope m_AABB;

        /// <summary>
        /// 构造一个AABBData
        /// </summary>
        protected AABBDATA()
        {
            // A default Envelope is empty, so the first appended point becomes the whole box.
            m_AABB = new Envelope();
        }

        /// <summary>
        /// 轴对齐包围盒的边框
        /// </summary>
        internal Envelope GetEnvelope()
        {
            // Returns the stored instance, so changing it changes this box.
            return m_AABB;
        }
        /// <summary>
        /// 增加轴对齐包围盒的边框坐标
        /// </summary>
        /// <param name="inputX"></param>
        /// <param name="inputY"></param>
        protected void AppendAABBData(double inputX, double inputY)
        {
            // The box only grows; no point is ever taken back out of it.
            GetEnvelope().ExpandToInclude(inputX, inputY);
        }
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BraleTec.Public
{
    public class PointSort
    {
        /// <summary>
        /// 点
        /// </summary>
        public XYZ m_pt;

        /// <summary>
        /// 用于排序
        /// </summary>
        public double m_dParam;
        
        /// <summary>
        /// 轴网集合
        /// </summary>
        public List<string> m_lstGridName = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PointSort()
        {
            m_lstGridName = new List<string>();
            m_dParam = 0;
            m_pt = XYZ.Zero;
        }
    }
}

/*
 * Buckets curves by CurveKey, so pieces of the same infinite line share one list whichever way
 * they run. AddCurves can be called repeatedly and keeps adding to the same dictionary.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using CurveKeys;


namespace CurveGrouping
{
    /// <summary>
    /// 将一组直线按照共线关系进行分类
    /// </summary>
    internal class CurveGroupCollector
    {
        private Dictionary<CurveKey, List<Curve>> m_Group;
        public CurveGroupCollector()
        {
            m_Group = new Dictionary<CurveKey, List<Curve>>();
        }
        internal Dictionary<CurveKey, List<Curve>> GetCurveGroups()
        {
            return m_Group;
        }
        internal void SetCurveGroups(Dictionary<CurveKey, List<Curve>> group)
        {
            m_Group = group;
        }
        internal void AddCurves(List<Curve> curves)
        {
            foreach(var temp in curves)
            {
                BindingCurves(temp);
            }
        }
        private void BindingCurves(Curve curve)
        {
            CurveKey tempHashHelper = new CurveKey(curve);
            // The dictionary keeps the key of the first curve added, so a group's GetSourceCurve
            // is the unbound copy of that first curve.
            if (m_Group.ContainsKey(tempHashHelper))
            {
                m_Group[tempHashHelper].Add(curve);
            }
            else
            {
                m_Group.Add(tempHashHelper, new List<Curve>() { curve });
            }
        }
    }
}

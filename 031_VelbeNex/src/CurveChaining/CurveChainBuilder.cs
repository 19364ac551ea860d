/*
 * Merges curves that lie on one common line wherever they overlap or touch, and keeps separated
 * runs apart. MergeFeedBackAndSort projects every endpoint onto the base curve and sorts the
 * endpoints by parameter. GetMergedCurves then walks them in that order and uses TryFlagUp on
 * m_Group to tell when every curve in the current run has shown both ends; at that point it emits
 * the run and starts a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CurveEndpoints;

namespace CurveChaining
{
    /// <summary>
    /// 将一组共线的直线 按照直线投影点之间的距离 进行排序
    /// 之间不存在重合部分的线，将被拆分开
    /// </summary>
    internal class CurveChainBuilder
    {
        private Curve m_BaseCurve;  //基准线
        private List<Curve> m_inputCurves;//直线集合 无序

        /// <summary>
        /// Both endpoints of every input curve, held in ascending projection parameter once
        /// MergeFeedBackAndSort has run.
        /// </summary>
        private List<EndpointInfo> m_Allprojections;//轴上投影点集合

        /// <summary>
        /// Curves of the current run, each set to true once both of its endpoints have been passed.
        /// </summary>
        private Dictionary<Curve, bool> m_Group;	//分组器

        internal CurveChainBuilder(Curve baseCurve,List<Curve> inputCurves)
        {
            m_Allprojections = new List<EndpointInfo>();
            m_Group = new Dictionary<Curve, bool>();
            m_BaseCurve = baseCurve;
            m_inputCurves = inputCurves;
        }

        internal List<Curve> GetMergedCurves()
        {
            MergeFeedBackAndSort();
            List<EndpointInfo> tempOrderedProjections = new List<EndpointInfo>();
            List<Curve> tempResults = new List<Curve>();
            int tempIndex = -1;
            foreach (var temp in m_Allprojections)
            {
                tempIndex++;
                tempOrderedProjections.Add(temp);
                // If the next endpoint coincides with this one and belongs to another curve, the
                // run stays open even when all its curves are closed. So A from 0 to 1 and B from
                // 1 to 2 merge into one line from 0 to 2.
                if (tempIndex + 1 < m_Allprojections.Count
                    && m_Allprojections[tempIndex].GetPoint().IsAlmostEqualTo(m_Allprojections[tempIndex + 1].GetPoint())
                    && m_Allprojections[tempIndex].GetCurve() != m_Allprojections[tempIndex + 1].GetCurve())
                {
                    TryFlagUp(temp);
                }
                else if (TryFlagUp(temp))
                {
                    // Two collected endpoints means the run held one curve, and that curve object
                    // is added as is. Otherwise, for example A over 0–2 and B over 1–3 give four
                    // endpoints and a new line from the point at 0 to the point at 3.
                    if (tempOrderedProjections.Count.Equals(2))
                    {
                        tempResults.Add(temp.GetCurve());  //未产生Gap线
                    }
                    else
                    {
                        tempResults.Add(Line.CreateBound(tempOrderedProjections.First().GetPoint(),tempOrderedProjections.Last().GetPoint()));  //产生Gap线
                    }
                    tempOrderedProjections.Clear();
                    m_Group.Clear();
                }
            }
            return tempResults;
        }
        private void MergeFeedBackAndSort()
        {
            foreach(var temp in m_inputCurves)
            {
                m_Allprojections.Add(new EndpointInfo(m_BaseCurve.Project(temp.GetEndPoint(0)).Parameter,temp,temp.GetEndPoint(0)));
                m_Allprojections.Add(new EndpointInfo(m_BaseCurve.Project(temp.GetEndPoint(1)).Parameter,temp,temp.GetEndPoint(1)));
            }
            // OrderBy is a stable sort, so endpoints with equal parameters keep their input order.
            m_Allprojections = m_Allprojections.OrderBy(l => l.GetParameterValue()).ToList();
        }
       
        private bool TryFlagUp(EndpointInfo template)
        {
            // The first endpoint of a curve marks it open and the second marks it closed; returns
            // true only when no curve of the run is still open.
            if (!m_Group.ContainsKey(template.GetCurve()))
            {
                m_Group.Add(template.GetCurve(), false);
            }
            else
            {
                m_Group[template.GetCurve()] = true;
            }
            foreach (var temp in m_Group.Values)
            {
                if (temp==false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

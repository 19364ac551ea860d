/*
 * Splits the input curves into colinear groups with CurveGroupCollector, then merges each group's
 * overlapping or touching pieces with CurveChainBuilder, and returns one list of resulting curves
 * per distinct line.
 */
using System.Collections.Generic;
using ZalreNor.Math;
using Autodesk.Revit.DB;
using CurveChaining;
using CurveGrouping;

namespace VelbeNex.CurveUtility.ColinearCurveGroup
{
    /// <summary>
    /// CurveColinear排序类
    /// </summary>
    public class ColinearGroupManager
    {
        private List<Curve> m_inputCurves;

        public ColinearGroupManager(List<Curve> inputCurves)
        {
            m_inputCurves = inputCurves;
        }

        public List<List<Curve>> GetColinearGroup()
        {
            List<List<Curve>> outputCurveGroup = new List<List<Curve>>();
            CurveGroupCollector tempGroup = new CurveGroupCollector();
            tempGroup.AddCurves(m_inputCurves);
            foreach(var temp in tempGroup.GetCurveGroups())
            {
                // The key's source curve is an unbound copy of the group's first curve, so every
                // endpoint in the group projects onto it.
                CurveChainBuilder tempManager = new CurveChainBuilder(temp.Key.GetSourceCurve(), temp.Value);
                outputCurveGroup.Add(tempManager.GetMergedCurves());
            }
            return outputCurveGroup;
        }
    }
}

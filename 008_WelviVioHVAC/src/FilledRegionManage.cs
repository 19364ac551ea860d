using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// The filled dots of the marks (the round start sign of a pipe mark, the filled ends of
    /// leaders), drawn as filled regions in the active view with the document's solid filled region
    /// type (one whose foreground pattern has no grid lines), or its first type.
    /// </summary>
    public static class FilledRegionManage
    {
        /// <summary>A filled circle round center; radius in mm.</summary>
        public static FilledRegion CreatRoundFilledRegion(Document doc, XYZ center, double radius)
        {
            double r = radius / 304.8;
            List<Arc> halves = new List<Arc>
            {
                Arc.Create(center, r, 0, Math.PI, XYZ.BasisX, XYZ.BasisY),
                Arc.Create(center, r, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY)
            };
            return CreatRoundFilledRegion(doc, halves);
        }

        /// <summary>The region bounded by the arcs, joined end to end (two halves of a circle).</summary>
        public static FilledRegion CreatRoundFilledRegion(Document doc, List<Arc> arcs)
        {
            FilledRegionType type = GetSolidType(doc);
            if (type == null || arcs == null || arcs.Count == 0)
            {
                return null;
            }
            CurveLoop loop = new CurveLoop();
            foreach (Arc arc in arcs)
            {
                loop.Append(arc);
            }
            return FilledRegion.Create(doc, type.Id, doc.ActiveView.Id, new List<CurveLoop> { loop });
        }

        private static FilledRegionType GetSolidType(Document doc)
        {
            List<FilledRegionType> types = new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).Cast<FilledRegionType>().ToList();
            foreach (FilledRegionType type in types)
            {
                FillPatternElement pattern = doc.GetElement(type.ForegroundPatternId) as FillPatternElement;
                if (pattern != null && pattern.GetFillPattern() != null && pattern.GetFillPattern().GetFillGrids().Count == 0)
                {
                    return type;
                }
            }
            return types.FirstOrDefault();
        }
    }
}

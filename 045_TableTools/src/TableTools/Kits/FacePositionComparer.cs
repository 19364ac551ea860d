using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using TableTools.Utilities;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Kits
{
    /// <summary>
    /// Orders faces by how far they lie along a view direction, using each face's extreme edge
    /// start point, with face area as a tie-break.
    /// </summary>
    public class FacePositionComparer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ GetExtremePoint(Face face, DrawLegendKit.ViewSectionType sectionType)
        {
            // Only the start point of each edge is collected; for a closed loop every vertex still
            // appears once as some edge's start.
            List<XYZ> list = new List<XYZ>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    Curve curve = edge.AsCurve();
                    list.Add(curve.GetHYEndPoint(0));
                }
            }

            // Each point is mapped to a signed key so that ascending order always puts the wanted
            // extreme first: Top negates Z, so the highest point sorts first, and Bottom keeps Z,
            // so the lowest comes first.
            list.Sort((first, second) =>
            {
                double num = 0.0;
                double num2 = 0.0;
                switch (sectionType)
                {
                    case DrawLegendKit.ViewSectionType.VST_Top:
                        num = -first.Z;
                        num2 = -second.Z;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Bottom:
                        num = first.Z;
                        num2 = second.Z;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Front:
                        num = first.Y;
                        num2 = second.Y;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Back:
                        num = -first.Y;
                        num2 = -second.Y;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Left:
                        num = first.X;
                        num2 = second.X;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Right:
                        num = -first.X;
                        num2 = -second.X;
                        break;
                }

                // If the view type matches no case, both keys stay 0 and every pair compares
                // equal, so list[0] is just the first collected point.
                return num.CompareTo(num2);
            });
            // Throws if the face has no edges, because the list is then empty.
            return list[0];
        }

        /// <summary>
        /// Returns -1, 0 or 1 in the same sense as IComparer, so it can be passed to List.Sort as a
        /// Comparison.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Compare(Face lhv, Face rhv, DrawLegendKit.ViewSectionType vsType)
        {
            XYZ xyz = GetExtremePoint(lhv, vsType);
            XYZ xyz2 = GetExtremePoint(rhv, vsType);
            double num = 0.0;
            double num2 = 0.0;
            // The same key mapping as in GetExtremePoint is used, so a smaller key means the face
            // lies further toward the view's extreme side.
            switch (vsType)
            {
                case DrawLegendKit.ViewSectionType.VST_Top:
                    num = -xyz.Z;
                    num2 = -xyz2.Z;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Bottom:
                    num = xyz.Z;
                    num2 = xyz2.Z;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Front:
                    num = xyz.Y;
                    num2 = xyz2.Y;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Back:
                    num = -xyz.Y;
                    num2 = -xyz2.Y;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Left:
                    num = xyz.X;
                    num2 = xyz2.X;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Right:
                    num = -xyz.X;
                    num2 = -xyz2.X;
                    break;
            }

            // When the keys are equal within tolerance, the smaller area sorts first; when the
            // areas are also equal the result is 0.
            if (Geometry.IsEqual(num, num2))
            {
                double area = lhv.Area;
                double area2 = rhv.Area;
                if (Geometry.IsEqual(area, area2))
                {
                    return 0;
                }

                if (Geometry.LessThan(area, area2))
                {
                    return -1;
                }
            }
            else if (Geometry.LessThan(num, num2))
            {
                return -1;
            }

            // This covers both a larger key and equal keys with a larger area.
            return 1;
        }
    }
}

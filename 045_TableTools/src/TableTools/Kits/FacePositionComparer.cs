/*
 * Orders two faces by how far they reach toward the viewer of a given section view, for use as a
 * sort comparison. For each face, GetExtremePoint collects the point at index 0 of every edge
 * curve and keeps the one furthest along the view direction. Compare then maps both picks to the
 * same signed key and compares them with the Geometry tolerance helpers, using face area to break
 * a tie.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using TableTools.Utilities;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Kits
{
    public class FacePositionComparer
    {
        /// <summary>
        /// Sorting by key ascending puts first the point with the highest Z for top, lowest Z for
        /// bottom, lowest Y for front, highest Y for back, lowest X for left and highest X for
        /// right. A face with no edge loops leaves the list empty, and indexing it throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ GetExtremePoint(Face face, DrawLegendKit.ViewSectionType sectionType)
        {
            List<XYZ> startPoints = new List<XYZ>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    Curve curve = edge.AsCurve();
                    startPoints.Add(curve.GetHYEndPoint(0));
                }
            }

            startPoints.Sort((first, second) =>
            {
                double firstKey = 0.0;
                double secondKey = 0.0;
                switch (sectionType)
                {
                    case DrawLegendKit.ViewSectionType.VST_Top:
                        firstKey = -first.Z;
                        secondKey = -second.Z;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Bottom:
                        firstKey = first.Z;
                        secondKey = second.Z;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Front:
                        firstKey = first.Y;
                        secondKey = second.Y;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Back:
                        firstKey = -first.Y;
                        secondKey = -second.Y;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Left:
                        firstKey = first.X;
                        secondKey = second.X;
                        break;
                    case DrawLegendKit.ViewSectionType.VST_Right:
                        firstKey = -first.X;
                        secondKey = -second.X;
                        break;
                }

                // If the view type matches no case, both keys stay 0 and every pair compares
                // equal, so startPoints[0] is just the first collected point.
                return firstKey.CompareTo(secondKey);
            });
            return startPoints[0];
        }

        /// <summary>
        /// Returns -1 when lhv's key is smaller. In a top view, a face whose highest point is at Z
        /// 10 (key -10) sorts before one at Z 8 (key -8).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Compare(Face lhv, Face rhv, DrawLegendKit.ViewSectionType vsType)
        {
            XYZ lhvPoint = GetExtremePoint(lhv, vsType);
            XYZ rhvPoint = GetExtremePoint(rhv, vsType);
            double lhvKey = 0.0;
            double rhvKey = 0.0;
            switch (vsType)
            {
                case DrawLegendKit.ViewSectionType.VST_Top:
                    lhvKey = -lhvPoint.Z;
                    rhvKey = -rhvPoint.Z;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Bottom:
                    lhvKey = lhvPoint.Z;
                    rhvKey = rhvPoint.Z;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Front:
                    lhvKey = lhvPoint.Y;
                    rhvKey = rhvPoint.Y;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Back:
                    lhvKey = -lhvPoint.Y;
                    rhvKey = -rhvPoint.Y;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Left:
                    lhvKey = lhvPoint.X;
                    rhvKey = rhvPoint.X;
                    break;
                case DrawLegendKit.ViewSectionType.VST_Right:
                    lhvKey = -lhvPoint.X;
                    rhvKey = -rhvPoint.X;
                    break;
            }

            // Keys equal within tolerance hand the decision to area: a smaller lhv area gives -1
            // and equal areas give 0.
            if (Geometry.IsEqual(lhvKey, rhvKey))
            {
                double lhvArea = lhv.Area;
                double rhvArea = rhv.Area;
                if (Geometry.IsEqual(lhvArea, rhvArea))
                {
                    return 0;
                }

                if (Geometry.LessThan(lhvArea, rhvArea))
                {
                    return -1;
                }
            }
            else if (Geometry.LessThan(lhvKey, rhvKey))
            {
                return -1;
            }

            // Reached when lhv's key is greater, or when the keys tie and lhv's area is greater.
            // If vsType matches no case, both keys stay 0 and only area decides.
            return 1;
        }
    }
}

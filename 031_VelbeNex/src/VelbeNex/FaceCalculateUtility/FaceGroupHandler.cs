/*
 * Divides the overall extents of a set of elements or solids into a grid of boxes and groups
 * planar-face packers by the boxes they fall into. The constructor builds the boxes once from the
 * per-axis counts. GroupFacesIntoRunners then tests each face packer against every box and returns
 * one synchronous PlanarFaceRunner per box, so neighbour processing only pairs faces that share a
 * box.
 */
using System.Collections.Generic;
using System.Linq;

using VelbeNex.TransformUtility;

namespace VelbeNex.FaceCalculateUtility
{
    /// <summary>
    /// 指定Group和生成PlanarFacevhandler类
    /// </summary>
    public class FaceGroupHandler
    {
        int m_XNumber;

        int m_YNumber;

        int m_ZNumber;

        public List<FaceCalculateUtility.SplitBoxPacker> m_lstAllSpiltBoxPacker;

        internal FaceGroupHandler(List<FaceCalculateUtility.BasePacker> lstBasePacker, int inputXNumber, int inputYNumber,
            int inputZNumber)
        {
            m_XNumber = inputXNumber;
            m_YNumber = inputYNumber;
            m_ZNumber = inputZNumber;
            // Empty when no extents could be found, so GroupFacesIntoRunners then yields no runners.
            m_lstAllSpiltBoxPacker = InitialSplitBoxPacker(lstBasePacker) ?? new List<SplitBoxPacker>();
        }

        /// <summary>
        /// 然后再根据方格组件计算
        /// </summary>
        /// <param name="lstPlanarFacePacker"></param>
        /// <returns></returns>
        internal List<Runners.PlanarFaceRunner> GroupFacesIntoRunners(List<FaceCalculateUtility.PlanarFacePacker> lstPlanarFacePacker)
        {
            // A null list is treated as empty, which still yields one runner per box, each with no
            // faces.
            if (lstPlanarFacePacker == null)
            {
                lstPlanarFacePacker = new List<PlanarFacePacker>();
            }
            List<Runners.PlanarFaceRunner> lstRunner = new List<Runners.PlanarFaceRunner>();
            // Every box gets an entry up front, so boxes that match no face still produce a
            // runner.
            Dictionary<SplitBoxPacker, List<PlanarFacePacker>> dicPlanarFacePacker =
                   m_lstAllSpiltBoxPacker.Select(x => new KeyValuePair<SplitBoxPacker, List<PlanarFacePacker>>(x, new List<VelbeNex.FaceCalculateUtility.PlanarFacePacker>()))
                   .ToDictionary(x => x.Key, x => x.Value);
            bool IsDoubleNormal = false;

            foreach (var item in lstPlanarFacePacker)
            {
                List<SplitBoxPacker> lstSplitBoxPacker = new List<SplitBoxPacker>();
                IsDoubleNormal = false;
                foreach (var subitem in m_lstAllSpiltBoxPacker)
                {
                    if (item.CheckSplitBox(subitem))
                    {
                        lstSplitBoxPacker.Add(subitem);
                    }
                }
                // A face matching two or more boxes goes into each of them as a separate
                // PlanarFacePacker built from it, so runners do not share one instance; a face
                // matching exactly one box is added as is, and a face matching none is dropped.
                IsDoubleNormal = lstSplitBoxPacker.Count > 1;
                foreach (var subitem in lstSplitBoxPacker)
                {
                    PlanarFacePacker subPlanarFacePacker = IsDoubleNormal ? new PlanarFacePacker(item) : item;
                    dicPlanarFacePacker[subitem].Add(subPlanarFacePacker);

                }
            }

            foreach (var item in dicPlanarFacePacker)
            {
                // Runners are created with asynchronous set to false, so Start processes each
                // group on the calling thread.
                lstRunner.Add(new Runners.PlanarFaceRunner(item.Value, false));
            }
            return lstRunner;
        }

        /// <summary>
        /// 这里得到的集合，应当满足xyz数集最小集成对出现，后面排序即可
        /// </summary>
        /// <param name="lstBasePacker"></param>
        /// <returns></returns>
        private List<SplitBoxPacker> InitialSplitBoxPacker(List<BasePacker> lstBasePacker)
        {
            List<SplitBoxPacker> data = new List<SplitBoxPacker>();
            Autodesk.Revit.DB.XYZ maxPoint = null;
            Autodesk.Revit.DB.XYZ minPoint = null;
            List<Autodesk.Revit.DB.Element> lstJudgeElement = new List<Autodesk.Revit.DB.Element>();
            List<Autodesk.Revit.DB.Solid> lstJudgeSolid = new List<Autodesk.Revit.DB.Solid>();
            bool IsElement = true;
            // Packers that are not ElementPacker are cast as SolidPacker. IsElement ends up
            // reflecting only the last packer, so a mixed list uses either the element boxes or
            // the solid faces, never both. An empty list takes the element branch and returns
            // null.
            foreach (var item in lstBasePacker)
            {
                if (item is ElementPacker)
                {
                    lstJudgeElement.Add((item as ElementPacker).ThisElement);
                    IsElement = true;
                }
                else
                {
                    lstJudgeSolid.Add((item as SolidPacker).ThisSolid);
                    IsElement = false;
                }
            }
            if (IsElement)
            {
                Geometry2.GeometryUtility2.GetBoundingExtents(lstJudgeElement, out maxPoint, out minPoint);
                if (maxPoint == null && minPoint == null)
                {
                    return null;
                }
            }
            else
            {
                Geometry2.GeometryUtility2.GetSolidExtents(lstJudgeSolid, out maxPoint, out minPoint);
                if (maxPoint == null && minPoint == null)
                {
                    return null;
                }
            }

            List<List<Autodesk.Revit.DB.XYZ>> pointGrid = null;
            List<double> zVector = null;
            Geometry2.GeometryUtility2.BuildGridPoints(maxPoint, minPoint, m_XNumber, m_YNumber, m_ZNumber, out pointGrid, out zVector);
            if (pointGrid != null && zVector != null)
            {
                // The loops cover number_z layers, number_y rows and number_x columns, giving
                // number_x * number_y * number_z boxes; e.g. counts 2, 2, 1 give 4 boxes.
                for (int j = 0; j < zVector.Count - 1; j++)
                {
                    for (int i = 0; i < pointGrid.Count - 1; i++)
                    {
                        //顺序：右上，左上，左下，右下

                        for (int k = 0; k < pointGrid[i].Count - 1; k++)
                        {
                            // Each box spans grid point [i][k] at level j to the diagonal point
                            // [i+1][k+1] at level j+1; the diagonal point is passed first and the
                            // [i][k] point second.
                            Autodesk.Revit.DB.XYZ maxPointB = new Autodesk.Revit.DB.XYZ(pointGrid[i][k].X, pointGrid[i][k].Y, zVector[j]);
                            SplitBoxPacker TargetSplit = new SplitBoxPacker(new Autodesk.Revit.DB.XYZ(pointGrid[i + 1][k + 1].X, pointGrid[i + 1][k + 1].Y, zVector[j + 1]), maxPointB);
                            data.Add(TargetSplit);
                        }
                    }
                }
            }
            return data;
        }

    }
}

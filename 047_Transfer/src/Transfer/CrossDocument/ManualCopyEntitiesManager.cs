/*
 * Copies selected elements from a source Revit document into the active document under a
 * world-space transform. The constructor sets a 500 mm tolerance and decides whether the transform
 * mirrors. It then builds one parasitic-entity copier and one wire copier, both given the same
 * source, transform, mirror flag and tolerance. Copy sends wall-hosted, ceiling-hosted and
 * floor-surface-hosted family instances through the first copier, each group tagged with its host
 * type, and then sends the wires through the second. A failure on one element does not stop the
 * rest.
 */
using System;
using System.Collections.Generic;
using WelviVio;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using Transfer.Utils;
using Transfer.CommonUnit;

namespace Transfer.CrossDocument
{
    public class ManualCopyEntitiesManager
    {
        #region Private Fields

        private ExternalCommandData m_cmdData;//!! 外部命令入口参数

        private Document m_targetDoc;//!! 目标项目文档
        private Document m_sourceDoc;// 源项目文档

        private double m_tolerance;//!! 误差 

        private Transform m_transform;//!! 变换矩阵
        private bool m_mirrored;//!! 是否镜像复制

        #endregion

        #region Private Utilities
        private ParasiticEntitiesCopier m_ParasiticCopier;
        private WireCopier m_wireCopier;
        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="sourceDoc">源模型文档</param>
        /// <param name="transform">世界坐标系变换矩阵</param>
        public ManualCopyEntitiesManager(ExternalCommandData cmdData,  Document sourceDoc, Transform transform)
        {

            // 500 mm expressed in feet (about 1.64 ft), Revit's internal length unit, and handed
            // to both copiers.
            m_tolerance = Transfer.Utils.Common.MMToFeet(500);

            m_cmdData = cmdData;
            // The target is the document active in the UI when the manager is built; it is not
            // passed in.
            m_targetDoc = m_cmdData.Application.ActiveUIDocument.Document;
            m_sourceDoc = sourceDoc;

            m_transform = transform;
            // Images of the world X and Y axes under the transform. Their plan angles are compared
            // below. For a plain 90° rotation, X maps to Y (angle π/2) and Y maps to −X (angle π).
            // The angle between them is then a quarter turn, so m_mirrored stays false. Any other
            // result marks the copy as mirrored.
            XYZ DirectionX = Transfer.CommonUnit.Locator.GetNewDirection(XYZ.BasisX, m_transform);
            XYZ DirectionY = Transfer.CommonUnit.Locator.GetNewDirection( XYZ.BasisY, m_transform);
            double AngleX = Transfer.Utils.Geometry.getAngle(XYZ.Zero, DirectionX);
            double AngleY = Transfer.Utils.Geometry.getAngle(XYZ.Zero, DirectionY);
            double result = Transfer.Utils.Geometry.BetweenTheAngles(AngleX, AngleY, true);
            if (Transfer.Utils.Geometry.IsEqual(result, Math.PI / 2))
            {
                m_mirrored = false;
            }
            else
            {
                m_mirrored = true;
            }
            // Both copiers get identical transform, mirror flag and tolerance, so hosts and wires
            // are placed consistently.
            m_ParasiticCopier = new ParasiticEntitiesCopier(m_cmdData, m_sourceDoc, m_transform, m_mirrored, m_tolerance);
            m_wireCopier = new WireCopier(m_cmdData, m_sourceDoc, m_transform, m_mirrored, m_tolerance);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Host-based instances are copied before wires, group by group, and each element is
        /// committed by its copier before the next one starts.
        /// </summary>
        public   void Copy(List<FamilyInstance> baseOnWallParasiticEntitiesList, List<FamilyInstance> baseOnCeilingParasticElements, List<FamilyInstance> baseOnSurfaceParasiticEntitiesList, List<Element> wiresList)
        {
            #region 平行于墙复制依附构件
            CopyParasiticEntity(baseOnWallParasiticEntitiesList, ParasiticEntitiesCopier.BaseOnType.BASEON_WALL);
            #endregion 平行于墙复制依附构件

            #region 平天花板面复制依附构件
            CopyParasiticEntity(baseOnCeilingParasticElements, ParasiticEntitiesCopier.BaseOnType.BASEON_CEILING);
            #endregion 平天花板面复制依附构件

            #region 平行于楼板面复制依附构件
            CopyParasiticEntity(baseOnSurfaceParasiticEntitiesList, ParasiticEntitiesCopier.BaseOnType.BASEON_SURFACE);
            #endregion 平行于楼板面复制依附构件

            #region 复制电气线路
            CopyWire(wiresList);
            #endregion 复制电气线路
        }
        private void CopyParasiticEntity(List<FamilyInstance> parasticList, ParasiticEntitiesCopier.BaseOnType baseType)
        {
            foreach (FamilyInstance top in parasticList)
            {
                // Each element is attempted on its own, so an exception for one instance is
                // swallowed and the loop moves on to the next.
                try
                {
                    m_ParasiticCopier.CopyParasiticEntity(top, baseType);

                }
                catch (Exception ex)
                {
                    ex.Message.ToString();

                }
            }
        }
        private void CopyWire(List<Element> wiresList)
        {
            foreach (Element top in wiresList)
            {
                try
                {
                    m_wireCopier.CopyWire(top);

                }
                catch (Exception ex)
                {
                    ex.Message.ToString();

                }
            }
        }
        #endregion

    }
}

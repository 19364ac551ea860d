/*
 * Builds dimensions in the active Revit view from short helper detail curves. GetReference draws a
 * 1 mm detail curve at each given point, wraps each curve in a Reference and records its unique id
 * in the caller's list, so that DeleteDimLine can later remove those curves by id. CreateDimLine
 * computes the line a dimension is placed along. DimData pairs such a line with a reference array.
 * CreateDim looks up one dimension type and then asks every DimData to create its dimension, each
 * in its own transaction.
 */
using SeltaZo.DataEnum;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

using VelbeNex.RevitDimensionUtility;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace SeltaZo.ProvideData2TrackDim
{
    /// <summary>
    /// 准备创建标高的数据
    /// </summary>
    public class TrackDimData
    {
        //Revit文档
        private Document m_doc;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc"></param>
        public TrackDimData(Document doc)
        {
            m_doc = doc;
        }
        /// <summary>
        /// 创建标高线
        /// </summary>
        /// <param name="ptRecent">线靠近构件的点</param>
        /// <param name="ptProject">线投影在参照平面的点</param>
        /// <returns></returns>
        public Line CreateDimLine(XYZ ve, XYZ vectorLine, XYZ ptRecent, XYZ ptProject, double dValue)
        {
            // Offsets are in Revit internal units (feet). Both ends move 4 along vectorLine and 4
            // along ve, and the projected end moves a further dValue along ve. Example: ptRecent
            // (0,0,0), ptProject (0,10,0), vectorLine (1,0,0), ve (0,1,0), dValue 2 gives (4,4,0)
            // to (4,16,0).
            double parelineLength = 4;
            XYZ newptRecent = ptRecent + vectorLine * parelineLength + ve * parelineLength;
            XYZ newptProject = ptProject + vectorLine * parelineLength + ve * (parelineLength + dValue);
            return Line.CreateBound(newptRecent ,newptProject);
        }

        /// <summary>
        /// 删除临时创建的细线
        /// </summary>
        /// <param name="lstLineGuid">临时创建的细线集合</param>
        /// <returns></returns>
        public bool DeleteDimLine(List<string> lstLineGuid)
        {
            // An empty list counts as success and opens no transaction.
            if (lstLineGuid.Count == 0)
            {
                return true;
            }
            Transaction transaction = new Transaction(m_doc, " Transcation-------> Delete the dim lines.");
            try
            {
                transaction.Start();
                foreach (string nameLine in lstLineGuid)
                {
                    // GetElement with a string looks the element up by UniqueId; ids that no
                    // longer resolve are skipped.
                    Element ele = m_doc.GetElement(nameLine);
                    if (ele != null )
                    {
                        m_doc.DeleteElement(ele);
                    }
                }
                transaction.Commit();
                return true;
            }
            catch (System.Exception ex)
            {
                // On an exception the transaction is committed, not rolled back, so deletions made
                // before the failure are kept, and false is returned.
                transaction.Commit();
                return false;
            }
        }
        /// <summary>
        /// 返回点线集参照
        /// </summary>
        /// <param name="lstGUID">创建的细线的GUID集合</param>
        /// <param name="lstPt">点集合</param>
        /// <param name="vectorLine">线方向</param>
        /// <returns></returns>
        public ReferenceArray GetReference( ref List<string> lstGUID, List<XYZ> lstPt ,XYZ vectorLine)
        {
            ReferenceArray arResult = new ReferenceArray();
            // 1/304.8 foot is 1 mm, so each helper curve runs 1 mm from the point along
            // vectorLine.
            double dOffset = 1/304.8;
            foreach (XYZ pt in lstPt)
            {
                XYZ ptEnd = pt + vectorLine * dOffset;
                DetailCurve detailCurve = CreateDetailCurve(pt , ptEnd);
                // When a curve cannot be created, the method clears lstGUID and returns null.
                // Curves created earlier in this call stay in the document.
                if (null == detailCurve)
                {
                    lstGUID.Clear();
                    return null;
                }
                Reference reference = new Reference(detailCurve);
                arResult.Append(reference);
                // lstGUID is passed by ref. Ids are appended in the same order as the references,
                // so the caller keeps them for DeleteDimLine.
                lstGUID.Add(detailCurve.UniqueId);
            }
            return arResult;
        }
        /// <summary>
        /// 给两个点，创建一条详细线
        /// </summary>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <returns></returns>
        private DetailCurve CreateDetailCurve(XYZ ptStart, XYZ ptEnd)
        {
            // Each curve gets its own transaction, so a failure rolls back only that curve.
            Transaction transaction = new Transaction(m_doc, "Transaction---------> Create a DetailCurve.");
            try
            {
                transaction.Start();
                Line line = Line.CreateBound(ptStart ,ptEnd);
                // The curve is created in whatever view is active at the time of the call.
                DetailCurve detailCurve = m_doc.Create.NewDetailCurve(m_doc.ActiveView, line);
                transaction.Commit();
                return detailCurve;
            }
            catch (System.Exception ex)
            {
                if (transaction.HasStarted())
                {
                    transaction.RollBack();
                }
                return null;
            }
        }
        /// <summary>
        /// 创建标注
        /// </summary>
        /// <param name="lstDimData"></param>
        public void CreateDim(List<DimData> lstDimData)
        {
            DimensionType dimType = null;
            //获取线性标注类型
            Transaction transaction = new Transaction(m_doc, "Transaction---------> Create a Dimtype.");
            try
            {
                transaction.Start();
                // The type is requested with the RadialDimensionType value. Any exception is
                // swallowed and leaves dimType null, which ends the method below without creating
                // any dimensions.
                dimType = RevitDimensionUtiltyMethod.GetDimensionType(m_doc, DimensionTypeEnum.RadialDimensionType);
                transaction.Commit();
            }
            catch (System.Exception ex)
            {
            }
            if (dimType == null)
            {
                return;
            }
            foreach (DimData data in lstDimData)
            {
                // DimData.CreateDim rethrows its exceptions, so one failure stops the dimensions
                // that come after it in the list.
                data.CreateDim(m_doc, dimType);
            }
        }

    }

    /// <summary>
    /// 创建标高数据
    /// </summary>
    public class DimData
    {
        /// <summary>
        /// The line the dimension is drawn along, normally built by CreateDimLine.
        /// </summary>
        Line m_line;

        /// <summary>
        /// The references the dimension measures between, normally from GetReference.
        /// </summary>
        ReferenceArray m_arRef;

        public DimData(Line line ,ReferenceArray arRef)
        {
            m_line = line;
            m_arRef = arRef;
        }

        public void CreateDim(Document doc, DimensionType dimType)
        {
            Transaction transaction = new Transaction(doc, "Transaction---------> Create a radial dim");
            try
            {
                transaction.Start();
                // The dimension is placed in the document's active view.
                Dimension dimension = doc.Create.NewDimension(doc.ActiveView, this.m_line , this.m_arRef  ,dimType);
                // The new dimension is passed to ResetDimTextPos inside the same transaction,
                // before the commit.
                RevitDimensionExtension.ResetDimTextPos(dimension);
                transaction.Commit();
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }
    }
}

/*
 * Turns picked filled regions or detail curves into new filled regions through topology helpers.
 * CmdRevitFilledRegionTopology intersects two picked filled regions with
 * RevitPolygonBooleanOperater and replaces them with the result. The three detail-curve commands
 * pass the selected DetailCurves to RevitPolygonFinder, either as one set with a flag choosing
 * between two result lists or as intersecting groups that each get a convex hull; they then delete
 * the source curves and draw the polygons. Every command uses FindFilledRegionType and
 * CreatFilledRegion, which change the document, so each one calls them only inside a started
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.Attributes;

using ZalreNor.TopologySuite;
using VelbeNex.RevitTopologySuite;

namespace VelbeNex.SampleAndTest
{
    /// <summary>
    /// 获取两个选中的区域填充构件组成的拓扑图形
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdRevitFilledRegionTopology : IExternalCommand
    {
        /// <summary>
        /// Intersects two picked elements. When the boolean operation succeeds, the two sources are
        /// replaced by regions built from the result; when it fails the document is untouched, and
        /// the command still returns Succeeded.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application app = commandData.Application.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document doc = uiDoc.Document;

            // If the user cancels, PickObject throws, so the command ends before anything is read
            // or changed.
            Reference firstRef = uiDoc.Selection.PickObject(ObjectType.Element, "请选择第一个面");

            Reference secondRef = uiDoc.Selection.PickObject(ObjectType.Element, "请选择第二个面");

            // The cast gives null for anything that is not a filled region, so such a pick
            // ends the command.
            FilledRegion firstfilledRegion = doc.GetElement(firstRef.ElementId) as FilledRegion;
            FilledRegion secondfilledRegion = doc.GetElement(secondRef.ElementId) as FilledRegion;
            if (firstfilledRegion == null || secondfilledRegion == null)
            {
                return Result.Cancelled;
            }

            // GeometryRevitPolygon throws ArgumentException when a region's first geometry object
            // is not a solid with exactly one face.
            RevitPolygonDataBean firstPolygon = GeometryRevitPolygon(firstfilledRegion);
            RevitPolygonDataBean secondPolygon = GeometryRevitPolygon(secondfilledRegion);

            List<RevitPolygonDataBean> lstAllResult = null;

            RevitPolygonBooleanOperater oper = new RevitPolygonBooleanOperater();
            if (oper.TryGetBooleanResult(firstPolygon,
                    secondPolygon, BooleanOperatorKindEnum.Intersection, out lstAllResult))
            {
                // Creating the new regions and deleting the two sources share one transaction, so
                // they commit together.
                Transaction trans = new Transaction(doc, "使用拓扑");
                trans.Start();

                FilledRegionType useType = FindFilledRegionType(doc);

                CreatFilledRegion(doc, lstAllResult, useType);

                // The sources are deleted only after the new regions exist; their curves were
                // already copied into the polygon beans.
                doc.Delete(firstfilledRegion.Id);
                doc.Delete(secondfilledRegion.Id);

                trans.Commit();
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// 获取一个区域填充的类型
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static FilledRegionType FindFilledRegionType(Document doc)
        {
            // Returns the first non-null FilledRegionType in the order the collector yields, or
            // null when the document has none.
            FilledRegionType useType = null;
            
            FilteredElementCollector collector =new FilteredElementCollector(doc);
            var lstTypes = collector.OfClass(typeof(FilledRegionType)).ToElements().ToList().Cast<FilledRegionType>().ToList();

            foreach (var item in lstTypes)
            {
                if (item != null)
                {
                    useType = item;
                    break;
                }
            }

            return useType;
        }
        
        /// <summary>
        /// 生成为填充区域
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="lstAllResult"></param>
        /// <param name="useType"></param>
        public static void CreatFilledRegion(Document doc,List<RevitPolygonDataBean> lstAllResult, FilledRegionType useType)
        {
            // Writes each polygon into the active view: it draws separate detail curves when the
            // polygon has no shell loop, and builds one filled region when it does.
            List<CurveLoop> lstLoops = null;

            foreach (var item in lstAllResult)
            {
                // The loop list is rebuilt for each polygon, so curves from one polygon never
                // become part of the next region.
                lstLoops = new List<CurveLoop>();

                // Shell-less results cannot form a region, so their raw curves are kept as detail
                // curves and the region step is skipped.
                if (item.ShellCurveLoop == null)
                {
                    foreach (var item1 in item.LstRevitCurve)
                    {
                        doc.Create.NewDetailCurve(doc.ActiveView, item1);
                    }
                    continue;
                }

                // The shell loop goes first and any hole loops follow it, all in one loop list for
                // FilledRegion.Create.
                lstLoops.Add(item.ShellCurveLoop);
                if (item.LstHolesCurveLoop != null)
                {
                    lstLoops.AddRange(item.LstHolesCurveLoop);
                }

                // A failed create is passed on to the caller so its transaction is not
                // committed; a null useType also ends up here.
                try
                {
                    FilledRegion.Create(doc, useType.Id, doc.ActiveView.Id, lstLoops);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// 由一个区域填充构建表示为RevitPolygonDataBean
        /// </summary>
        /// <param name="filledRegion"></param>
        /// <returns></returns>
        private RevitPolygonDataBean GeometryRevitPolygon(FilledRegion filledRegion)
        {
            // Takes the region's first geometry object as a single-face solid. Edge loop 0 of that
            // face becomes the shell and every later loop becomes a hole, and the loops are
            // wrapped with the argument 3, as every bean here is.
            CurveLoop firstCurveLoop = new CurveLoop();
            List<CurveLoop> lstHolesFirstCurveLoop = null;

            // An element with no geometry objects makes the [0] index throw before the check
            // below.
            Solid firstSolid = filledRegion.get_Geometry(new Options()).ToList()[0] as Solid;
            if (null == firstSolid || firstSolid.Faces.Size != 1) { throw new ArgumentException(); }

            PlanarFace firstplanarFace = firstSolid.Faces.get_Item(0) as PlanarFace;

            foreach (var item in firstplanarFace.EdgeLoops.get_Item(0))
            {
                firstCurveLoop.Append((item as Edge).AsCurve());
            }

            // With only one edge loop the hole list stays null, and the bean receives null for
            // holes.
            if (firstplanarFace.EdgeLoops.Size > 1)
            {
                lstHolesFirstCurveLoop = new List<CurveLoop>();

                CurveLoop tempCls = null;

                for (int i = 1; i < firstplanarFace.EdgeLoops.Size; i++)
                {
                    tempCls = new CurveLoop();

                    foreach (var item in firstplanarFace.EdgeLoops.get_Item(i))
                    {
                        tempCls.Append((item as Edge).AsCurve());
                    }

                    lstHolesFirstCurveLoop.Add(tempCls);
                }
            }

            return new RevitPolygonDataBean(firstCurveLoop, lstHolesFirstCurveLoop, 3);
        }
    }
    
    /// <summary>
    /// 查找选中的详图线的拓扑结果
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdRevitDetailCurvePolygonFind : IExternalCommand
    {
        /// <summary>
        /// Passes true, so the finder's first result list is used.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return FindPolygons(commandData, true);
        }

        /// <summary>
        /// Shared by two commands; useMax selects which of the finder's two output lists is turned
        /// into regions.
        /// </summary>
        internal static Result FindPolygons(ExternalCommandData commandData, bool useMax)
        {
            UIApplication uiApp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application app = commandData.Application.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document doc = uiDoc.Document;

            // Rectangle selection can include any element; only DetailCurves feed the finder and
            // only they are later deleted.
            List<Element> lstSelection = uiDoc.Selection.PickElementsByRectangle("请选择要进行拓扑操作的详图线").ToList();

            List<Curve> lstCurves = new List<Curve>();

            foreach (var item in lstSelection)
            {
                // Elements that are not detail curves are skipped and left in place.
                if (item is DetailCurve)
                {
                    lstCurves.Add((item as DetailCurve).GeometryCurve);
                }
            }

            List<RevitPolygonDataBean> lstResult = null;
            List<RevitPolygonDataBean> lstAlltResult = null;

            RevitPolygonFinder finder = new RevitPolygonFinder();
            // If the finder fails, nothing is deleted or created and the method still returns
            // Succeeded.
            if (finder.TryGetPolygon(lstCurves, out lstResult,out lstAlltResult, true, 3,false))
            {
                Transaction trans = new Transaction(doc, "使用拓扑");

                try
                {
                    trans.Start();
                    
                    // The selected detail curves are deleted before regions are built; any exception rolls
                    // back both the deletion and the creation.
                    doc.Delete(lstSelection.Where(p => p is DetailCurve).Select(p => p.Id).ToList());

                    List<RevitPolygonDataBean> lstAllResult = new List<RevitPolygonDataBean>();

                    // true takes lstResult (the first out list); false takes lstAlltResult (the
                    // second).
                    if (useMax)
                    {
                        lstAllResult.AddRange(lstResult);
                    }
                    else
                    {
                        lstAllResult.AddRange(lstAlltResult);
                    }

                    FilledRegionType useType = CmdRevitFilledRegionTopology.FindFilledRegionType(doc);

                    CmdRevitFilledRegionTopology.CreatFilledRegion(doc, lstAllResult, useType);

                    trans.Commit();
                }
                catch (Exception)
                {
                    // Any exception during deletion or creation rolls back the whole transaction
                    // and is not reported, so the command still returns Succeeded.
                    trans.RollBack();
                }
            }

            return Result.Succeeded;
        }
    }

    /// <summary>
    /// 查找选中的详图线的拓扑结果,将线使用简单的凸包运算获得基础图形
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdRevitDetailCurveConvexHullPolygonFind : IExternalCommand
    {
        /// <summary>
        /// Groups the selected detail curves by intersection and turns each group's convex hull
        /// into a filled region. Each group runs in its own transaction.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application app = commandData.Application.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document doc = uiDoc.Document;

            List<Element> lstSelection = uiDoc.Selection.PickElementsByRectangle("请选择要进行拓扑操作的详图线").ToList();

            List<Curve> lstCurves = new List<Curve>();

            foreach (var item in lstSelection)
            {
                if (item is DetailCurve)
                {
                    lstCurves.Add((item as DetailCurve).GeometryCurve);
                }
            }
            
            // Each group is handled on its own, so curves that do not touch end up in separate
            // hulls.
            List<List<Curve>> lstLstResult = CurveUtility.CurveGroupSuite.CurveGroupManger.GroupCurvesByIntersection(lstCurves);
            
            bool flag = false;

            //循环处理每一组的拓扑凸包查找结果
            foreach (var lstIteam in lstLstResult)
            {
                RevitPolygonDataBean result = null;
                RevitPolygonFinder finder = new RevitPolygonFinder();
                // A group whose hull cannot be found is skipped, and no transaction is opened for
                // it.
                if (finder.TryGetConvexHullPolygon(lstIteam, out result,3))
                {
                    // A failure in one group rolls back only that group's changes; groups already
                    // committed stay.
                    Transaction trans = new Transaction(doc, "使用拓扑");
                    try
                    {
                        trans.Start();
                        // The flag is set inside the transaction, so the source curves are deleted
                        // only in the first group whose hull is found; if that transaction rolls
                        // back, the curves stay.
                        if (flag == false)
                        {
                            doc.Delete(lstSelection.Where(p => p is DetailCurve).Select(p => p.Id).ToList());

                            flag = true;
                        }

                        List<RevitPolygonDataBean> lstAllResult = new List<RevitPolygonDataBean>();
                        lstAllResult.Add(result);

                        // The region type is looked up again for every group, always giving the
                        // first type the collector returns.
                        FilledRegionType useType = CmdRevitFilledRegionTopology.FindFilledRegionType(doc);

                        CmdRevitFilledRegionTopology.CreatFilledRegion(doc, lstAllResult, useType);

                        trans.Commit();
                    }
                    catch (Exception)
                    {
                        trans.RollBack();
                    }
                }
            }
            
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// 查找选中的详图线的拓扑结果,开统一使用最大的图形
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdRevitDetailCurvePolygonMergedFind : IExternalCommand
    {
        /// <summary>
        /// Passes false, so FindPolygons uses the finder's second result list.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return CmdRevitDetailCurvePolygonFind.FindPolygons(commandData, false);
        } 
    }
}

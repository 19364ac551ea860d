/*
 * Lets the user pick a room, then gathers its boundary in two forms: the boundary segment curves
 * and the location curves of the walls behind those segments. Two picked points are moved to the
 * room level's elevation and passed, with both curve lists, to ShortPathCalculateManger. After
 * Calculate, each line of each ResultBean is drawn as a model curve on the active view's sketch
 * plane. FixPoint can first snap a point to the nearest boundary curve, gated by the two fix
 * flags.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using VelbeNex.ShortPathSuite;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.SampleAndTest
{
    /// <summary>
    /// 最短路径功能测试命令
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdShortPathTest : IExternalCommand
    {
        /// <summary>
        /// 命令执行主方法
        /// </summary>
        /// <param name="commandData">Revit传入的的命令数据 </param>
        /// <param name="message">输出参数</param>
        /// <param name="elements">即将进行操作的元素</param>
        /// <returns>命令运行结果</returns>
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            //获取文档
            Document doc = commandData.Application.ActiveUIDocument.Document;
            //点的处理修正
            bool StartPointFix = false;
            // Both flags start false, so the picked points are used unchanged unless a flag is
            // switched on.
            bool EndPointFix = false;
            //选取房间对象
            Reference rm = commandData.Application.ActiveUIDocument.Selection.PickObject
                (ObjectType.Element, "选择一个房间边界获取!");
            //获取室内对象
            Autodesk.Revit.DB.Architecture.Room theRoom = doc.GetElement(rm.ElementId)
                as Autodesk.Revit.DB.Architecture.Room;
            //校对
            if (theRoom == null) 
            {
                // A pick that is not a Room ends the command with a message while still returning
                // Succeeded.
                TaskDialog.Show("错误", "您选择的对象不是房间!");
                return Result.Succeeded;
            }
            //获取房间墙体边界
            IList<IList<BoundarySegment>> bsLists = theRoom.GetBoundarySegments(new SpatialElementBoundaryOptions());
            //准备计算
            List<Curve> InaccurateCurves = new List<Curve>();
            List<Curve> AccurateCurves = new List<Curve>();
            foreach (IList<BoundarySegment> bsList in bsLists)
            {
                foreach (BoundarySegment bs in bsList)
                {
                    try
                    {
                        // The boundary curve is added before the wall lookup, so a segment whose
                        // element is not a Wall still lands in InaccurateCurves. The null cast
                        // then throws, the catch swallows it, and the two lists can differ in
                        // length.
                        InaccurateCurves.Add(bs.GetCurve());
                        Wall wall = doc.GetElement(bs.ElementId) as Wall;
                        AccurateCurves.Add((wall.Location as LocationCurve).Curve);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            //获取最终的两个点
            XYZ startPoint = commandData.Application.ActiveUIDocument.Selection.PickPoint("选择起始点");
            // Pressing Esc during either pick makes the selection API throw
            // OperationCanceledException, which is not caught in this method.
            XYZ endPoint = commandData.Application.ActiveUIDocument.Selection.PickPoint("选择结束点");
            //修复点
            if (StartPointFix)
            {
                // Snapping uses the boundary segment curves, so a fixed point lands on the room's
                // own boundary rather than on a wall location curve.
                startPoint = FixPoint(InaccurateCurves, startPoint);
            }
            if (EndPointFix)
            {
                endPoint = FixPoint(InaccurateCurves, endPoint);
            }
            Dictionary<XYZ,object> startPoints = new Dictionary<XYZ, object>();
            // Z is set to the room's level so both ends lie on its boundary's plane regardless of
            // the pick's elevation.
            startPoints.Add(new XYZ(startPoint.X, startPoint.Y, theRoom.Level.Elevation), null);
            Dictionary<XYZ, object> endPoints = new Dictionary<XYZ, object>();
            endPoints.Add(new XYZ(endPoint.X, endPoint.Y, theRoom.Level.Elevation), null);
            //准备计算
            ShortPathCalculateManger theAccurateKit = new ShortPathCalculateManger(InaccurateCurves, AccurateCurves, startPoints,
                endPoints, null);
            //开始计算
            theAccurateKit.Calculate();
            //获取所有的结果
            List<ResultBean> resultDataBeans = theAccurateKit.GetAllResult();
            //读取结果,制造

            foreach (ResultBean rb in resultDataBeans)
            {
                // Each line gets its own transaction, so a path of n lines commits n separate
                // transactions.
                List<Line> theLines = rb.GetLines();
                foreach (Line line in theLines)
                {
                    using (Transaction t = new Transaction(doc))
                    {
                        t.Start("制造一个最短路径!");
                        //表面上加载一条最短路径线
                        doc.Create.NewModelCurve(line, commandData.Application.ActiveUIDocument.ActiveView.SketchPlane);
                        t.Commit();
                    }
                }
            }
            //返回结果
            return Result.Succeeded;
        }

        /// <summary>
        /// 修复点,将门挪移到墙的边界上
        /// </summary>
        /// <param name="curves">墙体边界清单</param>
        /// <param name="point">待立即的点</param>
        /// <returns>结果点</returns>
        private static XYZ FixPoint(List<Curve> curves, XYZ point)
        {
            // Each curve's Project gives its closest point to the input, and the closest of these
            // wins. For example, (1,1,0) against segments along y=0 and x=5 projects to (1,0,0) at
            // distance 1 and (5,1,0) at distance 4, so (1,0,0) is returned. An empty curve list
            // makes First throw.
            List<XYZ> projectPoints = new List<XYZ>();
            foreach (var item in curves)
            {
                //计算投影点
                projectPoints.Add(item.Project(point).XYZPoint);
            }
            //进行排序
            point = projectPoints.OrderBy(p => p.DistanceTo(point)).First();
            return point;
        }
    }
}

/*
 * Collects every CurveElement in the active document, keeps those whose geometry curve is a Line,
 * and wraps each one in a LineGeter so the lines can be passed to LineGroupManger as ILineGeter
 * objects. The wrapped list goes through GroupLines and then TryOrderLineByLink, which returns the
 * lines paired with a flag. Flagged lines are rebuilt with swapped endpoints, and the result is
 * checked end-to-start as a single chain. A passing check shows a dialog with the flip count, and
 * a break in the chain throws. LoadALine is a separate helper that creates one model line in its
 * own transaction and appends its wrapper to a list.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using VelbeNex.CurveUtility.LineGroupSuite;
using VelbeNex.XYZUtility;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.SampleAndTest
{
    /// <summary>
    /// 线组测试
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdLineGroupTest : IExternalCommand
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
            //获取所有的线条
            FilteredElementCollector fec = new FilteredElementCollector(commandData.Application.ActiveUIDocument.Document);

            List<Element> CurveEles = fec.OfClass(typeof(CurveElement)).ToElements().ToList();
            //没有线条则退出
            if (CurveEles.Count.Equals(0))
            {
                // An empty document is not treated as an error: a dialog is shown and Succeeded is
                // returned with nothing changed.
                TaskDialog.Show("信息", "文档中没有线条,不进行处理!");
                return Result.Succeeded;
            }
            //可用线条
            List<Line> UseLines = new List<Line>();

            //进行筛选
            for (int i = 0; i < CurveEles.Count; i++)
            {

                CurveElement ce = CurveEles[i] as CurveElement;

                // Arcs, splines and other non-Line curves are dropped here, so only straight
                // segments reach the grouping and ordering steps.
                if (ce != null && ce.GeometryCurve is Line)
                {
                    UseLines.Add(ce.GeometryCurve as Line);
                }

            }
            //创建线组测试对象清单
            List<ILineGeter> theLinesGeter = new List<ILineGeter>();
            foreach (var item in UseLines)
            {
                LineGeter theLine = new LineGeter(item);
                theLinesGeter.Add(theLine);
            }
            //线组清单
            List<List<ILineGeter>> UseLineGroup = new List<List<ILineGeter>>();
            //判断是否有必要对线条进行圈定
            if (!theLinesGeter.Count.Equals(0))
            {
                //对线条进行分组
                LineGroupManger.GroupLines(theLinesGeter, 4);
                //线组排序点清单
                List<KeyValuePair<ILineGeter, bool>> theOrderLines = new List<KeyValuePair<ILineGeter, bool>>();
                //对线组进行排序
                LineGroupManger.TryOrderLineByLink(theLinesGeter, 1, out theOrderLines);
                //翻转的线条数量
                int RoateNumber = 0;
                //变换起始终止点
                List<Line> theLineOrderByLink = new List<Line>();
                // The ordering result is used only when it is non-null; otherwise the flip, the
                // chain check and the dialog are all skipped.
                if (theOrderLines != null)
                {
                    for (int i = 0; i < theOrderLines.Count; i++)
                    {
                        // A true flag rebuilds the line from end point 1 to end point 0. For
                        // example, a stored line (5,0,0)->(0,0,0) becomes (0,0,0)->(5,0,0), so it
                        // can start where the previous line ends. The wrapped Line itself is not
                        // changed.
                        if (theOrderLines[i].Value)
                        {
                            ///需要翻转
                            Line theRoateLine = Line.CreateBound
                                (theOrderLines[i].Key.UseLine.GetEndPoint(1), theOrderLines[i].Key.UseLine.GetEndPoint(0));
                            theLineOrderByLink.Add(theRoateLine);
                            //RoateNumber
                            RoateNumber++;
                        }
                        else
                        {
                            theLineOrderByLink.Add(theOrderLines[i].Key.UseLine);
                        }
                    }

                    ///线条排列状态检查
                    for (int i = 0; i < theLineOrderByLink.Count - 1; i++)
                    {
                        // IsEqual compares within Revit's tolerance. With n lines only the n-1
                        // adjacent pairs are checked, so a list of zero or one line always passes.
                        if (!theLineOrderByLink[i].GetEndPoint(1).IsEqual(theLineOrderByLink[i + 1].GetEndPoint(0)))
                        {
                            // A break aborts the command with an exception rather than a Result
                            // value, so the success dialog is not shown.
                            throw new Exception("线条排序错误!");
                        }
                    }

                    //弹窗提示
                    TaskDialog.Show("提示", $"全部线条排序检查通过!一共翻转了{ RoateNumber }个线条!");
                }
                //无连接簇
                List<ILineGeter> theNoLinks = LineGroupManger.CalculateNoneLinkEnd(theLinesGeter, 1).Values.ToList();
            }

            return Result.Succeeded;
        }
        /// <summary>
        /// 载入一条线条
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="plane">参考面</param>
        /// <param name="p1">起点</param>
        /// <param name="p2">终点</param>
        /// <param name="theLineGeters">清单</param>
        private static void LoadALine(Document doc, SketchPlane plane, XYZ p1, XYZ p2, List<ILineGeter> theLineGeters)
        {
            // Line1 is declared before the using block so the created element is still available
            // after Commit, when its geometry is read and wrapped.
            ModelCurve Line1 = null;
            //创建线对象
            using (Transaction Tr = new Transaction(doc))
            {
                Tr.Start("生成线条");
                Line1 = doc.Create.NewModelCurve
                  (Line.CreateBound(p1, p2),
                  plane);


                Tr.Commit();

            }
            LineGeter Line1Geter = new LineGeter((Line1.GeometryCurve as Line));

            theLineGeters.Add(Line1Geter);
        }
        /// <summary>
        /// 线条获取类
        /// </summary>
        public class LineGeter : ILineGeter
        {
            /// <summary>
            /// 构造方法
            /// </summary>
            /// <param name="useLine">线条</param>
            public LineGeter(Line useLine)
            {
                UseLine = useLine;
            }

            /// <summary>
            /// 使用的线条对象
            /// </summary>
            public Line UseLine { get => _UseLine; set => _UseLine = value; }

            private Line _UseLine;
        }
    }
}

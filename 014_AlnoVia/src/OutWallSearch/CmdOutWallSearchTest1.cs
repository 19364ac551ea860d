/*
 * Provides two Revit test commands for exterior wall detection, plus the selection filters they
 * use. Each command first requires a usable floor plan view. It then asks OutWallFilter.Search to
 * fill a list of WallData for the active view. The first command lets the user pick a wall and a
 * detail line, then reports whether that wall is exterior along that centre line segment. The
 * second draws every exterior centre line segment as detail curves in the active view, inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZallaNo.OutWallSearch;
using NorvaDor;
using BraleZa;

namespace AlnoVia.OutWallSearch
{
    /// <summary>
    /// Manual transaction mode means any model change must happen inside a transaction the command
    /// opens itself, as the second command does.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdOutWallSearchTest1 : IExternalCommand
    {
        /// <summary>
        /// These fields are set in Execute and then read by the pick helpers, so those helpers may
        /// only run after Execute has stored them.
        /// </summary>
        private Document mainDoc = null;
        private ExternalCommandData mainCommandData = null;
        /// <summary>
        /// 外墙测试命令：判断拾取的墙是否为外墙
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //限定视图类型
            CmdViewType viewType = CmdViewType.FloorPlan;
            // The command stops before reading any data if a floor plan view cannot be made
            // usable.
            if (SwitchView.SetUsableView(viewType, commandData) != Result.Succeeded)
            {
                return Result.Failed;
            }

            mainCommandData = commandData;
            mainDoc = commandData.Application.ActiveUIDocument.Document;


            List<WallData> lstWallData = new List<WallData>();
            //外墙测试：数据读取
            if (!OutWallFilter.Search(mainDoc, mainDoc.ActiveView.Id, ref lstWallData, true,true))
            {
                return Result.Failed;
            }
            //外墙测试：数据应用
            ProcessSearchResult(lstWallData);
            return Result.Succeeded;
        }




        /// <summary>
        /// 外墙检索测试：判断拾取的墙是否为外墙
        /// </summary>
        /// <param name="lstWallData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessSearchResult(List<WallData> lstWallData)
        {
            //拾取墙
            Wall wall = null;
            // A cancelled or failed pick ends the test quietly without a dialog, because the
            // helpers return false instead of throwing.
            if (!PickWall(ref wall))
                return;
            //拾取线
            Curve line = null;
            if (!PickCenterLine(ref line))
                return;

            //测试
            int index = lstWallData.FindIndex(a => a.Id.IntegerValue == wall.Id.IntegerValue);
            if (index == -1)
            {
                TaskDialog.Show("" + wall.Id, "不是外墙");
                return;
            }

            // The picked curve is tested against this wall's segments, so the answer depends on
            // both picks, not only on the wall.
            if (lstWallData[index].IsOutWallWithCenterLineSegment(line))
                TaskDialog.Show("" + wall.Id, "是外墙");
            else
                TaskDialog.Show("" + wall.Id, "不是外墙");
        }

        #region Picks



        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickWall(ref Wall wall)
        {
            Reference pickRef = null;
            Selection sel = this.mainCommandData.Application.ActiveUIDocument.Selection;
            // PickObject throws when the user cancels. The catch turns that into a false return.
            try
            {
                WallFilter wf = new WallFilter();
                pickRef = sel.PickObject(ObjectType.Element, wf, "外墙测试：选择要检索的墙");
                Element refer = this.mainDoc.GetElement(pickRef);
                wall = refer as Wall;
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickCenterLine(ref Curve curve)
        {
            Reference pickRef = null;
            Selection sel = this.mainCommandData.Application.ActiveUIDocument.Selection;
            try
            {
                CenterLineFilter mf = new CenterLineFilter();
                pickRef = sel.PickObject(ObjectType.Element, mf, "外墙测试：选择要检索的墙对应的外墙中线");
                DetailCurve elem = this.mainDoc.GetElement(pickRef) as DetailCurve;
                // If the picked element is not a DetailCurve, the cast yields null and the
                // property access throws. That exception is caught below and reported as a failed
                // pick.
                curve = elem.GeometryCurve;
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }

        #endregion

    }

    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdOutWallSearchTest2 : IExternalCommand
    {
        private Document mainDoc = null;
        private ExternalCommandData mainCommandData = null;
        /// <summary>
        /// 外墙测试命令：绘制外墙中线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //限定视图类型
            CmdViewType viewType = CmdViewType.FloorPlan;
            if (SwitchView.SetUsableView(viewType, commandData) != Result.Succeeded)
            {
                return Result.Failed;
            }


            mainCommandData = commandData;
            mainDoc = commandData.Application.ActiveUIDocument.Document;

            List<WallData> lstWallData = new List<WallData>();
            //外墙测试：数据读取
            if (!OutWallFilter.Search(mainDoc, mainDoc.ActiveView.Id, ref lstWallData, true,true))
            {
                return Result.Failed;
            }

            //外墙测试：数据应用
            if (!ProcessSearchResult(lstWallData))
            {
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 外墙检索测试：绘制外墙中线
        /// </summary>
        /// <param name="lstWallData"></param>
        /// <returns>是否成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ProcessSearchResult(List<WallData> lstWallData)
        {
            // Segments from all walls are collected first, so they can be created with a single
            // NewDetailCurveArray call.
            CurveArray ret = new CurveArray();
            foreach (var wd in lstWallData)
            {
                foreach (EdgeInfo ei in wd.GetOutWallSegmentCenterLine())
                {
                    ret.Append(ei.ConvertToCurve());
                }

            }

            Transaction trans = null;
            try
            {
                // Creating detail curves changes the document, so it needs this transaction. On
                // any exception a started transaction is rolled back and the command reports
                // failure.
                trans = new Transaction(mainDoc);
                trans.Start("DrawSolidsExample");
                mainDoc.Create.NewDetailCurveArray(mainDoc.ActiveView, ret);
                trans.Commit();
            }
            catch (Exception)
            {
                if ((trans != null) && trans.HasStarted())
                {
                    trans.RollBack();
                }
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 中线条过滤
    /// </summary>
    public class CenterLineFilter : ISelectionFilter
    {
        private bool mainIncludeTempLine = false;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="includeTempLine">可包含临时线。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CenterLineFilter(bool includeTempLine = false)
        {
            this.mainIncludeTempLine = includeTempLine;
        }

        /// <summary>
        /// 过滤规则
        /// </summary>
        /// <param name="elem">要过滤的图元</param>
        /// <returns>是否可用</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // The exact runtime type is compared, so only DetailLine and DetailArc elements can be
            // picked. Other detail curve types are refused.
            if (typeof(DetailLine) != elem.GetType() && typeof(DetailArc) != elem.GetType())
            {
                return false;
            }
            DetailCurve cc = elem as DetailCurve;
            if (cc == null) return false;

            return true;
        }


        /// <summary>
        /// 过滤规则
        /// </summary>
        /// <param name="reference">图元引用</param>
        /// <param name="pos">可用引用位置</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ pos)
        {
            // Every reference is rejected here. Picks made with ObjectType.Element are decided by
            // AllowElement.
            return false;
        }
    }
    /// <summary>
    /// Limits picking to walls: any Wall element is allowed and every reference is refused.
    /// </summary>
    public class WallFilter : ISelectionFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            return elem is Wall;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}

/*
 * Builds a diagram of vertical pipe elements in a new drafting view. Run collects the elements to
 * draw, either by filtering the preselected ones or by letting the user pick with
 * VerticalPipeSelectionFilter. It names the diagram from the system abbreviation and mark, then
 * creates and activates the drafting view. SystemDiagramAnalyser turns the elements into a
 * PipingSystemInfo, which DrawingKit draws inside a transaction while a loading form is shown.
 * When Run returns false, ErrorMessage holds the reason. The static IsVertical checks are shared
 * with the selection filter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using SelectionFilters;
using SystemDiagramNew.TypeDefinition;
using SystemDiagramNew.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SystemDiagramNew
{
    public class VerticalPipeIsoDiagram
    {
        public ExternalCommandData CommandData { get; set; }

        public IEnumerable<Element> SelectedElements { get; set; }
        public IEnumerable<Element> DrawElements { get; set; }

        public string Name { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Tolerance for comparing connector coordinates in IsVertical. It is static and public, so
        /// changing it affects the selection filter and every instance.
        /// </summary>
        public static double EqualDist = 0.00001;

        public VerticalPipeIsoDiagram(ExternalCommandData cmdData,
            ElementSet elements)
        {
            CommandData = cmdData;
            // A non-empty preselection makes GetDrawElements skip the interactive pick.
            SelectedElements = elements.ToEnumerable();
            Name = "系统图";
        }

        public bool Run()
        {
            DrawElements = GetDrawElements();

            // An empty result stops here, so the later First() call in GetSystemTypeName never
            // sees an empty sequence.
            if (DrawElements.Any() == false)
            {
                ErrorMessage = "未合规的对象";
                return false;
            }

            // Name must be set before CreateView, which builds the view name from it.
            Name = GetSystemTypeName();
            ViewDrafting view = CreateView();
            if (view == null)
            {
                // CreateView sets its own message on failure, and that message is overwritten
                // here.
                ErrorMessage = "不能创建新视图";
                return false;
            }

            return DrawingInView(view, Name);
        }

        private string GetSystemTypeName()
        {
            // If no element is an MEPCurve (only fittings or accessories), the first element is
            // used instead.
            Element element = DrawElements.FirstOrDefault(a => a is MEPCurve) ?? DrawElements.First();
            string mark = element.GetMark();
            Parameter parameter = element.GetParameter(BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_ABBREVIATION_PARAM);
            // With abbreviation "J" and mark "1" the name is "J - 1"; a missing parameter gives "
            // - 1".
            return (parameter == null ? "" : parameter.AsString()) + " - " + mark;

        }

        //AllowElement(IsVertical()) -> DrawElements
        internal virtual IEnumerable<Element> GetDrawElements()
        {
            if (SelectedElements != null && SelectedElements.Any())
            {
                // Where is deferred, so the filter is applied again each time DrawElements is
                // enumerated.
                return SelectedElements.Where(IsVertical);
            }

            // The filter admits only vertical elements at pick time, so the picked results are not
            // filtered again.
            ISelectionFilter selectionFilter = new VerticalPipeSelectionFilter();
            IList<Reference> references = CommandData.Application.ActiveUIDocument.Selection.PickObjects(
                ObjectType.Element,
                selectionFilter, "选择竖管");
            if (references == null || references.Any() == false)
            {
                return Enumerable.Empty<Element>();
            }

            Document document = CommandData.Application.ActiveUIDocument.Document;
            // Picked references are resolved to elements of the active document, also lazily.
            return references.Select(a => document.GetElementByRef(a));
        }

        /// <summary>
        /// 判断是否为竖管的依据:
        /// 1、管子、管件或管道附件
        /// 2、连接件数量为2至4个
        /// 3、任意两个连接点之间，X和Y坐标一致，Z坐标不一致
        /// </summary>
        /// <param name="element">具体的实体，如管道，管件，附件，连接件</param>
        public static bool IsVertical(Element element)
        {
            // Only pipes, pipe accessories and pipe fittings can qualify.
            if (element.IsPipe() == false
                && element.IsPipeAccessory() == false
                && element.IsPipeFitting() == false)
            {
                return false;
            }

            IEnumerable<Connector> connectors = element.GetConnectors();
            if (connectors == null || connectors.Any() == false)
            {
                return false;
            }

            int count = connectors.Count();
            // An element with a single connector, or with more than four, is rejected.
            if (count < 2 || count > 4)
            {
                return false;
            }

            // Only pairs among the first three connectors are compared. With two connectors c3 is
            // null, so the pairs using it are false and c1 with c2 alone decides.
            Connector c1 = connectors.First();
            Connector c2 = connectors.ElementAtOrDefault(1);
            Connector c3 = connectors.ElementAtOrDefault(2);
            return IsVertical(c1, c2) || IsVertical(c1, c3) || IsVertical(c2, c3);
        }

        public static bool IsVertical(XYZ p1, XYZ p2)
        {
            // For (0,0,0) and (0,0,3) the Z values differ while X and Y match, so the result is
            // true. The points (0,0,0) and (5,0,0) share Z and give false, as do two identical
            // points.
            return Geometry.IsEqual(p1.Z, p2.Z, EqualDist) == false
                && Geometry.IsEqual(p1.X, p2.X, EqualDist)
                && Geometry.IsEqual(p1.Y, p2.Y, EqualDist);
        }

        public static bool IsVertical(Connector c1, Connector c2)
        {
            // A null connector, such as the absent third one of a two-connector element, makes the
            // pair non-vertical instead of throwing.
            return c1 != null && c2 != null && IsVertical(c1.Origin, c2.Origin);
        }

        private SelectedElement PickMEPCurve()
        {
            return RevitUtility.PickMEPCurve(CommandData.Application.ActiveUIDocument,
                "请选择管道（水管/风管/电缆桥架/线管）");
        }

        private string GetViewName()
        {
            // With Name "J - 1" this gives "J - 1 (系统图)".
            return string.Format("{0} ({1})", Name, "系统图");
        }

        private ViewDrafting CreateView()
        {
            string viewName = GetViewName();
            var drawView = CommandData.GetDocument().CreateNewViewDrafting(ref viewName, 100);
            if (drawView == null)
            {
                ErrorMessage = "无法创建新视图";
                return null;
            }

            // The new view is made active so the user sees the drawing.
            CommandData.Application.ActiveUIDocument.SetActiveView(drawView);
            return drawView;
        }

        private bool DrawingInView(ViewDrafting view, string viewName)
        {
            // The loading form is owned by the current process's main window and stays open until
            // DrawDiagram2 returns.
            IntPtr hWnd = Process.GetCurrentProcess().MainWindowHandle;
            var lf = new LoadingForm();
            lf.Show(hWnd);
            bool drawn = DrawDiagram2(view, viewName);
            lf.Close();
            // DrawDiagram2's success value is passed on.
            if (drawn == false)
            {
                ErrorMessage = "绘制系统图失败";
            }
            return drawn;
        }

        /// <summary>
        /// 绘制系统图
        /// </summary>
        /// <param name="drawView">视图</param>
        /// <param name="viewName">系统图名称</param>
        public bool DrawDiagram3(ViewDrafting drawView, string viewName)
        {
            using (Transaction trans = new Transaction(CommandData.Application.ActiveUIDocument.Document,
                SystemDiagramNew.SystemDiagramConstants.SystemDiagram))
            {
                var elementIds = DrawElements.Select(a => a.Id);
                trans.Start();

                drawView.UnhideElements(elementIds.ToList());
                CommandData.UpdateModel(true);

                trans.Commit();
                var uiView = CommandData.Application.ActiveUIDocument.GetOpenUIViews().FirstOrDefault(
                    a => a.ViewId == drawView.Id);
                if (uiView != null)
                {
                    uiView.ZoomToFit();
                }
            }
            return true;
        }

        /// <summary>
        /// 绘制系统图
        /// </summary>
        /// <param name="drawView">视图</param>
        /// <param name="viewName">系统图名称</param>
        public bool DrawDiagram2(ViewDrafting drawView, string viewName)
        {
            // The same equalDist is given to SystemDiagramAnalyser and DrawingKit, so analysis and
            // drawing use one value.
            double equalDist = 45;
            double viewScale = 1.0;
            double height = 1.0;
            double textHeight = 1.0;
            double textWidth = 1.0;
            var analyser = new SystemDiagramAnalyser(CommandData);
            PipingSystemInfo systemInfo = analyser.Analyse(
                viewName, DrawElements, equalDist, viewScale, height, textHeight);
            // result starts as Failed, so false is returned unless Drawing reports Succeeded.
            Result result = Result.Failed;
            using (Transaction trans = new Transaction(
                CommandData.Application.ActiveUIDocument.Document,
                SystemDiagramNew.SystemDiagramConstants.SystemDiagram))
            {
                // Drawing and the model update share one transaction, which is committed before
                // the view is zoomed.
                trans.Start();

                var drawingKit = new DrawingKit(CommandData, equalDist, textWidth)
                {
                    View = drawView,
                    IsVertical = true,
                };
                result = drawingKit.Drawing(systemInfo, true, true);

                CommandData.UpdateModel(true);

                trans.Commit();
                var uiView = CommandData.Application.ActiveUIDocument.GetOpenUIViews().FirstOrDefault(
                    a => a.ViewId == drawView.Id);
                // ZoomToFit runs only when the drafting view is open as a UI view.
                if (uiView != null)
                {
                    uiView.ZoomToFit();
                }
            }
            return result == Result.Succeeded;
        }
    }
}

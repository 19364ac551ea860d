/*
 * Drives pipe-labelling commands on a Revit system diagram and gathers piping system elements for
 * diagram analysis. The three labelling methods loop on SelectElement, which has the user pick a
 * detail line, follows its extensible-storage link to a pipe and returns that pipe's diameter and
 * start and end elevations; they then hand these to DrawingKit until a pick is cancelled or finds
 * no pipe. GetPipingSystemInfo picks a pipe, narrows its piping system by a box pick or by the
 * active view's level through FiltrationElements, and passes the result to SystemDiagramAnalyser.
 * Levels sorted once in the constructor serve the floor test for elements that have no level of
 * their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ElementSet = Autodesk.Revit.DB.ElementSet;
using WelviVio.Revit;
using SystemDiagramNew.TypeDefinition;
using SystemDiagramNew.Utils;

namespace SystemDiagramNew
{
    public class SystemDiagramManager
    {
        private readonly ExternalCommandData _cmdData;
        /// <summary>
        /// Levels of the active document as returned by RevitUtils.GetSortLevels; GetLevelByElePt
        /// walks them in list order to find the level under a point.
        /// </summary>
        private readonly List<Level> _levels;
        [System.Runtime.InteropServices.DllImport("user32.dll",EntryPoint = "SendMessageA")]  
        public static extern int SendMessage(IntPtr hwnd,int wMsg,IntPtr wParam,IntPtr lParam);  

        public SystemDiagramManager(ExternalCommandData cmdData)
        {
            _levels = new List<Level>();
            _cmdData = cmdData;
            // The range double.MinValue to double.MaxValue asks for levels at every elevation.
            _levels = RevitUtils.GetSortLevels(_cmdData.Application.ActiveUIDocument.Document,
                double.MinValue, double.MaxValue);
        }

        public void LabelPipeDiameter()
        {
            View view = _cmdData.Application.ActiveUIDocument.ActiveView;
            try
            {
                Element ele;
                XYZ ptStart = null, ptEnd = null, curSel = null;
                double scale = 0, textHeight = 0, textPerc = 1;
                int diameter = 0;
                // Each pass labels one picked line; the loop ends when SelectElement returns
                // false, for example when the user cancels the pick.
                while (SelectElement(out ele, ref ptStart, ref ptEnd, ref curSel, ref diameter, ref scale, ref textHeight, ref textPerc))
                {
                    // No transaction is opened here, unlike LabelPipeDiameter2, so the drawing
                    // call runs inside whatever transaction the caller has open.
                    DrawingKit.DrawingPipeDiameter(ele, diameter, ptStart, ptEnd, curSel, textPerc, _cmdData, view);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }
        
    
  public void LabelPipeDiameter2()
        {
            View view = _cmdData.Application.ActiveUIDocument.ActiveView;
            try
            {
                Element ele;
                XYZ ptStart = null, ptEnd = null, curSel = null;
                double scale = 0, textHeight = 0, textPerc = 1;
                int diameter = 0;
                while (SelectElement(out ele, ref ptStart, ref ptEnd, ref curSel, ref diameter, ref scale, ref textHeight, ref textPerc))
                {
                    // A new transaction is started and committed around each label, so every pick
                    // becomes its own undoable step.
                    Transaction tran = new Transaction(_cmdData.Application.ActiveUIDocument.Document,"复制");
                    tran.Start();
                    DrawingKit.DrawingPipeDiameter(ele, diameter, ptStart, ptEnd, curSel, textPerc, _cmdData, view);
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

     

              

        public void LabelPipeElevation()
        {
            View view = _cmdData.Application.ActiveUIDocument.ActiveView;
            LabelPipeElevationForm form = new LabelPipeElevationForm();
            // As on Windows, an owner without a window handle shows the form unowned (Mono's Show(owner) fails on it).
            if (CmdLabelPipeElevation._hWndRevit.Handle != IntPtr.Zero) form.Show(CmdLabelPipeElevation._hWndRevit); else form.Show();
            // Sends the set-focus message to the Revit window so that picking can start in the
            // view right after the modeless form is shown.
            int WM_SETFOCUS = 0x0007;
            SendMessage(CmdLabelPipeElevation._hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            try
            {

                Element ele;

                XYZ ptStart = null, ptEnd = null, curSel = null;

                double scale = 0, textHeight = 0, textPerc = 1;

                int diameter = 0;

                // scale and textHeight come back from SelectElement holding the pipe's start and
                // end elevations, not a scale and a text height.
                while (SelectElement(out ele, ref ptStart, ref ptEnd, ref curSel, ref diameter, ref scale, ref textHeight, ref textPerc))
                {
                    // A line whose start and end X match within 0.0001 is vertical in the diagram;
                    // it is rejected with a message and the user picks again.
                    if (Geometry.IsEqual(ptStart.X, ptEnd.X, 0.0001))
                    {
                        System.Windows.Forms.MessageBox.Show("不能标注立管", "提示");

                        continue;

                    }

                    // The label type is read from the open form on each pass, so a change made
                    // between picks applies to the next label.
                    DrawingKit.DrawingPipeElevation(scale, textHeight, ptStart, ptEnd, curSel, textPerc, (DrawingKit.LabelType)form.TheLabelType(), _cmdData, view);
                }
            }
            catch (Exception)
            {
                // Any failure closes the form and ends the command without a message.
                form.Close();

                return;
            }
           
            form.Close();
        }

        /// <summary>
        /// Returns false, leaving the ref values unchanged, when the pick is cancelled or throws,
        /// or when the line has no linked pipe. On success e is the linked pipe, not the picked
        /// detail line.
        /// </summary>
        private bool SelectElement(out Element e,ref XYZ ptStart, ref XYZ ptEnd, ref XYZ curSel, ref int diameter, ref double scale, ref double textHeight, ref double textPerc)
        {
            e = null;

            Reference reference = null;

            Selection sel = _cmdData.Application.ActiveUIDocument.Selection;
            
            try
            {
                DetailLineFilter filter = new DetailLineFilter();

                reference = sel.PickObject(ObjectType.Element, filter, "选择标记管线的辅助线");

            }
            catch (Exception)
            {
                return false;
            }

            if (reference == null)
            {
                return false;
            }

            // The point where the user clicked, passed on to the drawing calls as curSel.
            curSel = reference.GlobalPoint;

            Element ele= _cmdData.Application.ActiveUIDocument.Document.GetElement(reference);

            // The element is cast to DetailLine and its curve to Line with no null check, so an
            // element of any other kind would throw here.
            Line line = (ele as DetailLine).GeometryCurve as Line;

            ptStart = line.GetHYEndPoint(0);

            ptEnd = line.GetHYEndPoint(1);

            // The detail line stores the id of the pipe it stands for; GetElement returns null for
            // an id that no longer resolves, and the cast gives null for a non-pipe, both ending
            // in false.
            ElementId UID = ExtensibleStorageManager.GetSecondaryLinkId(ele);

            Pipe connector = _cmdData.Application.ActiveUIDocument.Document.GetElement(UID) as Pipe;

            if (connector == null)
            {
                return false;
            }

            diameter = RevitUtils.GetDiameter(connector);

            // The pipe's start and end elevations in metres, read as CmdSetPipeElevation reads them:
            // LabelPipeElevation passes these two as the label's start and end elevations.
            scale = Assist.AssistFunc.feetToMM(connector.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM).AsDouble()) / 1000;
            // Example: a start offset of 3000 mm becomes 3.0 and an end offset of 3500 mm becomes
            // 3.5 before the possible swap below.
            textHeight = Assist.AssistFunc.feetToMM(connector.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM).AsDouble()) / 1000;
            // The diagram draws some lines from the pipe's end (its pieces run by the diagram's Y, then X).
            if (IsDrawnFromPipeEnd(ptStart, ptEnd, connector))
            {
                double start = scale;
                scale = textHeight;
                textHeight = start;
            }

            // textPerc is always reset to 1, so the value the caller passes in is never used.
            textPerc = 1;

            e = connector;

            return true;
        }

        /// <summary>Whether the diagram drew the line from the pipe's end: the line's run is compared with the pipe's run as
        /// the diagram maps it (scaled, then Y on the slant with Z).</summary>
        internal static bool IsDrawnFromPipeEnd(XYZ ptStart, XYZ ptEnd, Pipe pipe)
        {
            // The sign of the dot product decides the direction. If the line runs (10, 0) and the
            // mapped pipe run is (-5, 0), the product is -50, so the result is true and
            // SelectElement swaps the two elevations. A run at right angles gives 0 and counts as
            // not reversed.
            pipe.GetPoints(out XYZ pipeStart, out XYZ pipeEnd);
            SystemDiagramOption option = SystemDiagramOption.Instance;
            // The pipe's run is scaled per axis by the diagram options and then mapped by
            // Geometry.TransformPointToShaftSide with option.Angle, so that it lies in the same
            // space as the drawn line.
            XYZ pipeRun = pipeEnd - pipeStart;
            return (ptEnd - ptStart).DotProduct(Geometry.TransformPointToShaftSide(new XYZ(pipeRun.X * option.ScaleX, pipeRun.Y * option.ScaleY, pipeRun.Z * option.ScaleZ), option.Angle)) < 0;
        }

        /// <summary>
        /// 获取系统图数据
        /// </summary>
        /// <param name="selMethod">选择方式</param>
        /// <param name="floorElevation"></param>
        /// <param name="sPointElevation"></param>
        /// <param name="ePointElevation"></param>
        /// <param name="scale"></param>
        private SystemDiagramNew.TypeDefinition.PipingSystemInfo GetPipingSystemInfo(SelectionRange selMethod, double floorElevation, double sPointElevation, double ePointElevation, double scale)
        {

            Document doc = _cmdData.Application.ActiveUIDocument.Document;

            Reference reference = null;

            Selection sel = _cmdData.Application.ActiveUIDocument.Selection;

            try
            {
                PipeFilter filter = new PipeFilter();
                
                reference = sel.PickObject(ObjectType.Element, filter, "请选择管线");
            }
            catch (Exception)
            {
                return null;
            }

            Pipe pipe = doc.GetElement(reference) as Pipe;

            if (pipe == null)
            {
                return null;
            }

            List<ElementId> boxSels = new List<ElementId>();

            // In box mode the box pick repeats until it yields at least one element; cancelling
            // the box ends the method with null.
            if (selMethod == SelectionRange.Box)
            {
                do
                {
                    if (!this.SelectByBox(ref boxSels))
                    {
                        return null;
                    }

                    if (boxSels.Count == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("请选择有效数据!", "提示");
                    }
                }
                while (boxSels.Count == 0);
            }

            // The active view's level is the floor that SelectionRange.Floor filters against.
            Level selectFloorLevel = _cmdData.Application.ActiveUIDocument.ActiveView.GenLevel;

            PipingSystem pSystem = pipe.MEPSystem as PipingSystem;

            if (pSystem == null)
            {
                return null;
            }

            ElementSet eles = new ElementSet();

            IEnumerable<Element> pSystemElements = Enumerable.Empty<Element>();

			// Both the piping network and the system's elements go through the same filter into
			// one ElementSet.
			foreach (var element in pSystem.PipingNetwork)
			{
				Element network = (Element)element;
				FiltrationElements(network, selMethod, boxSels, selectFloorLevel, ref eles);
			}
			
            foreach (var element in pSystem.Elements)
			{
				Element SystemElement = (Element)element;
				FiltrationElements(SystemElement, selMethod, boxSels, selectFloorLevel, ref eles);
			}
            pSystemElements = eles.Cast<Element>();
            SystemDiagramAnalyser analyser = new SystemDiagramAnalyser(_cmdData);

            // The three elevations and the scale are passed through to the analyser unchanged.
            SystemDiagramNew.TypeDefinition.PipingSystemInfo systemInfo =
                analyser.Analyse(pSystem.Name,
                pSystemElements, floorElevation, sPointElevation, ePointElevation, scale);

            return systemInfo;
        }

        private void FiltrationElements(Element ele, SelectionRange selMethod, List<ElementId> boxSels, Level level, ref ElementSet eles)
        {
            if (selMethod == SelectionRange.Box)
            {
                // Ids are compared by IntegerValue against the ids gathered by SelectByBox.
                if (boxSels.FindIndex(x => x.IntegerValue == ele.Id.IntegerValue) != -1)
                {
                    eles.Insert(ele);
                }

            }
            else if (selMethod == SelectionRange.Floor)
            {
                Level eleLevel = null;

                // Only an element whose exact runtime type is Pipe uses ReferenceLevel; every
                // other element, a subclass included, goes through GetHYLevel.
                if(ele.GetType() == typeof(Pipe))
                {
                    eleLevel = (ele as Pipe).ReferenceLevel;
                }
                else
                {
                    eleLevel = ele.GetHYLevel();
                }

                if (eleLevel != null)
                {
                    // An element belongs to the floor when its level's elevation equals the view
                    // level's, so a different level at the same height also matches.
                    if (Geometry.IsEqual(eleLevel.Elevation, level.Elevation))
                    {
                        eles.Insert(ele);
                    }
                }
                else
                {
                    // With no level to read, the element's insertion point decides the floor
                    // instead.
                    if (GetLevelByElePt(ele))
                    {
                        eles.Insert(ele);
                    }
                }
            }
            else
            {
                // Any selection mode other than Box or Floor keeps every element.
                eles.Insert(ele);
            }
          
        }
        /// <summary>
        /// 判断图元插入点所在楼层是否为当前视图的楼层
        /// </summary>
        private bool GetLevelByElePt(Element ele)
        {
            try
            {
                Level _doc = _cmdData.Application.ActiveUIDocument.ActiveView.GenLevel;

                // An element not placed by a point makes the cast yield null and this line throw;
                // the catch then returns false, as it also does when the view has no level.
                XYZ _ele = (ele.Location as LocationPoint).Point;

                int find = 0;

                int findMinLevel = -1;

                // Keeps the last level in list order whose elevation is at or below the point.
                // With levels at 0, 3 and 6 and Z = 4, the index ends at 1 (the level at 3); a
                // point below every level leaves -1 and the method returns false.
                for (; find < _levels.Count; find++)
                {
                    Level level = _levels[find];

                    if (Geometry.Greaterthan_Or_Equal(_ele.Z, level.Elevation))
                    {
                        findMinLevel = find;
                    }
                }

                if (findMinLevel != -1 && _levels[findMinLevel].Id.IntegerValue == _doc.Id.IntegerValue)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {

                return false;
            }

        }
        /// <summary>
        /// 框选图元
        /// </summary>
        /// <param name="boxEle"></param>
        private bool SelectByBox(ref List<ElementId> boxEle)
        {
            PickedBox _box = null;

            Selection _sel = _cmdData.Application.ActiveUIDocument.Selection;

            try
            {
                // Directional style lets the user drag in any direction, so Min and Max are not
                // guaranteed to be the lower and upper corners.
                _box = _sel.PickBox(PickBoxStyle.Directional, "请选择框!");

            }
            catch (Exception)
            {
                return false;
            }

            // The corners are reordered per axis so that the Outline below always gets true
            // minimum and maximum values.
            double minX = _box.Min.X, maxX = _box.Max.X, minY = _box.Min.Y, maxY = _box.Max.Y;

            if (Geometry.LessThan(_box.Max.X, _box.Min.X))
            {
                minX = _box.Max.X;

                maxX = _box.Min.X;
            }

            if (Geometry.LessThan(_box.Max.Y, _box.Min.Y))
            {
                minY = _box.Max.Y;

                maxY = _box.Min.Y;
            }

            // Z is fixed at -1000 to 1000 in internal units, so within that range only the plan
            // extent of the box decides what is found.
            XYZ Min = new XYZ(minX, minY, -1000);

            XYZ Max = new XYZ(maxX, maxY, 1000);

            BoundingBoxIntersectsFilter bbifilter =new BoundingBoxIntersectsFilter(new Outline(Min, Max));

            View activeView = _cmdData.Application.ActiveUIDocument.ActiveView;

            // The collector is limited to elements visible in the active view.
            FilteredElementCollector collector = new FilteredElementCollector(_cmdData.Application.ActiveUIDocument.Document, activeView.Id);

            ICollection<Element> filterEle = collector.WherePasses(bbifilter).ToElements();

            foreach (Element ele in filterEle)
            {
                // Pipes are kept by exact type; family instances are kept only in the five
                // pipe-related categories below, and all other elements are skipped.
                if (ele.GetType() == typeof(Pipe))
                {
                    boxEle.Add(ele.Id);
                }
                else if (ele.GetType() == typeof(FamilyInstance))
                {
                    int category = ele.Category.Id.IntegerValue;

                    switch (category)
                    {
                        case (int)BuiltInCategory.OST_PipeAccessory:
                             boxEle.Add(ele.Id);

                            break;

                        case (int)BuiltInCategory.OST_PipeFitting:
                             boxEle.Add(ele.Id);

                            break;

                        case (int)BuiltInCategory.OST_PlumbingFixtures:
                             boxEle.Add(ele.Id);

                            break;

                        case (int)BuiltInCategory.OST_Sprinklers:
                             boxEle.Add(ele.Id);

                            break;

                        case (int)BuiltInCategory.OST_MechanicalEquipment:
                             boxEle.Add(ele.Id);

                            break;

                        default:

                            break;
                    }
                }
                else
                {
                    continue;
                }
            }

            // Returns true even when nothing was added; GetPipingSystemInfo checks the count and
            // asks for another box.
            return true;
        }
    }
}

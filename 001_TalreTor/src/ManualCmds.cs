/*
 * Runs an interactive placement test in Revit. The user picks elements, whose edges are read as
 * JigEdgeInfo objects, then picks a base point and drags those edges to a new position through
 * DragCurveJigInterface. A small cross of two model lines is then drawn at the chosen position.
 * TestJigControler keeps the command data and one geometry Options object bound to the active
 * view, which every geometry read uses. DragCurveJigInterface wraps JigCreator; all its overloads
 * end in one method that picks the position and can translate the edges and text by the drag
 * offset. CurveFilter accepts model and detail lines and arcs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using System.Collections;


namespace TalreTor
{
    #region 插入函数
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdTestJig : IExternalCommand
    {
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Test returns false when the user cancels any step, but Result.Succeeded is returned
            // either way.
            TestJigControler jigControler = new TestJigControler(commandData);
            jigControler.Test(ref message);
            return (Result.Succeeded);
        }
    }

    public class TestJigControler
    {
        private ExternalCommandData m_commandData;
        private Autodesk.Revit.DB.Options m_geomertyOption = null;
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TestJigControler(ExternalCommandData commandData)
        {
            m_commandData = commandData;
            // Binding the options to the active view makes get_Geometry and GetOriginalGeometry
            // return geometry as shown in that view. It is set once here and reused by every later
            // read.
            m_geomertyOption = m_commandData.Application.Application.Create.NewGeometryOptions();

            m_geomertyOption.View = m_commandData.Application.ActiveUIDocument.Document.ActiveView;
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Test(ref string message)
        {
            // Steps run in a fixed order (elements, base point, drag, then drawing), and a cancel
            // at any step stops the command. curveInfos is passed with moveCurveInfos false, so
            // the edges stay where they were read and only ptPosition is used afterwards; the text
            // list stays empty.
            List<JigEdgeInfo> curveInfos = new List<JigEdgeInfo>();
            if (!SelectElementForInsert(ref curveInfos))
                return false;
            XYZ ptBase = null;
            if (!PickInsertPoint(ref ptBase))
                return false;

            XYZ ptPosition = null;
            List<JigTextInfo> textInfos = new List<JigTextInfo>();

            if (!DragCurveJigInterface.GetInsertPosition(m_commandData, curveInfos, false, textInfos, false, ptBase, ref ptPosition))
                return false;
            PlaceSymbol(ptPosition);
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool SelectElementForInsert(ref List<JigEdgeInfo> curveInfos)
        {
            Document doc = m_commandData.Application.ActiveUIDocument.Document;
            IList<Reference> hEleRefs = null;
            Autodesk.Revit.UI.Selection.Selection sel = m_commandData.Application.ActiveUIDocument.Selection;

            try
            {
                // PickObjects throws when the user cancels, so the catch turns a cancel into a
                // false result with nothing collected.
                hEleRefs = sel.PickObjects(ObjectType.Element, "请选择埋件块");
            }
            catch (Exception)
            {
                return false;
            }
            foreach (Reference eleRef in hEleRefs)
            {
                Element ele = doc.GetElement(eleRef);
                // This is an exact type comparison: only FamilyInstance itself takes the symbol
                // path, while subclasses and every other element go to
                // GetNormalTypeSketchCurveInfo. Edges from all picked elements are appended to the
                // same list.
                if (ele.GetType() == typeof(FamilyInstance))
                {
                    GetSymbolSketchCurveInfo(ele as FamilyInstance, ref curveInfos);
                }
                else
                {
                    GetNormalTypeSketchCurveInfo(ele, ref curveInfos);
                }
            }
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetSymbolSketchCurveInfo(FamilyInstance element, ref List<JigEdgeInfo> vecSketchCurveInfo)
        {
            // GetOriginalGeometry gives the family geometry without the instance placement, so the
            // instance transform is applied next to bring it into model coordinates. A null at
            // either step leaves the list unchanged.
            GeometryElement geometryElement = element.GetOriginalGeometry(m_geomertyOption);
            if (null == geometryElement)
            {
                return;
            }
            geometryElement = geometryElement.GetTransformed(element.GetTransform());

            if (null == geometryElement)
            {
                return;
            }
            System.Collections.IEnumerator it = geometryElement.GetEnumerator();
            // The list returned by RevitVersionFuncs is extended with every object the enumerator
            // yields, and that combined list is what gets scanned.
            List<GeometryObject> gemertryObjectArray11 = Assist.RevitVersionFuncs.GetGeometryObjectArray(geometryElement);

            while (it.MoveNext())
            {
                gemertryObjectArray11.Add(it.Current as GeometryObject);
            }

            List<XYZ> vecEdgePoint = new List<XYZ>();
            foreach (GeometryObject geoObj in gemertryObjectArray11)
            {
                // Solids contribute every edge, each converted through JigEdgeInfo, while free Arc
                // and Line objects are taken directly. Any other object type, such as a nested
                // GeometryInstance, is skipped. So is any edge whose curve is not a Line or Arc,
                // since IsNull is true for it.
                if (geoObj.GetType() == typeof(Solid))
                {
                    Solid solid = geoObj as Solid;
                    Curve edge = null;
                    foreach (object tempedge in solid.Edges)
                    {
                        edge = ((Edge)tempedge).AsCurve();
                        JigEdgeInfo info = new JigEdgeInfo(edge);
                        if (info.IsNull())
                        {
                            continue;
                        }
                        vecSketchCurveInfo.Add(info);
                    }
                    continue;
                }
                if (geoObj.GetType() == typeof(Arc))
                {
                    JigEdgeInfo info = new JigEdgeInfo(geoObj as Arc);
                    if (info.IsNull())
                    {
                        continue;
                    }
                    vecSketchCurveInfo.Add(info);
                    continue;
                }
                if (geoObj.GetType() == typeof(Line))
                {
                    JigEdgeInfo info = new JigEdgeInfo(geoObj as Line);
                    if (info.IsNull())
                    {
                        continue;
                    }
                    vecSketchCurveInfo.Add(info);
                    continue;
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetNormalTypeSketchCurveInfo(Autodesk.Revit.DB.Element element, ref List<JigEdgeInfo> vecSketchCurveInfo)
        {
            // Unlike the family path, no transform is applied here; the geometry is used as
            // get_Geometry returns it. The scan that follows uses the same rules for solids, arcs
            // and lines.
            GeometryElement geometryElement = element.get_Geometry(m_geomertyOption);
            if (null == geometryElement)
            {
                return;
            }
            System.Collections.IEnumerator it = geometryElement.GetEnumerator();
            List<GeometryObject> gemertryObjectArray11 = Assist.RevitVersionFuncs.GetGeometryObjectArray(geometryElement);

            while (it.MoveNext())
            {
                gemertryObjectArray11.Add(it.Current as GeometryObject);
            }

            List<XYZ> vecEdgePoint = new List<XYZ>();
            foreach (GeometryObject geoObj in gemertryObjectArray11)
            {
                if (geoObj.GetType() == typeof(Solid))
                {
                    Solid solid = geoObj as Solid;
                    Curve edge = null;
                    foreach (object tempedge in solid.Edges)
                    {
                        edge = ((Edge)tempedge).AsCurve();
                        JigEdgeInfo info = new JigEdgeInfo(edge);
                        if (info.IsNull())
                        {
                            continue;
                        }
                        vecSketchCurveInfo.Add(info);
                    }
                    continue;
                }
                if (geoObj.GetType() == typeof(Arc))
                {
                    JigEdgeInfo info = new JigEdgeInfo(geoObj as Arc);
                    if (info.IsNull())
                    {
                        continue;
                    }
                    vecSketchCurveInfo.Add(info);
                    continue;
                }
                if (geoObj.GetType() == typeof(Line))
                {
                    JigEdgeInfo info = new JigEdgeInfo(geoObj as Line);
                    if (info.IsNull())
                    {
                        continue;
                    }
                    vecSketchCurveInfo.Add(info);
                    continue;
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool PickInsertPoint(ref XYZ ptPickPosition)
        {
            XYZ ptModel = null;
            try
            {
                // 请选择插入点
                ptModel = m_commandData.Application.ActiveUIDocument.Selection.PickPoint("请选择插入点");
            }
            catch (Exception)
            {
                return false;
            }
            // PickPoint throws on cancel. Z is dropped here, as JigEdgeInfo.ConvertTo also does
            // for edge points.
            ptPickPosition = new XYZ(ptModel.X, ptModel.Y, 0);
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PlaceSymbol(XYZ ptPosition)
        {
            Document doc = m_commandData.Application.ActiveUIDocument.Document;
            Transaction t = null;

            t = new Transaction(doc);
            // The transaction is started before the model curves are created and committed once
            // both lines exist.
            t.Start("DrawCrossForTest");

            CurveArray arrCurves = new CurveArray();
            // This is half the arm length in Revit internal units (feet). For example, position
            // (10, 5) gives one diagonal from (7, 8) to (13, 2) and the other from (7, 2) to (13,
            // 8), all at Z = 0.
            double halfLen = 3;

            XYZ startPoint = new XYZ(ptPosition.X - halfLen, ptPosition.Y + halfLen, 0);
            XYZ endPoint = new XYZ(ptPosition.X + halfLen, ptPosition.Y - halfLen, 0);
            Line line1 = Line.CreateBound(startPoint, endPoint);
            arrCurves.Append(line1);

            startPoint = new XYZ(ptPosition.X - halfLen, ptPosition.Y - halfLen, 0);
            endPoint = new XYZ(ptPosition.X + halfLen, ptPosition.Y + halfLen, 0);
            Line line2 = Line.CreateBound(startPoint, endPoint);
            arrCurves.Append(line2);

            XYZ ptTemp = new XYZ(0, 0, 0);
            // This is a sketch plane through the origin with normal +Z. Both lines lie at Z = 0,
            // so they lie in this plane, which NewModelCurveArray requires.
            Plane plane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(new XYZ(0, 0, 1), ptTemp);
            SketchPlane skplane = Assist.RevitVersionFuncs.NewSketchPlane(doc, plane);
            doc.Create.NewModelCurveArray(arrCurves, skplane);

            t.Commit();
        }
    }
    #endregion

    /// <summary>
    /// Description of CurveFilter.
    /// </summary>
    public class CurveFilter : ISelectionFilter
    {
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CurveFilter()
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // These are exact type checks: only these four element classes pass, so whole model or
            // detail lines and arcs can be picked.
            if (elem.GetType() == typeof(Autodesk.Revit.DB.ModelLine))
            {
                return true;
            }
            if (elem.GetType() == typeof(Autodesk.Revit.DB.ModelArc))
            {
                return true;
            }
            if (elem.GetType() == typeof(Autodesk.Revit.DB.DetailLine))
            {
                return true;
            }
            if (elem.GetType() == typeof(Autodesk.Revit.DB.DetailArc))
            {
                return true;
            }
            return false;
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ pos)
        {
            // Rejects every sub-element reference, such as an edge or face; only whole elements
            // can pass, through AllowElement.
            return false;
        }
    }
    public class DragCurveJigInterface
    {
        #region DLLINPORT部分
        [System.Runtime.InteropServices.DllImport("user32.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern void keybd_event(Byte bVk, Byte bScan, Int32 dwFlags, Int32 dwExtraInfo);
        #endregion
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GetInsertPosition(ExternalCommandData commandData,
                                              List<JigEdgeInfo> curveInfos, bool moveCurveInfos,
                                              XYZ ptBase, ref XYZ ptPosition)
        {
            List<JigTextInfo> textInfos = new List<JigTextInfo>();
            // This is the curve-only overload. An empty text list is supplied, and moveCurveInfos
            // is used for both move flags.
            return GetInsertPosition(commandData, curveInfos, moveCurveInfos, textInfos, moveCurveInfos, ptBase, ref ptPosition);
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GetInsertPosition(ExternalCommandData commandData,
                                              List<JigTextInfo> textInfos, bool moveTextInfos,
                                              XYZ ptBase, ref XYZ ptPosition)
        {
            List<JigEdgeInfo> curveInfos = new List<JigEdgeInfo>();
            // This is the text-only overload. An empty curve list is supplied, and moveTextInfos
            // is used for both move flags.
            return GetInsertPosition(commandData, curveInfos, moveTextInfos, textInfos, moveTextInfos, ptBase, ref ptPosition);
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GetInsertPosition(ExternalCommandData commandData,
                                              List<JigEdgeInfo> curveInfos, bool moveCurveInfos,
                                              List<JigTextInfo> textInfos, bool moveTextInfos,
                                              XYZ ptBase, ref XYZ ptPosition)
        {
            // The closing handler is removed on both the cancel path and the success path below,
            // so the subscription lasts only while the jig runs.
            commandData.Application.ApplicationClosing += ApplicationClosingHandler;

            JigCreator jigCreator = new JigCreator(commandData);
            string info = "获取插入定位点";
            // Initialize is called before PickInsertPoint. A false result from the pick returns at
            // once, without moving any edge or text.
            jigCreator.Initialize(curveInfos, textInfos, ptBase, ref info);
            if (!jigCreator.PickInsertPoint(ref ptPosition))
            {
                commandData.Application.ApplicationClosing -= ApplicationClosingHandler;
                return false;
            }
            // The drag offset is ptPosition - ptBase. For example, base (0, 0, 0) and position (5,
            // 2, 0) move every edge endpoint by (5, 2, 0) when the move flag is set. Bulges are
            // unchanged, and the caller's lists are changed in place.
            Autodesk.Revit.DB.Transform trans = Assist.RevitVersionFuncs.CreateTranslation(ptPosition - ptBase);
            if (moveCurveInfos)
            {
                for (int i = 0; i < curveInfos.Count; i++)
                {
                    curveInfos[i].TransformSelf(trans);
                }
            }

            if (moveTextInfos)
            {
                for (int i = 0; i < textInfos.Count; i++)
                {
                    textInfos[i].TransformSelf(trans, false);
                }
            }

            commandData.Application.ApplicationClosing -= ApplicationClosingHandler;
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static private void ApplicationClosingHandler(object sender, Autodesk.Revit.UI.Events.ApplicationClosingEventArgs e)
        {

        }
        [System.Runtime.CompilerServices.MethodImpl(
          System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void VerifyEsc()
        {
            // These are the standard Windows values: the virtual-key code for Escape and the flags
            // for key press and key release.
            int VK_ESCAPE = 0x1B;
            int KEYEVENTF_KEYDOWN = 0x0000;
            int KEYEVENTF_KEYUP = 0x0002;

            // Sends a press and then a release of Escape into the input queue, so the active
            // window receives one complete Escape keystroke.
            keybd_event((byte)VK_ESCAPE, 0, KEYEVENTF_KEYDOWN, 0);
            keybd_event((byte)VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }
    }
}

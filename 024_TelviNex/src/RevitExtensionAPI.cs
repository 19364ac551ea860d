/*
 * Static helpers that run a single Revit point pick with a preview jig. Each method creates a jig
 * for the UI document, gives it a stage and the points already known, then blocks in
 * Selection.PickPoint. The using block disposes the jig whether the pick returns or throws. The
 * picked point is returned exactly as clicked.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;

using Application = Autodesk.Revit.ApplicationServices.Application;
using Line = Autodesk.Revit.DB.Line;
using Excp = Autodesk.Revit.Exceptions;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;


////////////////////////////////////////////////////////////////////////////
// 支持 Jig 的相关操作.

namespace TelviNex
{
    public static class RevitExtensionAPI
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public XYZ PickPoint(this Selection selection, XYZ ptBase, UIDocument uiDoc, string statusPrompt = "单击选择点, 按 ESC 键退出。")
        {
            XYZ pt = null;
            using (XLineJig lineJig = new XLineJig(uiDoc))
            {
                lineJig.StartPoint = ptBase;
                lineJig.JigStage = XLineJig.EStage.eEndPt;
                // PickPoint blocks until a click. Cancelling with ESC makes it throw, so the
                // exception leaves the method after the jig is disposed and pt is only returned
                // after a real pick.
                pt = uiDoc.Selection.PickPoint(statusPrompt);
            }
            return pt;
        }

        /// <summary>
        /// Same line preview as the extension above, offered as a plain static helper that takes no
        /// Selection argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public XYZ PickOtherPoint(XYZ ptBase, UIDocument uiDoc, string statusPrompt = "单击选择点, 按 ESC 键退出。")
        {
            XYZ pt = null;
            using (XLineJig lineJig = new XLineJig(uiDoc))
            {
                lineJig.JigStage = XLineJig.EStage.eEndPt;
                lineJig.StartPoint = ptBase;
                pt = uiDoc.Selection.PickPoint(statusPrompt);
            }
            return pt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public XYZ PickRectOtherPoint(XYZ ptBase, UIDocument uiDoc, string statusPrompt = "单击选择点, 按 ESC 键退出。")
        {
            XYZ pt = null;
            using (XRectJig lineJig = new XRectJig(uiDoc))
            {
                lineJig.JigStage = XRectJig.EStage.eEndPt;
                lineJig.StartPoint = ptBase;
                // Aligning the rectangle with the view's right direction keeps its sides parallel
                // to the screen axes. Only the opposite corner is returned, not the rectangle.
                lineJig.RectAngle = uiDoc.ActiveView.RightDirection;
                pt = uiDoc.Selection.PickPoint(statusPrompt);
            }
            return pt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public XYZ PickArcMidPoint(XYZ ptStart, XYZ ptEnd, UIDocument uiDoc, string statusPrompt = "单击选择弧线上任意点, 按 ESC 键退出。")
        {
            XYZ pt = null;
            using (XArc3PtJig arc3PtJig = new XArc3PtJig(uiDoc))
            {
                // In the on-curve stage the start and end stay fixed, and the picked point serves
                // as the arc's third point.
                arc3PtJig.JigStage = XArc3PtJig.EStage.eOnCurvePt;
                arc3PtJig.StartPoint = ptStart;
                arc3PtJig.EndPoint = ptEnd;
                pt = uiDoc.Selection.PickPoint(statusPrompt);
            }
            return pt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public XYZ PickArcEndPoint(XYZ ptStart, XYZ ptCenter, UIDocument uiDoc, string statusPrompt = "单击选择弧线终点, 按 ESC 键退出。")
        {
            XYZ pt = null;
            using (XArcJig arcJig = new XArcJig(uiDoc))
            {
                // Start and centre stay fixed during the end stage. The returned point is the raw
                // click and is not projected onto the circle around ptCenter.
                arcJig.JigStage = XArcJig.EStage.ePtEnd;
                arcJig.StartPoint = ptStart;
                arcJig.CenterPoint = ptCenter;
                pt = uiDoc.Selection.PickPoint(statusPrompt);
            }
            return pt;
        }
    }
}

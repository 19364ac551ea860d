/*
 * Lets the user pick a circle in two steps: PickCenterPoint stores the center, then
 * PickCircleRadius sets JigStage to eOnCurve so Draw paints a rubber-band circle from that center
 * to the cursor. If the second pick ends with Enter in the prompt dialog, the typed value is read
 * as millimetres, converted to feet and laid off from the center toward the cursor. CreateCurves
 * turns the stored center and on-curve point into a full circle on the sketch plane.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Architecture;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB.Visual;
using Point = System.Drawing.Point;

namespace TelviNex
{
    /// <summary>
    /// 画圆的画图工具
    /// </summary>
    public class XCircleJig : XUiJigBase
    {
        #region 用户枚举
        public enum EStage : int
        { eNoOper = 0, eCenterPt = 1, eOnCurve = 2 }
        #endregion
        #region 用户属性
        public XYZ CenterPoint { get; set; }

        public XYZ OnCurvePoint { get; set; }

        public EStage JigStage { get; set; }
        #endregion
        #region 构造函数
        /// <summary>
        /// 类的构造函数
        /// </summary>
        /// <param name="uiDoc"></param>
        public XCircleJig(UIDocument uiDoc)
          : base(uiDoc)
        {
            JigStage = EStage.eNoOper;
        }
        #endregion
        #region 用户方法
        /// <summary>
        /// Returns null when the pick is cancelled or fails. JigStage goes back to eNoOper either
        /// way.
        /// </summary>
        public XYZ PickCenterPoint(string strPrompt = "请确定圆中心点:")
        {
            try
            {
                JigStage = EStage.eCenterPt;
                CenterPoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                CenterPoint = null;
            }
            JigStage = EStage.eNoOper;
            return CenterPoint;
        }
        public double PickCircleRadius(XYZ ptCenter, string strPrompt = "请确定圆上一点：")
        {
            try
            {
                JigStage = EStage.eOnCurve;
                CenterPoint = ptCenter;
                OnCurvePoint = UiDoc.Selection.PickPoint(strPrompt);
            }
            catch
            {
                // PickPoint throws when input ends other than by a click, and an Enter from the
                // prompt dialog is taken as a typed radius. Example: typing 1524 gives 1524 /
                // 304.8 = 5 feet, and OnCurvePoint becomes the center plus 5 along the unit vector
                // toward the cursor.
                if (m_prompDlg != null && CmdEndType == ECmdEndType.eEnter)
                {
                    var curPoint = Client2Revit(m_ptCur);

                    CmdEndType = ECmdEndType.eOther;
                    var strLen = m_prompDlg.GetInputValue();
                    double len1;
                    // Text that is not a number returns 0 and leaves OnCurvePoint unchanged.
                    if (!double.TryParse(strLen, out len1))
                    {
                        JigStage = EStage.eNoOper;
                        return 0;
                    }
                    len1 = len1 / 304.8;
                    var vector = (curPoint - CenterPoint).Normalize();
                    OnCurvePoint = CenterPoint + (vector * len1);
                }
                else
                {
                    // Any other ending, such as Esc, clears OnCurvePoint, so CreateCurves then
                    // yields nothing.
                    OnCurvePoint = null;
                    return 0;
                }
                
            }
            JigStage = EStage.eNoOper;
            // The radius is in Revit internal units (feet).
            return CenterPoint.DistanceTo(OnCurvePoint);
        }
        #endregion
        #region JIG方法
        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
            if(JigStage == EStage.eOnCurve)
            {
                Graphics graphics = paintEventArgs.Graphics;
                Point ptCenter = Revit2Client(CenterPoint);
                // The radius is measured in client pixels, from the projected center to the
                // cursor.
                int radius = XDrawable2D.GetDistance(ptCenter, m_ptCur);
                XCircle2D circle2D = new XCircle2D(ptCenter, radius);
                XGraphics xGraphics = new XGraphics(graphics, JigPen);
                circle2D.Draw(xGraphics);
            }
        }
        public override List<Curve> CreateCurves()
        {
            List<Curve> curves = new List<Curve>();
            try
            {
                // Both points are required. Otherwise, or on any exception, the list comes back
                // empty.
                if (CenterPoint != null && OnCurvePoint != null)
                {
                    double r = CenterPoint.DistanceTo(OnCurvePoint);
                    // The circle lies in a plane through the center, using the sketch plane's
                    // normal.
                    Plane plane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(SketchPlane.GetPlane().Normal, CenterPoint);
                    // A half arc is created and then made unbound, so the curve added is the full
                    // circle of radius r.
                    Arc arc = Arc.Create(plane, r, 0, Math.PI);
                    arc.MakeUnbound();
                    curves.Add(arc);
                }
            }  
            catch
            {

            }
            return curves;
        }
        #endregion
    }
}

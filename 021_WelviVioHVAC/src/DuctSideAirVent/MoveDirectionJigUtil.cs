/*
 * Lets the user pick an end point with a line jig, then projects the pick onto an unbound line
 * through the start point so the result lies exactly on a required direction. Each method sets up
 * a MoveDiretionLineJig with the start point, size display and orthogonal reset, and sets its
 * guide vector to one of three things: perpendicular to a curve, along a curve, or a given vector.
 * It then calls PickEndPoint and disposes the jig on each exit path shown. A null pick returns
 * false and leaves the out values unchanged. The static IsUserFormClickX flag decides whether a
 * cancelled pick in the form-based overloads is rethrown or returned as false.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Form = System.Windows.Forms.Form;

namespace WelviVio.HVAC.DuctSideAirVent
{
    public class MoveDirectionJigUtil
    {
        /// <summary>
        /// This class only reads it. When true, the two overloads that catch
        /// OperationCanceledException rethrow it, and otherwise a cancel returns false. It is
        /// static, so every caller shares the same value.
        /// </summary>
        public static bool IsUserFormClickX = false;

        /// <summary>
        /// 捕捉mouse移动的点实现移动方向是垂直线.
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="mep"></param>
        /// <param name="ptJigStart"></param>
        /// <param name="vecTrans"></param>
        /// <param name="dTransDis"></param>
        /// <returns></returns>
        public static bool GetMepMoveDirAndDis(UIDocument uiDoc, MEPCurve mep, XYZ ptJigStart, ref XYZ vecTrans, ref Double dTransDis)
        {
            // Returns the unit direction and the distance from ptJigStart to the pick projected on
            // a line perpendicular to the curve. This is the only method here that rethrows every
            // exception rather than returning false.
            Boolean bSuc = true;

            MoveDiretionLineJig jigImpl = new MoveDiretionLineJig(uiDoc);

            try
            {
                #region 先让用户选择点, 没选择点直接返回false.

                jigImpl.StartPoint = ptJigStart;
                jigImpl.DrawSize = true;
                jigImpl.ResetPoint = TelviNex.XUiJigBase.EResetPoint.eByOrtho;

                // Application.DoEvents runs pending window messages before the jig starts taking
                // mouse input.
                Application.DoEvents();
                jigImpl.SetPromptState("", false, "", true);

                XYZ vecMep = DuctAndSideAirVentUtil.GetMepCurveLocLine(mep).Direction.Normalize();
                
                XYZ viewDir = uiDoc.Document.ActiveView.ViewDirection;

                // Horizontal perpendicular: Z × curve direction. For a curve along (1,0,0) this
                // gives (0,1,0), so the guide runs along Y.
                jigImpl.VecOrthoLine = XYZ.BasisZ.CrossProduct(vecMep);

                // A vertical curve makes that cross product zero, so the cross product with the
                // view direction is tried next.
                if (jigImpl.VecOrthoLine.IsZeroLength())
                {
                    jigImpl.VecOrthoLine = viewDir.CrossProduct(vecMep);
                }

                // When the view looks along the curve (a vertical curve in a plan view), the
                // view's right direction is perpendicular to it.
                if (jigImpl.VecOrthoLine.IsZeroLength())
                {
                    jigImpl.VecOrthoLine = uiDoc.Document.ActiveView.RightDirection;
                }

                bool bSnapXYZPt  = false;
                Double dSnapParam = 0.0;
                XYZ ptPicked = jigImpl.PickEndPoint(jigImpl.StartPoint, ref bSnapXYZPt, ref dSnapParam, "请选择终点, 方向垂直于管道:");

                if (null == ptPicked)
                {                    
                    jigImpl.Dispose();
                    return false; //没选择点.
                }

                // Projecting onto this unbound line drops any part of the pick along the curve or
                // out of the guide direction.
                Line lineJig = Line.CreateUnbound(ptJigStart, jigImpl.VecOrthoLine);

                jigImpl.Dispose();

                #endregion 先让用户选择点, 没选择点直接返回false.

                if (null != lineJig)
                {
                    XYZ ptProjected = lineJig.Project(ptPicked).XYZPoint;
                    vecTrans = (ptProjected - ptJigStart).Normalize();
                    // The distance is measured to the projected point, not to the raw pick, so it
                    // counts only movement perpendicular to the curve.
                    dTransDis = ptJigStart.DistanceTo(ptProjected);
                }
            }
            catch (Exception ex)
            {
                // The jig is disposed before the exception goes to the caller, so a failure
                // surfaces as an exception and not as a false result.
                jigImpl.Dispose();
                bSuc = false;
                throw ex;
            }

            return bSuc;
        }


        /// <summary>
        /// 捕捉mouse移动的点, 沿指定方向取终点.
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="form"></param>
        /// <param name="vtDirect"></param>
        /// <param name="ptJigStart"></param>
        /// <param name="ptEnd"></param>
        /// <returns></returns>
        public static bool GetSecondPoint(UIDocument uiDoc, Form form, XYZ vtDirect, XYZ ptJigStart,  ref XYZ ptEnd)
        {
            // Constrains the pick to vtDirect, and ptEnd becomes the pick projected on the line
            // through ptJigStart along vtDirect. Every exception, including a cancel, is swallowed
            // and returns false, whatever IsUserFormClickX holds.
            MoveDiretionLineJig jigImpl = new MoveDiretionLineJig(uiDoc, form);

            try
            {
                #region 先让用户选择点, 没选择点直接返回false.

                jigImpl.StartPoint = ptJigStart;
                jigImpl.DrawSize = true;
                jigImpl.ResetPoint = TelviNex.XUiJigBase.EResetPoint.eByOrtho;

                // Same message pump as the other overloads, so the form passed to the jig stays
                // responsive before picking starts.
                Application.DoEvents();
                jigImpl.SetPromptState("", false, "", true);

                jigImpl.VecOrthoLine = vtDirect;

                bool bSnapXYZPt = false;
                Double dSnapParam = 0.0;
                XYZ ptPicked = jigImpl.PickEndPoint(jigImpl.StartPoint, ref bSnapXYZPt, ref dSnapParam, "请选择终点:");

                if (null == ptPicked)
                {
                    jigImpl.Dispose();
                    return false; //没选择点.
                }

                jigImpl.Dispose();

                // The line is built only after a successful pick, from the caller's vector, not
                // from the jig's state.
                Line lineJig = Line.CreateUnbound(ptJigStart, vtDirect);

                if (null != lineJig)
                {
                    ptEnd = lineJig.Project(ptPicked).XYZPoint;
                }

                #endregion 先让用户选择点, 没选择点直接返回false.
                return true;
            }
            catch (Exception ex)
            {
                jigImpl.Dispose(); 
             
                return false;
            }
        }


        /// <summary>
        /// 捕捉mouse移动的点, 沿管道方向取终点.
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="mep"></param>
        /// <param name="form"></param>
        /// <param name="ptJigStart"></param>
        /// <param name="ptEnd"></param>
        /// <returns></returns>
        public static bool GetSecondPoint(UIDocument uiDoc, MEPCurve mep, Form form, XYZ ptJigStart,  ref XYZ ptEnd)
        {
            // Like the vector overload, but the guide is the curve's own direction, so ptEnd
            // slides along a line parallel to the curve through ptJigStart. A cancel is rethrown
            // only when IsUserFormClickX is true.
            MoveDiretionLineJig jigImpl = new MoveDiretionLineJig(uiDoc, form);

            try
            {
                #region 先让用户选择点, 没选择点直接返回false.

                jigImpl.StartPoint = ptJigStart;
                jigImpl.DrawSize = true;
                jigImpl.ResetPoint = TelviNex.XUiJigBase.EResetPoint.eByOrtho;

                Application.DoEvents();
                jigImpl.SetPromptState("", false, "", true);

                // Only the curve's direction is used, so ptJigStart need not lie on the curve.
                XYZ vecMep = DuctAndSideAirVentUtil.GetMepCurveLocLine(mep).Direction.Normalize();

                jigImpl.VecOrthoLine = vecMep;

                bool bSnapXYZPt = false;
                Double dSnapParam = 0.0;
                XYZ ptPicked = jigImpl.PickEndPoint(jigImpl.StartPoint, ref bSnapXYZPt, ref dSnapParam, "请选择终点:");

                if (null == ptPicked)
                {
                    jigImpl.Dispose();
                    return false; //没选择点.
                }

                jigImpl.Dispose();

                Line lineJig = Line.CreateUnbound(ptJigStart, vecMep);

                if (null != lineJig)
                {
                    ptEnd = lineJig.Project(ptPicked).XYZPoint;
                }

                #endregion 先让用户选择点, 没选择点直接返回false.
                return true;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                jigImpl.Dispose();
                // A bare throw keeps the original stack trace for the caller that set the flag.
                if (IsUserFormClickX) throw;

                return false;
            }
            catch (Exception ex)
            {
                // Any other failure is returned as false after disposal, the same as a pick with
                // nothing chosen.
                jigImpl.Dispose(); 
                return false;
            }

             
        }


        /// <summary>
        /// 捕捉mouse移动的点, 沿指定方向取终点.
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="vecOthro"></param>
        /// <param name="form"></param>
        /// <param name="ptJigStart"></param>
        /// <param name="ptEnd"></param>
        /// <returns></returns>
        public static bool GetSecondPointByDirection(UIDocument uiDoc, XYZ vecOthro, Form form, XYZ ptJigStart, ref XYZ ptEnd)
        {
            // Same flow as the curve overload, with a caller-given guide vector in place of the
            // curve direction.
            MoveDiretionLineJig jigImpl = new MoveDiretionLineJig(uiDoc, form);

            try
            {
                #region 先让用户选择点, 没选择点直接返回false.

                jigImpl.StartPoint = ptJigStart;
                jigImpl.DrawSize = true;
                jigImpl.ResetPoint = TelviNex.XUiJigBase.EResetPoint.eByOrtho;

                Application.DoEvents();
                jigImpl.SetPromptState("", false, "", true);

                jigImpl.VecOrthoLine = vecOthro;

                bool bSnapXYZPt = false;
                Double dSnapParam = 0.0;
                XYZ ptPicked = jigImpl.PickEndPoint(jigImpl.StartPoint, ref bSnapXYZPt, ref dSnapParam, "请选择终点:");

                if (null == ptPicked)
                {
                    jigImpl.Dispose();
                    return false; //没选择点.
                }

                jigImpl.Dispose();

                // Example: with start (0,0,0), vecOthro (1,0,0) and a pick at (5,3,2), the
                // projection gives ptEnd = (5,0,0).
                Line lineJig = Line.CreateUnbound(ptJigStart, vecOthro);

                if (null != lineJig)
                {
                    ptEnd = lineJig.Project(ptPicked).XYZPoint;
                }

                #endregion 先让用户选择点, 没选择点直接返回false.
                return true;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                jigImpl.Dispose();
                // Same cancel rule as the curve overload: rethrow when the flag is set, otherwise
                // return false.
                if (IsUserFormClickX) throw;

                return false;
            }
            catch (Exception ex)
            {
                jigImpl.Dispose();
                return false;
            }
        }
    }
}

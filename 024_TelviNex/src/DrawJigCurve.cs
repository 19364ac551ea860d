/*
 * Lets the user draw Revit curves interactively: a free line, a line held to the X or Y direction,
 * a rectangle, a three-point arc, or an arc from center, start and end. Each method creates a jig
 * on the stored UI document and asks for its points in a fixed order. If a pick returns null, the
 * method returns Cancelled. The jig is disposed before each return. The line and three-point arc
 * methods take ptLast by ref, so successive calls can chain segments end to end. The overloads
 * that return a single Line or Arc call the list version and keep its first curve.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Forms;

namespace TelviNex
{
	/// <summary>
	/// 绘制拖动曲线
	/// </summary>
	public class DrawJigCurve
	{
		/// <summary>
		/// 当前UI文档
		/// </summary>
		private UIDocument m_UIDoc;

		/// <summary>
		/// 构造函数
		/// </summary>
		public DrawJigCurve(ExternalCommandData cmdData)
		{
			// The active UI document is captured once, here. The rectangle method reads its
			// ActiveView again on each call.
			m_UIDoc = cmdData.Application.ActiveUIDocument;
		}

		public DrawJigCurve(UIDocument uiDoc)
		{
			m_UIDoc = uiDoc;
		}

		/// <summary>
		/// 绘制任意直线
		/// </summary>
		public Result DrawJigCurveLine(ref List<Curve> lstCurves, ref XYZ ptLast, string strPromptStart, string strPromptEnd)
		{
			XYZ xYZ = null;
			XYZ xYZ2 = null;
			XLineJig xLineJig = new XLineJig(m_UIDoc);
			// A non-null ptLast replaces the start pick, so no start prompt is shown. It is also
			// set as the jig's StartPoint so the preview is drawn from that point.
			if (ptLast != null)
			{
				xYZ = ptLast;
				xLineJig.StartPoint = xYZ;
			}
			else
			{
				xYZ = xLineJig.PickStartPoint(strPromptStart);
				if (xYZ == null)
				{
					xLineJig.Dispose();
					return Result.Cancelled;
				}
			}
			// The end pick is given the start point, so the rubber-band preview runs from there.
			xYZ2 = xLineJig.PickEndPoint(xYZ, strPromptEnd);
			if (xYZ2 == null)
			{
				xLineJig.Dispose();
				return Result.Cancelled;
			}
			// lstCurves is replaced only on success. ptLast moves to the picked end, so the next
			// call continues from it.
			lstCurves = xLineJig.CreateCurves();
			ptLast = xYZ2;
			xLineJig.Dispose();
			return Result.Succeeded;
		}

		public Result DrawJigCurveLine(ref Line line, ref XYZ ptLast, string strPromptStart, string strPromptEnd)
		{
			List<Curve> lstCurves = new List<Curve>();
			Result result = DrawJigCurveLine(ref lstCurves, ref ptLast, strPromptStart, strPromptEnd);
			// On cancel the fresh list stays empty, so the caller's line is left as it was. A
			// first curve that is not a Line yields null.
			if (lstCurves.Count > 0)
			{
				line = (lstCurves[0] as Line);
			}
			return result;
		}

		/// <summary>
		/// 绘制X方向直线
		/// </summary>
		public Result DrawJigCurveLineXDirection(ref Line line, ref XYZ ptLast, string strPromptStart, string strPromptEnd)
		{
			XYZ xYZ = null;
			XYZ xYZ2 = null;
			XLineJig xLineJig = new XLineJig(m_UIDoc);
			if (ptLast != null)
			{
				xYZ = ptLast;
				xLineJig.StartPoint = xYZ;
			}
			else
			{
				xYZ = xLineJig.PickStartPoint(strPromptStart);
				if (xYZ == null)
				{
					xLineJig.Dispose();
					return Result.Cancelled;
				}
			}
			// The end point is constrained by angle. LineAngle is in radians: 0 here, and π/2 in
			// the Y-direction method.
			xLineJig.ResetPoint = XUiJigBase.EResetPoint.eByAngle;
			xLineJig.LineAngle = 0.0;
			xYZ2 = xLineJig.PickEndPoint(xYZ, strPromptEnd);
			if (xYZ2 == null)
			{
				xLineJig.Dispose();
				return Result.Cancelled;
			}
			List<Curve> list = new List<Curve>();
			list = xLineJig.CreateCurves();
			ptLast = xYZ2;
			if (list.Count > 0)
			{
				line = (list[0] as Line);
			}
			xLineJig.Dispose();
			return Result.Succeeded;
		}

		/// <summary>
		/// 绘制Y方向直线
		/// </summary>
		public Result DrawJigCurveLineYDirection(ref Line line, ref XYZ ptLast, string strPromptStart, string strPromptEnd)
		{
			XYZ xYZ = null;
			XYZ xYZ2 = null;
			XLineJig xLineJig = new XLineJig(m_UIDoc);
			if (ptLast != null)
			{
				xYZ = ptLast;
				xLineJig.StartPoint = xYZ;
			}
			else
			{
				xYZ = xLineJig.PickStartPoint(strPromptStart);
				if (xYZ == null)
				{
					xLineJig.Dispose();
					return Result.Cancelled;
				}
			}
			xLineJig.ResetPoint = XUiJigBase.EResetPoint.eByAngle;
			xLineJig.LineAngle = Math.PI / 2.0;
			xYZ2 = xLineJig.PickEndPoint(xYZ, strPromptEnd);
			if (xYZ2 == null)
			{
				xLineJig.Dispose();
				return Result.Cancelled;
			}
			List<Curve> list = new List<Curve>();
			list = xLineJig.CreateCurves();
			ptLast = xYZ2;
			if (list.Count > 0)
			{
				line = (list[0] as Line);
			}
			xLineJig.Dispose();
			return Result.Succeeded;
		}

		/// <summary>
		/// 绘制矩形
		/// </summary>
		public Result DrawJigCurveRect(ref List<Curve> lstCurves, string strPromptStart, string strPromptEnd)
		{
			XYZ xYZ = null;
			XYZ xYZ2 = null;
			XRectJig xRectJig = new XRectJig(m_UIDoc);
			try
			{
				xYZ = xRectJig.PickStartPoint(strPromptStart);
				if (xYZ == null)
				{
					xRectJig.Dispose();
					return Result.Cancelled;
				}
				// The view's right direction is passed so the rectangle's sides follow the view's
				// axes.
				xYZ2 = xRectJig.PickEndPoint(xYZ, m_UIDoc.ActiveView.RightDirection, strPromptEnd);
				if (xYZ2 == null)
				{
					xRectJig.Dispose();
					return Result.Cancelled;
				}
				lstCurves = xRectJig.CreateCurves();
				xRectJig.Dispose();
			}
			catch (Exception)
			{
				xRectJig.Dispose();
				return Result.Failed;
			}
			return Result.Succeeded;
		}

		/// <summary>
		/// 绘制圆弧
		/// </summary>
		public Result DrawJigCurveArc3Pt(ref List<Curve> lstCurves, ref XYZ ptLast, string strPromptStart, string strPromptEnd, string strPromptMid)
		{
			XYZ xYZ = null;
			XYZ xYZ2 = null;
			XYZ xYZ3 = null;
			XArc3PtJig xArc3PtJig = new XArc3PtJig(m_UIDoc);
			try
			{
				if (ptLast != null)
				{
					xYZ = ptLast;
					xArc3PtJig.StartPoint = xYZ;
				}
				else
				{
					xYZ = xArc3PtJig.PickStartPoint(strPromptStart);
					if (xYZ == null)
					{
						xArc3PtJig.Dispose();
						return Result.Cancelled;
					}
				}
				xYZ2 = xArc3PtJig.PickEndPoint(xYZ, strPromptEnd);
				if (xYZ2 == null)
				{
					xArc3PtJig.Dispose();
					return Result.Cancelled;
				}
				// The third pick is a point on the arc, constrained by both picked ends.
				xYZ3 = xArc3PtJig.PickOnCurvePoint(xYZ, xYZ2, strPromptMid);
				if (xYZ3 == null)
				{
					xArc3PtJig.Dispose();
					return Result.Cancelled;
				}
				lstCurves = xArc3PtJig.CreateCurves();
				// ptLast becomes the arc's end point, not the point on the arc, so a following
				// segment starts where the arc ends.
				ptLast = xYZ2;
				xArc3PtJig.Dispose();
			}
			catch (Exception)
			{
				xArc3PtJig.Dispose();
				return Result.Failed;
			}
			return Result.Succeeded;
		}

		public Result DrawJigCurveArc3Pt(ref Arc arc, ref XYZ ptLast, string strPromptStart, string strPromptEnd, string strPromptMid)
		{
			List<Curve> lstCurves = new List<Curve>();
			Result result = DrawJigCurveArc3Pt(ref lstCurves, ref ptLast, strPromptStart, strPromptEnd, strPromptMid);
			if (lstCurves.Count > 0)
			{
				arc = (lstCurves[0] as Arc);
			}
			return result;
		}

		/// <summary>
		/// 绘制圆弧
		/// </summary>
		public Result DrawJigCurveArcCenter2Pt(ref List<Curve> lstCurves, string strPromptCenter, string strPromptStart, string strPromptEnd)
		{
			XYZ xYZ = null;
			XYZ xYZ2 = null;
			XYZ origin = null;
			XArcJig xArcJig = new XArcJig(m_UIDoc);
			try
			{
				// The center is picked first. The start and end picks are then made relative to
				// it. This form takes no ptLast and does not chain.
				origin = xArcJig.PickCenterPoint(strPromptCenter);
				if (origin == null)
				{
					xArcJig.Dispose();
					return Result.Cancelled;
				}
				xYZ = xArcJig.PickStartPoint(origin, strPromptStart);
				if (xYZ == null)
				{
					xArcJig.Dispose();
					return Result.Cancelled;
				}
				xYZ2 = xArcJig.PickEndPoint(origin, xYZ, strPromptEnd);
				if (xYZ2 == null)
				{
					xArcJig.Dispose();
					return Result.Cancelled;
				}
				lstCurves = xArcJig.CreateCurves();
				xArcJig.Dispose();
			}
			catch (Exception)
			{
				xArcJig.Dispose();
				return Result.Failed;
			}
			return Result.Succeeded;
		}

		public Result DrawJigCurveArcCenter2Pt(ref Arc arc, string strPromptCenter, string strPromptStart, string strPromptEnd)
		{
			List<Curve> lstCurves = new List<Curve>();
			Result result = DrawJigCurveArcCenter2Pt(ref lstCurves, strPromptCenter, strPromptStart, strPromptEnd);
			if (lstCurves.Count > 0)
			{
				arc = (lstCurves[0] as Arc);
			}
			return result;
		}
	}
}

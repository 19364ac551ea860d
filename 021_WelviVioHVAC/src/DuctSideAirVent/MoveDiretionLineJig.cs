/*
 * Lets the user pick a start point in Revit and then drag to an end point, while a rubber-band
 * line or a set of parallel offset lines is painted over the view. The drag can be snapped by
 * angle, along a fixed direction, or to an axis. PickStartPoint and PickEndPoint set JigStage
 * around Revit's PickPoint, so Draw paints the preview only while the end point is being picked.
 * Both methods reset JigStage to eNoOper afterwards. GetResetPoint and Draw apply the same
 * ResetPoint snapping, so the previewed point matches the returned one. CreateCurves turns the
 * final StartPoint and EndPoint into Revit lines using the same layout as DrawMutilLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using TelviNex;

using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace WelviVio.HVAC.DuctSideAirVent
{
	/// <summary>
	/// Jig：
	/// 根据给定的风口连接派生类，该Jig实现了沿风口连接的放风口方向鼠标拖动风口中心点到某一位置，绘制一条直线的功能。
	/// </summary>
	public class MoveDiretionLineJig : TelviNex.XUiJigBase, IDisposable
	{
		/// <summary>
		/// Backing field for LineAngle, which is passed to JigFuncs.GetProjectPoint in eByAngle
		/// mode.
		/// </summary>
		private double m_dAngle;
		/// <summary>
		/// Backing fields for StartPoint and EndPoint; each is set to null when its pick is
		/// cancelled.
		/// </summary>
		private XYZ m_startPt;
		private XYZ m_endPt;

		/// <summary>
		/// Defaults are no snapping, a single dragged line with middle alignment, and no end lines
		/// or size text.
		/// </summary>
		public MoveDiretionLineJig(Autodesk.Revit.UI.UIDocument uiDoc)
			: base(uiDoc)
		{
			JigStage = MoveDiretionLineJig.EStage.eNoOper;
			ResetPoint = EResetPoint.eNoOper;
			DragLineColor = Color.DarkGray;

			PointAlignType = AlignType.eMiddle;
			MutilLineDist = new List<double>();
			DrawEndLine = false;
			DrawSize = false;

			int iScreenHeight = Screen.PrimaryScreen.Bounds.Height;
			// The size metrics scale with the primary screen height: at 1080 pixels, SizeOffset =
			// (int)6.48 = 6, BorderLength = (int)43.2 = 43, and the font height is 15 pixels.
			// These properties are static, so every construction overwrites them for all
			// instances.
			SizeOffset = (int)(0.006 * iScreenHeight);
			BorderLength = (int)(0.04 * iScreenHeight);
			SizeFont = new Font("宋体", 2.5f * SizeOffset, GraphicsUnit.Pixel);
			TextFormat = new StringFormat(StringFormatFlags.NoClip);
			TextFormat.Alignment = StringAlignment.Center;
			TextFormat.LineAlignment = StringAlignment.Center;
			SizeLineColor = Color.FromArgb(126, 163, 255);
			// The brush takes the JigPen colour at construction time; later pen colour changes do
			// not reach the size text.
			SizeTextBrush = new SolidBrush(JigPen.Color);

			this.OnMouseLeaveFormClientEvent += MoveDiretionLineJig_OnMouseLeaveFormClient;
			this.OnMouseMoveIntoFormClientEvent += MoveDiretionLineJig_OnMouseMoveIntoFormClient;
		}

		/// <summary>
		/// Same setup as the single-argument constructor, plus the form stored in m_UserForm.
		/// </summary>
		public MoveDiretionLineJig(Autodesk.Revit.UI.UIDocument uiDoc, System.Windows.Forms.Form userForm)
			: base(uiDoc)
		{
			JigStage = MoveDiretionLineJig.EStage.eNoOper;
			ResetPoint = EResetPoint.eNoOper;
			DragLineColor = Color.DarkGray;

			PointAlignType = AlignType.eMiddle;
			MutilLineDist = new List<double>();
			DrawEndLine = false;
			DrawSize = false;

			int iScreenHeight = Screen.PrimaryScreen.Bounds.Height;
			SizeOffset = (int)(0.006 * iScreenHeight);
			BorderLength = (int)(0.04 * iScreenHeight);
			SizeFont = new Font("宋体", 2.5f * SizeOffset, GraphicsUnit.Pixel);

			TextFormat = new StringFormat(StringFormatFlags.NoClip);
			TextFormat.Alignment = StringAlignment.Center;
			TextFormat.LineAlignment = StringAlignment.Center;
			SizeLineColor = Color.FromArgb(126, 163, 255);
			SizeTextBrush = new SolidBrush(JigPen.Color);

			this.OnMouseLeaveFormClientEvent  += MoveDiretionLineJig_OnMouseLeaveFormClient;
			this.OnMouseMoveIntoFormClientEvent += MoveDiretionLineJig_OnMouseMoveIntoFormClient;

			m_UserForm = userForm;
		}

		/// <summary>
		/// Disposes the GDI objects the constructors create and detaches the two handlers they
		/// attach.
		/// </summary>
		public void Dispose()
		{
			base.Dispose();
			SizeFont.Dispose();
			TextFormat.Dispose();
			SizeTextBrush.Dispose();

			this.OnMouseLeaveFormClientEvent -= MoveDiretionLineJig_OnMouseLeaveFormClient;
			this.OnMouseMoveIntoFormClientEvent -= MoveDiretionLineJig_OnMouseMoveIntoFormClient;
		}

		private void MoveDiretionLineJig_OnMouseLeaveFormClient(object sender, EventArgs e)
		{
		}

		private void MoveDiretionLineJig_OnMouseMoveIntoFormClient(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Any exception from PickPoint, such as the user cancelling, is swallowed and yields a
		/// null StartPoint. The stage returns to eNoOper in both cases.
		/// </summary>
		public XYZ PickStartPoint(string strPrompt = "请确定直线起点：")
		{
			try
			{
				JigStage = MoveDiretionLineJig.EStage.eStartPt;
				StartPoint = UiDoc.Selection.PickPoint(strPrompt);
			}
			catch
			{
				StartPoint = null;
			}
			JigStage = MoveDiretionLineJig.EStage.eNoOper;
			return StartPoint;
		}

		/// <summary>
		/// ptStart becomes StartPoint so Draw can rubber-band from it, and a clicked point is
		/// snapped through GetResetPoint with VecOrthoLine. If PickPoint throws while a prompt
		/// dialog exists and CmdEndType is eEnter, the end point is built from the typed value
		/// instead. In that case bIsEtr becomes true and dInputValue gets the converted length.
		/// Otherwise EndPoint and the stage are cleared and the exception is rethrown.
		/// </summary>
		public XYZ PickEndPoint(XYZ ptStart, ref bool bIsEtr, ref double dInputValue, string strPrompt = "请确定直线终点：")
		{
			try
			{
				JigStage = MoveDiretionLineJig.EStage.eEndPt;
				StartPoint = ptStart;
				EndPoint = UiDoc.Selection.PickPoint(strPrompt);
				EndPoint = GetResetPoint(StartPoint, EndPoint, VecOrthoLine);
			}
			catch
			{
				if (m_prompDlg != null
					&& CmdEndType == ECmdEndType.eEnter)
				{
					// Resetting to eOther keeps a later pick from reusing this Enter state.
					CmdEndType = ECmdEndType.eOther;
					// m_ptCur already holds the snapped cursor that Draw wrote back during
					// dragging.
					XYZ ptRevitCur = Client2Revit(m_ptCur);
					// Moves the cursor point along the view direction to the point on that ray
					// closest to StartPoint, placing it at StartPoint's depth.
					ptRevitCur = Line.CreateUnbound(ptRevitCur, UiDoc.ActiveView.ViewDirection).Project(StartPoint).XYZPoint;
					ptRevitCur = GetResetPoint(StartPoint, ptRevitCur, VecOrthoLine);

					double dLen = WelviVio.LIB.NumbericTools.mmToFeet(Convert.ToDouble(m_prompDlg.GetInputValue()));
					// Only the direction toward the snapped cursor is kept; the length comes from
					// the typed value.
					XYZ vtDir = (ptRevitCur - StartPoint).Normalize();

					EndPoint = StartPoint + (vtDir * dLen);
					bIsEtr = true;
					dInputValue = dLen;
				}
				else
				{
					EndPoint = null;
					JigStage = MoveDiretionLineJig.EStage.eNoOper;
					throw;
				}
			}
			JigStage = MoveDiretionLineJig.EStage.eNoOper;
			return EndPoint;
		}

		/// <summary>
		/// Any mode other than the three handled, eNoOper included, returns ptUser unchanged. In
		/// eByAxis mode, a null from GetAxisPoint also leaves ptUser unchanged.
		/// </summary>
		public XYZ GetResetPoint(XYZ ptBase, XYZ ptUser, XYZ vecLine = null)
		{
			XYZ ptReturn = ptUser;
			if (this.ResetPoint == EResetPoint.eByAngle)
			{
				ptReturn = JigFuncs.GetProjectPoint(UiDoc, ptUser, ptBase, this.LineAngle);
			}
			else if (this.ResetPoint == EResetPoint.eByOrtho)
			{
				ptReturn = GetCurveElemOrthoPoint(UiDoc, ptUser, ptBase, vecLine);
			}
			else if (this.ResetPoint == EResetPoint.eByAxis)
			{
				XYZ ptPrj = JigFuncs.GetAxisPoint(UiDoc, ptUser, ptBase);
				if (ptPrj != null)
				{
					ptReturn = ptPrj;
				}
			}
			return ptReturn;
		}

		/// <summary>
		/// Constrains ptUser to the line through ptOrigin along vecElemLoc, or along the view's
		/// right direction when vecElemLoc is null. Example: with view direction Z and right
		/// direction X, origin (0,0,0) and user point (5,3,2) give (5,3,0) on the plane, then
		/// (5,0,0) on the line.
		/// </summary>
		public XYZ GetCurveElemOrthoPoint(Autodesk.Revit.UI.UIDocument UIDoc, XYZ ptUser, XYZ ptOrigin, XYZ vecElemLoc)
		{
			Autodesk.Revit.DB.View acActiveView = UIDoc.ActiveView;
			XYZ vtElemLoc = acActiveView.RightDirection;
			if (vecElemLoc != null)
			{
				vtElemLoc = vecElemLoc;
			}

			Autodesk.Revit.DB.Line lineNoBound = Autodesk.Revit.DB.Line.CreateUnbound(ptOrigin, vtElemLoc);
			XYZ ptProj = PointToPlane(ptOrigin, acActiveView.ViewDirection, ptUser);
			return lineNoBound.Project(ptProj).XYZPoint;
		}
		/// <summary>
		/// 用点的参数描述平面，在平面上对象用户选取点的投影点
		/// </summary>
		/// <param name="ptPlaneOrigin">平面过的点</param>
		/// <param name="vtPlane">平面向量</param>
		/// <param name="ptUser">用户选取点</param>
		public XYZ PointToPlane(XYZ ptPlaneOrigin, XYZ vtPlane, XYZ ptUser)
		{
			// The line through ptUser along the plane normal meets the plane at a right angle. Its
			// point closest to ptPlaneOrigin is therefore where ptUser lands on the plane.
			Autodesk.Revit.DB.Line lineNoBound = Autodesk.Revit.DB.Line.CreateUnbound(ptUser, vtPlane);
			return lineNoBound.Project(ptPlaneOrigin).XYZPoint;
		}

		/// <summary>
		/// Returns after base drawing unless the end point is being picked and a cursor position is
		/// known. The cursor is snapped by the same rules as GetResetPoint, and m_ptCur is
		/// overwritten with the snapped client point, so the line follows the snapped position.
		/// </summary>
		public override void Draw(PaintEventArgs paintEventArgs)
		{
			base.Draw(paintEventArgs);

			if (m_ptCur.IsEmpty || JigStage != MoveDiretionLineJig.EStage.eEndPt)
			{
				return;
			}

			XYZ ptRevitCur = Client2Revit(m_ptCur);
			if (this.ResetPoint == EResetPoint.eByAngle)
			{
				ptRevitCur = JigFuncs.GetProjectPoint(UiDoc, ptRevitCur, StartPoint, this.LineAngle);
				m_ptCur = Revit2Client(ptRevitCur);
			}
			else if (this.ResetPoint == EResetPoint.eByOrtho)
			{
				ptRevitCur = GetCurveElemOrthoPoint(UiDoc, ptRevitCur, StartPoint, VecOrthoLine);
				m_ptCur = Revit2Client(ptRevitCur);
			}
			else if (this.ResetPoint == EResetPoint.eByAxis)
			{
				XYZ ptPrj = JigFuncs.GetAxisPoint(UiDoc, ptRevitCur, StartPoint);
				if (ptPrj != null)
				{
					ptRevitCur = ptPrj;
					m_ptCur = Revit2Client(ptRevitCur);
					// The axis guide is drawn only when an axis snap was found.
					DrawAxisLine(paintEventArgs.Graphics, StartPoint, ptRevitCur);
				}
			}

			XGraphics graphic = new XGraphics(paintEventArgs.Graphics, this.JigPen);
			// The jig's pen colour is saved here and restored at the end, since the pen is shared
			// with other drawing.
			Color clrTemp = graphic.m_pen.Color;
			graphic.m_pen.Color = DragLineColor;
			if (MutilLineDist.Count < 1)
			{
				float fWith = graphic.m_pen.Width;
				// The single line is drawn two pixels wide, and the previous width is restored
				// right after.
				graphic.m_pen.Width = 2;
				(new XLine2D(Revit2Client(StartPoint), m_ptCur)).Draw(graphic);
				graphic.m_pen.Width = fWith;

				if (DrawSize)
				{
					double dLength = StartPoint.DistanceTo(ptRevitCur);
					// The length is measured in Revit units, converted by feetTomm, and formatted
					// with "{0}", so a fractional result prints all its digits.
					string strSizeText = string.Format("{0}", WelviVio.LIB.NumbericTools.feetTomm(dLength));
					DrawLineSize(Revit2Client(StartPoint), Revit2Client(ptRevitCur), strSizeText, graphic);
				}
			}
			else
			{
				// With offsets, the parallel set is drawn from StartPoint to the snapped cursor,
				// and no size text is shown.
				DrawMutilLine(StartPoint, ptRevitCur, graphic);
			}
			
			graphic.m_pen.Color = clrTemp;
		}

		/// <summary>
		/// Returns an empty list when either point is null, and one line when there are no offsets.
		/// Any exception, such as Line.CreateBound rejecting a too-short segment, is swallowed, and
		/// the curves added so far are returned.
		/// </summary>
		public override List<Curve> CreateCurves()
		{
			List<Curve> lstCurves = new List<Curve>();
			try
			{
				if (StartPoint != null && EndPoint != null)
				{
					if (MutilLineDist.Count < 1)
					{
						lstCurves.Add(Line.CreateBound(StartPoint, EndPoint));
					}
					else
					{
						XYZ ptFixStart = StartPoint;
						XYZ ptFixEnd = EndPoint;
						XYZ vecSE = (ptFixEnd - ptFixStart).Normalize();
						// Rotating by -90° about the view direction gives the right-hand
						// perpendicular of the start-to-end direction as seen in the view.
						XYZ vecSE_RightHand = Transform.CreateRotation(UiDoc.ActiveView.ViewDirection, -Math.PI / 2).OfVector(vecSE);

						double dLengthTotal = 0;
						foreach (double dLength in MutilLineDist)
						{
							dLengthTotal += dLength;
						}
						// Example with distances {100, 200} (total 300): eLeft puts lines at 0,
						// 100 and 300 to the right of the picked line. eMiddle shifts by 150,
						// giving -150, -50 and 150. eRight shifts by 300, giving -300, -200 and 0.
						double dPointFix = 0;
						switch (PointAlignType)
						{
						case AlignType.eLeft:
							{ dPointFix = 0; }
							break;
						case AlignType.eMiddle:
							{ dPointFix = dLengthTotal / 2; }
							break;
						case AlignType.eRight:
							{ dPointFix = dLengthTotal; }
							break;
						default:
							break;
						}

						ptFixStart -= (vecSE_RightHand * dPointFix);
						ptFixEnd -= (vecSE_RightHand * dPointFix);

						// The end lines close the set at both ends and span its total width.
						if (DrawEndLine)
						{
							XYZ ptStartExt = ptFixStart + (vecSE_RightHand * dLengthTotal);
							XYZ ptEndExt = ptFixEnd + (vecSE_RightHand * dLengthTotal);
							lstCurves.Add(Line.CreateBound(ptFixStart, ptStartExt));
							lstCurves.Add(Line.CreateBound(ptFixEnd, ptEndExt));
						}

						lstCurves.Add(Line.CreateBound(ptFixStart, ptFixEnd));
						// Each distance is the gap from the previous line, so offsets accumulate.
						foreach (double dLength in MutilLineDist)
						{
							ptFixStart += (vecSE_RightHand * dLength);
							ptFixEnd += (vecSE_RightHand * dLength);
							lstCurves.Add(Line.CreateBound(ptFixStart, ptFixEnd));
						}
					}
				}
			}
			catch 
			{
				
			}
			return lstCurves;
		}

		/// <summary>
		/// Angle used for snapping in eByAngle mode.
		/// </summary>
		public double LineAngle
		{
			get{return m_dAngle;}
			set{m_dAngle = value;}
		}
		public XYZ StartPoint
		{
			get{return m_startPt;}
			set{m_startPt = value;}
		}
		public XYZ EndPoint
		{
			get{return m_endPt;}
			set{m_endPt = value;}
		}
		public EStage JigStage
		{
			get;
			set;
		}
		public EResetPoint ResetPoint
		{
			get;
			set;
		}
		public Color DragLineColor
		{
			get;
			set;
		}
		/// <summary>
		/// Direction used by eByOrtho snapping; null means the active view's right direction.
		/// </summary>
		public XYZ VecOrthoLine
		{
			get;
			set;
		}
		public AlignType PointAlignType
		{
			get;
			set;
		}
		/// <summary>
		/// Gaps between successive parallel lines; an empty list means a single line. Draw and
		/// CreateCurves read Count, so the list must not be null.
		/// </summary>
		public List<double> MutilLineDist
		{
			get;
			set;
		}

		/// <summary>
		/// Builds the same offset layout as CreateCurves but draws it in client coordinates; the
		/// two must stay in step for the preview to match the created curves.
		/// </summary>
		public void DrawMutilLine(XYZ ptBaseS, XYZ ptBaseE, XGraphics graphics)
		{
			Transform trans = Transform.CreateRotation(UiDoc.ActiveView.ViewDirection, -Math.PI / 2);
			XYZ vecSE = (ptBaseE - ptBaseS).Normalize();

			XYZ ptS = ptBaseS;
			XYZ ptE = ptBaseE;
			XYZ vecRightHand = trans.OfVector(vecSE);

			double dLengthTotal = 0;
			foreach (double dLength in MutilLineDist)
			{
				dLengthTotal += dLength;
			}

			double dPointFix = 0;
			switch (PointAlignType)
			{
			case AlignType.eLeft:
				{ dPointFix = 0; }
				break;
			case AlignType.eMiddle:
				{ dPointFix = dLengthTotal / 2; }
				break;
			case AlignType.eRight:
				{ dPointFix = dLengthTotal; }
				break;
			default:
					break;
			}

			ptS -= (vecRightHand * dPointFix);
			ptE -= (vecRightHand * dPointFix);

			if (DrawEndLine)
			{
				XYZ ptStartExt = ptS + (vecRightHand * dLengthTotal);
				XYZ ptEndExt = ptE + (vecRightHand * dLengthTotal);

				XLine2D SEExt = new XLine2D(Revit2Client(ptS), Revit2Client(ptStartExt));
				XLine2D EEExt = new XLine2D(Revit2Client(ptE), Revit2Client(ptEndExt));
				SEExt.Draw(graphics);
				EEExt.Draw(graphics);
			}
			
			(new XLine2D(Revit2Client(ptS), Revit2Client(ptE))).Draw(graphics);
			foreach (double dLength in MutilLineDist)
			{
				ptS += (vecRightHand * dLength);
				ptE += (vecRightHand * dLength);
				(new XLine2D(Revit2Client(ptS), Revit2Client(ptE))).Draw(graphics);
			}
		}

		/// <summary>
		/// In the offset layout, adds segments that join all parallel lines at both ends.
		/// </summary>
		public bool DrawEndLine
		{
			get;
			set;
		}
		/// <summary>
		/// Shows a length dimension on the single dragged line.
		/// </summary>
		public bool DrawSize
		{
			get;
			set;
		}

		/// <summary>
		/// These static properties are shared by all instances and reassigned by every constructor.
		/// </summary>
		public static int SizeOffset { get; set; }
		public static int BorderLength { get; set; }
		public static Font SizeFont { get; set; }
		public static StringFormat TextFormat { get; set; }
		public static SolidBrush SizeTextBrush { get; set; }
		public static Color SizeLineColor { get; set; }

		/// <summary>
		/// Works in client pixels, and returns after sorting the endpoints if they are under 10
		/// pixels apart. It draws two extension lines from SizeOffset to SizeOffset + BorderLength
		/// off the line, a dimension line joining them and extended by SizeOffset at each end, tick
		/// marks, and rotated text beyond the extension lines. The pen colour is restored
		/// afterwards.
		/// </summary>
		public static void DrawLineSize(Point ptStart, Point ptEnd, string strSizeText, XGraphics graphics)
		{
			SortTwoPoint(ref ptStart, ref ptEnd);
			if (TwoPointDist(ptStart, ptEnd) < 10)
			{
				return;
			}

			double dAngle = TwoPointAngle(ptStart, ptEnd);
			double dRightAngle = dAngle + Math.PI / 2;
			Color colorPen = graphics.m_pen.Color;
			graphics.m_pen.Color = MoveDiretionLineJig.SizeLineColor;

			Point ptS = OffsetPoint(ptStart, dRightAngle, SizeOffset);
			Point ptE = OffsetPoint(ptEnd, dRightAngle, SizeOffset);

			Point ptS2 = OffsetPoint(ptS, dRightAngle, BorderLength);
			XLine2D line = new XLine2D(ptS, ptS2);
			line.Draw(graphics);

			Point ptE2 = OffsetPoint(ptE, dRightAngle, BorderLength);
			XLine2D line2 = new XLine2D(ptE, ptE2);
			line2.Draw(graphics);

			// With SizeOffset 6 and BorderLength 43, the extension lines run from 6 to 49 pixels
			// off the line and the dimension line sits at 43.
			Point ptStartTick = OffsetPoint(ptS, dRightAngle, BorderLength - SizeOffset);
			Point ptEndTick = OffsetPoint(ptE, dRightAngle, BorderLength - SizeOffset);

			XLine2D lineTick = new XLine2D(OffsetPoint(ptStartTick, dAngle, -SizeOffset), OffsetPoint(ptEndTick, dAngle, SizeOffset));
			lineTick.Draw(graphics);

			XLine2D lineTickTtart = new XLine2D(OffsetPoint(ptStartTick, dAngle + 45, SizeOffset), OffsetPoint(ptStartTick, dAngle + 45, -SizeOffset));
			lineTickTtart.Draw(graphics);

			XLine2D lineTickEnd = new XLine2D(OffsetPoint(ptEndTick, dAngle + 45, SizeOffset), OffsetPoint(ptEndTick, dAngle + 45, -SizeOffset));
			lineTickEnd.Draw(graphics);

			// The text anchor is midway along the line, half a font height beyond the end of the
			// extension lines.
			Point ptTextStart = OffsetPoint(OffsetPoint(ptS, dAngle, TwoPointDist(ptStart, ptEnd)/2), dRightAngle, BorderLength + (int)(SizeFont.Height / 2.0));
			PointF ptText = new PointF(ptTextStart.X, ptTextStart.Y);
			graphics.m_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
			// Converts the radian angle to degrees and negates it for Matrix.RotateAt.
			float fAngle = (float)((-dAngle) / Math.PI * 180);
			// Graphics.Transform returns a copy, so editing matrixNew leaves the saved matrix
			// intact until it is assigned back.
			System.Drawing.Drawing2D.Matrix matrixOld = graphics.m_graphics.Transform;
			System.Drawing.Drawing2D.Matrix matrixNew = graphics.m_graphics.Transform;
			matrixNew.RotateAt(fAngle, ptText);
			graphics.m_graphics.Transform = matrixNew;

			graphics.m_graphics.DrawString(strSizeText, SizeFont, SizeTextBrush, ptText, TextFormat);
			graphics.m_graphics.Transform = matrixOld;

			graphics.m_pen.Color = colorPen;
		}

		/// <summary>
		/// Draws the same dimension graphics as DrawLineSize from the two client points.
		/// </summary>
		public static void DrawLinesSize(Point ptStart, Point ptEnd, string strSizeText, XGraphics graphics, XYZ pt, XYZ ptCur)
		{
			SortTwoPoint(ref ptStart, ref ptEnd);
			if (TwoPointDist(ptStart, ptEnd) < 10)
			{
				return;
			}

			double dAngle = TwoPointAngle(ptStart, ptEnd);
			double dRightAngle = dAngle + Math.PI / 2;
			Color colorPen = graphics.m_pen.Color;
			graphics.m_pen.Color = MoveDiretionLineJig.SizeLineColor;

			Point ptS = OffsetPoint(ptStart, dRightAngle, SizeOffset);
			Point ptE = OffsetPoint(ptEnd, dRightAngle, SizeOffset);

			Point ptS2 = OffsetPoint(ptS, dRightAngle, BorderLength);
			XLine2D line = new XLine2D(ptS, ptS2);
			line.Draw(graphics);

			Point ptE2 = OffsetPoint(ptE, dRightAngle, BorderLength);
			XLine2D line2 = new XLine2D(ptE, ptE2);
			line2.Draw(graphics);

			Point ptStartTick = OffsetPoint(ptS, dRightAngle, BorderLength - SizeOffset);
			Point ptEndTick = OffsetPoint(ptE, dRightAngle, BorderLength - SizeOffset);

			XLine2D lineTick = new XLine2D(OffsetPoint(ptStartTick, dAngle, -SizeOffset), OffsetPoint(ptEndTick, dAngle, SizeOffset));
			lineTick.Draw(graphics);

			XLine2D lineTickTtart = new XLine2D(OffsetPoint(ptStartTick, dAngle + 45, SizeOffset), OffsetPoint(ptStartTick, dAngle + 45, -SizeOffset));
			lineTickTtart.Draw(graphics);

			XLine2D lineTickEnd = new XLine2D(OffsetPoint(ptEndTick, dAngle + 45, SizeOffset), OffsetPoint(ptEndTick, dAngle + 45, -SizeOffset));
			lineTickEnd.Draw(graphics);

			Point ptTextStart = OffsetPoint(OffsetPoint(ptS, dAngle, TwoPointDist(ptStart, ptEnd) / 2), dRightAngle, BorderLength + (int)(SizeFont.Height / 2.0));
			PointF ptText = new PointF(ptTextStart.X, ptTextStart.Y);
			graphics.m_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
			float fAngle = (float)((-dAngle) / Math.PI * 180);
			System.Drawing.Drawing2D.Matrix matrixOld = graphics.m_graphics.Transform;
			System.Drawing.Drawing2D.Matrix matrixNew = graphics.m_graphics.Transform;
			matrixNew.RotateAt(fAngle, ptText);
			graphics.m_graphics.Transform = matrixNew;

			graphics.m_graphics.DrawString(strSizeText, SizeFont, SizeTextBrush, ptText, TextFormat);
			graphics.m_graphics.Transform = matrixOld;

			graphics.m_pen.Color = colorPen;
		}

		/// <summary>
		/// Chooses which side of the picked line the parallel set extends to, via the switch in
		/// CreateCurves and DrawMutilLine.
		/// </summary>
		public enum AlignType
		{
			eMiddle = 0,
			eLeft = 1,
			eRight = 2,
		}

		/// <summary>
		/// Draw paints the preview only in eEndPt, which PickEndPoint sets while picking.
		/// </summary>
		public enum EStage
		{
			eNoOper = 0,
			eStartPt = 1,
			eEndPt = 2,
		}
	};
}

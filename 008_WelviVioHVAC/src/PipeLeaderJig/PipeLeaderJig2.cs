/*
 * Lets the user pick a pipe and then a point in a Revit view, and draws a live preview while they
 * do. The preview is a circle around the cursor. When the pipe data is marked as lead, it also
 * draws a line from the circle's edge to the cursor's projection onto the pipe. Draw returns early
 * while PickedPipe is null, so TryPickPipe must succeed first. Draw recomputes circleRadius on
 * each paint before calling GetLeaderPoint, which reads that field.
 */
using System;
using System.Runtime.CompilerServices;
using TelviNex;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using System.Windows.Forms;
using System.Drawing;
using Point = System.Drawing.Point;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.HVAC;
namespace PipeLeaderJig
{
	internal class PipeLeaderJig2 : XUiJigBase
	{
		private int circleRadius;

		public XYZ PickedPoint;

		public Reference PickedPipe;

		private UIDocument uiDocument;

		private InHomePipeData pipeData;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PipeLeaderJig2(UIDocument uiDoc, InHomePipeData data)
			: base(uiDoc)
		{
			circleRadius = 15;
			PickedPoint = XYZ.Zero;
			uiDocument = uiDoc;
			pipeData = data;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryPickPipe()
		{
			try
			{
				// A cancelled or failed pick throws. The catch turns that into false and leaves
				// PickedPipe unchanged.
				PickedPipe = uiDocument.Selection.PickObject(ObjectType.Element, new PipeFilter(), global::ResourceStrings.StringLookup.eCLVzwms7H(2016));
			}
			catch
			{
				return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryPickPoint()
		{
			try
			{
				// On failure PickedPoint keeps its previous value, which is XYZ.Zero until a pick
				// succeeds.
				PickedPoint = uiDocument.Selection.PickPoint(global::ResourceStrings.StringLookup.eCLVzwms7H(2034));
			}
			catch
			{
				return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Draw(PaintEventArgs e)
		{
			base.Draw(e);
			// Nothing is drawn until there is a cursor position and a picked pipe.
			if (m_ptCur.IsEmpty || e == null || PickedPipe == null)
			{
				return;
			}
			try
			{
				circleRadius = CalculateCircleRadius();
				XGraphics xg = new XGraphics(e.Graphics, base.JigPen);
				new XCircle2D(m_ptCur, circleRadius).Draw(xg);
				if (pipeData != null && pipeData.IsLead)
				{
					Point pt = new Point(m_ptCur.X, m_ptCur.Y);
					XYZ projectPoint = GetLeaderPoint(ref pt, PickedPipe);
					if (projectPoint != null)
					{
						new XLine2D(pt, Revit2Client(projectPoint)).Draw(xg);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int CalculateCircleRadius()
		{
			double markerLength = 1.9685039370078738;
			// The model length scales with the view scale divided by 100. At scale 50 it halves
			// and at 200 it doubles, so the circle stays about the same size on screen.
			markerLength = markerLength * uiDocument.ActiveView.Scale / 100.0;
			XYZ startPoint = Client2Revit(m_ptCur);
			XYZ endPoint = new XYZ(startPoint.X + markerLength, startPoint.Y, startPoint.Z);
			Point p = Revit2Client(endPoint);
			// The radius is the pixel distance between the cursor and that offset point after it
			// is converted back to screen coordinates.
			return Convert.ToInt32(Math.Sqrt((double)(Math.Abs(m_ptCur.X - p.X) * Math.Abs(m_ptCur.X - p.X) + Math.Abs(m_ptCur.Y - p.Y) * Math.Abs(m_ptCur.Y - p.Y))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private XYZ GetLeaderPoint(ref Point point, Reference pipeReference)
		{
			try
			{
				if (pipeReference == null)
				{
					return null;
				}
				// Z is dropped so the projection is done in plan.
				XYZ cursorPoint = new XYZ(Client2Revit(point).X, Client2Revit(point).Y, 0.0);
				Curve curve = ((uiDocument.Document.GetElement(pipeReference.ElementId) as Pipe).Location as LocationCurve).Curve;
				// Both pipe endpoints are flattened to Z = 0 as well, so only X and Y affect the
				// projection.
				XYZ projectPoint = new ObmeMex(new XYZ(curve.GetEndPoint(0).X, curve.GetEndPoint(0).Y, 0.0), new XYZ(curve.GetEndPoint(1).X, curve.GetEndPoint(1).Y, 0.0)).GetProject(cursorPoint);
				if (projectPoint == null)
				{
					return null;
				}
				// No leader is drawn when the projected point falls inside the circle.
				if (Math.Sqrt((double)(Math.Abs(point.X - Revit2Client(projectPoint).X) * Math.Abs(point.X - Revit2Client(projectPoint).X) + Math.Abs(point.Y - Revit2Client(projectPoint).Y) * Math.Abs(point.Y - Revit2Client(projectPoint).Y))) <= (double)circleRadius)
				{
					return null;
				}
				Point topPoint = new Point(point.X, point.Y + circleRadius);
				Point bottomPoint = new Point(point.X, point.Y - circleRadius);
				Point rightPoint = new Point(point.X + circleRadius, point.Y);
				Point leftPoint = new Point(point.X - circleRadius, point.Y);
				// After these checks, point is the circle point (top, bottom, right or left)
				// nearest the projection in model space. Ties keep the earlier candidate. Because
				// point is passed by ref, Draw starts its line there.
				point = topPoint;
				if (Client2Revit(point).DistanceTo(projectPoint) > Client2Revit(bottomPoint).DistanceTo(projectPoint))
				{
					point = bottomPoint;
				}
				if (Client2Revit(point).DistanceTo(projectPoint) > Client2Revit(rightPoint).DistanceTo(projectPoint))
				{
					point = rightPoint;
				}
				if (Client2Revit(point).DistanceTo(projectPoint) > Client2Revit(leftPoint).DistanceTo(projectPoint))
				{
					point = leftPoint;
				}
				return projectPoint;
			}
			catch
			{
				return null;
			}
		}
	}
}

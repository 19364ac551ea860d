/*
 * Draws a live preview of pipe level-marking lines in a Revit view while the cursor moves. On each
 * repaint it takes the current cursor point and moves it to the start point's height. It then
 * passes the start and end points to one of four MarkPipeLevelUtility builders, picked by the
 * single-or-multi flag and the triangle flag. The returned lines are converted back to screen
 * coordinates and stroked with the jig pen. StartPoint must be set before the first repaint.
 * Callers read TagLocation, directionVector and resultLines afterwards to get the result of the
 * last preview.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using System.Windows.Forms;
using TelviNex;
using System;

namespace WelviVio.HVAC.LevelIndependentTag
{
    public class CreatePipeLevelLinesJin : XUiJigBase
    {
        /// <summary>
        /// The builders rewrite this through ref on every repaint, so TagLocation always reports
        /// the position from the most recent cursor point, not a fixed value.
        /// </summary>
        XYZ tagLocation;
        public XYZ TagLocation { get { return tagLocation; } }

        public XYZ StartPoint { get; set; }
        /// <summary>
        /// Passed by ref to every builder and overwritten on each repaint, like tagLocation.
        /// </summary>
        public DirectionVector directionVector;
        /// <summary>
        /// Only the two multi-selection builders read this; the single-selection branches ignore
        /// it.
        /// </summary>
        public XYZ mutilDirection;
        /// <summary>
        /// Only the single-selection triangle builder receives this; the other three branches never
        /// pass it on.
        /// </summary>
        public double movingDistance;
        /// <summary>
        /// Only the multi-selection lead-wire builder receives this list.
        /// </summary>
        public List<Element> selectedElements;

        ObmeMex obmeMex;
        Autodesk.Revit.DB.View view;
        /// <summary>
        /// Rebuilt from scratch on each repaint, so after the jig ends it holds only the lines of
        /// the last preview.
        /// </summary>
        public List<Line> resultLines;

        /// <summary>
        /// 新线单选或多选
        /// </summary>
        bool single;

        /// <summary>
        /// /新线是否三角形
        /// </summary>
        bool triangle;

        /// <summary>
        /// 是否有引线
        /// </summary>
        bool hasLeadWire;

        /// <summary>
        /// All geometry fields start as empty objects so Draw can pass them by ref before any
        /// caller has set them; StartPoint is the exception and stays null until assigned.
        /// </summary>
        public CreatePipeLevelLinesJin(UIDocument uiDoc, Autodesk.Revit.DB.View view, ObmeMex obmeMex, bool single, bool triangle, bool hasLeadWire)
            : base(uiDoc)
        {
            tagLocation = new XYZ();
            directionVector = new DirectionVector();
            mutilDirection = new XYZ();
            selectedElements = new List<Element>();
            resultLines = new List<Line>();

            this.view = view;
            this.single = single;
            this.triangle = triangle;
            this.hasLeadWire = hasLeadWire;
            this.obmeMex = obmeMex;
        }

        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);

            // Nothing is drawn until the base class has recorded a cursor point. A null StartPoint
            // is not checked here; it throws inside the try below and is caught there.
            if (!m_ptCur.IsEmpty && paintEventArgs != null)
            {
                try
                {
                    resultLines.Clear();
                    // Both the instance list and the shared static leader list are emptied, so
                    // lines from the previous cursor position don't pile up across repaints.
                    MarkPipeLevelUtility.leaderLines.Clear();
                    var revitPoint = base.Client2Revit(m_ptCur);
                    // Keeps the preview flat at the start height. For example, a start of (0,0,3)
                    // and a cursor mapped to (5,2,z) give an end of (5,2,3), whatever z is.
                    var endPoint = new XYZ(revitPoint.X, revitPoint.Y, StartPoint.Z);
                    if (single)//单选
                    {
                        if (triangle)//新线是否三角形 
                        {
                            resultLines = MarkPipeLevelUtility.DrawTriangle(view, StartPoint, endPoint, ref tagLocation, ref directionVector, hasLeadWire, obmeMex, this.movingDistance);
                        }
                        else
                        {
                            resultLines = MarkPipeLevelUtility.DrawLeadWire(view, StartPoint, endPoint, ref tagLocation, ref directionVector, obmeMex);
                        }
                    }
                    else
                    {
                        if (triangle)
                        {
                            resultLines = MarkPipeLevelUtility.DrawMutilSelectTriangle(view, StartPoint, endPoint, ref tagLocation, ref directionVector, obmeMex, mutilDirection);
                        }
                        else
                        {
                            resultLines = MarkPipeLevelUtility.DrawMutilSelectLeadWire(view, StartPoint, endPoint, ref tagLocation, ref directionVector, obmeMex, mutilDirection, selectedElements);
                        }
                    }
                    var graphics = new XGraphics(paintEventArgs.Graphics, base.JigPen);
                    foreach (Line line in resultLines)
                    {
                        new XLine2D(Revit2Client(line.GetHYEndPoint(0)), Revit2Client(line.GetHYEndPoint(1))).Draw(graphics);
                    }
                }
                catch (Exception ex)
                {
                    var eeee = ex.ToString();
                }
            }
        }


    }
}

/*
 * Draws a slope annotation in the active Revit view. It builds a leader line with a triangular
 * arrowhead as detail curves, and a text note showing the slope as a percentage. The text is
 * centred on the leader's midpoint, turned to follow the leader, and offset to one side of it.
 * DrawSlopeTag runs the three steps in a fixed order, because each step reads the list the
 * previous one filled, and the last step groups the curves with the text.
 */
using Autodesk.Revit.DB;
using WelviVio;
using WelviVio.Revit;
using SystemDiagramNew.Utils;
using System.Collections.Generic;
using System;
using WelviVio.LIB;

namespace BrideRex
{
    public class SlopeTag
    {
        /// <summary>
        /// 标注线长mm
        /// </summary>
        private double dTagH = 1100;
        /// <summary>
        /// 箭头长
        /// </summary>
        private double dJtWidth = 200;
        /// <summary>
        /// 箭头高
        /// </summary>
        private double dJtHeight = 300;
        /// <summary>
        /// Filled by CreatSlopeTag and read by CreatSlopeTagDCs; it stays null until then.
        /// </summary>
        private List<Line> lstLines;
        private List<DetailCurve> lstDetails;
        private Document doc;

        private XYZ ptLocation;
        private XYZ ptDirection;
        private double dSlopeValue;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SlopeTag(Document doc, XYZ ptLocation, XYZ ptDirection, double dSlopeValue)
        {
            // ptDirection is scaled directly into distances, so it must be unit length for the
            // millimetre sizes to hold.
            this.doc = doc;
            this.ptLocation = ptLocation;
            this.ptDirection = ptDirection;
            this.dSlopeValue = dSlopeValue;
        }

        public void DrawSlopeTag() {
            // Any exception from the three steps is swallowed, so the call returns normally
            // whether or not the tag was drawn.
            try
            {
                CreatSlopeTag();
                CreatSlopeTagDCs();
                CreatSlopeTagText();
            }
            catch (Exception)
            {
            }
        }

        private void CreatSlopeTag()
        {
            lstLines = new List<Line>();

            // These are perpendiculars in plan. For direction (1,0,0), left is (0,1,0) and right
            // is (0,-1,0).
            XYZ YZ_d90_left = new XYZ(-ptDirection.Y, ptDirection.X, ptDirection.Z).Normalize();
            XYZ YZ_d90_right = new XYZ(ptDirection.Y, -ptDirection.X, ptDirection.Z).Normalize();
            XYZ ptTextCenter = ptLocation.Add(NumbericTools.mmToFeet(dTagH) * ptDirection);
            // With the defaults, the leader ends at 1100 mm, which is the arrow tip, and the
            // arrowhead base is centred 300 mm back at 800 mm, 200 mm wide.
            XYZ ptJTJCenter = ptLocation.Add(NumbericTools.mmToFeet(dTagH - dJtHeight) * ptDirection);
            XYZ ptJTright = ptJTJCenter.Add(NumbericTools.mmToFeet(dJtWidth * 0.5) * YZ_d90_left);
            XYZ ptJTleft = ptJTJCenter.Add(NumbericTools.mmToFeet(dJtWidth * 0.5) * YZ_d90_right);

            lstLines.Add(Line.CreateBound(ptLocation, ptTextCenter));
            lstLines.Add(Line.CreateBound(ptTextCenter, ptJTright));
            lstLines.Add(Line.CreateBound(ptJTright, ptJTleft));
            lstLines.Add(Line.CreateBound(ptJTleft, ptTextCenter));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreatSlopeTagDCs()
        {
            lstDetails = new List<DetailCurve>();
            foreach (Line item in lstLines)
            {
                lstDetails.Add(doc.Create.NewDetailCurve(doc.ActiveView, item));
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreatSlopeTagText()
        {
            TextNoteType mTextNoteType = Geometry2.GeometryHelper.FindTextNoteTypeByName("3.5mmHei_0.7字宽", doc);
            if (mTextNoteType == null) {
                mTextNoteType = SystemDiagramNew.Utils.RevitUtils.CreateTextNoteType(doc, 3.5, 0.7, "3.5mmHei_0.7字宽");
            }
            // The slope is shown with two decimals, so 2.5 becomes "2.50%". It is placed at
            // ptLocation only until it is moved below.
            TextNote mTextNote = TextNote.Create(doc,doc.ActiveView.Id, ptLocation, dSlopeValue.ToString("F2")+"%", mTextNoteType.Id);
            // Regenerating first makes Width, Height and Coord reflect the new note before they
            // are measured.
            doc.Regenerate();
            //get width&height of textnote,and its left-under point
            View view = doc.ActiveView;
            double width = mTextNote.Width * view.Scale;
            double height = mTextNote.Height * view.Scale;
            XYZ ptText = mTextNote.Coord;
            XYZ textNoteXAxis = mTextNote.BaseDirection.Normalize();
            XYZ textNoteYAxis = mTextNote.UpDirection.Normalize();

            //move ptText
            XYZ ptToMove = ptLocation.Add(NumbericTools.mmToFeet(dTagH*0.5) * ptDirection);
            // Coord plus half the width along the base direction, minus half the height along the
            // up direction, is treated as the text centre. The move puts that centre on the leader
            // midpoint, 550 mm out.
            XYZ ptText2 = ptText.Add(0.5 * width * textNoteXAxis).Subtract(0.5 * height * textNoteYAxis);
            ElementTransformUtils.MoveElement(doc, mTextNote.Id, ptToMove.Subtract(ptText2));
            doc.Regenerate();

            //textnode rotate around ptToMove
            Line lineToRotate = Line.CreateUnbound(ptToMove, XYZ.BasisZ);
            double angle = 0;
            // The angle is chosen so text never reads upside down. For (0.707,0.707) the angle is
            // +45°. For (-0.707,0.707) it is measured to -X and negated, giving -45°.
            if (-1 < ptDirection.Y && 1 >= ptDirection.Y &&  ptDirection.X >= 0)
            {
                angle = ptDirection.AngleTo(new XYZ(1, 0, 0));
                if (!(0 <= ptDirection.Y))
                {
                    angle = -angle;
                }
            }
            else {
                angle = ptDirection.AngleTo(new XYZ(-1, 0, 0));
                if (0 <= ptDirection.Y)
                {
                    angle = -angle;
                }
            }

            // The note rotates about a vertical axis through the midpoint, so its centre stays
            // put.
            ElementTransformUtils.RotateElement(doc, mTextNote.Id, lineToRotate, angle);
            doc.Regenerate();
            //上移textnode的y高度
            double factorTextY = 1;
            // The up direction is read again after rotating, so the note moves one text height
            // perpendicular to the leader and not onto it.
            XYZ rotatedYAxis = mTextNote.UpDirection.Normalize();
            XYZ moveVector = factorTextY * height * rotatedYAxis;
            ElementTransformUtils.MoveElement(doc, mTextNote.Id, moveVector);
            //create elementset
            ElementSet elemSet = new ElementSet();
            foreach (DetailCurve item in lstDetails)
            {
                elemSet.Insert(item);
            }
            elemSet.Insert(mTextNote);
            // The four detail curves and the text note are grouped together.
            doc.CreatHYGroup(elemSet);
        }


    }
}

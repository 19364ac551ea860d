/*
 * Rotates a text note inside a Revit transaction and can then shift it so that a point under its
 * text lands back where it was. TryRoateTextNote packs its arguments into a TextNoteRotationState
 * and hands RoateTextNote to RevitTransactionManger.DoTransaction, which calls it back with that
 * state. DoRoate measures the note's box from Coord, Width, Height and alignment. It then rotates
 * the note about the view-direction axis and, if asked, regenerates, measures again and moves the
 * note.
 */
using System;
using Autodesk.Revit.DB;

using VelbeNex.TransactionUtility;
using VelbeNex.XYZUtility;
using TextNoteRotation;

namespace VelbeNex.ElementEditUtility.TextNoteEditUtility
{
    /// <summary>
    /// 注释旋转工具类
    /// </summary>
    public static class TextNoteRoateUtility
    {
        /// <summary>
        /// Returns the bool from DoTransaction. The exception reported through its out argument
        /// stays here and does not reach the caller. dInputAngle goes straight to RotateElement, so
        /// it is in radians.
        /// </summary>
        public static bool TryRoateTextNote(TextNote inputTextNote, double dInputAngle, bool ifUseSubTransaction = false, bool ifAlinBottomPostion = true)
        {
            TextNoteRotationState paramBox = new TextNoteRotationState();
            paramBox.TextNote = inputTextNote;
            paramBox.Angle = dInputAngle;
            paramBox.AlignBottomPosition = ifAlinBottomPostion;

            TransactionWorkDelegate deleRate = new TransactionWorkDelegate(RoateTextNote);
            System.Exception outException = null;           
            
            return RevitTransactionManger.DoTransaction(inputTextNote.Document, deleRate, paramBox, out outException, ifUseSubTransaction, null);
        }

        private static bool RoateTextNote(object param)
        {
            // param must be the TextNoteRotationState built in TryRoateTextNote; any other object
            // becomes null through the as cast.
            return DoSomeWorkRoate(param as TextNoteRotationState);
        }

        private static bool DoSomeWorkRoate(TextNoteRotationState paramBox)
        {
            DoRoate(paramBox.TextNote, paramBox.Angle, paramBox.AlignBottomPosition);
            // Returns true whenever DoRoate finishes; problems surface only as exceptions.
            return true;
        }

        private static void DoRoate(TextNote inputTextNote, double dInputAngle, bool bInputAlignBottom)
        {            
            Document doc = inputTextNote.Document;

            double dlen;
            double dheight;
            XYZ ptSrcPos;
            SizeAndPosition(inputTextNote, out dlen, out dheight, out ptSrcPos);

            XYZ ptleft;
            XYZ ptright;

            // Both measurements are taken before rotating, because the pre-rotation ptright is the
            // spot the note is moved back onto.
            BottomLeftAndRight(inputTextNote, out ptleft, out ptright);

            DoSomeRotate(inputTextNote, dInputAngle, doc, dlen, dheight, ptSrcPos);

            if (bInputAlignBottom)
            {
                // Regenerating first lets the second measurement read the rotated note's Coord,
                // BaseDirection and UpDirection.
                doc.Regenerate();
                DoSomeAlignBottom(inputTextNote, doc, ptright);
            }
        }

        private static void DoSomeAlignBottom(TextNote inputTextNote, Document doc, XYZ ptright)
        {
            inputTextNote = doc.GetElement(inputTextNote.Id) as TextNote;

            XYZ ptleftNew;
            XYZ ptrightNew;
            BottomLeftAndRight(inputTextNote, out ptleftNew, out ptrightNew);

            // The new point nearer the old ptright is the anchor, and a tie picks ptrightNew
            // because the test is strictly greater. For example, if the old ptright is 0 from
            // ptleftNew and 2 from ptrightNew, ptleftNew is the anchor and the move below is zero.
            XYZ gTptRightAnchor = ptright.DistanceTo(ptrightNew) > ptright.DistanceTo(ptleftNew) ? ptleftNew : ptrightNew;

            XYZ ptMoveOfset = ptright - gTptRightAnchor;

            ElementTransformUtils.MoveElement(doc, inputTextNote.Id, ptMoveOfset);
        }

        private static void BottomLeftAndRight(TextNote inputTextNote, out XYZ OutBottomLeftPt, out XYZ OutBottomRightPt)
        {
            OutBottomLeftPt = null;
            OutBottomRightPt = null;

            double dlen;
            double dheight;
            XYZ ptAlignPostRight;
            SizeAndPosition(inputTextNote, out dlen, out dheight, out ptAlignPostRight);

            // With the left end at (0,0), X as base, Y as up, length 10 and height 2, the two
            // points are (5,0) and (5,-2).
            OutBottomLeftPt = ptAlignPostRight + inputTextNote.BaseDirection.Multiply(0.5 * dlen);
            OutBottomRightPt = OutBottomLeftPt - inputTextNote.UpDirection.Multiply(dheight);
        }

        /// <summary>
        /// 做中心点旋转
        /// </summary>
        /// <param name="inputTextNote"></param>
        /// <param name="dInputAngle"></param>
        /// <param name="doc"></param>
        /// <param name="dlen"></param>
        /// <param name="dheight"></param>
        /// <param name="gPtsrcPos"></param>
        private static void DoSomeRotate(TextNote inputTextNote, double dInputAngle, Document doc, double dlen, double dheight, XYZ gPtsrcPos)
        {
            XYZ tempOriginPos = new XYZ();
            tempOriginPos = gPtsrcPos;
            // Gives the box corner opposite gPtsrcPos; from (0,0) with length 10 and height 2
            // along X and Y, that is (10,-2).
            tempOriginPos = tempOriginPos + inputTextNote.BaseDirection.Multiply(dlen) - inputTextNote.UpDirection.Multiply(dheight);

            XYZ tempEndPos = XYZUtilityMethod.CalculatMidPoint(gPtsrcPos, tempOriginPos);
            // The axis runs along the owner view's ViewDirection, so the note turns within the
            // view plane.
            ElementTransformUtils.RotateElement(doc, inputTextNote.Id, Line.CreateUnbound(tempEndPos, (doc.GetElement(inputTextNote.OwnerViewId) as View).ViewDirection), dInputAngle);
        }

        /// <summary>
        /// 获取长高信息
        /// </summary>
        /// <param name="inputTextNote"></param>
        /// <param name="dlen"></param>
        /// <param name="dheight"></param>
        /// <param name="gPtsrcPos"></param>
        private static void SizeAndPosition(TextNote inputTextNote, out double dlen, out double dheight, out XYZ gPtsrcPos)
        {
            View tView = inputTextNote.Document.GetElement(inputTextNote.OwnerViewId) as View;
            // Width and Height are multiplied by the owner view's Scale so that they can be added
            // to Coord.
            dlen = inputTextNote.Width * tView.Scale;
            dheight = inputTextNote.Height * tView.Scale;
            gPtsrcPos = inputTextNote.Coord;
            Transform tTransform = null;
            // Moves Coord (the alignment point) back along the base direction to the text's left
            // end: by the full length for right alignment, by half for centre alignment.
            tTransform = HandleAlingment(inputTextNote, dlen, tTransform, inputTextNote.BaseDirection);

            // For left alignment tTransform stays null, so Coord is used as the left end
            // unchanged.
            if (null != tTransform)
            {
                gPtsrcPos = XYZUtilityMethod.TransformPoint(gPtsrcPos, tTransform);
            }
        }

        private static Transform HandleAlingment(TextNote inputTextNote, double dlen, Transform tTransform, XYZ inputBaseDirection)
        {
            // An alignment with no case returns the passed-in tTransform unchanged.
            switch (inputTextNote.HorizontalAlignment)
            {
                case HorizontalTextAlignment.Right:
                    tTransform = Transform.CreateTranslation(inputBaseDirection.Multiply(-dlen));
                    break;
                case HorizontalTextAlignment.Center:
                    tTransform = Transform.CreateTranslation(inputBaseDirection.Multiply(-0.5 * dlen));
                    break;
                case HorizontalTextAlignment.Left:
                    break;
            }
            return tTransform;
        }
    }


}

/*
 * Moves MEP curve elements (pipes, ducts, cable trays and, in a few places, conduits) in a Revit
 * model so that a selected element lines up with a datum element or with a level, taking its
 * options from the FrmPipeAlign form. PipeAlign is the entry point. When both elements are
 * vertical risers it calls PipeVerticalAlignmentRefPos. When both are horizontal it calls the top,
 * middle or bottom routine named by the horizontal radio string, and a mixed pair changes nothing.
 * The horizontal routines only rewrite the selected element's RBS_OFFSET_PARAM, shifting it by the
 * gap between a target elevation and the element's current top, centre or bottom. The riser
 * routine builds a temporary horizontal copy of the datum with NewPipe, pushes the selected riser
 * against it with SoldeDex, shifts it by its own radius and deletes the copy, so these calls need
 * a transaction the caller has already opened.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;

using WelviVio.Revit;
using Assist;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// The class holds no fields. Every method works only from its arguments, the form controls it
    /// reads and the Revit document reached through the elements.
    /// </summary>
    public class HYPipeAlign
    {
        /// <summary>
        /// Returns true only when the routine it dispatches to reports success. A riser paired with
        /// a horizontal element, or a horizontal option string that matches none of the three
        /// names, leaves bSuccess false and changes nothing in the model.
        /// </summary>
        public bool PipeAlign(FrmPipeAlign frmPipeAlign, Element datumPipe, Element selPipe, List<Level> lstLevel)
        {
            bool bSuccess = false;
            // Both radio selections arrive as strings naming the checked option. The vertical one
            // is passed on unchanged, and the horizontal one picks the routine below.
            string strRadHorizonAlign = frmPipeAlign.strSelHoriRad;
            string strRadVertAlign = frmPipeAlign.strSelVertRad;
            try
            {
                // IsDirectionPipe treats an element as a riser when its two end points share X and
                // Y within 0.0001 ft. It is evaluated again in the else-if, so each element can be
                // tested twice.
                if (IsDirectionPipe(datumPipe) && IsDirectionPipe(selPipe))
                {
                    // 立管对齐
                    bSuccess = PipeVerticalAlignmentRefPos(frmPipeAlign, datumPipe, selPipe, strRadVertAlign);
                }
                // 是否都为水平
                else if (!IsDirectionPipe(datumPipe) && !IsDirectionPipe(selPipe))
                {
                    // Each horizontal routine catches its own exceptions and returns false. A
                    // failure there therefore reaches the caller as a plain false, without the
                    // message box below.
                    if (strRadHorizonAlign == "RadAlignTop")
                    {
                        bSuccess = PipeAlignmentTop(frmPipeAlign, datumPipe, selPipe, lstLevel);
                    }
                    else if (strRadHorizonAlign == "RadAlignMiddle")
                    {
                        bSuccess = PipeAlignmentMiddle(frmPipeAlign, datumPipe, selPipe, lstLevel);
                    }
                    else if (strRadHorizonAlign == "RadAlignBottom")
                    {
                        bSuccess = PipeAlignmentBottom(frmPipeAlign, datumPipe, selPipe, lstLevel);
                    }
                }
                return bSuccess;
            }
            catch (Exception ex)
            {
                // Exceptions from the riser path or from IsDirectionPipe arrive here, for example
                // when an element's Location is not a LocationCurve. They are shown as the full
                // exception text and the method answers false. Anything already changed in the
                // model is left for the caller's transaction to keep or roll back.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns a copy of sourcePipe laid along a new straight line from startXYZ to endXYZ. The
        /// copy keeps whatever type and parameters CopyElement carries over. The method changes the
        /// model, so it needs an open transaction.
        /// </summary>
        public static Element NewPipe(Element sourcePipe, XYZ startXYZ, XYZ endXYZ)
        {
            Element newPipe = null;

            // Any null argument returns null before anything is copied, so the model is untouched
            // in that case.
            if (sourcePipe == null || startXYZ == null || endXYZ == null)
            {
                return null;
            }

            Document doc = sourcePipe.Document;
            HYDocument HYDoc = new HYDocument(doc);

            // The copy is made in place with a zero translation. Its location curve is replaced
            // below, so where it starts does not matter.
            ICollection<ElementId> ids = ElementTransformUtils.CopyElement(doc, sourcePipe.Id, new XYZ(0d, 0d, 0d));

            // Only Pipe, Duct, CableTray and Conduit sources yield a result; for any other element
            // type newPipe stays null. If CopyElement returns several ids, the last one that casts
            // to the source's type is kept.
            foreach (ElementId id in ids)
            {
                if (sourcePipe is Pipe)
                {
                    newPipe = HYDoc.GetElement(id) as Pipe;
                }
                else if (sourcePipe is Duct)
                {
                    newPipe = HYDoc.GetElement(id) as Duct;
                }
                else if (sourcePipe is CableTray)
                {
                    newPipe = HYDoc.GetElement(id) as CableTray;
                }
                else if (sourcePipe is Conduit)
                {
                    newPipe = HYDoc.GetElement(id) as Conduit;
                }
            }

            // Regenerate is called before the copy's location curve is replaced and again
            // afterwards, so each step works on up-to-date geometry.
            doc.Regenerate();
            if (newPipe != null)
            {
                // HYGetBound builds the Line from the two given points. Assigning it to the
                // LocationCurve repositions the whole copy, whatever length and direction the
                // source had.
                Line line = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(startXYZ, endXYZ);
                (newPipe.Location as LocationCurve).Curve = line;
            }
            doc.Regenerate();

            // Moving by 0.001 ft on each axis and straight back leaves the copy's net position
            // unchanged. The pair matters only through whatever Revit updates when an element is
            // moved.
            ElementTransformUtils.MoveElement(newPipe.Document, newPipe.Id, new XYZ(0.001, 0.001, 0.001));
            ElementTransformUtils.MoveElement(newPipe.Document, newPipe.Id, -1 * new XYZ(0.001, 0.001, 0.001));

            return newPipe;
        }

        /// <summary>
        /// 管径垂直对齐
        /// </summary>
        private bool PipeVerticalAlignmentRefPos(FrmPipeAlign e, Element datumPipe, Element selPipe, string strRadVertAlign)
        {
            // Lines two risers up in plan. A temporary horizontal copy of the datum is placed
            // beside the datum's first end point, the selected riser is pushed onto it, and the
            // riser is then shifted by its own radius plus insulation. Each option string names
            // which side of the datum to use. bSuccess becomes true only inside one of the six
            // named branches.
            Document doc = datumPipe.Document;
            bool bSuccess = false;
            // The riser test is repeated here. If either element is horizontal, the method does
            // nothing and returns false, even when it is called directly.
            if (IsDirectionPipe(datumPipe) && IsDirectionPipe(selPipe))
            {
                Line lineDatumPipe = (datumPipe.Location as LocationCurve).Curve as Line;
                Line lineSelPipe = (selPipe.Location as LocationCurve).Curve as Line;

                // s1, the point GetHYEndPoint returns for index 0 of the datum's line, anchors
                // every temporary line built below.
                XYZ s1 = RevitDocumentExtension.GetHYEndPoint(lineDatumPipe, 0);
                XYZ e1 = RevitDocumentExtension.GetHYEndPoint(lineDatumPipe, 1);
                XYZ s2 = RevitDocumentExtension.GetHYEndPoint(lineSelPipe, 0);
                XYZ e2 = RevitDocumentExtension.GetHYEndPoint(lineSelPipe, 1);

                Element pipeCopy = null;

                // These are unit vectors along +Y, -Y, -X and +X in model coordinates. All offsets
                // below are built from them, so the sides are fixed to the model axes rather than
                // to the view.
                XYZ onePlus = new XYZ(0, 1, 0);
                XYZ oneMinus = new XYZ(0, -1, 0);
                XYZ xMinus = new XYZ(-1, 0, 0);
                XYZ xPlus = new XYZ(1, 0, 0);
                double dDatumPipeDiameter;
                double dSelPipeDiameter;
                Autodesk.Revit.DB.View view = doc.ActiveView;
                RevitVersionFuncs.CreatePlanByNormalAndOrigin(view.ViewDirection, view.Origin);

                // Insulation widens a riser only when the form's insulation box is checked and
                // that element has the reference-insulation parameter. Otherwise both thicknesses
                // stay 0.
                double datumPipeInsulationThickness = 0.0;
                double selPipeInsulationThickness = 0.0;

                if (e.chkHeatInsulation.Checked)
                {
                    if (datumPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                        datumPipeInsulationThickness = datumPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble();
                    if (selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                        selPipeInsulationThickness = selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble();
                }

                // RadAlignRightRef: the temporary line runs parallel to X, 20 ft long and centred
                // on s1. It is offset toward +Y by the datum's radius plus insulation, so it lies
                // along the datum's +Y edge.
                if (strRadVertAlign == "RadAlignRightRef")
                {
                    // The riser's width along Y comes from its bounding box in the active view.
                    // Both corners are flattened to Z = 0 and their X set to 0, so the distance is
                    // |Max.Y - Min.Y|. For example, a box spanning Y 9.75 to 10.25 gives a width
                    // of 0.5 ft.
                    BoundingBoxXYZ bbDatum = datumPipe.get_BoundingBox(doc.ActiveView);
                    XYZ v1Datum = new XYZ(bbDatum.Max.X, bbDatum.Max.Y, 0);
                    XYZ v2Datum = new XYZ(bbDatum.Min.X, bbDatum.Min.Y, 0);

                    XYZ hyV1Datum = new XYZ(0, v1Datum.Y, v1Datum.Z);
                    XYZ hyV2Datum = new XYZ(0, v2Datum.Y, v2Datum.Z);
                    dDatumPipeDiameter = hyV1Datum.DistanceTo(hyV2Datum);

                    BoundingBoxXYZ bbSel = selPipe.get_BoundingBox(doc.ActiveView);
                    XYZ v1Sel = new XYZ(bbSel.Max.X, bbSel.Max.Y, 0);
                    XYZ v2Sel = new XYZ(bbSel.Min.X, bbSel.Min.Y, 0);

                    XYZ hyV1Sel = new XYZ(0, v1Sel.Y, v1Sel.Z);
                    XYZ hyV2Sel = new XYZ(0, v2Sel.Y, v2Sel.Z);
                    dSelPipeDiameter = hyV1Sel.DistanceTo(hyV2Sel);

                    // Example: s1 = (10, 20, z), datum width 0.5 ft and no insulation give a copy
                    // running from (0, 20.25, z) to (20, 20.25, z).
                    XYZ ptNewPipeStart = s1 + (dDatumPipeDiameter / 2 + datumPipeInsulationThickness) * onePlus + 10 * xMinus;
                    XYZ ptNewPipeEnd = s1 + (dDatumPipeDiameter / 2 + datumPipeInsulationThickness) * onePlus + 10 * xPlus;
                    // pipeCopy is a real model element made from the datum. It exists only as a
                    // line for SoldeDex to measure against and is deleted after the branches.
                    pipeCopy = NewPipe(datumPipe, ptNewPipeStart, ptNewPipeEnd);
                    // This is the same move-and-return as inside NewPipe, here by 0.00001 ft, so
                    // the copy's net position does not change.
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, new XYZ(0.00001, 0.00001, 0.00001));
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));

                    // pipeCopy is horizontal, so SoldeDex takes its else branch and translates
                    // selPipe in plan onto the point GetDLineP gives on the copy's line. The
                    // following Move then steps selPipe toward -Y by its radius plus insulation.
                    // Example: if that point lies at Y 20.25 and the selected riser is 0.3 ft
                    // wide, the riser ends centred at Y 20.1, with its +Y side at 20.25.
                    SoldeDex(pipeCopy, selPipe);

                    (selPipe.Location as LocationCurve).Move((dSelPipeDiameter / 2 + selPipeInsulationThickness) * oneMinus.Normalize());
                    bSuccess = true;
                }
                else if (strRadVertAlign == "RadAlignLeftRef")
                {
                    // RadAlignLeftRef mirrors the branch above. The copy lies along the datum's -Y
                    // edge, and the selected riser is afterwards moved toward +Y by its radius
                    // plus insulation.
                    BoundingBoxXYZ bbDatum = datumPipe.get_BoundingBox(doc.ActiveView);
                    XYZ v1Datum = new XYZ(bbDatum.Max.X, bbDatum.Max.Y, 0);
                    XYZ v2Datum = new XYZ(bbDatum.Min.X, bbDatum.Min.Y, 0);

                    XYZ hyV1Datum = new XYZ(0, v1Datum.Y, v1Datum.Z);
                    XYZ hyV2Datum = new XYZ(0, v2Datum.Y, v2Datum.Z);
                    dDatumPipeDiameter = hyV1Datum.DistanceTo(hyV2Datum);

                    BoundingBoxXYZ bbSel = selPipe.get_BoundingBox(doc.ActiveView);
                    XYZ v1Sel = new XYZ(bbSel.Max.X, bbSel.Max.Y, 0);
                    XYZ v2Sel = new XYZ(bbSel.Min.X, bbSel.Min.Y, 0);

                    XYZ hyV1Sel = new XYZ(0, v1Sel.Y, v1Sel.Z);
                    XYZ hyV2Sel = new XYZ(0, v2Sel.Y, v2Sel.Z);
                    dSelPipeDiameter = hyV1Sel.DistanceTo(hyV2Sel);

                    XYZ ptNewPipeStart = s1 + (dDatumPipeDiameter / 2 + datumPipeInsulationThickness) * oneMinus + 10 * xMinus; ;
                    XYZ ptNewPipeEnd = s1 + (dDatumPipeDiameter / 2 + datumPipeInsulationThickness) * oneMinus + 10 * xPlus;

                    pipeCopy = NewPipe(datumPipe, ptNewPipeStart, ptNewPipeEnd);
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, new XYZ(0.00001, 0.00001, 0.00001));
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));

                    SoldeDex(pipeCopy, selPipe);

                    (selPipe.Location as LocationCurve).Move((dSelPipeDiameter / 2 + selPipeInsulationThickness) * onePlus.Normalize());
                    bSuccess = true;
                }
                else if (strRadVertAlign == "RadAlignUpRef")
                {
                    // RadAlignUpRef swaps the axes. Widths come from the X extent of each bounding
                    // box, the copy runs 20 ft along Y on the datum's -X side, and the selected
                    // riser is finally moved toward +X by its radius plus insulation.
                    BoundingBoxXYZ bbDatum = datumPipe.get_BoundingBox(doc.ActiveView);
                    XYZ v1Datum = new XYZ(bbDatum.Max.X, bbDatum.Max.Y, 0);
                    XYZ v2Datum = new XYZ(bbDatum.Min.X, bbDatum.Min.Y, 0);

                    // Zeroing Y instead of X makes this distance |Max.X - Min.X|, the width
                    // measured along the X axis.
                    XYZ hyV1Datum = new XYZ(v1Datum.X, 0, v1Datum.Z);
                    XYZ hyV2Datum = new XYZ(v2Datum.X, 0, v2Datum.Z);
                    dDatumPipeDiameter = hyV1Datum.DistanceTo(hyV2Datum);

                    BoundingBoxXYZ bbSel = selPipe.get_BoundingBox(doc.ActiveView);
                    XYZ v1Sel = new XYZ(bbSel.Max.X, bbSel.Max.Y, 0);
                    XYZ v2Sel = new XYZ(bbSel.Min.X, bbSel.Min.Y, 0);

                    XYZ hyV1Sel = new XYZ(v1Sel.X, 0, v1Sel.Z);
                    XYZ hyV2Sel = new XYZ(v2Sel.X, 0, v2Sel.Z);
                    dSelPipeDiameter = hyV1Sel.DistanceTo(hyV2Sel);

                    XYZ ptNewPipeStart = s1 + (dDatumPipeDiameter / 2 + datumPipeInsulationThickness) * xMinus + 10 * oneMinus;
                    XYZ ptNewPipeEnd = s1 + (dDatumPipeDiameter / 2 + datumPipeInsulationThickness) * xMinus + 10 * onePlus;
                    pipeCopy = NewPipe(datumPipe, ptNewPipeStart, ptNewPipeEnd);
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, new XYZ(0.00001, 0.00001, 0.00001));
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));

                    SoldeDex(pipeCopy, selPipe);

                    (selPipe.Location as LocationCurve).Move((dSelPipeDiameter / 2 + selPipeInsulationThickness) * xPlus.Normalize());
                    bSuccess = true;
                }
                else if (strRadVertAlign == "RadAlignDownRef")
                {
                    // RadAlignDownRef mirrors RadAlignUpRef. The copy lies on the datum's +X side,
                    // and the selected riser then moves toward -X.
                    BoundingBoxXYZ bbDatum = datumPipe.get_BoundingBox(doc.ActiveView);
                    XYZ v1Datum = new XYZ(bbDatum.Max.X, bbDatum.Max.Y, 0);
                    XYZ v2Datum = new XYZ(bbDatum.Min.X, bbDatum.Min.Y, 0);

                    XYZ hyV1Datum = new XYZ(v1Datum.X, 0, v1Datum.Z);
                    XYZ hyV2Datum = new XYZ(v2Datum.X, 0, v2Datum.Z);
                    dDatumPipeDiameter = hyV1Datum.DistanceTo(hyV2Datum);

                    BoundingBoxXYZ bbSel = selPipe.get_BoundingBox(doc.ActiveView);
                    XYZ v1Sel = new XYZ(bbSel.Max.X, bbSel.Max.Y, 0);
                    XYZ v2Sel = new XYZ(bbSel.Min.X, bbSel.Min.Y, 0);

                    XYZ hyV1Sel = new XYZ(v1Sel.X, 0, v1Sel.Z);
                    XYZ hyV2Sel = new XYZ(v2Sel.X, 0, v2Sel.Z);
                    dSelPipeDiameter = hyV1Sel.DistanceTo(hyV2Sel);

                    XYZ ptNewPipeStart = s1 + (dDatumPipeDiameter / 2 + datumPipeInsulationThickness) * xPlus + 10 * oneMinus;
                    XYZ ptNewPipeEnd = s1 + (dDatumPipeDiameter / 2 + datumPipeInsulationThickness) * xPlus + 10 * onePlus;
                    pipeCopy = NewPipe(datumPipe, ptNewPipeStart, ptNewPipeEnd);
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, new XYZ(0.00001, 0.00001, 0.00001));
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));

                    SoldeDex(pipeCopy, selPipe);

                    (selPipe.Location as LocationCurve).Move((dSelPipeDiameter / 2 + selPipeInsulationThickness) * xMinus.Normalize());
                    bSuccess = true;
                }
                else if (strRadVertAlign == "RadAlignUp")
                {
                    // RadAlignUp ignores width and insulation. The copy sits a fixed 1 ft toward
                    // -Y from s1, and after SoldeDex the riser is moved 1 ft toward +Y. If
                    // SoldeDex lands it on the copy's line, the two 1 ft steps cancel and the
                    // riser ends level with s1 along Y.
                    XYZ ptNewPipeStart = s1 + oneMinus + 10 * xMinus;
                    XYZ ptNewPipeEnd = s1 + oneMinus + 10 * xPlus;
                    pipeCopy = NewPipe(datumPipe, ptNewPipeStart, ptNewPipeEnd);
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, new XYZ(0.00001, 0.00001, 0.00001));
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));

                    SoldeDex(pipeCopy, selPipe);

                    (selPipe.Location as LocationCurve).Move(onePlus.Normalize());
                    bSuccess = true;
                }
                else if (strRadVertAlign == "RadAlignLeft")
                {
                    // RadAlignLeft does the same along X. The copy sits 1 ft toward +X, and the
                    // riser is moved 1 ft toward -X afterwards.
                    XYZ ptNewPipeStart = s1 + xPlus + 10 * oneMinus;
                    XYZ ptNewPipeEnd = s1 + xPlus + 10 * onePlus;
                    pipeCopy = NewPipe(datumPipe, ptNewPipeStart, ptNewPipeEnd);
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, new XYZ(0.00001, 0.00001, 0.00001));
                    ElementTransformUtils.MoveElement(doc, pipeCopy.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));

                    SoldeDex(pipeCopy, selPipe);

                    (selPipe.Location as LocationCurve).Move(xMinus.Normalize());
                    bSuccess = true;
                }
                // The temporary copy is removed after whichever branch ran. The lasting change is
                // the selected riser's new position.
                doc.DeleteElement(pipeCopy);
            }
            return bSuccess;
        }

        /// <summary>
        /// 对齐参照管道
        /// </summary>
        private bool SoldeDex(Element datumPipe, Element selPipe)
        {
            // Translates selPipe in plan relative to datumPipe and returns true once a branch has
            // moved it. Both elements need LocationCurve locations holding straight lines.
            Line lineDatumPipe = (datumPipe.Location as LocationCurve).Curve as Line;
            Line lineSelPipe = (selPipe.Location as LocationCurve).Curve as Line;

            XYZ s1 = RevitDocumentExtension.GetHYEndPoint(lineDatumPipe, 0);
            XYZ e1 = RevitDocumentExtension.GetHYEndPoint(lineDatumPipe, 1);
            XYZ s2 = RevitDocumentExtension.GetHYEndPoint(lineSelPipe, 0);
            XYZ e2 = RevitDocumentExtension.GetHYEndPoint(lineSelPipe, 1);

            bool bSuccess = false;
            // If the datum is a riser, the point from GetDLineP is carried onto the riser's plan
            // position. The translation is (s1.X, s1.Y, pz) - pProjection, which leaves Z
            // unchanged.
            if(IsDirectionPipe(datumPipe))
            {
                XYZ pProjection = BradaDor.GetDLineP(s1, e1, s2, e2);
                // dMove is the length of moveDirectPt, so dMove * moveDirectPt.Normalize() equals
                // moveDirectPt itself. Example: pProjection (3, 4, 5) with s1 at X 0, Y 0 gives a
                // move of (-3, -4, 0), of length 5.
                double dMove = pProjection.DistanceTo(new XYZ(s1.X, s1.Y, pProjection.Z));

                LocationCurve curve = selPipe.Location as LocationCurve;
                XYZ moveDirectPt = new XYZ(s1.X, s1.Y, pProjection.Z) - pProjection;
                curve.Move(dMove * moveDirectPt.Normalize());

                bSuccess = true;
            }
            else
            {
                // For a horizontal datum the roles swap. GetDLineP receives the selected line
                // first, and selPipe is translated by pProjection - (s2.X, s2.Y, pz), which
                // carries its first end point's plan position onto pProjection. Both ends of that
                // vector share pz, so the move is horizontal.
                XYZ pProjection = BradaDor.GetDLineP(s2, e2, s1, e1);
                double dMove = pProjection.DistanceTo(new XYZ(s2.X, s2.Y, pProjection.Z));

                LocationCurve curve = selPipe.Location as LocationCurve;
                XYZ moveDirectPt = pProjection - new XYZ(s2.X, s2.Y, pProjection.Z);
                curve.Move(dMove * moveDirectPt.Normalize());

                bSuccess = true;
            }
            return bSuccess;
        }

        /// <summary>
        /// 两条管对齐-强制
        /// </summary>
        private bool AlignPipesForced(Pipe pipe1, Pipe pipe2, Document doc)
        {
            // Moves pipe2 in plan by the distance and vector HYPiping computes against pipe1, then
            // rebuilds pipe2's line so its end heights follow pipe1's slope. All of this happens
            // inside a transaction of its own.
            Transaction trans = null;
            try
            {
                // This method starts its own transaction. Revit refuses to start one while another
                // is open on the same document, so it must not be called from inside one.
                trans = new Transaction(doc, "交互 方向对齐");
                trans.Start();

                HYPiping<Pipe> hyPipe1 = new HYPiping<Pipe>(pipe1);
                HYPiping<Pipe> hyPipe2 = new HYPiping<Pipe>(pipe2);

                // Diameters are in feet, so 0.05 ft is about 15 mm.
                double dTemp1 = pipe1.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                double dTemp2 = pipe2.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                // This return exits before Commit. The finally block then rolls the started
                // transaction back, so the model is left as it was.
                if (Math.Abs(dTemp1 - dTemp2) > 0.05)
                {
                    return false;
                }
                // distance and moveVector come from HYPiping comparing pipe1 with pipe2. Their
                // product is the translation applied to pipe2's curve.
                double distance = hyPipe1.GetXYDistance(hyPipe2.Piping);
                XYZ moveVector = hyPipe1.GetXYVector(hyPipe2.Piping);
                // If pipe2's location is not a LocationCurve, no move or reshaping happens, but
                // the nudge and Commit still run and true is returned.
                LocationCurve curve = (hyPipe2.Piping as Element).Location as LocationCurve;
                if (curve != null)
                {
                    curve.Move(distance * moveVector);
                    // p and p1_1 are the pipe1 connectors that GetCloseConnector and
                    // GetDistanceConnector return for pipe2's start connector. p2 and p2_1 are the
                    // pipe2 connectors returned the same way for pipe1's start.
                    XYZ p = hyPipe1.GetCloseConnector(hyPipe2.StartConnector.Origin).Origin;
                    XYZ p1_1 = hyPipe1.GetDistanceConnector(hyPipe2.StartConnector.Origin).Origin;
                    XYZ p2 = hyPipe2.GetCloseConnector(hyPipe1.StartConnector.Origin).Origin;
                    XYZ p2_1 = hyPipe2.GetDistanceConnector(hyPipe1.StartConnector.Origin).Origin;
                    // Each new Z extends pipe1's slope: the rise from p1_1 to p is scaled by how
                    // far the pipe2 point lies from p1_1, using full 3D distances. Example: p.Z =
                    // 1, p1_1.Z = 0, |p - p1_1| = 10 and |p1_1 - p2| = 4 give 1 * 4 / 10 + 0 =
                    // 0.4.
                    double dTemp1z = (p.Z - p1_1.Z) * p1_1.DistanceTo(p2) / p.DistanceTo(p1_1) + p1_1.Z;
                    double dTemp2z = (p.Z - p1_1.Z) * p1_1.DistanceTo(p2_1) / p.DistanceTo(p1_1) + p1_1.Z;

                    // pipe2's new line keeps the plan positions of p2 and p2_1 and takes the
                    // interpolated heights. It replaces pipe2's location curve.
                    XYZ temp = new XYZ(p2.X, p2.Y, dTemp1z);
                    XYZ temp2 = new XYZ(p2_1.X, p2_1.Y, dTemp2z);
                    Line copyPipeline = Autodesk.Revit.DB.Line.CreateBound(temp, temp2);
                    curve.Curve = copyPipeline;
                }
                // The nudge runs before Commit whether or not pipe2 had a LocationCurve.
                ElementTransformUtils.MoveElement(doc, pipe2.Id, new XYZ(0.00001, 0.00001, 0.00001));
                ElementTransformUtils.MoveElement(doc, pipe2.Id, -1 * new XYZ(0.00001, 0.00001, 0.00001));
                trans.Commit();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
            finally
            {
                // This block runs on every exit. After a successful Commit the status is no longer
                // Started, so nothing happens. After the early false return or an exception the
                // status is still Started, and everything done so far is rolled back.
                if (TransactionStatus.Started == trans.GetStatus())
                {
                    trans.RollBack();
                }
            }
        }

        /// <summary>
        /// 方向判断-立管
        /// </summary>
        private bool IsDirectionPipe(Element pipe)
        {
            // Returns false for a null element. Otherwise it returns true only when the two end
            // points differ by less than 0.0001 ft in both X and Y, so any element with a larger
            // horizontal run counts as horizontal.
            bool bRes = false;
            if (pipe == null)
            {
                return bRes;
            }
            Line lineTemp = ((pipe.Location as LocationCurve).Curve as Line);
            XYZ s1 = RevitDocumentExtension.GetHYEndPoint(lineTemp, 0);
            XYZ e1 = RevitDocumentExtension.GetHYEndPoint(lineTemp, 1);

            if (Math.Abs(s1.X - e1.X) < 0.0001 && Math.Abs(s1.Y - e1.Y) < 0.0001)
            {
                bRes = true;
            }
            return bRes;
        }

        /// <summary>
        /// 顶对齐
        /// </summary>
        public bool PipeAlignmentTop(FrmPipeAlign frmPipeAlign, Element datumPipe, Element selPipe, List<Level> lstLevel)
        {
            // Sets the selected element's offset so that its top meets a target elevation.
            // Everything is inside the try, so a missing parameter, a missing reference level or
            // unparsable offset text makes the method return false with no message.
            try
            {
                double dAlignmentDatumZ = 0.0;
                double dSelPipeDiameter = 0.0;

                // With radSelPipe checked, the target comes from the datum element. Otherwise it
                // comes from a named level plus the millimetre offset typed in tbOffset.
                if (frmPipeAlign.radSelPipe.Checked)
                {
                    // The code treats the top and bottom elevation parameters as relative to the
                    // reference level. The larger one is taken as the top, and the level's
                    // elevation is then added to make it absolute. Only Pipe, Duct and CableTray
                    // datums get a level elevation added.
                    double dDatumPipeMaxHeight = datumPipe.get_Parameter(BuiltInParameter.RBS_PIPE_TOP_ELEVATION).AsDouble();
                    double dDatumPipeMinHeight = datumPipe.get_Parameter(BuiltInParameter.RBS_PIPE_BOTTOM_ELEVATION).AsDouble();

                    double dDatumPipeMaxHeightTemp = dDatumPipeMinHeight > dDatumPipeMaxHeight ? dDatumPipeMinHeight : dDatumPipeMaxHeight;

                    double dDatumElevation = 0.0;
                    if (datumPipe is Pipe)
                    {
                        dDatumElevation = (datumPipe as Pipe).ReferenceLevel.Elevation;
                    }
                    else if (datumPipe is Duct)
                    {
                        dDatumElevation = (datumPipe as Duct).ReferenceLevel.Elevation;
                    }
                    else if (datumPipe is CableTray)
                    {
                        dDatumElevation = (datumPipe as CableTray).ReferenceLevel.Elevation;
                    }
                    dDatumPipeMaxHeightTemp += dDatumElevation;

                    double datumPipeDiameter = 0.0;

                    // The datum's size comes from a parameter chosen by element type: pipe
                    // diameter for a Pipe, round diameter or else RBS_CABLETRAY_HEIGHT_PARAM for a
                    // Duct, and RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM for a CableTray. The selected
                    // element's size follows the same rules in each branch, and any other type
                    // keeps size 0. A Duct lacking both parameters throws on the fallback, and the
                    // method returns false.
                    if (datumPipe is Pipe)
                    {
                        Parameter temp = null;
                        temp = datumPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                        if (temp != null)
                        {
                            datumPipeDiameter = temp.AsDouble();
                        }
                        if (selPipe is Pipe)
                        {
                            temp = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                            if (temp != null)
                            {
                                dSelPipeDiameter = temp.AsDouble();
                            }
                        }
                        else if (selPipe is Duct)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                            }
                            else
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                            }
                        }
                        else if (selPipe is CableTray)
                        {
                            // A CableTray without RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM keeps size
                            // 0, so no half-size is applied for it.
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                            }
                        }
                    }
                    else if (datumPipe is Duct)
                    {
                        if (datumPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                        {
                            datumPipeDiameter = datumPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                        }
                        else
                        {
                            datumPipeDiameter = datumPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                        }
                        if (selPipe is Pipe)
                        {
                            Parameter temp = null;
                            temp = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                            if (temp != null)
                            {
                                dSelPipeDiameter = temp.AsDouble();
                            }
                        }
                        else if (selPipe is Duct)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                            }
                            else
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                            }
                        }
                        else if (selPipe is CableTray)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                            }
                        }
                    }
                    else if (datumPipe is CableTray)
                    {
                        if (datumPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                        {
                            datumPipeDiameter = datumPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                        }
                        if (selPipe is Pipe)
                        {
                            Parameter temp = null;
                            temp = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                            if (temp != null)
                            {
                                dSelPipeDiameter = temp.AsDouble();
                            }
                        }
                        else if (selPipe is Duct)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                            }
                            else
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                            }
                        }
                        else if (selPipe is CableTray)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                            }
                        }
                    }

                    // Insulation counts only when the form asks for it and the element carries the
                    // reference-insulation parameter.
                    double datumPipeInsulationThickness = 0.0;
                    double selPipeInsulationThickness = 0.0;
                    if (frmPipeAlign.chkHeatInsulation.Checked)
                    {
                        if (datumPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                            datumPipeInsulationThickness = datumPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble();

                        if (selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                            selPipeInsulationThickness = selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble();
                    }

                    // The target is the datum's absolute top plus its half-size and insulation,
                    // minus the selected element's half-size and insulation. Example: datum top at
                    // 3.0 ft, datum 0.5 ft, selected 0.3 ft and no insulation give 3.0 + 0.25 -
                    // 0.15 = 3.1.
                    dAlignmentDatumZ = dDatumPipeMaxHeightTemp + datumPipeDiameter / 2 + datumPipeInsulationThickness - dSelPipeDiameter / 2 - selPipeInsulationThickness;
                }
                else
                {
                    // In level mode only the selected element's size and insulation matter. They
                    // are found with the same per-type parameters as above.
                    if (selPipe is Pipe)
                    {
                        Parameter temp = null;
                        temp = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                        if (temp != null)
                        {
                            dSelPipeDiameter = temp.AsDouble();
                        }
                    }
                    else if (selPipe is Duct)
                    {
                        if (selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                        {
                            dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                        }
                        else
                        {
                            dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                        }
                    }
                    else if (selPipe is CableTray)
                    {
                        if (selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                        {
                            dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                        }
                    }

                    double dSelPipeInsulationThickness = 0.0;
                    if (frmPipeAlign.chkHeatInsulation.Checked)
                    {
                        if (selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                            dSelPipeInsulationThickness = selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble();
                    }

                    string strDatumLevel = string.Empty;
                    // When the combo box holds the fixed option compared here, the level is the
                    // one the selected element reports through SCHEDULE_LEVEL_PARAM. Otherwise the
                    // combo text itself is taken as the level name.
                    if (frmPipeAlign.cmbDatumLevel.Text == "同一视图内的管道")
                    {
                        strDatumLevel = selPipe.get_Parameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM).AsValueString();
                    }
                    else
                    {
                        strDatumLevel = frmPipeAlign.cmbDatumLevel.Text;
                    }

                    // Levels are matched by exact name, and the first match wins. If none matches,
                    // dAlignmentDatumZ stays 0 and the offset below is still rewritten against
                    // that value.
                    foreach (var level in lstLevel)
                    {
                        if (level.Name == strDatumLevel)
                        {
                            // tbOffset holds millimetres, and dividing by 304.8 converts them to
                            // Revit's internal feet. Example: level at 10 ft, offset 3000 mm and a
                            // 0.5 ft selected pipe without insulation give 10 + 9.8425 - 0.25 =
                            // 19.5925 ft. double.Parse follows the current culture and throws on
                            // empty or non-numeric text.
                            dAlignmentDatumZ = level.Elevation + double.Parse(frmPipeAlign.tbOffset.Text) / 304.8 - dSelPipeDiameter / 2 - dSelPipeInsulationThickness;
                            break;
                        }
                    }
                }

                // This is the only write to the model: RBS_OFFSET_PARAM shifts by the gap between
                // the target and the element's current absolute top. A missing offset parameter
                // throws here and yields false.
                Parameter tempPar = selPipe.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                double dOffset = tempPar.AsDouble();

                double dSelPipeMaxHeight = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_TOP_ELEVATION).AsDouble();
                double dSelPipeMinHeight = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_BOTTOM_ELEVATION).AsDouble();
                // As for the datum, the larger elevation counts as the top and the reference level
                // elevation is added. A Conduit gets no level elevation added here.
                double dSelPipeMax = dSelPipeMaxHeight > dSelPipeMinHeight ? dSelPipeMaxHeight : dSelPipeMinHeight;
                double dSelElevation = 0.0;
                if (selPipe is Pipe)
                {
                    dSelElevation = (selPipe as Pipe).ReferenceLevel.Elevation;
                }
                else if (selPipe is Duct)
                {
                    dSelElevation = (selPipe as Duct).ReferenceLevel.Elevation;
                }
                else if (selPipe is CableTray)
                {
                    dSelElevation = (selPipe as CableTray).ReferenceLevel.Elevation;
                }
                dSelPipeMax += dSelElevation;

                // Example: offset 2.0 ft, current absolute top 2.4 ft and target 3.1 ft give a new
                // offset of 3.1 + 2.0 - 2.4 = 2.7 ft, which raises the element by 0.7 ft.
                tempPar.Set(dAlignmentDatumZ + dOffset - dSelPipeMax);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 中对齐
        /// </summary>
        public bool PipeAlignmentMiddle(FrmPipeAlign frmPipeAlign, Element datumPipe, Element selPipe, List<Level> lstLevel)
        {
            double dAlignmentDatumZ = 0.0;
            try
            {
                // Middle alignment needs no sizes or insulation. The datum's centre is the mean of
                // its top and bottom elevations plus its reference level's elevation.
                if (frmPipeAlign.radSelPipe.Checked)
                {
                    double dDatumPipeHeight1 = datumPipe.get_Parameter(BuiltInParameter.RBS_PIPE_TOP_ELEVATION).AsDouble();
                    double dDatumPipeHeight4 = datumPipe.get_Parameter(BuiltInParameter.RBS_PIPE_BOTTOM_ELEVATION).AsDouble();

                    dAlignmentDatumZ = (dDatumPipeHeight1 + dDatumPipeHeight4) / 2;
                    double eleDatum = 0;
                    if (datumPipe is Pipe)
                    {
                        eleDatum = (datumPipe as Pipe).ReferenceLevel.Elevation;
                    }
                    else if (datumPipe is Duct)
                    {
                        eleDatum = (datumPipe as Duct).ReferenceLevel.Elevation;
                    }
                    else if (datumPipe is CableTray)
                    {
                        eleDatum = (datumPipe as CableTray).ReferenceLevel.Elevation;
                    }

                    dAlignmentDatumZ += eleDatum;
                }
                else
                {
                    // In level mode the target is the level elevation plus the typed millimetre
                    // offset in feet, with no half-size subtracted.
                    string strDatumLevel = string.Empty;
                    if (frmPipeAlign.cmbDatumLevel.Text == "同一视图内的管道")
                    {
                        strDatumLevel = selPipe.get_Parameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM).AsValueString();
                    }
                    else
                    {
                        strDatumLevel = frmPipeAlign.cmbDatumLevel.Text;
                    }

                    foreach (var level in lstLevel)
                    {
                        if (level.Name == strDatumLevel)
                        {
                            double dTemp = level.Elevation;
                            // Example: level at 3 ft with an offset of 1500 mm gives 3 + 4.9213 =
                            // 7.9213 ft.
                            dAlignmentDatumZ = level.Elevation + double.Parse(frmPipeAlign.tbOffset.Text) / 304.8;
                            break;
                        }
                    }
                }

                // Only the offset parameter is written. Subtracting the current centre means the
                // element moves by exactly target minus centre.
                Parameter tempPar = selPipe.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                double dOffset = tempPar.AsDouble();

                double dSelPipeMaxHeight = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_TOP_ELEVATION).AsDouble();
                double dSelPipeMinHeight = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_BOTTOM_ELEVATION).AsDouble();
                // The selected element's current centre is likewise the mean of its two
                // elevations, made absolute below. Here a Conduit also gets its level elevation
                // added.
                double dSelPipeMax = (dSelPipeMaxHeight + dSelPipeMinHeight) / 2;
                double selElevation = 0.0;
                if (selPipe is Pipe)
                {
                    selElevation = (selPipe as Pipe).ReferenceLevel.Elevation;
                }
                else if (selPipe is Duct)
                {
                    selElevation = (selPipe as Duct).ReferenceLevel.Elevation;
                }
                else if (selPipe is CableTray)
                {
                    selElevation = (selPipe as CableTray).ReferenceLevel.Elevation;
                }
                else if (selPipe is Conduit)
                {
                    selElevation = (selPipe as Conduit).ReferenceLevel.Elevation;
                }
                dSelPipeMax += selElevation;

                // Example: offset 1.0 ft, level at 0, top 1.25 and bottom 0.75 (centre 1.0) with
                // target 4.0 give a new offset of 1.0 + 4.0 - 1.0 = 4.0 ft.
                tempPar.Set(dOffset + dAlignmentDatumZ - dSelPipeMax);
                return true;
            }
            catch (Exception)
            {
                // Any exception, including unparsable offset text or a missing parameter, ends in
                // false with no message.
                return false;
            }
        }

        /// <summary>
        /// 下对齐
        /// </summary>
        public bool PipeAlignmentBottom(FrmPipeAlign frmPipeAlign, Element datumPipe, Element selPipe, List<Level> lstLevel)
        {
            // Bottom alignment mirrors PipeAlignmentTop. It uses the smaller of the two elevations
            // as the edge and reverses the signs of the half-sizes and insulation.
            try
            {
                double dAlignmentDatumZ = 0.0;
                double dSelPipeDiameter = 0.0;

                if (frmPipeAlign.radSelPipe.Checked)
                {
                    double dDatumPipeMaxHeight = datumPipe.get_Parameter(BuiltInParameter.RBS_PIPE_TOP_ELEVATION).AsDouble();
                    double dDatumPipeMinHeight = datumPipe.get_Parameter(BuiltInParameter.RBS_PIPE_BOTTOM_ELEVATION).AsDouble();

                    // The smaller elevation is the bottom edge, and the datum's reference level
                    // elevation is added to it below.
                    double dDatumPipeMinHeightTemp = dDatumPipeMinHeight < dDatumPipeMaxHeight ? dDatumPipeMinHeight : dDatumPipeMaxHeight;
                    double dDatumElevation = 0.0;
                    if (datumPipe is Pipe)
                    {
                        dDatumElevation = (datumPipe as Pipe).ReferenceLevel.Elevation;
                    }
                    else if (datumPipe is Duct)
                    {
                        dDatumElevation = (datumPipe as Duct).ReferenceLevel.Elevation;
                    }
                    else if (datumPipe is CableTray)
                    {
                        dDatumElevation = (datumPipe as CableTray).ReferenceLevel.Elevation;
                    }
                    dDatumPipeMinHeightTemp += dDatumElevation;

                    double datumPipeDiameter = 0.0;

                    if (datumPipe is Pipe)
                    {
                        Parameter temp = null;
                        temp = datumPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                        if (temp != null)
                        {
                            datumPipeDiameter = temp.AsDouble();
                        }
                        if (selPipe is Pipe)
                        {
                            temp = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                            if (temp != null)
                            {
                                dSelPipeDiameter = temp.AsDouble();
                            }
                        }
                        else if (selPipe is Duct)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                            }
                            else
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                            }
                        }
                        else if (selPipe is CableTray)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                            }
                        }
                    }
                    else if (datumPipe is Duct)
                    {
                        if (datumPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                        {
                            datumPipeDiameter = datumPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                        }
                        else
                        {
                            datumPipeDiameter = datumPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                        }
                        if (selPipe is Pipe)
                        {
                            Parameter temp = null;
                            temp = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                            if (temp != null)
                            {
                                dSelPipeDiameter = temp.AsDouble();
                            }
                        }
                        else if (selPipe is Duct)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                            }
                            else
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                            }
                        }
                        else if (selPipe is CableTray)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                            }
                        }
                    }
                    else if (datumPipe is CableTray)
                    {
                        if (datumPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                        {
                            datumPipeDiameter = datumPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                        }
                        if (selPipe is Pipe)
                        {
                            Parameter temp = null;
                            temp = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                            if (temp != null)
                            {
                                dSelPipeDiameter = temp.AsDouble();
                            }
                        }
                        else if (selPipe is Duct)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                            }
                            else
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                            }
                        }
                        else if (selPipe is CableTray)
                        {
                            if (selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                            {
                                dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                            }
                        }
                    }

                    double datumPipeInsulationThickness = 0.0;
                    double selPipeInsulationThickness = 0.0;
                    if (frmPipeAlign.chkHeatInsulation.Checked)
                    {
                        if (datumPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                            datumPipeInsulationThickness = datumPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble();

                        if (selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                            selPipeInsulationThickness = selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble();
                    }

                    // Example: datum bottom at 3.0 ft, datum 0.5 ft, selected 0.3 ft and no
                    // insulation give 3.0 - 0.25 + 0.15 = 2.9.
                    dAlignmentDatumZ = dDatumPipeMinHeightTemp - datumPipeDiameter / 2 - datumPipeInsulationThickness + dSelPipeDiameter / 2 + selPipeInsulationThickness;
                }
                else
                {
                    if (selPipe is Pipe)
                    {
                        Parameter temp = null;
                        temp = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                        if (temp != null)
                        {
                            dSelPipeDiameter = temp.AsDouble();
                        }
                    }
                    else if (selPipe is Duct)
                    {
                        if (selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
                        {
                            dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                        }
                        else
                        {
                            dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).AsDouble();
                        }
                    }
                    else if (selPipe is CableTray)
                    {
                        if (selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM) != null)
                        {
                            dSelPipeDiameter = selPipe.get_Parameter(BuiltInParameter.RBS_TRAY_CONNECTOR_BASE_HEIGHT_PARAM).AsDouble();
                        }
                    }

                    double dSelPipeInsulationThickness = 0.0;
                    if (frmPipeAlign.chkHeatInsulation.Checked)
                    {
                        if (selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS) != null)
                            dSelPipeInsulationThickness = selPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS).AsDouble();
                    }

                    string strDatumLevel = string.Empty;
                    if (frmPipeAlign.cmbDatumLevel.Text == "同一视图内的管道")
                    {
                        strDatumLevel = selPipe.get_Parameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM).AsValueString();
                    }
                    else
                    {
                        strDatumLevel = frmPipeAlign.cmbDatumLevel.Text;
                    }

                    foreach (var level in lstLevel)
                    {
                        if (level.Name == strDatumLevel)
                        {
                            // Here the selected element's half-size and insulation are added
                            // rather than subtracted. Example: level at 10 ft, offset 0 mm and a
                            // 0.5 ft selected pipe give 10.25.
                            dAlignmentDatumZ = level.Elevation + double.Parse(frmPipeAlign.tbOffset.Text) / 304.8 + dSelPipeDiameter / 2 + dSelPipeInsulationThickness;
                            break;
                        }
                    }
                }

                Parameter tempPar = selPipe.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                double dOffset = tempPar.AsDouble();

                double dSelPipeMaxHeight = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_TOP_ELEVATION).AsDouble();
                double dSelPipeMinHeight = selPipe.get_Parameter(BuiltInParameter.RBS_PIPE_BOTTOM_ELEVATION).AsDouble();
                // The smaller of the two elevations is the current bottom. A Conduit gets no level
                // elevation added here.
                double dSelPipeMin = dSelPipeMaxHeight < dSelPipeMinHeight ? dSelPipeMaxHeight : dSelPipeMinHeight;
                double dSelElevation = 0.0;
                if (selPipe is Pipe)
                {
                    dSelElevation = (selPipe as Pipe).ReferenceLevel.Elevation;
                }
                else if (selPipe is Duct)
                {
                    dSelElevation = (selPipe as Duct).ReferenceLevel.Elevation;
                }
                else if (selPipe is CableTray)
                {
                    dSelElevation = (selPipe as CableTray).ReferenceLevel.Elevation;
                }
                dSelPipeMin += dSelElevation;

                // The new offset is old offset + target - current absolute bottom; for example 2.0
                // + 2.9 - 2.2 = 2.7 ft.
                tempPar.Set(dOffset + dAlignmentDatumZ - dSelPipeMin);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// PipeAlignmentReference
        /// </summary>
        /// <param name="frmPipeAlign"></param>
        /// <param name="obmeMex2"></param>
        /// <param name="pipe2"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool PipeAlignmentReference(FrmPipeAlign frmPipeAlign, ObmeMex obmeMex2, Pipe pipe2, XYZ xyz)
        {
            try
            {
                // Translates pipe2 in plan. It compares a 1 ft line through xyz, running along
                // pipe2's own direction, with the reference line held by obmeMex2. The result is
                // whatever LocationCurve.Move reports, or false with no message on any exception.
                Document doc = pipe2.Document;
                HYPiping<Pipe> hyPipe2 = new HYPiping<Pipe>(pipe2);
                // l2dp is the unit direction from pipe2's end connector to its start connector, so
                // the line built from xyz runs parallel to pipe2.
                XYZ l2dp = (hyPipe2.StartConnector.Origin - hyPipe2.EndConnector.Origin).Normalize();
                Line plane2BottomLine = new ObmeMex(xyz, xyz + 1 * l2dp).Line;
                ObmeMex hyBottomLine = new ObmeMex(RevitDocumentExtension.GetHYEndPoint(plane2BottomLine, 0), RevitDocumentExtension.GetHYEndPoint(plane2BottomLine, 1));

                XYZ ss = hyBottomLine.Line.GetEndPoint(0);
                XYZ se = hyBottomLine.Line.GetEndPoint(1);
                XYZ us = obmeMex2.Line.GetEndPoint(0);
                XYZ ue = obmeMex2.Line.GetEndPoint(1);
                // All four points are dropped to Z = 0, so the distance and vector below depend
                // only on plan positions, even for a sloped pipe or a reference at another height.
                XYZ cde = new XYZ(ss.X, ss.Y, 0);
                XYZ cdh = new XYZ(us.X, us.Y, 0);
                XYZ sde = new XYZ(se.X, se.Y, 0);
                XYZ suh = new XYZ(ue.X, ue.Y, 0);

                ObmeMex hyTempLine1 = new ObmeMex(cde, sde);
                ObmeMex hyTempLine2 = new ObmeMex(cdh, suh);

                // The translation is distance times the vector ObmeMex returns. Distance is
                // measured from the line through xyz, and the vector from the reference line. A
                // LocationCurve move shifts the pipe without changing its length or direction.
                double distance = hyTempLine1.GetXYDistance(hyTempLine2.Line);
                XYZ moveVector = hyTempLine2.GetXYVector(hyTempLine1.Line);
                return (hyPipe2.Piping.Location as LocationCurve).Move(distance * moveVector);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// DuctAlignmentReference
        /// </summary>
        /// <param name="obmeMex2"></param>
        /// <param name="duct2"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool DuctAlignmentReference(ObmeMex obmeMex2, Duct duct2, XYZ xyz)
        {
            try
            {
                // Same procedure as PipeAlignmentReference, applied to a Duct.
                Document doc = duct2.Document;
                HYPiping<Duct> hyDuct2 = new HYPiping<Duct>(duct2);
                XYZ l2dp = (hyDuct2.StartConnector.Origin - hyDuct2.EndConnector.Origin).Normalize();
                Line plane2BottomLine = new ObmeMex(xyz, xyz + 1 * l2dp).Line;
                ObmeMex hyBottomLine = new ObmeMex(RevitDocumentExtension.GetHYEndPoint(plane2BottomLine, 0), RevitDocumentExtension.GetHYEndPoint(plane2BottomLine, 1));

                XYZ ss = hyBottomLine.Line.GetEndPoint(0);
                XYZ se = hyBottomLine.Line.GetEndPoint(1);
                XYZ us = obmeMex2.Line.GetEndPoint(0);
                XYZ ue = obmeMex2.Line.GetEndPoint(1);
                XYZ cde = new XYZ(ss.X, ss.Y, 0);
                XYZ cdh = new XYZ(us.X, us.Y, 0);
                XYZ sde = new XYZ(se.X, se.Y, 0);
                XYZ suh = new XYZ(ue.X, ue.Y, 0);

                ObmeMex hyTempLine1 = new ObmeMex(cde, sde);
                ObmeMex hyTempLine2 = new ObmeMex(cdh, suh);

                double distance = hyTempLine1.GetXYDistance(hyTempLine2.Line);
                XYZ moveVector = hyTempLine2.GetXYVector(hyTempLine1.Line);
                return (hyDuct2.Piping.Location as LocationCurve).Move(distance * moveVector);
            }
            catch (Exception ex)
            {
                // Unlike PipeAlignmentReference, a failure here is shown to the user with the full
                // exception text before false is returned.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// CableTrayAlignmentReference
        /// </summary>
        /// <param name="obmeMex2"></param>
        /// <param name="cableTray"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool CableTrayAlignmentReference(ObmeMex obmeMex2, CableTray cableTray, XYZ xyz)
        {
            try
            {
                // Same procedure again, applied to a CableTray, and it also reports exceptions in
                // a message box.
                Document doc = cableTray.Document;
                HYPiping<CableTray> hyCable2 = new HYPiping<CableTray>(cableTray);
                XYZ l2dp = (hyCable2.StartConnector.Origin - hyCable2.EndConnector.Origin).Normalize();
                Line plane2BottomLine = new ObmeMex(xyz, xyz + 1 * l2dp).Line;
                ObmeMex hyBottomLine = new ObmeMex(RevitDocumentExtension.GetHYEndPoint(plane2BottomLine, 0), RevitDocumentExtension.GetHYEndPoint(plane2BottomLine, 1));

                XYZ ss = hyBottomLine.Line.GetEndPoint(0);
                XYZ se = hyBottomLine.Line.GetEndPoint(1);
                XYZ us = obmeMex2.Line.GetEndPoint(0);
                XYZ ue = obmeMex2.Line.GetEndPoint(1);
                XYZ cde = new XYZ(ss.X, ss.Y, 0);
                XYZ cdh = new XYZ(us.X, us.Y, 0);
                XYZ sde = new XYZ(se.X, se.Y, 0);
                XYZ suh = new XYZ(ue.X, ue.Y, 0);

                ObmeMex hyTempLine1 = new ObmeMex(cde, sde);
                ObmeMex hyTempLine2 = new ObmeMex(cdh, suh);

                double distance = hyTempLine1.GetXYDistance(hyTempLine2.Line);
                XYZ moveVector = hyTempLine2.GetXYVector(hyTempLine1.Line);
                // LocationCurve.Move returns Revit's own success flag, which becomes the method's
                // result.
                return (hyCable2.Piping.Location as LocationCurve).Move(distance * moveVector);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
    }
}

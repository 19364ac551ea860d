/*
 * Bends one straight pipe, duct, conduit or cable tray run that the user picks, then lets the user
 * repeat the same bend on other runs parallel to it. Execute opens one manual transaction and
 * shows FormRoundBeamUseHand for the settings. It then checks that the picked point is far enough
 * from the run's ends and that the run type resolves an elbow fitting, and passes control to the
 * Bend method for that run type. Each Bend method reads form.model to choose a one-shot mode or a
 * continuous mode. It makes the first bend through a helper's NewPipePIANYI, then loops over
 * BendParallelOnce or BendParallelContinuous until a pick is cancelled. Most of those calls take
 * the three lastBend fields by ref, so values written by one bend are visible to the next.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.LIB;
using Assist;

namespace WelviVio.HVAC
{
    /// <summary>
    /// With manual transaction mode, Revit opens no transaction for this command, so Execute
    /// creates, commits and rolls back its own. One instance serves one run of the command, and the
    /// lastBend fields live for all the bends made during that run.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class PipingSJAndPYALL : IExternalCommand
    {
        /// <summary>
        /// Passed by ref, together with the two fields below, into most NewPipePIANYI calls. It
        /// starts at 0.0 and nothing in this class resets it, so whatever one call writes is what
        /// the next call receives.
        /// </summary>
        private double lastBendValue = 0.0;

        /// <summary>
        /// Second of the three values shared by ref between consecutive NewPipePIANYI calls. It
        /// starts at XYZ.Zero and is only ever changed through those ref arguments.
        /// </summary>
        private XYZ lastBendPoint = XYZ.Zero;

        /// <summary>
        /// Third shared ref value. It starts false and, like the other two, is written only by the
        /// helpers' NewPipePIANYI calls that receive it.
        /// </summary>
        private bool lastBendFlag = false;

        /// <summary>
        /// Returns whether the run's type leads to a FamilySymbol that can serve as its elbow. For
        /// pipes and ducts it reads rule index 0 of the Elbows group in the type's
        /// RoutingPreferenceManager, and any exception during that lookup counts as having no
        /// elbow. For conduits and cable trays it reads an element id from a built-in parameter,
        /// then a second id from that element, and tests what the second id names. Any other
        /// element type returns true, because result starts true and no branch changes it.
        /// </summary>
        private bool HasElbowFitting(Element element)
        {
            bool result = true;
            if (element is Pipe)
            {
                RoutingPreferenceManager routingPreferenceManager = ((element as Pipe).PipeType as MEPCurveType).RoutingPreferenceManager;
                try
                {
                    // Both the missing-element case and a non-FamilySymbol element fail this
                    // is-test, so either one sets result to false.
                    if (!(element.Document.GetElementById(((element as Pipe).PipeType as MEPCurveType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) is FamilySymbol))
                    {
                        result = false;
                    }
                }
                catch
                {
                    result = false;
                }
            }
            else if (element is Duct)
            {
                RoutingPreferenceManager routingPreferenceManager = ((element as Duct).DuctType as MEPCurveType).RoutingPreferenceManager;
                try
                {
                    if (!(element.Document.GetElementById(((element as Duct).DuctType as MEPCurveType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) is FamilySymbol))
                    {
                        result = false;
                    }
                }
                catch
                {
                    result = false;
                }
            }
            else if (element is Conduit)
            {
                // Two chained lookups with no try around them. If either parameter or either
                // element is absent, the exception is not handled here and reaches Execute's
                // general catch, which reports Failed.
                if (!(element.Document.GetElementById(element.Document.GetElementById((element as Conduit).get_Parameter((BuiltInParameter)(-1002051)).AsElementId()).get_Parameter((BuiltInParameter)(-1114394)).AsElementId()) is FamilySymbol))
                {
                    result = false;
                }
            }
            else if (element is CableTray)
            {
                // Same chain as the conduit branch. The only difference is the second built-in
                // parameter, which is read from the cable tray's type.
                if (!(element.Document.GetElementById(element.Document.GetElementById((element as CableTray).get_Parameter((BuiltInParameter)(-1002051)).AsElementId()).get_Parameter((BuiltInParameter)(-1114393)).AsElementId()) is FamilySymbol))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns Cancelled only when BradaDor.ViewCheck rejects the active view against the list
        /// from ListViewNeed(2), and that check runs before any transaction exists. A cancel that
        /// escapes a pick returns Succeeded, but the transaction is still started at that point, so
        /// the finally block rolls every change back. Any other exception copies its text into
        /// message and returns Failed, again with a rollback.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Transaction transaction = null;
            if (commandData == null)
            {
                throw new ArgumentNullException(nameof(commandData));
            }
            UIDocument uIDocument = commandData.Application.ActiveUIDocument;
            Document document = uIDocument.Document;
            Autodesk.Revit.UI.Selection.Selection selection = uIDocument.Selection;
            // The argument 2 is passed through to BradaDor unchanged. The list it returns is the
            // only input to the view check below.
            List<ViewType> list = BradaDor.ListViewNeed(2);
            if (!BradaDor.ViewCheck(uIDocument, list, false, ""))
            {
                return Result.Cancelled;
            }
            try
            {
                // This name labels the transaction, and so the single undo entry, that holds
                // everything the command creates.
                string name = "管綫翻彎";
                transaction = new Transaction(document, name);
                transaction.Start();
                // The selection is emptied before the first pick so the picks below start from a
                // clear state.
                RevitVersionFuncs.ClearSelection(selection);
                ISelectionFilter sf = new DuctSideAirVent.ElemSJPYSelectionFilter(false);
                // The dialog takes π/2 as its first argument. The choices made in it (distance,
                // angle, SJORPY, model) are read later from this same form object by every Bend
                // method.
                FormRoundBeamUseHand formRoundBeamUseHand = new FormRoundBeamUseHand(System.Math.PI / 2.0, (HYWindowHandle)null);
                // Any result other than OK skips all picking and bending. The transaction is then
                // committed with no changes in it.
                if (formRoundBeamUseHand.ShowDialog() == DialogResult.OK)
                {
                    Reference reference = null;
                    Element element = null;
                    bool isAwayFromEnds = false;
                    // Repeats the pick until its point lies far enough from both ends of the run.
                    // Pressing Esc here throws OperationCanceledException straight out to
                    // Execute's catch, which rolls back.
                    while (true)
                    {
                        reference = selection.PickObject(ObjectType.Element, sf, "请选择一个管道翻弯基准线");
                        element = document.GetElement(reference);
                        isAwayFromEnds = IsAwayFromEnds(element, reference.GlobalPoint);
                        if (!isAwayFromEnds)
                        {
                            BelbeTec.Information("您选择的电气桥架、电线管、风管或管道距两端连接件太近，请重新选择！");
                        }
                        if (isAwayFromEnds)
                        {
                            break;
                        }
                    }
                    // Runs without a resolvable elbow get a message and no change. The transaction
                    // is still committed afterwards.
                    if (HasElbowFitting(element))
                    {
                        // A filter built from the picked element's id is handed to each Bend
                        // method for its follow-up picks.
                        ISelectionFilter sf2 = new IdSelectionFilter(element.Id.IntegerValue);
                        if (element is Pipe)
                        {
                            BendPipe(reference, formRoundBeamUseHand, document, selection, sf2);
                        }
                        else if (element is Duct)
                        {
                            BendDuct(reference, formRoundBeamUseHand, document, selection, sf2);
                        }
                        else if (element is Conduit)
                        {
                            BendConduit(reference, formRoundBeamUseHand, document, selection, sf2);
                        }
                        else if (element is CableTray)
                        {
                            BendCableTray(reference, formRoundBeamUseHand, document, selection, sf2);
                        }
                    }
                    else
                    {
                        BelbeTec.Show("当前功能仅适用风、电、水基于规则的风管。");
                    }
                }
                // Reached after the Bend method returns. This includes the case where its repeat
                // loop ended through a caught cancel, so all bends made up to then are kept.
                transaction.Commit();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // The transaction is still Started only when Commit was not reached, because an
                // exception or an escaped cancel cut the try block short. In that case every
                // change is undone.
                if (transaction.GetStatus() == TransactionStatus.Started)
                {
                    transaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Returns false for elements that have no LocationCurve. Otherwise it projects the point
        /// onto the segment between the curve's two ends with ObmeMex.GetProject. Both end
        /// distances must then be at least 1.5 times GetElementSize. Example: a run 10 long with
        /// size 0.5 needs the projection between 0.75 and 9.25 from its start. For categories where
        /// GetElementSize returns -1 the limit becomes -1.5, and for Lines it is 0, so any point
        /// passes.
        /// </summary>
        private bool IsAwayFromEnds(Element element, XYZ point)
        {
            bool result = false;
            if (!(element.Location is LocationCurve locationCurve))
            {
                return result;
            }
            Curve curve = locationCurve.Curve;
            // The margin scales with the run's own size, so a wider run needs the pick farther
            // from its connectors.
            double minDistance = GetElementSize(element) * 1.5;
            ObmeMex obmeMex = new ObmeMex(curve.GetHYEndPoint(0), curve.GetHYEndPoint(1));
            XYZ project = obmeMex.GetProject(point);
            double startDistance = obmeMex.StartPoint.DistanceTo(project);
            // Both comparisons use >=, so a projection exactly at the margin still counts as far
            // enough away.
            if (obmeMex.EndPoint.DistanceTo(project) >= minDistance && startDistance >= minDistance)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns one size value chosen by the element's built-in category. It reads a single
        /// length parameter for cable trays, conduits and pipes, and gives 0 for Lines. Every
        /// category not listed falls through and returns -1. Callers multiply this value by 1.5 or
        /// 1.2, so -1 and 0 turn those limits into no limit at all.
        /// </summary>
        private double GetElementSize(Element element)
        {
            double result = -1.0;
            BuiltInCategory category = (BuiltInCategory)element.Category.Id.IntegerValue;
            switch (category)
            {
                case BuiltInCategory.OST_CableTray:
                    result = element.GetParameter((BuiltInParameter)(-1140122)).AsDouble();
                    break;
                // Ducts try the first parameter and use the second only when the first is absent.
                // If neither exists, the result stays -1.
                case BuiltInCategory.OST_DuctCurves:
                    {
                        Parameter parameter = element.GetParameter((BuiltInParameter)(-1114101));
                        Parameter parameter2 = element.GetParameter((BuiltInParameter)(-1114103));
                        if (parameter != null)
                        {
                            result = parameter.AsDouble();
                        }
                        else if (parameter2 != null)
                        {
                            result = parameter2.AsDouble();
                        }
                        break;
                    }
                case BuiltInCategory.OST_Walls:
                    // For walls the result is the quotient of two parameters rather than a single
                    // stored value.
                    result = element.GetParameter((BuiltInParameter)(-1012806)).AsDouble() / element.GetParameter((BuiltInParameter)(-1012805)).AsDouble();
                    break;
                case BuiltInCategory.OST_Conduit:
                    result = element.GetParameter((BuiltInParameter)(-1140127)).AsDouble();
                    break;
                case BuiltInCategory.OST_PipeCurves:
                    result = element.GetParameter((BuiltInParameter)(-1140238)).AsDouble();
                    break;
                case BuiltInCategory.OST_Lines:
                    result = 0.0;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Asks for one more run. If it is a conduit, cable tray, duct or pipe that is parallel to
        /// baseLine within 0.0001, it projects the original two points onto that run and applies
        /// the same single-point bend there. A pick of any other type returns with nothing done. A
        /// run that is not parallel, or points that fall off it, produce a message and a normal
        /// return, so the caller's loop simply asks again. Cancelling the pick throws to the
        /// caller, and that ends its loop.
        /// </summary>
        private void BendParallelOnce(double distance, ObmeMex baseLine, XYZ startPoint, XYZ endPoint, FormRoundBeamUseHand form, Document document, Autodesk.Revit.UI.Selection.Selection selection)
        {
            // Unlike the element-id filter used for the first run's follow-up picks, this is the
            // same filter Execute uses, so a different run can be chosen.
            ISelectionFilter filter = new DuctSideAirVent.ElemSJPYSelectionFilter(false);
            Reference reference = selection.PickObject(ObjectType.Element, filter, "再选择一个和基准线平行的管线，或选择一个需要翻弯管线上的点");
            Element element = document.GetElement(reference);
            if (element is Conduit)
            {
                Conduit conduit = element as Conduit;
                HYConduit hYConduit = new HYConduit(conduit);
                ObmeMex obmeMex = new ObmeMex(hYConduit.CustomConnectorStart.XYZ, hYConduit.CustomConnectorEnd.XYZ);
                // Both original points are projected onto the new run. project becomes its bend
                // point and projectEnd its reference point.
                XYZ project = hYConduit.GetProject(startPoint, true);
                XYZ projectEnd = hYConduit.GetProject(endPoint, true);
                if (!obmeMex.IsParallel(baseLine.Line, 0.0001))
                {
                    BelbeTec.Show("您选择一个翻弯圆弧的参照线，和管线不平行！");
                }
                else
                {
                    // The bend point is shifted only when SJORPY equals 上翻. Any other value bends
                    // at the plain projection.
                    if (form.SJORPY == "上翻")
                    {
                        HYCreatePipeHelper helper = new HYCreatePipeHelper();
                        // Writes the distance captured when the Bend method began back into the
                        // form, so the call below uses that value even if form.distance has
                        // changed since.
                        form.distance = distance;
                        // offset is the distance from the projected point on the new run to the
                        // base line. This is how far the bend point moves along the run.
                        double offset = baseLine.Line.Distance(project);
                        // The sign of distance and the result of judgePointIsAnotherLine for the
                        // run's start connector choose the direction together. The two adding
                        // cases move project away from projectEnd, and the two subtracting cases
                        // move it toward projectEnd. Example: with the points 10 apart and offset
                        // 2, adding leaves them 12 apart and subtracting leaves them 8 apart.
                        if (distance > 0.0)
                        {
                            if (helper.judgePointIsAnotherLine(baseLine.Line, hYConduit.CustomConnectorStart.XYZ))
                            {
                                project += (project - projectEnd).Normalize() * offset;
                            }
                            else
                            {
                                project -= (project - projectEnd).Normalize() * offset;
                            }
                        }
                        else if (helper.judgePointIsAnotherLine(baseLine.Line, hYConduit.CustomConnectorStart.XYZ))
                        {
                            project -= (project - projectEnd).Normalize() * offset;
                        }
                        else
                        {
                            project += (project - projectEnd).Normalize() * offset;
                        }
                    }
                    // Both points must still lie on the run. A shift that pushes project past the
                    // run's end gets a message instead of a bend.
                    if (hYConduit.IsPointOnDuctCurve(project) && hYConduit.IsPointOnDuctCurve(projectEnd))
                    {
                        HYCableTrayRoundBeam hYCableTrayRoundBeam = new HYCableTrayRoundBeam();
                        // The shared lastBend fields go in by ref, so this call receives, and may
                        // overwrite, what the previous bend left.
                        hYCableTrayRoundBeam.NewPipePIANYI(conduit, project, form.distance, form.angle, form.SJORPY, projectEnd, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, true);
                    }
                    else
                    {
                        BelbeTec.Show("您拾取的电线管的翻弯点，不在这条线上");
                    }
                }
            }
            else if (element is CableTray)
            {
                // Same steps as the conduit branch, using HYCableTray and its custom connector
                // points.
                CableTray cableTray = element as CableTray;
                HYCableTray hYCableTray = new HYCableTray(cableTray);
                ObmeMex obmeMex2 = new ObmeMex(hYCableTray.CustomConnectorStart.XYZ, hYCableTray.CustomConnectorEnd.XYZ);
                XYZ project2 = hYCableTray.GetProject(startPoint, true);
                XYZ projectEnd2 = hYCableTray.GetProject(endPoint, true);
                if (!obmeMex2.IsParallel(baseLine.Line, 0.0001))
                {
                    BelbeTec.Show("您选择一个翻弯圆弧的参照线，和管线不平行！");
                }
                else
                {
                    if (form.SJORPY == "上翻")
                    {
                        HYCreatePipeHelper helper2 = new HYCreatePipeHelper();
                        form.distance = distance;
                        double offset2 = baseLine.Line.Distance(project2);
                        if (distance > 0.0)
                        {
                            if (helper2.judgePointIsAnotherLine(baseLine.Line, hYCableTray.CustomConnectorStart.XYZ))
                            {
                                project2 += (project2 - projectEnd2).Normalize() * offset2;
                            }
                            else
                            {
                                project2 -= (project2 - projectEnd2).Normalize() * offset2;
                            }
                        }
                        else if (helper2.judgePointIsAnotherLine(baseLine.Line, hYCableTray.CustomConnectorStart.XYZ))
                        {
                            project2 -= (project2 - projectEnd2).Normalize() * offset2;
                        }
                        else
                        {
                            project2 += (project2 - projectEnd2).Normalize() * offset2;
                        }
                    }
                    if (hYCableTray.IsPointOnDuctCurve(project2) && hYCableTray.IsPointOnDuctCurve(projectEnd2))
                    {
                        HYCableTrayRoundBeam hYCableTrayRoundBeam2 = new HYCableTrayRoundBeam();
                        hYCableTrayRoundBeam2.NewPipePIANYI(cableTray, project2, form.distance, form.angle, form.SJORPY, projectEnd2, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, true);
                    }
                    else
                    {
                        BelbeTec.Show("您拾取的电气桥架的翻弯点，不在这条线上");
                    }
                }
            }
            else if (element is Duct)
            {
                // Same steps as the conduit branch. Here the base line comes from HYPiping<Duct>
                // connector origins, the on-run test is IsPointOnPipingCurve, and HYDuctAlignment
                // makes the bend.
                Duct duct = element as Duct;
                HYPiping<Duct> hYPiping = new HYPiping<Duct>(duct);
                ObmeMex obmeMex3 = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
                XYZ project3 = hYPiping.GetProject(startPoint, true);
                XYZ projectEnd3 = hYPiping.GetProject(endPoint, true);
                if (!obmeMex3.IsParallel(baseLine.Line, 0.0001))
                {
                    BelbeTec.Show("您选择一个翻弯圆弧的参照线，和管线不平行！");
                }
                else
                {
                    if (form.SJORPY == "上翻")
                    {
                        HYCreatePipeHelper helper3 = new HYCreatePipeHelper();
                        form.distance = distance;
                        double offset3 = baseLine.Line.Distance(project3);
                        if (distance > 0.0)
                        {
                            if (helper3.judgePointIsAnotherLine(baseLine.Line, hYPiping.StartConnector.Origin))
                            {
                                project3 += (project3 - projectEnd3).Normalize() * offset3;
                            }
                            else
                            {
                                project3 -= (project3 - projectEnd3).Normalize() * offset3;
                            }
                        }
                        else if (helper3.judgePointIsAnotherLine(baseLine.Line, hYPiping.StartConnector.Origin))
                        {
                            project3 -= (project3 - projectEnd3).Normalize() * offset3;
                        }
                        else
                        {
                            project3 += (project3 - projectEnd3).Normalize() * offset3;
                        }
                    }
                    if (hYPiping.IsPointOnPipingCurve(project3) && hYPiping.IsPointOnPipingCurve(projectEnd3))
                    {
                        HYDuctAlignment hYDuctAlignment = new HYDuctAlignment();
                        hYDuctAlignment.NewPipePIANYI(duct, project3, form.distance, form.angle, form.SJORPY, projectEnd3, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, true);
                    }
                    else
                    {
                        BelbeTec.Show("您拾取的风管的翻弯点，不在这条线上");
                    }
                }
            }
            else
            {
                // Only pipes are left at this point, and any other element leaves with nothing
                // done.
                if (!(element is Pipe))
                {
                    return;
                }
                // Same steps again using HYPiping<Pipe>. SoldeDex's overload takes one extra
                // trailing false compared with the other helpers.
                Pipe pipe = element as Pipe;
                HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(pipe);
                ObmeMex obmeMex4 = new ObmeMex(hYPiping2.StartConnector.Origin, hYPiping2.EndConnector.Origin);
                XYZ project4 = hYPiping2.GetProject(startPoint, true);
                XYZ projectEnd4 = hYPiping2.GetProject(endPoint, true);
                if (!obmeMex4.IsParallel(baseLine.Line, 0.0001))
                {
                    BelbeTec.Show("您选择一个翻弯圆弧的参照线，和管线不平行！");
                }
                else
                {
                    if (form.SJORPY == "上翻")
                    {
                        HYCreatePipeHelper helper4 = new HYCreatePipeHelper();
                        form.distance = distance;
                        double offset4 = baseLine.Line.Distance(project4);
                        if (distance > 0.0)
                        {
                            if (helper4.judgePointIsAnotherLine(baseLine.Line, hYPiping2.StartConnector.Origin))
                            {
                                project4 += (project4 - projectEnd4).Normalize() * offset4;
                            }
                            else
                            {
                                project4 -= (project4 - projectEnd4).Normalize() * offset4;
                            }
                        }
                        else if (helper4.judgePointIsAnotherLine(baseLine.Line, hYPiping2.StartConnector.Origin))
                        {
                            project4 -= (project4 - projectEnd4).Normalize() * offset4;
                        }
                        else
                        {
                            project4 += (project4 - projectEnd4).Normalize() * offset4;
                        }
                    }
                    if (hYPiping2.IsPointOnPipingCurve(project4) && hYPiping2.IsPointOnPipingCurve(projectEnd4))
                    {
                        SoldeDex soldeDex = new SoldeDex();
                        soldeDex.NewPipePIANYI(pipe, project4, form.distance, form.angle, form.SJORPY, projectEnd4, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, true, false);
                    }
                    else
                    {
                        BelbeTec.Show("您拾取的管道的翻弯点，不在这条线上");
                    }
                }
            }
        }

        /// <summary>
        /// The continuous-mode counterpart of BendParallelOnce. Both picked points are projected
        /// onto the new run, both are moved in the 上翻 case, and the two-point NewPipePIANYI
        /// overload is called with false, true. Here parallelism is tested from baseLine's side. As
        /// in BendParallelOnce, messages end the call normally, and only a cancelled pick throws to
        /// the caller.
        /// </summary>
        private void BendParallelContinuous(double distance, ObmeMex baseLine, XYZ startPoint, XYZ endPoint, FormRoundBeamUseHand form, Document document, Autodesk.Revit.UI.Selection.Selection selection)
        {
            ISelectionFilter filter = new DuctSideAirVent.ElemSJPYSelectionFilter(false);
            Reference reference = selection.PickObject(ObjectType.Element, filter, "再选择一个和基准线平行的管线，或选择一个需要翻弯管线上的点");
            Element element = document.GetElement(reference);
            if (element is Conduit)
            {
                Conduit conduit = element as Conduit;
                HYConduit hYConduit = new HYConduit(conduit);
                ObmeMex obmeMex = new ObmeMex(hYConduit.CustomConnectorStart.XYZ, hYConduit.CustomConnectorEnd.XYZ);
                XYZ firstPoint = hYConduit.GetProject(startPoint, true);
                XYZ secondPoint = hYConduit.GetProject(endPoint, true);
                if (!baseLine.IsParallel(obmeMex.Line, 0.0001))
                {
                    BelbeTec.Show("您选择一个翻弯圆弧的参照线，和管线不平行！");
                }
                else
                {
                    if (form.SJORPY == "上翻")
                    {
                        HYCreatePipeHelper helper = new HYCreatePipeHelper();
                        form.distance = distance;
                        // Measured from the first projected point only, and the same amount is
                        // used to move both points.
                        double baseLineDistance = baseLine.Line.Distance(firstPoint);
                        if (distance > 0.0)
                        {
                            if (helper.judgePointIsAnotherLine(baseLine.Line, hYConduit.CustomConnectorStart.XYZ))
                            {
                                // The second line takes its direction from the firstPoint that was
                                // just moved. Because firstPoint moves along the same line, the
                                // direction stays the same unless the shift carried firstPoint
                                // past secondPoint. With both adding, points 10 apart and a
                                // distance of 2 end up 14 apart.
                                firstPoint += (firstPoint - secondPoint).Normalize() * baseLineDistance;
                                secondPoint += (secondPoint - firstPoint).Normalize() * baseLineDistance;
                            }
                            else
                            {
                                // Both subtracting pulls the points toward each other. The same
                                // example, 10 apart with a distance of 2, leaves them 6 apart.
                                firstPoint -= (firstPoint - secondPoint).Normalize() * baseLineDistance;
                                secondPoint -= (secondPoint - firstPoint).Normalize() * baseLineDistance;
                            }
                        }
                        else if (helper.judgePointIsAnotherLine(baseLine.Line, hYConduit.CustomConnectorStart.XYZ))
                        {
                            firstPoint -= (firstPoint - secondPoint).Normalize() * baseLineDistance;
                            secondPoint -= (secondPoint - firstPoint).Normalize() * baseLineDistance;
                        }
                        else
                        {
                            firstPoint += (firstPoint - secondPoint).Normalize() * baseLineDistance;
                            secondPoint += (secondPoint - firstPoint).Normalize() * baseLineDistance;
                        }
                    }
                    // Both shifted points must remain on the run. Otherwise the bend is refused
                    // with a message.
                    if (hYConduit.IsPointOnDuctCurve(firstPoint) && hYConduit.IsPointOnDuctCurve(secondPoint))
                    {
                        HYCableTrayRoundBeam hYCableTrayRoundBeam = new HYCableTrayRoundBeam();
                        hYCableTrayRoundBeam.NewPipePIANYI(conduit, firstPoint, secondPoint, form.distance, form.angle, form.SJORPY, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, false, true);
                    }
                    else
                    {
                        BelbeTec.Show("您拾取的电线管的翻弯点，不在这条线上");
                    }
                }
            }
            else if (element is CableTray)
            {
                // Same steps as the conduit branch, using HYCableTray connector points and the
                // same HYCableTrayRoundBeam helper.
                CableTray cableTray = element as CableTray;
                HYCableTray hYCableTray = new HYCableTray(cableTray);
                ObmeMex obmeMex2 = new ObmeMex(hYCableTray.CustomConnectorStart.XYZ, hYCableTray.CustomConnectorEnd.XYZ);
                XYZ firstPoint2 = hYCableTray.GetProject(startPoint, true);
                XYZ secondPoint2 = hYCableTray.GetProject(endPoint, true);
                if (!baseLine.IsParallel(obmeMex2.Line, 0.0001))
                {
                    BelbeTec.Show("您选择一个翻弯圆弧的参照线，和管线不平行！");
                }
                else
                {
                    if (form.SJORPY == "上翻")
                    {
                        HYCreatePipeHelper helper2 = new HYCreatePipeHelper();
                        form.distance = distance;
                        double baseLineDistance = baseLine.Line.Distance(firstPoint2);
                        if (distance > 0.0)
                        {
                            if (helper2.judgePointIsAnotherLine(baseLine.Line, hYCableTray.CustomConnectorStart.XYZ))
                            {
                                firstPoint2 += (firstPoint2 - secondPoint2).Normalize() * baseLineDistance;
                                secondPoint2 += (secondPoint2 - firstPoint2).Normalize() * baseLineDistance;
                            }
                            else
                            {
                                firstPoint2 -= (firstPoint2 - secondPoint2).Normalize() * baseLineDistance;
                                secondPoint2 -= (secondPoint2 - firstPoint2).Normalize() * baseLineDistance;
                            }
                        }
                        else if (helper2.judgePointIsAnotherLine(baseLine.Line, hYCableTray.CustomConnectorStart.XYZ))
                        {
                            firstPoint2 -= (firstPoint2 - secondPoint2).Normalize() * baseLineDistance;
                            secondPoint2 -= (secondPoint2 - firstPoint2).Normalize() * baseLineDistance;
                        }
                        else
                        {
                            firstPoint2 += (firstPoint2 - secondPoint2).Normalize() * baseLineDistance;
                            secondPoint2 += (secondPoint2 - firstPoint2).Normalize() * baseLineDistance;
                        }
                    }
                    if (hYCableTray.IsPointOnDuctCurve(firstPoint2) && hYCableTray.IsPointOnDuctCurve(secondPoint2))
                    {
                        HYCableTrayRoundBeam hYCableTrayRoundBeam2 = new HYCableTrayRoundBeam();
                        hYCableTrayRoundBeam2.NewPipePIANYI(cableTray, firstPoint2, secondPoint2, form.distance, form.angle, form.SJORPY, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, false, true);
                    }
                    else
                    {
                        BelbeTec.Show("您拾取的电气桥架的翻弯点，不在这条线上");
                    }
                }
            }
            else if (element is Duct)
            {
                // Same steps as the conduit branch, using HYPiping<Duct> connector origins and
                // HYDuctAlignment.
                Duct duct = element as Duct;
                HYPiping<Duct> hYPiping = new HYPiping<Duct>(duct);
                ObmeMex obmeMex3 = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
                XYZ firstPoint3 = hYPiping.GetProject(startPoint, true);
                XYZ secondPoint3 = hYPiping.GetProject(endPoint, true);
                if (!baseLine.IsParallel(obmeMex3.Line, 0.0001))
                {
                    BelbeTec.Show("您选择一个翻弯圆弧的参照线，和管线不平行！");
                }
                else
                {
                    if (form.SJORPY == "上翻")
                    {
                        HYCreatePipeHelper helper3 = new HYCreatePipeHelper();
                        form.distance = distance;
                        double baseLineDistance = baseLine.Line.Distance(firstPoint3);
                        if (distance > 0.0)
                        {
                            if (helper3.judgePointIsAnotherLine(baseLine.Line, hYPiping.StartConnector.Origin))
                            {
                                firstPoint3 += (firstPoint3 - secondPoint3).Normalize() * baseLineDistance;
                                secondPoint3 += (secondPoint3 - firstPoint3).Normalize() * baseLineDistance;
                            }
                            else
                            {
                                firstPoint3 -= (firstPoint3 - secondPoint3).Normalize() * baseLineDistance;
                                secondPoint3 -= (secondPoint3 - firstPoint3).Normalize() * baseLineDistance;
                            }
                        }
                        else if (helper3.judgePointIsAnotherLine(baseLine.Line, hYPiping.StartConnector.Origin))
                        {
                            firstPoint3 -= (firstPoint3 - secondPoint3).Normalize() * baseLineDistance;
                            secondPoint3 -= (secondPoint3 - firstPoint3).Normalize() * baseLineDistance;
                        }
                        else
                        {
                            firstPoint3 += (firstPoint3 - secondPoint3).Normalize() * baseLineDistance;
                            secondPoint3 += (secondPoint3 - firstPoint3).Normalize() * baseLineDistance;
                        }
                    }
                    if (hYPiping.IsPointOnPipingCurve(firstPoint3) && hYPiping.IsPointOnPipingCurve(secondPoint3))
                    {
                        HYDuctAlignment hYDuctAlignment = new HYDuctAlignment();
                        hYDuctAlignment.NewPipePIANYI(duct, firstPoint3, secondPoint3, form.distance, form.angle, form.SJORPY, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, false, true);
                    }
                    else
                    {
                        BelbeTec.Show("您拾取的风管的翻弯点，不在这条线上");
                    }
                }
            }
            else
            {
                if (!(element is Pipe))
                {
                    return;
                }
                // Same steps using HYPiping<Pipe> and SoldeDex's two-point overload, which takes
                // an extra third flag.
                Pipe pipe = element as Pipe;
                HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(pipe);
                ObmeMex obmeMex4 = new ObmeMex(hYPiping2.StartConnector.Origin, hYPiping2.EndConnector.Origin);
                XYZ firstPoint4 = hYPiping2.GetProject(startPoint, true);
                XYZ secondPoint4 = hYPiping2.GetProject(endPoint, true);
                if (!baseLine.IsParallel(obmeMex4.Line, 0.0001))
                {
                    BelbeTec.Show("您选择一个翻弯圆弧的参照线，和管线不平行！");
                }
                else
                {
                    if (form.SJORPY == "上翻")
                    {
                        HYCreatePipeHelper helper4 = new HYCreatePipeHelper();
                        form.distance = distance;
                        double baseLineDistance = baseLine.Line.Distance(firstPoint4);
                        if (distance > 0.0)
                        {
                            if (helper4.judgePointIsAnotherLine(baseLine.Line, hYPiping2.StartConnector.Origin))
                            {
                                firstPoint4 += (firstPoint4 - secondPoint4).Normalize() * baseLineDistance;
                                secondPoint4 += (secondPoint4 - firstPoint4).Normalize() * baseLineDistance;
                            }
                            else
                            {
                                firstPoint4 -= (firstPoint4 - secondPoint4).Normalize() * baseLineDistance;
                                secondPoint4 -= (secondPoint4 - firstPoint4).Normalize() * baseLineDistance;
                            }
                        }
                        else if (helper4.judgePointIsAnotherLine(baseLine.Line, hYPiping2.StartConnector.Origin))
                        {
                            firstPoint4 -= (firstPoint4 - secondPoint4).Normalize() * baseLineDistance;
                            secondPoint4 -= (secondPoint4 - firstPoint4).Normalize() * baseLineDistance;
                        }
                        else
                        {
                            firstPoint4 += (firstPoint4 - secondPoint4).Normalize() * baseLineDistance;
                            secondPoint4 += (secondPoint4 - firstPoint4).Normalize() * baseLineDistance;
                        }
                    }
                    if (hYPiping2.IsPointOnPipingCurve(firstPoint4) && hYPiping2.IsPointOnPipingCurve(secondPoint4))
                    {
                        SoldeDex soldeDex = new SoldeDex();
                        // Fresh locals are passed instead of the lastBend fields. Whatever this
                        // call writes through them does not reach the fields, and it starts from
                        // 0, Zero and false each time.
                        double bendValue = 0.0;
                        XYZ bendPoint = XYZ.Zero;
                        bool bendFlag = false;
                        soldeDex.NewPipePIANYI(pipe, firstPoint4, secondPoint4, form.distance, form.angle, form.SJORPY, ref bendValue, ref bendPoint, ref bendFlag, false, true, true);
                    }
                    else
                    {
                        BelbeTec.Show("您拾取的管道的翻弯点，不在这条线上");
                    }
                }
            }
        }

        /// <summary>
        /// The first mode string (一次性画线模式) asks for a reference point and bends at the original
        /// pick. It then repeats that bend on parallel runs with BendParallelOnce. The second mode
        /// string (连续性画线模式) asks for an end point, bends between the two points and repeats with
        /// BendParallelContinuous. If form.model matches neither string, nothing happens.
        /// </summary>
        private void BendConduit(Reference reference, FormRoundBeamUseHand form, Document document, Autodesk.Revit.UI.Selection.Selection selection, ISelectionFilter filter)
        {
            // Captured before any bend, and this value is what the follow-up calls write back into
            // form.distance.
            double distance = form.distance;
            Conduit conduit = document.GetElement(reference) as Conduit;
            HYConduit hYConduit = new HYConduit(conduit);
            XYZ globalPoint = reference.GlobalPoint;
            if (form.model == "一次性画线模式")
            {
                // The base line comes from the conduit's own end points and is the reference for
                // each later parallel test.
                ObmeMex obmeMex = new ObmeMex(hYConduit.StartXYZ, hYConduit.EndXYZ);
                XYZ secondPoint;
                while (true)
                {
                    secondPoint = selection.PickObject(ObjectType.Element, filter, "选择一个翻弯圆弧的参照点").GlobalPoint;
                    // secondPoint is first moved to globalPoint's elevation, so only horizontal
                    // separation counts. A pick nearer than 0.06561679790026247 gets a message and
                    // is asked for again.
                    if (!(new XYZ(secondPoint.X, secondPoint.Y, globalPoint.Z).DistanceTo(globalPoint) < 0.06561679790026247))
                    {
                        break;
                    }
                    BelbeTec.Show("您拾取的电线管的翻弯点距电线管太近，请重新选择！");
                }
                HYCableTrayRoundBeam hYCableTrayRoundBeam = new HYCableTrayRoundBeam();
                // A false result from the first bend ends the method with no repeats.
                if (!hYCableTrayRoundBeam.NewPipePIANYI(conduit, globalPoint, form.distance, form.angle, form.SJORPY, secondPoint, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, true))
                {
                    return;
                }
                // Repeats on further runs until a pick is cancelled. The catch ends only this
                // loop, so Execute still commits the bends already made. Messages raised inside
                // BendParallelOnce do not end the loop.
                while (true)
                {
                    try
                    {
                        BendParallelOnce(distance, obmeMex, globalPoint, secondPoint, form, document, selection);
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        break;
                    }
                }
            }
            else if (form.model == "连续性画线模式")
            {
                Reference endReference = null;
                XYZ endPoint = null;
                while (true)
                {
                    // The end pick must be away from its run's ends. It must also be at least 1.2
                    // times that run's size from the start point. Example: a size of 0.5 needs 0.6
                    // or more, and anything closer asks again.
                    endReference = selection.PickObject(ObjectType.Element, filter, "选择翻弯圆弧的终点");
                    endPoint = endReference.GlobalPoint;
                    if (!IsAwayFromEnds(document.GetElementByRef(endReference), endReference.GlobalPoint))
                    {
                        BelbeTec.Information("您选择的电气桥架、电线管、风管或管道距两端连接件太近，请重新选择！");
                        continue;
                    }
                    double runSize = GetElementSize(document.GetElementByRef(endReference));
                    if (!(endPoint.DistanceTo(globalPoint) < runSize * 1.2))
                    {
                        break;
                    }
                    BelbeTec.Show("您拾取的电线管的翻弯点太近，请重新选择");
                }
                Conduit conduit2 = document.GetElement(endReference) as Conduit;
                HYConduit hYConduit2 = new HYConduit(conduit2);
                // Built from the end run. In the one branch that continues, that run is the same
                // conduit.
                ObmeMex obmeMex2 = new ObmeMex(hYConduit2.CustomConnectorStart.XYZ, hYConduit2.CustomConnectorEnd.XYZ);
                HYCableTrayRoundBeam hYCableTrayRoundBeam2 = new HYCableTrayRoundBeam();
                // Continuous mode bends only between two points on the same conduit. An end point
                // on another conduit gets a message and no change.
                if (conduit.Id == conduit2.Id)
                {
                    if (!hYCableTrayRoundBeam2.NewPipePIANYI(conduit, globalPoint, endPoint, form.distance, form.angle, form.SJORPY, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, false, true))
                    {
                        return;
                    }
                    while (true)
                    {
                        try
                        {
                            BendParallelContinuous(distance, obmeMex2, globalPoint, endPoint, form, document, selection);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            break;
                        }
                    }
                }
                else if (conduit.Id != conduit2.Id)
                {
                    BelbeTec.Show("您选择的终点与起点不在一条线上！");
                }
            }
        }

        /// <summary>
        /// Follows BendConduit step for step with HYCableTray. Only some prompt texts differ, and
        /// the same 0.06561679790026247 and 1.2 limits apply.
        /// </summary>
        private void BendCableTray(Reference reference, FormRoundBeamUseHand form, Document document, Autodesk.Revit.UI.Selection.Selection selection, ISelectionFilter filter)
        {
            double distance = form.distance;
            CableTray cableTray = document.GetElement(reference) as CableTray;
            HYCableTray hYCableTray = new HYCableTray(cableTray);
            XYZ globalPoint = reference.GlobalPoint;
            if (form.model == "一次性画线模式")
            {
                // As in BendConduit, the base line comes from the tray's own end points.
                ObmeMex obmeMex = new ObmeMex(hYCableTray.StartXYZ, hYCableTray.EndXYZ);
                XYZ secondPoint;
                while (true)
                {
                    secondPoint = selection.PickObject(ObjectType.Element, filter, "选择另一个基点").GlobalPoint;
                    if (!(new XYZ(secondPoint.X, secondPoint.Y, globalPoint.Z).DistanceTo(globalPoint) < 0.06561679790026247))
                    {
                        break;
                    }
                    BelbeTec.Show("您拾取的电线管的翻弯点距电线管太近，请重新选择！");
                }
                HYCableTrayRoundBeam hYCableTrayRoundBeam = new HYCableTrayRoundBeam();
                if (!hYCableTrayRoundBeam.NewPipePIANYI(cableTray, globalPoint, form.distance, form.angle, form.SJORPY, secondPoint, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, true))
                {
                    return;
                }
                while (true)
                {
                    try
                    {
                        BendParallelOnce(distance, obmeMex, globalPoint, secondPoint, form, document, selection);
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        break;
                    }
                }
            }
            else if (form.model == "连续性画线模式")
            {
                Reference endReference = null;
                XYZ endPoint = null;
                while (true)
                {
                    endReference = selection.PickObject(ObjectType.Element, filter, "选择一个线段终点");
                    endPoint = endReference.GlobalPoint;
                    if (!IsAwayFromEnds(document.GetElementByRef(endReference), endReference.GlobalPoint))
                    {
                        BelbeTec.Information("您选择的电气桥架、电线管、风管或管道距两端连接件太近，请重新选择！");
                        continue;
                    }
                    double runSize = GetElementSize(document.GetElementByRef(endReference));
                    if (!(endPoint.DistanceTo(globalPoint) < runSize * 1.2))
                    {
                        break;
                    }
                    BelbeTec.Show("您拾取的电线管的翻弯点太近，请重新选择");
                }
                CableTray cableTray2 = document.GetElement(endReference) as CableTray;
                HYCableTray hYCableTray2 = new HYCableTray(cableTray2);
                ObmeMex obmeMex2 = new ObmeMex(hYCableTray2.CustomConnectorStart.XYZ, hYCableTray2.CustomConnectorEnd.XYZ);
                HYCableTrayRoundBeam hYCableTrayRoundBeam2 = new HYCableTrayRoundBeam();
                // As in BendConduit, only the same tray is bent in continuous mode. An end point
                // on a different tray gets a message.
                if (cableTray.Id == cableTray2.Id)
                {
                    if (!hYCableTrayRoundBeam2.NewPipePIANYI(cableTray, globalPoint, endPoint, form.distance, form.angle, form.SJORPY, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, false, true))
                    {
                        return;
                    }
                    while (true)
                    {
                        try
                        {
                            BendParallelContinuous(distance, obmeMex2, globalPoint, endPoint, form, document, selection);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            break;
                        }
                    }
                }
                else if (cableTray.Id != cableTray2.Id)
                {
                    BelbeTec.Show("您选择的终点与起点不在一条线上！");
                }
            }
        }

        /// <summary>
        /// Follows BendConduit's flow with HYPiping&lt;Duct&gt; connector origins and
        /// HYDuctAlignment. The one difference: when the continuous end point lies on another duct,
        /// it calls the overload that takes both ducts instead of refusing, and no parallel repeats
        /// follow.
        /// </summary>
        private void BendDuct(Reference reference, FormRoundBeamUseHand form, Document document, Autodesk.Revit.UI.Selection.Selection selection, ISelectionFilter filter)
        {
            double distance = form.distance;
            Duct duct = document.GetElement(reference) as Duct;
            HYPiping<Duct> hYPiping = new HYPiping<Duct>(duct);
            XYZ globalPoint = reference.GlobalPoint;
            if (form.model == "一次性画线模式")
            {
                ObmeMex obmeMex = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
                XYZ secondPoint;
                while (true)
                {
                    secondPoint = selection.PickObject(ObjectType.Element, filter, "选择风管的另一个基点").GlobalPoint;
                    if (!(new XYZ(secondPoint.X, secondPoint.Y, globalPoint.Z).DistanceTo(globalPoint) < 0.06561679790026247))
                    {
                        break;
                    }
                    BelbeTec.Show("您拾取的电线管的翻弯点距电线管太近，请重新选择！");
                }
                // The repeat loop runs only if this first bend reports success.
                if (new HYDuctAlignment().NewPipePIANYI(duct, globalPoint, form.distance, form.angle, form.SJORPY, secondPoint, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, true))
                {
                    while (true)
                    {
                        try
                        {
                            BendParallelOnce(distance, obmeMex, globalPoint, secondPoint, form, document, selection);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            break;
                        }
                    }
                }
            }
            else if (form.model == "连续性画线模式")
            {
                Reference endReference = null;
                XYZ endPoint = null;
                while (true)
                {
                    endReference = selection.PickObject(ObjectType.Element, filter, "选择一个线段终点");
                    endPoint = endReference.GlobalPoint;
                    if (!IsAwayFromEnds(document.GetElementByRef(endReference), endReference.GlobalPoint))
                    {
                        BelbeTec.Information("您选择的电气桥架、电线管、风管或管道距两端连接件太近，请重新选择！");
                        continue;
                    }
                    double runSize = GetElementSize(document.GetElementByRef(endReference));
                    if (!(endPoint.DistanceTo(globalPoint) < runSize * 1.2))
                    {
                        break;
                    }
                    BelbeTec.Show("您拾取的电线管的翻弯点太近，请重新选择");
                }
                Duct duct2 = document.GetElement(endReference) as Duct;
                HYPiping<Duct> hYPiping2 = new HYPiping<Duct>(duct2);
                ObmeMex obmeMex2 = new ObmeMex(hYPiping2.StartConnector.Origin, hYPiping2.EndConnector.Origin);
                HYDuctAlignment hYDuctAlignment = new HYDuctAlignment();
                // Same duct: a two-point bend followed by repeats. Different duct: the two-duct
                // overload below.
                if (duct.Id == duct2.Id)
                {
                    if (!hYDuctAlignment.NewPipePIANYI(duct, globalPoint, endPoint, form.distance, form.angle, form.SJORPY, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, false, true))
                    {
                        return;
                    }
                    while (true)
                    {
                        try
                        {
                            BendParallelContinuous(distance, obmeMex2, globalPoint, endPoint, form, document, selection);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            break;
                        }
                    }
                }
                else if (duct.Id != duct2.Id)
                {
                    // The return value is not checked, and this path does not use the shared
                    // lastBend fields.
                    hYDuctAlignment.NewPipePIANYI(duct, globalPoint, duct2, endPoint, form.distance, form.angle, form.SJORPY);
                }
            }
        }

        /// <summary>
        /// Works like BendDuct but with SoldeDex. In continuous mode, picks that are not pipes
        /// re-prompt without a message. An end point on another pipe goes to the two-pipe overload.
        /// </summary>
        private void BendPipe(Reference reference, FormRoundBeamUseHand form, Document document, Autodesk.Revit.UI.Selection.Selection selection, ISelectionFilter filter)
        {
            double distance = form.distance;
            Pipe pipe = document.GetElement(reference) as Pipe;
            HYPiping<Pipe> hYPiping = new HYPiping<Pipe>(pipe);
            XYZ globalPoint = reference.GlobalPoint;
            if (form.model == "一次性画线模式")
            {
                ObmeMex obmeMex = new ObmeMex(hYPiping.StartConnector.Origin, hYPiping.EndConnector.Origin);
                XYZ secondPoint;
                while (true)
                {
                    secondPoint = selection.PickObject(ObjectType.Element, filter, "选择管道的另一个基准点").GlobalPoint;
                    if (!(new XYZ(secondPoint.X, secondPoint.Y, globalPoint.Z).DistanceTo(globalPoint) < 0.06561679790026247))
                    {
                        break;
                    }
                    BelbeTec.Show("您拾取的电线管的翻弯点距电线管太近，请重新选择！");
                }
                // The first bend here passes true, true as trailing flags, and repeats follow only
                // if it returns true.
                if (new SoldeDex().NewPipePIANYI(pipe, globalPoint, form.distance, form.angle, form.SJORPY, secondPoint, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, true, true))
                {
                    while (true)
                    {
                        try
                        {
                            BendParallelOnce(distance, obmeMex, globalPoint, secondPoint, form, document, selection);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            break;
                        }
                    }
                }
            }
            else if (form.model == "连续性画线模式")
            {
                Reference endReference = null;
                XYZ endPoint = null;
                while (true)
                {
                    endReference = selection.PickObject(ObjectType.Element, filter, "选择线段终点");
                    // Picks that are not pipes are skipped silently, and the loop asks again.
                    if (!(document.GetElement(endReference) is Pipe))
                    {
                        continue;
                    }
                    // The end-distance test uses the starting pipe's ends, while the 1.2 size rule
                    // uses the size of the picked element.
                    if (!IsAwayFromEnds(pipe, endReference.GlobalPoint))
                    {
                        BelbeTec.Information("您选择的电气桥架、电线管、风管或管道距两端连接件太近，请重新选择！");
                        continue;
                    }
                    double runSize = GetElementSize(document.GetElementByRef(endReference));
                    endPoint = endReference.GlobalPoint;
                    if (!(endPoint.DistanceTo(globalPoint) < runSize * 1.2))
                    {
                        break;
                    }
                    BelbeTec.Show("您拾取的电线管的翻弯点太近，请重新选择");
                }
                Pipe pipe2 = document.GetElement(endReference) as Pipe;
                HYPiping<Pipe> hYPiping2 = new HYPiping<Pipe>(pipe2);
                ObmeMex obmeMex2 = new ObmeMex(hYPiping2.StartConnector.Origin, hYPiping2.EndConnector.Origin);
                SoldeDex soldeDex = new SoldeDex();
                if (pipe.Id == pipe2.Id)
                {
                    // The same-pipe two-point bend passes the shared fields, unlike SoldeDex's
                    // two-point call in BendParallelContinuous.
                    if (!soldeDex.NewPipePIANYI(pipe, globalPoint, endPoint, form.distance, form.angle, form.SJORPY, ref lastBendValue, ref lastBendPoint, ref lastBendFlag, false, true, true))
                    {
                        return;
                    }
                    while (true)
                    {
                        try
                        {
                            BendParallelContinuous(distance, obmeMex2, globalPoint, endPoint, form, document, selection);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            break;
                        }
                    }
                }
                else if (pipe.Id != pipe2.Id)
                {
                    // Bends across two different pipes in one call. The result is not checked, and
                    // no repeats follow.
                    soldeDex.NewPipePIANYI(pipe, globalPoint, pipe2, endPoint, form.distance, form.angle, form.SJORPY, true);
                }
            }
        }
    }
}

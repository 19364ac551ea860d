#if K2018
using Autodesk.Revit.DB.Architecture;
#endif
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;

using WelviVio.Controls;
using WelviVio.Revit;
namespace WelviVio.HVAC
{
    public partial class HYDuctAlignment
    {
        public void NewDuctPIANYITee(Duct pipe1, XYZ ptPick1, Duct pipe2, XYZ ptPick2, Duct pipe3, XYZ ptPick3, double distance, double angle, FamilyInstance familyInstance, bool bIsSJPY = true)
        {
            Document doc = pipe1.Document;
            SubTransaction Transaction = new SubTransaction(doc);
            if (Math.Abs(distance) < 3 * GetDiameterOrHeight(pipe1))
            {
                DialogResult notice = AskYesNoCancel(LocalStrings.Strings.GetString(946));
                if (notice == DialogResult.Yes)
                {
                    if (distance < 0)
                    {
                        distance = -3 * GetDiameterOrHeight(pipe1);
                    }
                    else
                    {
                        distance = 3 * GetDiameterOrHeight(pipe1);
                    }
                }
                else if (notice != DialogResult.No)
                {
                    return;
                }

            }
            Parameter par = pipe1.GetParameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);
            Parameter par2 = pipe2.GetParameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);
            Parameter par3 = pipe3.GetParameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);

            if (par.StorageType == StorageType.Double && par.AsDouble() > 0 || par2.StorageType == StorageType.Double && par2.AsDouble() > 0 || par3.StorageType == StorageType.Double && par3.AsDouble() > 0)
            {
                BelbeTec.Show(LocalStrings.Strings.GetString(958));
                return;
            }
            try
            {
                Transaction.Start();
                if (pipe1.Id != pipe2.Id && pipe1.Id != pipe3.Id && pipe2.Id != pipe3.Id)
                {
                    WelviVio.Revit.HYPiping<Duct> hyPipe1 = new Revit.HYPiping<Duct>(pipe1, ptPick1);
                    WelviVio.Revit.HYPiping<Duct> hyPipe2 = new Revit.HYPiping<Duct>(pipe2, ptPick2);
                    WelviVio.Revit.HYPiping<Duct> hyPipe3 = new Revit.HYPiping<Duct>(pipe3, ptPick3);
                    XYZ beginPoint1 = hyPipe1.GetProject(ptPick1);
                    XYZ beginPoint2 = hyPipe2.GetProject(ptPick2);

                    XYZ beginPoint3 = hyPipe3.GetProject(ptPick3);

                    XYZ farAwayPoint = new XYZ(100, 100, 100);
                    if (hyPipe1.IsPointOnPipingCurve(farAwayPoint))
                    {
                        farAwayPoint = new XYZ(177, 258, 0);
                    }
                    XYZ newptPick1 = hyPipe1.GetProject(farAwayPoint, false);
                    XYZ farawayorignPickDirector = (new XYZ(farAwayPoint.X, farAwayPoint.Y, newptPick1.Z) - newptPick1).Normalize();
                    bool bPointIsOnPi1 = new Revit.HYCreatePipeHelper().judgePointIsAnotherLine(hyPipe1.GetLocationCurve() as Line, hyPipe1.StartConnector.Connector.Origin + farawayorignPickDirector * 10);
                    if (!bPointIsOnPi1)
                    {
                        farawayorignPickDirector = -1 * farawayorignPickDirector.Normalize();
                    }
                    XYZ dir = null;
                    //根据距离distance的正负判断管子向上还是向下移动
                    if (distance > 0)
                    {
                        dir = new XYZ(0, 0, 1);
                    }
                    else
                    {
                        dir = new XYZ(0, 0, -1);
                    }
                    List<Duct> separatedPipe1 = hyPipe1.Separate(beginPoint1);
                    List<Duct> separatedPipe2 = hyPipe2.Separate(beginPoint2);
                    List<Duct> separatedPipe3 = hyPipe3.Separate(beginPoint3);
                    Duct pipeIns1 = null;
                    Duct pipeIns2 = null;
                    Duct pipeIns3 = null;
                    Duct pipeIns4 = null;
                    Duct pipeIns5 = null;
                    Duct pipeIns6 = null;
                    if (DuctMidPoint(separatedPipe1.ElementAt(0)).DistanceTo(beginPoint1) + DuctMidPoint(separatedPipe1.ElementAt(0)).DistanceTo(beginPoint2) >
                        DuctMidPoint(separatedPipe1.ElementAt(1)).DistanceTo(beginPoint1) + DuctMidPoint(separatedPipe1.ElementAt(1)).DistanceTo(beginPoint2))
                    {
                        pipeIns1 = separatedPipe1.ElementAt(0);
                        pipeIns2 = separatedPipe1.ElementAt(1);
                    }
                    else
                    {
                        pipeIns1 = separatedPipe1.ElementAt(1);
                        pipeIns2 = separatedPipe1.ElementAt(0);
                    }
                    if (DuctMidPoint(separatedPipe2.ElementAt(0)).DistanceTo(beginPoint2) + DuctMidPoint(separatedPipe2.ElementAt(0)).DistanceTo(beginPoint1) >
                        DuctMidPoint(separatedPipe2.ElementAt(1)).DistanceTo(beginPoint2) + DuctMidPoint(separatedPipe2.ElementAt(1)).DistanceTo(beginPoint1))
                    {
                        pipeIns3 = separatedPipe2.ElementAt(0);
                        pipeIns4 = separatedPipe2.ElementAt(1);
                    }
                    else
                    {
                        pipeIns3 = separatedPipe2.ElementAt(1);
                        pipeIns4 = separatedPipe2.ElementAt(0);
                    }

                    if (DuctMidPoint(separatedPipe3.ElementAt(0)).DistanceTo(beginPoint3) + DuctMidPoint(separatedPipe3.ElementAt(0)).DistanceTo((familyInstance.Location as LocationPoint).Point) >
                        DuctMidPoint(separatedPipe3.ElementAt(1)).DistanceTo(beginPoint3) + DuctMidPoint(separatedPipe3.ElementAt(1)).DistanceTo((familyInstance.Location as LocationPoint).Point))
                    {
                        pipeIns5 = separatedPipe3.ElementAt(0);
                        pipeIns6 = separatedPipe3.ElementAt(1);
                    }
                    else
                    {
                        pipeIns5 = separatedPipe3.ElementAt(1);
                        pipeIns6 = separatedPipe3.ElementAt(0);
                    }
                    List<ElementId> movedPipeIds = new List<ElementId>();
                    movedPipeIds.Add(pipeIns2.Id);
                    movedPipeIds.Add(pipeIns4.Id);
                    movedPipeIds.Add(pipeIns6.Id);
                    distance = Math.Abs(distance);
                    ElementTransformUtils.MoveElements(doc, movedPipeIds, dir * Math.Abs(distance));
                    doc.Regenerate();
                    Duct retDuct = null;
                    Duct retDuct2 = null;
                    Duct retDuct3 = null;
                    XYZ endPoint = null;
                    XYZ endPoint2 = null;
                    XYZ endPoint3 = null;
                    if (angle == Math.PI / 2)
                    {
                        endPoint = beginPoint1 + dir * Math.Abs(distance);
                        endPoint2 = beginPoint2 + dir * Math.Abs(distance);
                        endPoint3 = beginPoint3 + dir * Math.Abs(distance);

                        retDuct = BradaDor.NewDuct(pipeIns1, beginPoint1, endPoint);
                        retDuct2 = BradaDor.NewDuct(pipeIns3, beginPoint2, endPoint2);
                        retDuct3 = BradaDor.NewDuct(pipeIns5, beginPoint3, endPoint3);

                        HYPiping<Duct> pipingIns1 = new HYPiping<Duct>(pipeIns1);
                        HYPiping<Duct> pipingIns3 = new HYPiping<Duct>(pipeIns3);
                        HYPiping<Duct> pipingIns5 = new HYPiping<Duct>(pipeIns5);
                        if (pipingIns1.BeRotateDuct(retDuct))
                        {
                            Rotate90(doc, retDuct);
                        }
                        if (pipingIns3.BeRotateDuct(retDuct2))
                        {
                            Rotate90(doc, retDuct2);
                        }
                        if (pipingIns5.BeRotateDuct(retDuct3))
                        {
                            Rotate90(doc, retDuct3);
                        }
                    }
                    else
                    {
                        endPoint = beginPoint1 + dir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipeIns2, beginPoint1).Normalize();
                        endPoint2 = beginPoint2 + dir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipeIns4, beginPoint2).Normalize();
                        endPoint3 = beginPoint3 + dir * Math.Abs(distance) + Math.Abs(distance) / Math.Tan(angle) * BradaDor.getLocationCurveDirectionfarAwayfromXYZ(pipeIns6, beginPoint3).Normalize();
                        retDuct = BradaDor.NewDuct(pipeIns1, beginPoint1, endPoint);
                        retDuct2 = BradaDor.NewDuct(pipeIns3, beginPoint2, endPoint2);
                        retDuct3 = BradaDor.NewDuct(pipeIns5, beginPoint3, endPoint3);
                    }
                    HYPiping<Duct> pipe12 = new HYPiping<Duct>(pipeIns2);
                    HYPiping<Duct> pipe22 = new HYPiping<Duct>(pipeIns4);
                    HYPiping<Duct> pipe32 = new HYPiping<Duct>(pipeIns6);
                    if (!pipe12.IsPointOnPipingCurve(endPoint) || !pipe22.IsPointOnPipingCurve(endPoint2) || !pipe32.IsPointOnPipingCurve(endPoint3))
                    {
                        if (MessageBox.Show(LocalStrings.Strings.GetString(986), LocalStrings.Strings.GetString(768), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            Transaction.RollBack();
                            return;
                        }
                    }
                    ConnectDuctsWithElbow(pipeIns1, retDuct, beginPoint1, beginPoint1);
                    ConnectDuctsWithElbow(retDuct, pipeIns2, endPoint, beginPoint1);
                    ConnectDuctsWithElbow(pipeIns3, retDuct2, beginPoint2, beginPoint2);
                    ConnectDuctsWithElbow(retDuct2, pipeIns4, endPoint2, beginPoint2);
                    ConnectDuctsWithElbow(pipeIns5, retDuct3, beginPoint3, beginPoint3);
                    ConnectDuctsWithElbow(retDuct3, pipeIns6, endPoint3, beginPoint3);

                }
                else
                {
                    BelbeTec.Show(LocalStrings.Strings.GetString(888));
                    return;
                }
            }
            catch (Exception)
            {
                FinishSubTransaction(Transaction, false);

            }
            finally
            {
                FinishSubTransaction(Transaction, true);
            }
        }
    }
}

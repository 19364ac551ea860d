/*
 * Revit external command that checks the active view, shows a ConnDuctFrom form owned by the Revit
 * main window, hands the application and that form to ConnectDucs, and closes the form when its
 * Execute returns. The class also holds two private routines, ConnectSimpleDuct and
 * ConnectSimpleDuct2024. Each asks the user to pick further ducts, checks shape codes and fitting
 * styles, and creates an elbow, takeoff, tee, cross, wall sleeve, transition or soft connection
 * through HYDuctConnect. In routing-preference mode they take the fitting from the first duct's
 * routing rules; otherwise they take it from a family named by ConnectDuctManage. Both routines
 * read the doc field, so Execute must have run on the same instance before either is called.
 * DuctShapeJudge and IsSameDiameter are small comparisons over the picked duct list.
 */
#region namespace

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB;
using System.Linq;
using WelviVio.Revit;
using static WelviVio.WelviVioAPI;

#endregion

namespace WelviVio.HVAC
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so every model
    /// change made below needs a transaction started by whatever code runs it: instance creation
    /// and deletion, symbol changes and Regenerate.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYDuctFittingConnect : IExternalCommand
    {
        #region .. Implicit Members ..

        /// <summary>
        /// Set by Execute on every run; as an instance field it holds the application from the
        /// latest run on this object.
        /// </summary>
        private UIApplication uiApp;
        /// <summary>
        /// The connect routines read this field rather than taking a document argument, so it must
        /// be set before they run.
        /// </summary>
        private Document doc;
        /// <summary>
        /// Stored by Execute, but both connect routines take a Selection parameter with the same
        /// name, which hides this field inside them.
        /// </summary>
        private Selection sel;

        /// <summary>
        /// 用消息系统类来实现程序集外窗体的父子关系的类
        /// </summary>
        public static HYWindowHandle hWndRevit;

        /// <summary>
        /// P/Invoke binding to the ANSI SendMessage export of user32; Execute uses it for one
        /// message to the Revit main window right after the form is shown.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion


        /// <summary>
        /// Implement this method as an external command for Revit.
        /// </summary>
        /// <param name="commandData">An object that is passed to the external application
        /// which contains data related to the command,
        /// such as the application object and active view.</param>
        /// <param name="message">A message that can be set by the external application
        /// which will be displayed if a failure or cancellation is returned by
        /// the external command.</param>
        /// <param name="elements">A set of elements to which the external application
        /// can add elements that are to be highlighted in case of failure or cancellation.</param>
        /// <returns>Return the status of the external command.
        /// A result of Succeeded means that the API external method functioned as expected.
        /// Cancelled can be used to signify that the user cancelled the external operation 
        /// at some point. Failure should be returned if the application is unable to proceed with
        /// the operation.</returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Throws for a null argument instead of returning Failed, before any field is touched.
            if (commandData == null)
            {
                throw new ArgumentNullException(nameof(commandData));
            }
            // Fields are filled from the active UI document, so the command needs an open document
            // with an active UI document.
            uiApp = commandData.Application;
            doc = uiApp.ActiveUIDocument.Document;
            sel = uiApp.ActiveUIDocument.Selection;
            // Any selection left over from before the command is cleared before the view check and
            // the form.
            RevitVersionFuncs.ClearSelection(sel);

            #region 过滤视图
            // The value from ListViewNeed(2) is passed with the active UI document to ViewCheck; a
            // false result ends the command with Cancelled before any window is created or
            // focused.
            var ap = BradaDor.ListViewNeed(2);
            if (!BradaDor.ViewCheck(uiApp.ActiveUIDocument, ap, false, ""))
            {
                return Result.Cancelled;
            }
            #endregion

            //窗体绝对显示
            if (hWndRevit == null)
            {
                // The handle wrapper is static, so it is built once from the current process's
                // main window handle and reused by every later run of this command in the same
                // session. MainWindowHandle is IntPtr.Zero when the process has no main window,
                // which is why the Show call below tests for zero.
                hWndRevit = new HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }

            // The form is built from the current document; with a non-zero handle it is shown
            // modeless and owned by the Revit window, otherwise it is shown without an owner.
            ConnDuctFrom frm = new ConnDuctFrom(doc);
            //显示窗体
            if (hWndRevit.Handle != IntPtr.Zero) frm.Show(hWndRevit); else frm.Show();
            // 0x0007 is the Win32 WM_SETFOCUS message. SendMessage is synchronous, so the Revit
            // window handles it before ConnectDucs starts.
            int WM_SETFOCUS = 0x0007;
            SendMessage(hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);

            // ConnectDucs gets the application and the open form, and the form stays on screen for
            // the whole of its Execute call. If that call throws, Close is skipped and the
            // exception leaves the command.
            var conn = new ConnectDucs(uiApp, frm);
            conn.Execute();
            frm.Close();

            // Succeeded is returned whatever ConnectDucs did; only the view check can end the
            // command with Cancelled.
            return Result.Succeeded;
        }

        #region 方法
        /// <summary>
        /// 连接风管
        /// </summary>
        private string ConnectSimpleDuct(IList<Duct> ducts, IList<XYZ> point, Selection sel, ConnSelectStyle radio, ConnectDuctStyle typeCombox, bool threeJion)
        {
            // error starts empty and is the value returned at the end unless a check returns
            // early. GetFamilySymbol and the HYDuctConnect fitting calls may write into it through
            // ref, so an empty result means no check failed and no helper reported a message.
            // Early returns give bare key strings such as warnConnectionFailure. Two checks return
            // text from LanguageCommon instead.
            string error = "";
            HYDuctConnect ductConnect = new HYDuctConnect();
            ISelectionFilter ductFilter = new DuctFilter();
            Reference reference = null;
            FamilyInstance element = null;
            ConnectDuctManage connectDuctManage = new ConnectDuctManage();
            // The shape code of the first duct drives every pick prompt and every shape rule
            // below. It is read before the count check, so the list must already hold at least one
            // duct on entry.
            int shape = connectDuctManage.GetDuctShape(ducts[0]);
            //检测风管个数
            if (ducts.Count < 1)
            {
                return "selectFittingAtLeastTwoRevit2019AtLeast1";
            }
            // sstr holds the pick prompt, a newline followed by a LanguageCommon text chosen by
            // shape code.
            string sstr = "";
            // fs is the symbol forced on the new fitting. In routing-preference mode it is cleared
            // to null before the fitting call, so the helpers receive null there.
            FamilySymbol fs = null;
            // rt keeps the last element found through a junction rule during the routing scans.
            Element rt = null;
            // names holds the fitting family names from GetFittingNames; it is set to null in
            // routing-preference mode for the branches that pass names to the helpers.
            List<string> names = new List<string>();
            #region 横管连接
            if (radio == ConnSelectStyle.Horizontal)
            {
                // Prompt by shape code: 1 uses SelRec, 0 uses SelRou and 2 uses SelOva. Any other
                // code returns onlyRectangleOrRoundFitting before the user is asked to pick.
                if (shape == 1)
                {
                    sstr = "\n" + LanguageCommon("SelRec");
                }
                else if (shape == 0)
                {
                    sstr = "\n" + LanguageCommon("SelRou");
                }
                else if (shape == 2)
                {
                    sstr = "\n" + LanguageCommon("SelOva");
                }
                else
                {
                    return "onlyRectangleOrRoundFitting";
                }
                // PickObject waits for one element that passes DuctFilter. If the user cancels,
                // Revit throws and nothing here catches it; the lists are then unchanged because
                // the Add calls come after the pick.
                reference = sel.PickObject(ObjectType.Element, ductFilter, sstr);
                // The picked duct and its exact picked point go into the caller's lists, which the
                // fitting helper reads next; ducts and point stay paired by index.
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);
                // All ducts must share one shape code. With one duct passed in, the list now holds
                // two, which is a count DuctShapeJudge compares.
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // Routing mode only checks that the part of the first Elbows rule on the first
                // duct's type resolves to a FamilySymbol. fs is then cleared, so NewElbowFitting
                // receives null and no symbol is set afterwards.
                if (threeJion)
                {
                    fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) as FamilySymbol;
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    fs = null;
                }
                else
                {
                    // Style rules: FourW, FourWS and FourWW need shape code 1, while Five and
                    // FiveRounded need shape code 0. For example, FiveRounded with shape 1 returns
                    // warningElbowRoundShape.
                    if ((typeCombox == ConnectDuctStyle.FourW || typeCombox == ConnectDuctStyle.FourWS || typeCombox == ConnectDuctStyle.FourWW) && shape != 1)
                    {
                        return "warningDuctRectangularShape";
                    }
                    if ((typeCombox == ConnectDuctStyle.Five || typeCombox == ConnectDuctStyle.FiveRounded) && shape != 0)
                    {
                        return "warningElbowRoundShape";
                    }
                    // FourWS and FourWW need exactly two ducts and two points at this point, which
                    // only holds if the caller passed exactly one of each. A caller list of two
                    // ducts grows to three with the pick, and the method returns
                    // warnSlopeTransitionTwoDuct.
                    if ((typeCombox == ConnectDuctStyle.FourWS || typeCombox == ConnectDuctStyle.FourWW) && (ducts.Count != 2 || point.Count != 2))
                    {
                        return "warnSlopeTransitionTwoDuct";
                    }
                    if (typeCombox == ConnectDuctStyle.FourWS || typeCombox == ConnectDuctStyle.FourWW)
                    {
                        // Each duct's axis is built from its end and start connector origins. The
                        // two axes must pass IsVertical, or conversionPipeVertical is returned.
                        HYPiping<Duct> p1 = new HYPiping<Duct>(ducts[0]);
                        HYPiping<Duct> p2 = new HYPiping<Duct>(ducts[1]);
                        ObmeMex l1 = new ObmeMex(p1.EndConnector.Origin, p1.StartConnector.Origin);
                        ObmeMex l2 = new ObmeMex(p2.EndConnector.Origin, p2.StartConnector.Origin);
                        if (!l1.IsVertical(l2.Line))
                        {
                            return "conversionPipeVertical";
                        }
                    }
                    // GetFittingNames must return exactly one name; zero or several both return
                    // the not-found key. That name is resolved through GetFamilySymbol, which can
                    // leave fs null and write its reason into error.
                    connectDuctManage = new ConnectDuctManage();
                    names = connectDuctManage.GetFittingNames(typeCombox);
                    if (names.Count != 1)
                    {
                        return "isNotFoundSuitableRevit2019AtLeast1";
                    }
                    fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                }
                // When both the elbow and fs exist, the symbol is set on the new instance and the
                // document is regenerated, so the model shows the type change before return.
                element = ductConnect.NewElbowFitting(ducts, point, fs, ref error);
                if (element != null && fs != null)
                {
                    element.Symbol = fs;
                    doc.Regenerate();
                }
                // With fs null, either from routing mode or from a failed lookup, the document is
                // regenerated whether or not the elbow was created. A non-null fs with a null
                // element skips regeneration.
                if (fs == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 支管连接
            else if (radio == ConnSelectStyle.Leg)
            {
                // The branch duct is picked with the SelBran prompt and appended with its picked
                // point.
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelBran"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // The incoming style is replaced by shape: code 1 forces SixW and code 0 forces
                // VI. The two checks after this can only fire for other codes. For example, shape
                // 2 with an incoming SixW returns warnDuctNotRectangularOrSwitch, while shape 2
                // with any other style passes through unchanged.
                if (shape == 1)
                {
                    typeCombox = ConnectDuctStyle.SixW;
                }
                if (shape == 0)
                {
                    typeCombox = ConnectDuctStyle.VI;
                }
                if (typeCombox == ConnectDuctStyle.SixW && shape != 1)
                {
                    return "warnDuctNotRectangularOrSwitch";
                }
                if (typeCombox == ConnectDuctStyle.VI && shape != 0)
                {
                    return "warnDuctElbowNotRoundOrSwitch";
                }
                if (threeJion)
                {
                    // Routing mode scans every Junctions rule of the first duct's type. For each
                    // resolved part, the symbol is activated and a temporary instance is placed at
                    // the origin on the active view's GenLevel, so its MechanicalFitting PartType
                    // can be read. The instance is deleted either way, and the scan stops at the
                    // first TapAdjustable or TapPerpendicular part.
                    for (int i = 0, j = ((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions); i < j; i++)
                    {
                        if (((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId != ElementId.InvalidElementId)
                        {
                            rt = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId);
                        }
                        if (rt != null)
                        {
                            UnifiedModified.ActivateFamilySymbol(rt as FamilySymbol);
                            FamilyInstance fi = doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), rt as FamilySymbol, rt, doc.ActiveView.GenLevel, StructuralType.NonStructural);
                            if ((fi.MEPModel as MechanicalFitting).PartType == PartType.TapAdjustable || (fi.MEPModel as MechanicalFitting).PartType == PartType.TapPerpendicular)
                            {
                                fs = rt as FamilySymbol;
                                doc.Delete(fi.Id);
                                break;
                            }
                            else
                            {
                                doc.Delete(fi.Id);
                            }
                        }
                    }
                    // If no tap part is found among the rules, warnConnectionFailure is returned.
                    // A found tap only proves one exists: fs is cleared, so NewTakeOffFitting gets
                    // null.
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    fs = null;
                }
                else
                {
                    // Same single-name rule as the elbow path: exactly one fitting name, resolved
                    // by GetFamilySymbol.
                    connectDuctManage = new ConnectDuctManage();
                    names = connectDuctManage.GetFittingNames(typeCombox);
                    if (names.Count != 1)
                    {
                        return "isNotFoundSuitableRevit2019AtLeast1";
                    }
                    fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                }
                // The takeoff follows the elbow's pattern: set the symbol and regenerate when both
                // exist, and regenerate unconditionally when fs is null.
                element = ductConnect.NewTakeOffFitting(ducts, point, fs, ref error);
                if (element != null && fs != null)
                {
                    element.Symbol = fs;
                    doc.Regenerate();
                }
                if (fs == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 三通
            else if (radio == ConnSelectStyle.Tee)
            {
                // Two picks follow, with the Selcho prompt and then the Selju prompt, each
                // appending a duct and its point. From a one-duct start, DuctShapeJudge then
                // compares three ducts.
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selcho"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selju"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);

                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // These style rules apply in both modes. TwoW, TwoRounded, ThreeWW, ThreeWS and
                // ThreeWRounded need shape code 1. FiveWW, FiveWS, Seven, FourThreeW and
                // FourThreeS need code 0. Styles such as FourW or FiveW have no shape rule here.
                if ((typeCombox == ConnectDuctStyle.TwoW || typeCombox == ConnectDuctStyle.TwoRounded||
                    typeCombox == ConnectDuctStyle.ThreeWW || typeCombox == ConnectDuctStyle.ThreeWS
                    || typeCombox == ConnectDuctStyle.ThreeWRounded) && shape != 1)
                {
                    return "warnDuctRectangularOrSwitch";
                }
                if ((typeCombox == ConnectDuctStyle.FiveWW || typeCombox == ConnectDuctStyle.FiveWS || typeCombox == ConnectDuctStyle.Seven||
                    typeCombox == ConnectDuctStyle.FourThreeW || typeCombox == ConnectDuctStyle.FourThreeS) && shape != 0)
                {
                    return "warnDuctRoundOrSwitch";
                }
                if (threeJion)
                {
                    // Repeats the shape rules before the routing preferences are searched.
                    switch (typeCombox)
                    {
                        case ConnectDuctStyle.TwoW:
                        case ConnectDuctStyle.TwoRounded:
                        case ConnectDuctStyle.ThreeWS:
                        case ConnectDuctStyle.ThreeWW:
                        case ConnectDuctStyle.ThreeWRounded:
                            if (shape != 1)
                            {
                                return "warnDuctRectangularOrSwitch";
                            }
                            break;
                        case ConnectDuctStyle.FiveWW:
                        case ConnectDuctStyle.FiveWS:
                        case ConnectDuctStyle.Seven:
                        case ConnectDuctStyle.FourThreeW:
                        case ConnectDuctStyle.FourThreeS:
                            if (shape != 0)
                            {
                                return "warnDuctRoundOrSwitch";
                            }
                            break;
                    }
                    List<string> strNames = new List<string>();
                    // The junction scan works like the branch case but accepts only PartType.Tee,
                    // deleting each temporary instance it places.
                    for (int i = 0, j = ((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions); i < j; i++)
                    {
                        if (((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId != ElementId.InvalidElementId)
                        {
                            rt = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId);
                        }
                        if (rt != null)
                        {
                            UnifiedModified.ActivateFamilySymbol(rt as FamilySymbol);
                            FamilyInstance fi = doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), rt as FamilySymbol, rt, doc.ActiveView.GenLevel, StructuralType.NonStructural);
                            if ((fi.MEPModel as MechanicalFitting).PartType == PartType.Tee)
                            {
                                fs = rt as FamilySymbol;
                                doc.Delete(fi.Id);
                                break;
                            }
                            else
                            {
                                doc.Delete(fi.Id);
                            }
                        }
                    }
                    // With no tee part the method returns warnConnectionFailure. Otherwise names
                    // and fs become null, so the tee helper chosen below receives null names.
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    strNames.Add(((rt as FamilySymbol).Family as Family).Name);
                    strNames.Add(((rt as FamilySymbol).Family as Family).Name);
                    strNames.Add(((rt as FamilySymbol).Family as Family).Name);
                    names = null;
                    fs = null;
                }
                else
                {
                    // Outside routing mode, names is whatever GetFittingNames returns. Its count
                    // is not checked here, so the tee helpers receive the list as it is.
                    names = connectDuctManage.GetFittingNames(typeCombox);
                }
                // The helper is chosen by style. A style with no case here leaves element null,
                // and the regeneration test below then depends only on names.
                switch (typeCombox)
                {
                    case ConnectDuctStyle.TwoW:
                        element = ductConnect.NewTeeFittingHF(ducts, point, names, ref error);
                        break; //VerticalFlat                        
                    case ConnectDuctStyle.FourW:
                    case ConnectDuctStyle.TwoRounded:
                        element = ductConnect.NewTeeFittingF(ducts, point, names, ref error);//Flat                                  
                        break;
                    case ConnectDuctStyle.FiveW:
                    case ConnectDuctStyle.FiveRounded:
                        element = ductConnect.NewTeeFittingY(ducts, point, names, ref error);//Y                                
                        break;
                    case ConnectDuctStyle.ThreeWW:
                    case ConnectDuctStyle.Seven:
                        element = ductConnect.NewTeeFittingHT(ducts, point, names, ref error);//VerticalTransform
                        break; //垂直-变径
                    case ConnectDuctStyle.ThreeWS:
                    case ConnectDuctStyle.FiveWW:
                    case ConnectDuctStyle.FourThreeW:
                    case ConnectDuctStyle.FiveWS:
                    case ConnectDuctStyle.FourThreeS:
                    case ConnectDuctStyle.ThreeWRounded:
                        element = ductConnect.NewTeeFittingT(ducts, point, names, ref error);//Transform
                        break;
                }
                // Because && binds tighter than ||, this reads (element != null && names != null)
                // || names == null. With names null (routing mode) the document is always
                // regenerated; otherwise only when a tee was created.
                if (element != null && names != null || names == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 墙套管+ 
            else if (radio == ConnSelectStyle.WallSleeves) 
            {
                // The sleeve case starts with a SelCross pick. It then takes SelWallDui and
                // SelWallSle picks for every style but Elbow, and SelExternalWall and
                // SelInternalWall picks for Elbow. Either way three ducts and points are appended,
                // so a one-duct start reaches four, the largest list DuctShapeJudge compares.
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelCross"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);
                if (typeCombox!=ConnectDuctStyle.Elbow) 
                {
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelWallDui"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelWallSle"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                }
                else 
                {
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelExternalWall"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelInternalWall"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                }
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // The first group of sleeve styles needs shape code 1 and the second group needs
                // code 0. Styles outside both groups skip the shape check.
                switch (typeCombox)
                {
                    case ConnectDuctStyle.WallSleevesFive:
                    case ConnectDuctStyle.WallSleevesSix:
                    case ConnectDuctStyle.WallSleevesSeven:
                    case ConnectDuctStyle.WallSleevesEight:
                    case ConnectDuctStyle.Coaxial:
                    case ConnectDuctStyle.CoaxialSleeveFive:
                    case ConnectDuctStyle.CoaxialSleeveSix:
                    case ConnectDuctStyle.CoaxialSleeveSeven:
                    case ConnectDuctStyle.CoaxialSleeveEight:
                        if (shape != 1)
                        {
                            return "warnDuctRectangularOrSwitch";
                        }
                        break;
                        
                    case ConnectDuctStyle.WallSleevesTenFlat:
                    case ConnectDuctStyle.WallSleevesNineFlat:
                    case ConnectDuctStyle.WallSleevesElevenFlat:
                    case ConnectDuctStyle.CoaxialSleeveTenFlat:
                    case ConnectDuctStyle.CoaxialSleeveNineFlat:
                    case ConnectDuctStyle.CoaxialSleeveElevenFlat:
                    case ConnectDuctStyle.Elbow:
                    case ConnectDuctStyle.Exterior:
                    case ConnectDuctStyle.Inside:
                        if (shape != 0)
                        {
                            return "warnDuctRoundOrSwitch";
                        }
                        break;
                }
                // In routing mode this branch reads no routing rule at all; it only passes null
                // names to the sleeve helper.
                names = new List<string>();
                if (threeJion)
                {
                    names = null;
                    fs = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                }
                // Every listed sleeve style goes to NewWallSleevesFitting. A style without a case
                // here leaves element null.
                switch (typeCombox)
                {
                    case ConnectDuctStyle.WallSleevesFive:
                    case ConnectDuctStyle.WallSleevesTenFlat:
                    case ConnectDuctStyle.Coaxial:
                    case ConnectDuctStyle.CoaxialSleeveTenFlat:
                    case ConnectDuctStyle.WallSleevesSix:
                    case ConnectDuctStyle.WallSleevesNineFlat:
                    case ConnectDuctStyle.CoaxialSleeveFive:
                    case ConnectDuctStyle.CoaxialSleeveNineFlat:
                    case ConnectDuctStyle.WallSleevesSeven:
                    case ConnectDuctStyle.WallSleevesElevenFlat:
                    case ConnectDuctStyle.CoaxialSleeveSix:
                    case ConnectDuctStyle.CoaxialSleeveElevenFlat:
                    case ConnectDuctStyle.WallSleevesEight:
                    case ConnectDuctStyle.Elbow:
                    case ConnectDuctStyle.CoaxialSleeveSeven:
                    case ConnectDuctStyle.CoaxialSleeveEight:
                        element = ductConnect.NewWallSleevesFitting(ducts, point, names, ref error);
                        break; 
                }
                // Same precedence as the tee case: regenerate when names is null, or when a sleeve
                // was created from named families.
                if (element != null && names != null || names == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 四通
            else if (radio == ConnSelectStyle.Four)
            {
                // After the SelFou pick, Cross and CrossAxisHeight ask for two more ducts with the
                // Selchxl and Selchxr prompts; every other style uses Selchf and Selchx. Both
                // paths append two ducts and points.
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelFou"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);

                if (typeCombox != ConnectDuctStyle.Cross && typeCombox != ConnectDuctStyle.CrossAxisHeight)
                {
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selchf"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selchx"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                }
                else
                {
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selchxl"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selchxr"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                }
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // Cross, CrossWRoundedEqualDiameter, CrossWRounded, CrossDiameterWW and
                // CrossDiameterWS need shape code 1. The three axis-height styles need code 0, and
                // Cross2W has no shape rule.
                switch (typeCombox)
                {
                    case ConnectDuctStyle.Cross:
                    case ConnectDuctStyle.CrossWRoundedEqualDiameter:
                    case ConnectDuctStyle.CrossWRounded:
                    case ConnectDuctStyle.CrossDiameterWW:
                    case ConnectDuctStyle.CrossDiameterWS:
                        if (shape != 1)
                        {
                            return "warnDuctRectangularOrSwitch";
                        }
                        break;
                    case ConnectDuctStyle.CrossAxisHeight:
                    case ConnectDuctStyle.CrossDiameterWWHeightAxis:
                    case ConnectDuctStyle.CrossWRoundedEqualDiameterAxisHeight:
                        if (shape != 0)
                        {
                            return "warnDuctRoundOrSwitch";
                        }
                        break;
                }
                names = new List<string>();
                if (threeJion)
                {
                    // Routing mode requires the first Crosses rule to resolve to a FamilySymbol
                    // and then sets names to null. The cross helpers take names, not fs, so the
                    // symbol found here only serves as the existence check.
                    fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Crosses, 0).MEPPartId) as FamilySymbol;
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    names = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                }
                switch (typeCombox)
                {
                    case ConnectDuctStyle.Cross:
                    case ConnectDuctStyle.CrossWRoundedEqualDiameter:
                    case ConnectDuctStyle.CrossWRounded:
                    case ConnectDuctStyle.CrossDiameterWW:
                    case ConnectDuctStyle.CrossDiameterWS:
                    case ConnectDuctStyle.CrossAxisHeight:
                    case ConnectDuctStyle.CrossDiameterWWHeightAxis:
                    case ConnectDuctStyle.CrossWRoundedEqualDiameterAxisHeight:
                        // The listed cross styles go to NewCrossFitting and Cross2W goes to
                        // NewCrossFittingY, both with the same duct and point lists.
                        element = ductConnect.NewCrossFitting(ducts, point, names, ref error);break;//Cross
                    case ConnectDuctStyle.Cross2W:
                        element = ductConnect.NewCrossFittingY(ducts, point, names, ref error); break;//Cross2W
                }
                // Regenerates on the same precedence rule as the tee and sleeve cases.
                if (element != null && names != null || names == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 偏心/同心变径 
            else if (radio == ConnSelectStyle.ReducingUnsymmetrical) 
            {
                
                // The prompt mapping is the same as in the horizontal case; an unknown shape code
                // returns before any pick.
                if (shape == 1)
                {
                    sstr = "\n" + LanguageCommon("SelRec");
                }
                else if (shape == 0)
                {
                    sstr = "\n" + LanguageCommon("SelRou");
                }
                else if (shape == 2)
                {
                    sstr = "\n" + LanguageCommon("SelOva");
                }
                else
                {
                    return "onlyRectangleOrRoundFitting";
                }
                // Only the duct is appended here; this branch adds no point, and
                // NewTransitionFitting takes the duct list alone.
                reference = sel.PickObject(ObjectType.Element, ductFilter, sstr);
                ducts.Add(doc.GetElement(reference) as Duct);
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // Routing mode checks the first Transitions rule's part and then clears fs, as in
                // the elbow case.
                if (threeJion)
                {
                    fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol;
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    fs = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                    if (names.Count != 1)
                    {
                        return "isNotFoundSuitableRevit2019AtLeast1";
                    }
                    fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                }
                // The transition uses the same set-symbol-then-regenerate pattern, keyed on
                // whether fs is null.
                element = ductConnect.NewTransitionFitting(ducts, true, fs, ref error);
                if (element != null && fs != null)
                {
                    element.Symbol = fs;
                    doc.Regenerate();
                }
                if (fs == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 同心变径
            else if (radio == ConnSelectStyle.ConcentricReducing)
            {
                // The prompt mapping is reversed here: code 1 uses SelRou, and codes 0 and 2 use
                // SelRec. This matches the rule below that the second duct must differ in shape.
                if (shape == 1)
                {
                    sstr = "\n" + LanguageCommon("SelRou");
                }
                else if (shape == 0 || shape == 2)
                {
                    sstr = "\n" + LanguageCommon("SelRec");
                }
                else
                {
                    return "onlyRectangleOrRoundFitting";
                }
                reference = sel.PickObject(ObjectType.Element, ductFilter, sstr);
                ducts.Add(doc.GetElement(reference) as Duct);
                // The shape test is inverted: a matching shape returns the LanguageCommon text for
                // SelectDiameterOrSectionDimensions, so only a pair of different shapes continues.
                if (DuctShapeJudge(ducts))
                {
                    error = LanguageCommon("SelectDiameterOrSectionDimensions");
                    return error;
                }
                if (threeJion)
                {
                    // Routing mode checks the first TransitionsRectangularToRound rule instead of
                    // the Transitions group.
                    fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, 0).MEPPartId) as FamilySymbol;
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    fs = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                    if (names.Count != 1)
                    {
                        return "isNotFoundSuitableRevit2019AtLeast1";
                    }
                    fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                }
                element = ductConnect.NewTransitionFitting(ducts, true, fs, ref error);
                if (element != null && fs != null)
                {
                    element.Symbol = fs;
                    doc.Regenerate();
                }
                if (fs == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 软接连接
            else if (radio == ConnSelectStyle.SoftConn)
            {
                // One duct is picked with the SelFabric prompt, and no point is recorded.
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelFabric"));
                ducts.Add(doc.GetElement(reference) as Duct);
                // This case also needs the shapes to differ; a same-shape pair returns the
                // LanguageCommon text for ConversionPipelinesA.
                if (DuctShapeJudge(ducts))
                {
                    error = LanguageCommon("ConversionPipelinesA");
                    return error;
                }
                // The first Transitions rule must resolve, but fs is then replaced by the symbol
                // named by GetFittingNames. In this branch a null symbol returns error as
                // GetFamilySymbol left it, which may be empty.
                fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol;
                if (fs == null)
                {
                    return "warnConnectionFailure";
                }
                names = connectDuctManage.GetFittingNames(typeCombox);
                if (names.Count != 1)
                {
                    return "isNotFoundSuitableRevit2019AtLeast1";
                }
                fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                if (fs == null)
                {
                    return error;
                }
                // NewLHWFitting returns a list of instances; the document is regenerated only when
                // that list is non-empty.
                IList<FamilyInstance> fis = ductConnect.NewLHWFitting(ducts, true, fs, ref error);
                if (fis != null && fis.Count > 0)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            // Reached by every branch that did not return early, and by a selection style that
            // matches no branch, in which case it returns an empty string.
            return error;
        }



        /// <summary>
        /// 连接风管
        /// </summary>
        private string ConnectSimpleDuct2024(IList<Duct> ducts, IList<XYZ> point, Selection sel, ConnSelectStyle radio, ConnectDuctStyle typeCombox, bool threeJion)
        {
            // This routine follows ConnectSimpleDuct step by step. It differs in its not-found key
            // strings, a null-tolerant tee scan, and the tee and cross dispatch below.
            string error = "";
            HYDuctConnect ductConnect = new HYDuctConnect();
            ISelectionFilter ductFilter = new DuctFilter();
            Reference reference = null;
            FamilyInstance element = null;
            ConnectDuctManage connectDuctManage = new ConnectDuctManage();
            // As in ConnectSimpleDuct, the first duct's shape code is read before the count check,
            // so at least one duct must be present on entry.
            int shape = connectDuctManage.GetDuctShape(ducts[0]);
            //检测风管个数
            if (ducts.Count < 1)
            {
                return "selectFittingAtLeastTwoRevit2024AtLeast1";
            }
            string sstr = "";
            FamilySymbol fs = null;
            Element rt = null;
            List<string> names = new List<string>();
            #region 横管连接
            // The horizontal case asks for one more duct with a shape-based prompt, then checks
            // shapes and style rules before creating an elbow.
            if (radio == ConnSelectStyle.Horizontal)
            {
                if (shape == 1)
                {
                    sstr = "\n" + LanguageCommon("SelRec");
                }
                else if (shape == 0)
                {
                    sstr = "\n" + LanguageCommon("SelRou");
                }
                else if (shape == 2)
                {
                    sstr = "\n" + LanguageCommon("SelOva");
                }
                else
                {
                    return "onlyRectangleOrRoundFitting";
                }
                reference = sel.PickObject(ObjectType.Element, ductFilter, sstr);
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // Routing mode uses the first Elbows rule only as an existence check;
                // NewElbowFitting receives a null fs.
                if (threeJion)
                {
                    fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) as FamilySymbol;
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    fs = null;
                }
                else
                {
                    // FourW, FourWS and FourWW need shape code 1, and Five and FiveRounded need
                    // code 0, the same rules as in ConnectSimpleDuct.
                    if ((typeCombox == ConnectDuctStyle.FourW || typeCombox == ConnectDuctStyle.FourWS || typeCombox == ConnectDuctStyle.FourWW) && shape != 1)
                    {
                        return "warningDuctRectangularShape";
                    }
                    if ((typeCombox == ConnectDuctStyle.Five || typeCombox == ConnectDuctStyle.FiveRounded) && shape != 0)
                    {
                        return "warningElbowRoundShape";
                    }
                    // The two-duct rule for FourWS and FourWW holds only for a caller that passed
                    // exactly one duct and one point.
                    if ((typeCombox == ConnectDuctStyle.FourWS || typeCombox == ConnectDuctStyle.FourWW) && (ducts.Count != 2 || point.Count != 2))
                    {
                        return "warnSlopeTransitionTwoDuct";
                    }
                    if (typeCombox == ConnectDuctStyle.FourWS || typeCombox == ConnectDuctStyle.FourWW)
                    {
                        HYPiping<Duct> p1 = new HYPiping<Duct>(ducts[0]);
                        HYPiping<Duct> p2 = new HYPiping<Duct>(ducts[1]);
                        ObmeMex l1 = new ObmeMex(p1.EndConnector.Origin, p1.StartConnector.Origin);
                        ObmeMex l2 = new ObmeMex(p2.EndConnector.Origin, p2.StartConnector.Origin);
                        if (!l1.IsVertical(l2.Line))
                        {
                            return "conversionPipeVertical";
                        }
                    }
                    // Exactly one fitting name is required; its symbol lookup may fail, leaving fs
                    // null and a reason in error.
                    connectDuctManage = new ConnectDuctManage();
                    names = connectDuctManage.GetFittingNames(typeCombox);
                    if (names.Count != 1)
                    {
                        return "isNotFoundSuitableRevit2024AtLeast1";
                    }
                    fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                }
                // The elbow is created first. The symbol is then set and the document regenerated
                // only when both exist, and a null fs triggers regeneration on its own.
                element = ductConnect.NewElbowFitting(ducts, point, fs, ref error);
                if (element != null && fs != null)
                {
                    element.Symbol = fs;
                    doc.Regenerate();
                }
                if (fs == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 支管连接
            else if (radio == ConnSelectStyle.Leg)
            {
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelBran"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // The style is overwritten from the shape code, 1 to SixW and 0 to VI, so the
                // following checks only reject other codes.
                if (shape == 1)
                {
                    typeCombox = ConnectDuctStyle.SixW;
                }
                if (shape == 0)
                {
                    typeCombox = ConnectDuctStyle.VI;
                }
                if (typeCombox == ConnectDuctStyle.SixW && shape != 1)
                {
                    return "warnDuctNotRectangularOrSwitch";
                }
                if (typeCombox == ConnectDuctStyle.VI && shape != 0)
                {
                    return "warnDuctElbowNotRoundOrSwitch";
                }
                if (threeJion)
                {
                    // The junction scan places, inspects and deletes one temporary instance per
                    // resolved rule, stopping at the first adjustable or perpendicular tap.
                    for (int i = 0, j = ((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions); i < j; i++)
                    {
                        if (((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId != ElementId.InvalidElementId)
                        {
                            rt = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId);
                        }
                        if (rt != null)
                        {
                            UnifiedModified.ActivateFamilySymbol(rt as FamilySymbol);
                            FamilyInstance fi = doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), rt as FamilySymbol, rt, doc.ActiveView.GenLevel, StructuralType.NonStructural);
                            if ((fi.MEPModel as MechanicalFitting).PartType == PartType.TapAdjustable || (fi.MEPModel as MechanicalFitting).PartType == PartType.TapPerpendicular)
                            {
                                fs = rt as FamilySymbol;
                                doc.Delete(fi.Id);
                                break;
                            }
                            else
                            {
                                doc.Delete(fi.Id);
                            }
                        }
                    }
                    // A missing tap returns warnConnectionFailure; a found one is not passed on,
                    // because fs is cleared.
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    fs = null;
                }
                else
                {
                    connectDuctManage = new ConnectDuctManage();
                    names = connectDuctManage.GetFittingNames(typeCombox);
                    if (names.Count != 1)
                    {
                        return "isNotFoundSuitableRevit2024AtLeast1";
                    }
                    fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                }
                // The takeoff symbol is set and the document regenerated on the same conditions as
                // the elbow.
                element = ductConnect.NewTakeOffFitting(ducts, point, fs, ref error);
                if (element != null && fs != null)
                {
                    element.Symbol = fs;
                    doc.Regenerate();
                }
                if (fs == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 三通
            else if (radio == ConnSelectStyle.Tee)
            {
                // Picks with the Selcho and Selju prompts each append a duct and its point before
                // the shape comparison.
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selcho"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selju"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);

                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // The style-to-shape rules match ConnectSimpleDuct: the first group needs code 1
                // and the second needs code 0.
                if ((typeCombox == ConnectDuctStyle.TwoW || typeCombox == ConnectDuctStyle.TwoRounded ||
                    typeCombox == ConnectDuctStyle.ThreeWW || typeCombox == ConnectDuctStyle.ThreeWS
                    || typeCombox == ConnectDuctStyle.ThreeWRounded) && shape != 1)
                {
                    return "warnDuctRectangularOrSwitch";
                }
                if ((typeCombox == ConnectDuctStyle.FiveWW || typeCombox == ConnectDuctStyle.FiveWS || typeCombox == ConnectDuctStyle.Seven ||
                    typeCombox == ConnectDuctStyle.FourThreeW || typeCombox == ConnectDuctStyle.FourThreeS) && shape != 0)
                {
                    return "warnDuctRoundOrSwitch";
                }
                if (threeJion)
                {
                    switch (typeCombox)
                    {
                        case ConnectDuctStyle.TwoW:
                        case ConnectDuctStyle.TwoRounded:
                        case ConnectDuctStyle.ThreeWS:
                        case ConnectDuctStyle.ThreeWW:
                        case ConnectDuctStyle.ThreeWRounded:
                            if (shape != 1)
                            {
                                return "warnDuctRectangularOrSwitch";
                            }
                            break;
                        case ConnectDuctStyle.FiveWW:
                        case ConnectDuctStyle.FiveWS:
                        case ConnectDuctStyle.Seven:
                        case ConnectDuctStyle.FourThreeW:
                        case ConnectDuctStyle.FourThreeS:
                            if (shape != 0)
                            {
                                return "warnDuctRoundOrSwitch";
                            }
                            break;
                    }
                    List<string> strNames = new List<string>();
                    // Scans the Junctions rules for the first part whose temporary instance
                    // reports PartType.Tee.
                    for (int i = 0, j = ((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions); i < j; i++)
                    {
                        if (((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId != ElementId.InvalidElementId)
                        {
                            rt = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId);
                        }
                        if (rt != null)
                        {
                            UnifiedModified.ActivateFamilySymbol(rt as FamilySymbol);
                            FamilyInstance fi = doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), rt as FamilySymbol, rt, doc.ActiveView.GenLevel, StructuralType.NonStructural);
                            // The null check treats a part whose MEPModel is not a
                            // MechanicalFitting as a non-tee, so its temporary instance is deleted
                            // and the scan goes on.
                            MechanicalFitting mf = fi.MEPModel as MechanicalFitting;
                            if (mf != null && mf.PartType == PartType.Tee)
                            {
                                fs = rt as FamilySymbol;
                                doc.Delete(fi.Id);
                                break;
                            }
                            else
                            {
                                doc.Delete(fi.Id);
                            }
                        }
                    }
                    // A found tee only confirms availability; names and fs are then nulled, so the
                    // helpers work without named families.
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    strNames.Add(((rt as FamilySymbol).Family as Family).Name);
                    strNames.Add(((rt as FamilySymbol).Family as Family).Name);
                    strNames.Add(((rt as FamilySymbol).Family as Family).Name);
                    names = null;
                    fs = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                }
                switch (typeCombox)
                {
                    case ConnectDuctStyle.TwoW:
                        element = ductConnect.NewTeeFittingHF(ducts, point, names, ref error);
                        break; //VerticalFlat                        
                    // FourW goes to NewSingleSlopeTeeFittingF, which also gets the selection style
                    // and the first stored point. Its return value replaces error completely, and
                    // it hands the fitting back through the ref parameter.
                    case ConnectDuctStyle.FourW:
                        //斜三通版本
                        error = ductConnect.NewSingleSlopeTeeFittingF(ducts, point, names, radio, point[0], ref element);

                        break;
                    // FourSW uses NewTeeFittingF.
                    case ConnectDuctStyle.FourSW:
                        //正三通版本
                        element = ductConnect.NewTeeFittingF(ducts, point, names, ref error);
                        break;
                    // TwoRounded and ThreeWRounded both go to NewTeeFittingF, so ThreeWRounded is
                    // not in the NewTeeFittingT group here.
                    case ConnectDuctStyle.TwoRounded://Flat
                    case ConnectDuctStyle.ThreeWRounded: 
                        element = ductConnect.NewTeeFittingF(ducts, point, names, ref error);
                        break;
                    // FiveW replaces names with the list from GetYShapeTeeNames and calls
                    // IsConnecteddByYShapeTee. element is never set on this path, so the
                    // regeneration test below passes only if that list is null.
                    case ConnectDuctStyle.FiveW:
                        //根据角度和是否为等径查找符合策略的三通
                        names = connectDuctManage.GetYShapeTeeNames();
                        //是否连接成功进行判断
                        ductConnect.IsConnecteddByYShapeTee(ducts, point, names, ref error);
                        break;
                    // FiveRounded alone keeps NewTeeFittingY with the names chosen earlier.
                    case ConnectDuctStyle.FiveRounded:
                        element = ductConnect.NewTeeFittingY(ducts, point, names, ref error);
                        break;
                    case ConnectDuctStyle.ThreeWW:
                    case ConnectDuctStyle.Seven:
                        element = ductConnect.NewTeeFittingHT(ducts, point, names, ref error);//VerticalTransform
                        break; //垂直-变径
                    case ConnectDuctStyle.ThreeWS:
                    case ConnectDuctStyle.FiveWW:
                    case ConnectDuctStyle.FourThreeW:
                    case ConnectDuctStyle.FiveWS:
                    case ConnectDuctStyle.FourThreeS:
                        element = ductConnect.NewTeeFittingT(ducts, point, names, ref error);//Transform
                        break;
                }
                // This reads (element != null && names != null) || names == null. For example, the
                // FiveW path with a non-null name list and a null element skips regeneration.
                if (element != null && names != null || names == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 墙套管+ 
            else if (radio == ConnSelectStyle.WallSleeves)
            {
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelCross"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);
                // Elbow uses the external and internal wall prompts; every other style uses the
                // SelWallDui and SelWallSle prompts.
                if (typeCombox != ConnectDuctStyle.Elbow)
                {
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelWallDui"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelWallSle"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                }
                else
                {
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelExternalWall"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelInternalWall"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                }
                // Four ducts from a one-duct start must all share one shape code.
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                switch (typeCombox)
                {
                    case ConnectDuctStyle.WallSleevesFive:
                    case ConnectDuctStyle.WallSleevesSix:
                    case ConnectDuctStyle.WallSleevesSeven:
                    case ConnectDuctStyle.WallSleevesEight:
                    case ConnectDuctStyle.Coaxial:
                    case ConnectDuctStyle.CoaxialSleeveFive:
                    case ConnectDuctStyle.CoaxialSleeveSix:
                    case ConnectDuctStyle.CoaxialSleeveSeven:
                    case ConnectDuctStyle.CoaxialSleeveEight:
                        if (shape != 1)
                        {
                            return "warnDuctRectangularOrSwitch";
                        }
                        break;

                    case ConnectDuctStyle.WallSleevesTenFlat:
                    case ConnectDuctStyle.WallSleevesNineFlat:
                    case ConnectDuctStyle.WallSleevesElevenFlat:
                    case ConnectDuctStyle.CoaxialSleeveTenFlat:
                    case ConnectDuctStyle.CoaxialSleeveNineFlat:
                    case ConnectDuctStyle.CoaxialSleeveElevenFlat:
                    case ConnectDuctStyle.Elbow:
                    case ConnectDuctStyle.Exterior:
                    case ConnectDuctStyle.Inside:
                        if (shape != 0)
                        {
                            return "warnDuctRoundOrSwitch";
                        }
                        break;
                }
                names = new List<string>();
                // Routing mode passes null names to the sleeve helper without reading any routing
                // rule.
                if (threeJion)
                {
                    names = null;
                    fs = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                }
                switch (typeCombox)
                {
                    case ConnectDuctStyle.WallSleevesFive:
                    case ConnectDuctStyle.WallSleevesTenFlat:
                    case ConnectDuctStyle.Coaxial:
                    case ConnectDuctStyle.CoaxialSleeveTenFlat:
                    case ConnectDuctStyle.WallSleevesSix:
                    case ConnectDuctStyle.WallSleevesNineFlat:
                    case ConnectDuctStyle.CoaxialSleeveFive:
                    case ConnectDuctStyle.CoaxialSleeveNineFlat:
                    case ConnectDuctStyle.WallSleevesSeven:
                    case ConnectDuctStyle.WallSleevesElevenFlat:
                    case ConnectDuctStyle.CoaxialSleeveSix:
                    case ConnectDuctStyle.CoaxialSleeveElevenFlat:
                    case ConnectDuctStyle.WallSleevesEight:
                    case ConnectDuctStyle.Elbow:
                    case ConnectDuctStyle.CoaxialSleeveSeven:
                    case ConnectDuctStyle.CoaxialSleeveEight:
                        // Every listed sleeve style uses NewWallSleevesFitting with the four-duct
                        // list.
                        element = ductConnect.NewWallSleevesFitting(ducts, point, names, ref error);
                        break;
                }
                if (element != null && names != null || names == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 四通
            else if (radio == ConnSelectStyle.Four)
            {
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelFou"));
                ducts.Add(doc.GetElement(reference) as Duct);
                point.Add(reference.GlobalPoint);

                // Cross and CrossAxisHeight use the left and right prompts; all other styles use
                // Selchf and Selchx.
                if (typeCombox != ConnectDuctStyle.Cross && typeCombox != ConnectDuctStyle.CrossAxisHeight)
                {
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selchf"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selchx"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                }
                else
                {
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selchxl"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                    reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("Selchxr"));
                    ducts.Add(doc.GetElement(reference) as Duct);
                    point.Add(reference.GlobalPoint);
                }
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                // The shape rules per cross style match ConnectSimpleDuct, and Cross2W again has
                // no rule.
                switch (typeCombox)
                {
                    case ConnectDuctStyle.Cross:
                    case ConnectDuctStyle.CrossWRoundedEqualDiameter:
                    case ConnectDuctStyle.CrossWRounded:
                    case ConnectDuctStyle.CrossDiameterWW:
                    case ConnectDuctStyle.CrossDiameterWS:
                        if (shape != 1)
                        {
                            return "warnDuctRectangularOrSwitch";
                        }
                        break;
                    case ConnectDuctStyle.CrossAxisHeight:
                    case ConnectDuctStyle.CrossDiameterWWHeightAxis:
                    case ConnectDuctStyle.CrossWRoundedEqualDiameterAxisHeight:
                        if (shape != 0)
                        {
                            return "warnDuctRoundOrSwitch";
                        }
                        break;
                }
                names = new List<string>();
                if (threeJion)
                {
                    // Routing mode requires the first Crosses rule to resolve, then passes null
                    // names.
                    fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Crosses, 0).MEPPartId) as FamilySymbol;
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    names = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                }
                switch (typeCombox)
                {
                    // Cross replaces names with the list from GetRoundAngleCrossNames and calls
                    // IsConnecteddByCross. element stays null here, so regeneration below depends
                    // only on whether that list is null.
                    case ConnectDuctStyle.Cross:
                        //根据角度和是否为等径查找四通
                        names = connectDuctManage.GetRoundAngleCrossNames();
                        ductConnect.IsConnecteddByCross(ducts, point, names, ref error);
                        break;
                    case ConnectDuctStyle.CrossWRoundedEqualDiameter:
                    case ConnectDuctStyle.CrossWRounded:
                    case ConnectDuctStyle.CrossDiameterWW:
                    case ConnectDuctStyle.CrossDiameterWS:
                    case ConnectDuctStyle.CrossAxisHeight:
                    case ConnectDuctStyle.CrossDiameterWWHeightAxis:
                    case ConnectDuctStyle.CrossWRoundedEqualDiameterAxisHeight:
                        // The other seven cross styles share NewCrossFitting.
                        element = ductConnect.NewCrossFitting(ducts, point, names, ref error); break;//Cross
                    case ConnectDuctStyle.Cross2W:
                        element = ductConnect.NewCrossFittingY(ducts, point, names, ref error); break;//Cross2W
                }
                // Regenerates when names is null or when NewCrossFitting or NewCrossFittingY
                // produced an element.
                if (element != null && names != null || names == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 偏心/同心变径 
            else if (radio == ConnSelectStyle.ReducingUnsymmetrical)
            {

                if (shape == 1)
                {
                    sstr = "\n" + LanguageCommon("SelRec");
                }
                else if (shape == 0)
                {
                    sstr = "\n" + LanguageCommon("SelRou");
                }
                else if (shape == 2)
                {
                    sstr = "\n" + LanguageCommon("SelOva");
                }
                else
                {
                    return "onlyRectangleOrRoundFitting";
                }
                // As in the other transition case, only the duct is appended and no point is
                // recorded.
                reference = sel.PickObject(ObjectType.Element, ductFilter, sstr);
                ducts.Add(doc.GetElement(reference) as Duct);
                if (!DuctShapeJudge(ducts))
                {
                    return "pleaseSelectFittingSizeOrShape";
                }
                if (threeJion)
                {
                    // Routing mode checks the first Transitions rule and then clears fs.
                    fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol;
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    fs = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                    if (names.Count != 1)
                    {
                        return "isNotFoundSuitableRevit2024AtLeast1";
                    }
                    fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                }
                // NewTransitionFitting receives the duct list and true. The symbol is applied and
                // the document regenerated when both exist, or regenerated alone when fs is null.
                element = ductConnect.NewTransitionFitting(ducts, true, fs, ref error);
                if (element != null && fs != null)
                {
                    element.Symbol = fs;
                    doc.Regenerate();
                }
                if (fs == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 同心变径
            else if (radio == ConnSelectStyle.ConcentricReducing)
            {
                // Code 1 prompts with SelRou and codes 0 and 2 prompt with SelRec; any other code
                // returns before the pick.
                if (shape == 1)
                {
                    sstr = "\n" + LanguageCommon("SelRou");
                }
                else if (shape == 0 || shape == 2)
                {
                    sstr = "\n" + LanguageCommon("SelRec");
                }
                else
                {
                    return "onlyRectangleOrRoundFitting";
                }
                reference = sel.PickObject(ObjectType.Element, ductFilter, sstr);
                ducts.Add(doc.GetElement(reference) as Duct);
                // This check succeeds only for ducts of differing shapes; matching shapes return
                // LanguageCommon text, not a key.
                if (DuctShapeJudge(ducts))
                {
                    error = LanguageCommon("SelectDiameterOrSectionDimensions");
                    return error;
                }
                if (threeJion)
                {
                    // Routing mode checks the first TransitionsRectangularToRound rule, then
                    // clears fs.
                    fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, 0).MEPPartId) as FamilySymbol;
                    if (fs == null)
                    {
                        return "warnConnectionFailure";
                    }
                    fs = null;
                }
                else
                {
                    names = connectDuctManage.GetFittingNames(typeCombox);
                    if (names.Count != 1)
                    {
                        return "isNotFoundSuitableRevit2024AtLeast1";
                    }
                    fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                }
                element = ductConnect.NewTransitionFitting(ducts, true, fs, ref error);
                if (element != null && fs != null)
                {
                    element.Symbol = fs;
                    doc.Regenerate();
                }
                if (fs == null)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            #region 软接连接
            else if (radio == ConnSelectStyle.SoftConn)
            {
                reference = sel.PickObject(ObjectType.Element, ductFilter, "\n" + LanguageCommon("SelFabric"));
                ducts.Add(doc.GetElement(reference) as Duct);
                // A same-shape pair is rejected with the ConversionPipelinesA text.
                if (DuctShapeJudge(ducts))
                {
                    error = LanguageCommon("ConversionPipelinesA");
                    return error;
                }
                // The Transitions rule is only an existence check; the symbol actually used comes
                // from the single name returned by GetFittingNames.
                fs = doc.GetElementById(((MEPCurveType)ducts[0].DuctType).RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol;
                if (fs == null)
                {
                    return "warnConnectionFailure";
                }
                names = connectDuctManage.GetFittingNames(typeCombox);
                if (names.Count != 1)
                {
                    return "isNotFoundSuitableRevit2024AtLeast1";
                }
                fs = connectDuctManage.GetFamilySymbol(names[0], doc, ref error);
                if (fs == null)
                {
                    return error;
                }
                // The document is regenerated only when NewLHWFitting returns at least one
                // instance.
                IList<FamilyInstance> fis = ductConnect.NewLHWFitting(ducts, true, fs, ref error);
                if (fis!=null && fis.Count > 0)
                {
                    doc.Regenerate();
                }
            }
            #endregion
            // Returns the accumulated error, which is empty unless a helper wrote into it.
            return error;
        }

        /// <summary>
        /// 所选风管形状是否全部相同，任意一根形状不同则无法连接
        /// </summary>
        /// <param name="ducts"></param>
        /// <returns></returns>
        private bool DuctShapeJudge(IList<Duct> ducts)
        {
            // Only lists of two, three or four ducts are compared. Each HYPiping wrapper's Shape
            // must equal its neighbour's, and chained equality makes them all equal. For example,
            // shapes 1, 1, 0 give false at the second comparison. Any other count, including one
            // or five, returns false. Callers that reject on false therefore also reject those
            // counts, while the concentric and soft-connection cases, which reject on true, let
            // them through.
            if (ducts.Count == 2)
            {
                //检测风管形状是否不同
                HYPiping<Duct> pipe1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> pipe2 = new HYPiping<Duct>(ducts[1]);
                if (pipe1.Shape == pipe2.Shape)
                {
                    return true;
                }
                return false;
            }
            // With three ducts, every adjacent pair must match.
            if (ducts.Count == 3)
            {
                HYPiping<Duct> pipe1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> pipe2 = new HYPiping<Duct>(ducts[1]);
                HYPiping<Duct> pipe3 = new HYPiping<Duct>(ducts[2]);
                if (pipe1.Shape == pipe2.Shape && pipe2.Shape == pipe3.Shape)
                {
                    return true;
                }
                return false;
            }
            // With four ducts, the chain covers pairs one-two, two-three and three-four.
            if (ducts.Count == 4)
            {
                HYPiping<Duct> pipe1 = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> pipe2 = new HYPiping<Duct>(ducts[1]);
                HYPiping<Duct> pipe3 = new HYPiping<Duct>(ducts[2]);
                HYPiping<Duct> pipe4 = new HYPiping<Duct>(ducts[3]);
                if (pipe1.Shape == pipe2.Shape && pipe2.Shape == pipe3.Shape && pipe3.Shape == pipe4.Shape)
                {
                    return true;
                }
                return false;
            }
            // Counts other than two, three or four end here with false.
            return false;
        }

        /// <summary>
        /// 前两根风管是否同径
        /// </summary>
        /// <param name="ducts"></param>
        /// <returns></returns>
        private bool IsSameDiameter(IList<Duct> ducts)
        {
            // Needs at least two ducts and compares only the first two. Diameters within an
            // absolute 0.000001 of each other count as equal, in whatever units GetDiameter
            // returns; for example, 0.5 and 0.5000004 differ by 0.0000004, which gives true.
            HYPiping<Duct> pipe1 = new HYPiping<Duct>(ducts[0]);
            HYPiping<Duct> pipe2 = new HYPiping<Duct>(ducts[1]);
            if (Math.Abs(pipe1.GetDiameter() - pipe2.GetDiameter()) < 0.000001)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}

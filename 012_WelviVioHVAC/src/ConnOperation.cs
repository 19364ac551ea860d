/*
 * These classes place duct fittings in a Revit document: a round-to-rectangular transition
 * (RoundConnOperation), a loop or back connection (BackConnOperation) and a tee
 * (TeeConnOperation). Each class follows a two-step contract from ConnOperation. SelectDucts fills
 * SelectedDucts and SelectedPoints, and Connect then reads those lists, so Connect depends on a
 * successful SelectDucts before it. Selection either picks ducts one at a time through a
 * DuctFilter, when the constructor's connPointSel is true, or hands off to SelectDuctsMethod with
 * a ConnDuctSelectType. Connect finds a FamilySymbol from the first duct type's routing
 * preferences or by name through ConnectDuctManage, then calls HYDuctConnect. A failure returns
 * false with ErrorString set.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 圆化连接操作类
    /// </summary>
    public class RoundConnOperation : ConnOperation
    {
        /// <summary>
        /// Chooses the selection path. When true, SelectDucts prompts for each duct itself; when
        /// false, it delegates to SelectDuctsMethod.
        /// </summary>
        bool _ConnPointSel;

        /// <summary>
        /// 圆化连接构造函数
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="connPointSel"></param>
        public RoundConnOperation(UIDocument uiDoc, bool connPointSel) : base(uiDoc)
        {
            _ConnPointSel = connPointSel;
        }

        /// <summary>
        /// 直接选择风管连接
        /// </summary>
        /// <returns></returns>
        public override bool SelectDucts()
        {
            // Interactive path: the first pick is the basis duct, and only its pick point is
            // recorded here, so SelectedPoints ends with one entry while SelectedDucts ends with
            // two.
            if (_ConnPointSel)
            {
                ISelectionFilter ductFilter = new DuctFilter();
                Reference basisDuctReference = UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, ductFilter, "选择风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(basisDuctReference) as Duct);
                SelectedPoints.Add(basisDuctReference.GlobalPoint);
                HYDuctConnect connect = new HYDuctConnect();
                // The shape code of the basis duct decides the prompt for the second pick and
                // whether a second pick happens at all.
                int basisDuctshape = new ConnectDuctManage().GetDuctShape(SelectedDucts[0]);
                if (SelectedDucts.Count < 1)
                {
                    ErrorString = "无法获取要连接的风管";
                    return false;
                }

                string promptString = "";
                // Worked cases: code 1 prompts for a square duct; code 0 or 2 prompts for a round
                // or flat rectangular duct; any other code, say 3, returns false before the second
                // pick.
                if (basisDuctshape == 1)
                {
                    promptString = "选择方风管";
                }
                else if (basisDuctshape == 0 || basisDuctshape == 2)
                {
                    promptString = "选择圆风管或矩形扁风管";
                }
                else
                {
                    ErrorString = "所选风管无法进行圆化连接";
                    return false;
                }
                Reference targetDuctReference = UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, ductFilter, promptString);
                SelectedDucts.Add(UIDoc.Document.GetElement(targetDuctReference) as Duct);
                // In this class a true result from CheckDuctShape means the pair is rejected, the
                // opposite sense to BackConnOperation and TeeConnOperation, which reject on false.
                if (CheckDuctShape(SelectedDucts))
                {
                    ErrorString = "只支持方风管与圆风管或矩形扁风管之间的联接";
                    return false;
                }
                return true;
            }
            else
            {
                bool selResult = false;
                // When SelectDuctsMethod is null, the method returns false and leaves ErrorString
                // as it was.
                if (SelectDuctsMethod != null)
                {
                    string error = "";
                    IList<Duct> selectedDucts = null;
                    IList<XYZ> seletedPoints = null;
                    selResult = SelectDuctsMethod.ConnDuctsSelecting(ConnDuctSelectType.RoundConn, ref selectedDucts, ref seletedPoints, ref error);
                    if (selResult)
                    {
                        // Both lists are replaced by copies of what the selector returned, so
                        // earlier contents are dropped rather than appended to.
                        SelectedDucts = selectedDucts.ToList();
                        SelectedPoints = seletedPoints.ToList();
                    }
                    else
                    {
                        ErrorString = error;
                    }
                }
                return selResult;
            }
        }

        /// <summary>
        /// 连接两风管
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            bool excuteResult = false;
            // Stops before SelectedDucts[0] is read below when nothing has been selected.
            if (SelectedDucts.Count < 1)
            {
                ErrorString = "无法获取要连接的风管";
                return excuteResult;
            }
            HYDuctConnect connect = new HYDuctConnect();
            ConnectDuctManage ConnDataManager = new ConnectDuctManage();
            // A transition joins two different shapes, so a same-shape selection is rejected
            // before any fitting is looked up.
            if (ConnDataManager.BeSameShapeDucts(SelectedDucts))
            {
                ErrorString = "不能进行同类型风管之间的圆化";
                return excuteResult;
            }
            ConnectDuctStyle fittingStyle = ConnForm.connStyle;
            int basisDuctshape = ConnDataManager.GetDuctShape(SelectedDucts[0]);
            FamilySymbol fitting = null;
            string error = string.Empty;
            // With ConnForm.Flag set, the fitting is the first TransitionsRectangularToRound
            // routing rule of the first duct's type. Otherwise it is looked up by the name
            // registered for the form's connection style.
            if (ConnForm.Flag)
            {
                fitting = RevitDocumentExtension.GetElementById(UIDoc.Document, SelectedDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, 0).MEPPartId) as FamilySymbol;
                if (fitting == null)
                {
                    ErrorString = "没有促成和圆变径类型";
                    return excuteResult;
                }
            }
            else
            {
                ConnDataManager = new ConnectDuctManage();
                List<string> transFittingName = ConnDataManager.GetFittingNames(fittingStyle);
                // The name lookup must yield exactly one name; zero names or several names both
                // end the method with false.
                if (transFittingName.Count != 1)
                {
                    ErrorString = "没有该类型的圆变方或圆变矩形管件";
                    return excuteResult;
                }
                else
                {
                    // GetFamilySymbol can leave fitting null and explain why in error; the checks
                    // after NewTransitionFitting report that text.
                    fitting = ConnDataManager.GetFamilySymbol(transFittingName[0], UIDoc.Document, ref error);
                }
            }
            // Success needs both a created instance and a non-null symbol. The instance's Symbol
            // is then set to the chosen fitting, and the document is regenerated so the change
            // takes effect.
            FamilyInstance transitionFitting = connect.NewTransitionFitting(SelectedDucts, true, fitting, ref error);
            if (transitionFitting != null && fitting != null)
            {
                excuteResult = true;
                transitionFitting.Symbol = fitting;
                UIDoc.Document.Regenerate();
            }
            if (fitting == null)
            {
                ErrorString = error;
                UIDoc.Document.Regenerate();
            }
            // Any failure, from creation or from the symbol lookup, ends with the error text from
            // those calls in ErrorString.
            if (!excuteResult)
            {
                ErrorString = error;
            }
            return excuteResult;
        }

        /// <summary>
        /// 获取管件族类型
        /// </summary>
        public override void GetRuleList()
        {
            // Reads the transition-curve segment rule of the first selected duct's type into
            // RuleList. First() throws on an empty SelectedDucts, so this needs a prior selection.
            RuleList = UnifiedModified.GetSegmentRuleFitting(SelectedDucts.First().DuctType, MechanicalSegmentType.RectangularDuctTransitionCurve);
        }

        /// <summary>
        /// 设置管件族类型
        /// </summary>
        public override void SetRuleList()
        {
            // A null RuleList skips the write, leaving the duct type's segment rule unchanged.
            if (RuleList != null)
            {
                UnifiedModified.SetSegmentRuleFitting(SelectedDucts.First().DuctType, MechanicalSegmentType.RectangularDuctTransitionCurve, RuleList);
            }
        }
    }

    /// <summary>
    /// 回连连接操作类
    /// </summary>
    public class BackConnOperation : ConnOperation
    {
        /// <summary>
        /// Same meaning as in RoundConnOperation: true selects interactively, false delegates to
        /// SelectDuctsMethod.
        /// </summary>
        bool _ConnPointSel;

        /// <summary>
        /// 回连连接构造函数
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="connPointSel"></param>
        public BackConnOperation(UIDocument uiDoc, bool connPointSel) : base(uiDoc)
        {
            _ConnPointSel = connPointSel;
        }

        /// <summary>
        /// 直接选择风管连接
        /// </summary>
        /// <returns></returns>
        public override bool SelectDucts()
        {
            // Interactive path: the basis duct is picked first and its point kept, then a second
            // duct is picked as the loop partner without recording a point.
            if (_ConnPointSel)
            {
                ISelectionFilter ductFilter = new DuctFilter();
                Reference basisDuctReference = UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, ductFilter, "选择风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(basisDuctReference) as Duct);
                SelectedPoints.Add(basisDuctReference.GlobalPoint);
                HYDuctConnect connect = new HYDuctConnect();
                int basisDuctshape = new ConnectDuctManage().GetDuctShape(SelectedDucts[0]);
                if (SelectedDucts.Count < 1)
                {
                    ErrorString = "无法获取要连接的风管";
                    return false;
                }

                // Unlike the round path, this prompt always asks for a rectangular loop duct,
                // whatever the basis shape is.
                string promptString = "选择回路矩形风管";

                Reference targetDuctReference = UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, ductFilter, promptString);
                SelectedDucts.Add(UIDoc.Document.GetElement(targetDuctReference) as Duct);
                // For a loop, CheckDuctShape must return true; a false result rejects the pair.
                if (!CheckDuctShape(SelectedDucts))
                {
                    ErrorString = "只支持矩形风管回路";
                    return false;
                }
                // The basis shape sets the inherited fittingStyle: code 1 gives RectRectLHRHBack
                // and code 0 gives RoundRectLHRHBack. Other codes leave fittingStyle at whatever
                // value it already held.
                if (basisDuctshape == 1)
                {
                    fittingStyle = ConnectDuctStyle.RectRectLHRHBack;
                }
                if (basisDuctshape == 0)
                {
                    fittingStyle = ConnectDuctStyle.RoundRectLHRHBack;
                }
                // These checks only bite when fittingStyle was not set just above. For example,
                // shape code 2 with a remaining RectRectLHRHBack style fails here.
                if (fittingStyle == ConnectDuctStyle.RectRectLHRHBack && basisDuctshape != 1)
                {
                    ErrorString = "方风管只支持方风管";
                    return false;
                }
                if (fittingStyle == ConnectDuctStyle.RoundRectLHRHBack && basisDuctshape != 0)
                {
                    ErrorString = "方风管只支持方风管";
                    return false;
                }
                return true;
            }
            else
            {
                bool selResult = false;
                if (SelectDuctsMethod != null)
                {
                    string error = "";
                    IList<Duct> selectedDucts = null;
                    IList<XYZ> seletedPoints = null;
                    selResult = SelectDuctsMethod.ConnDuctsSelecting(ConnDuctSelectType.BackConn, ref selectedDucts, ref seletedPoints, ref error);
                    if (selResult)
                    {
                        SelectedDucts = selectedDucts.ToList();
                        SelectedPoints = seletedPoints.ToList();
                    }
                    else
                    {
                        ErrorString = error;
                    }
                }
                return selResult;
            }
        }

        /// <summary>
        /// 连接两风管
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            bool excuteResult = false;
            if (SelectedDucts.Count < 1)
            {
                ErrorString = "无法获取要连接的风管";
                return excuteResult;
            }
            HYDuctConnect connect = new HYDuctConnect();
            ConnectDuctManage ConnDataManager = new ConnectDuctManage();
            // A loop needs same-shape ducts, the reverse of the transition rule in
            // RoundConnOperation.Connect.
            if (!ConnDataManager.BeSameShapeDucts(SelectedDucts))
            {
                ErrorString = "未能获得正确的管件类型";
                return excuteResult;
            }
            // This local fittingStyle comes from the form and hides the inherited field, so the
            // style chosen in SelectDucts does not drive the lookup here.
            ConnectDuctStyle fittingStyle = ConnForm.connStyle;
            int basisDuctshape = ConnDataManager.GetDuctShape(SelectedDucts[0]);
            FamilySymbol fitting = null;
            string error = string.Empty;

            {
                // The rule is read only when the duct type has at least one Transitions rule. With
                // none, fitting stays null and the method fails with the missing-loop-type
                // message.
                if (SelectedDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Transitions) > 0)
                    fitting = RevitDocumentExtension.GetElementById(UIDoc.Document, SelectedDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol;
                if (fitting == null)
                {
                    ErrorString = "没有矩形回路类型";
                    return excuteResult;
                }
                // Once the Transitions rule check passes, fitting is replaced by the symbol found
                // by name for the style. Again, exactly one name is required.
                List<string> tfittingName = ConnDataManager.GetFittingNames(fittingStyle);
                if (tfittingName.Count != 1)
                {
                    ErrorString = "没有该类型的圆矩回路或矩方回路";
                    return false;
                }
                else
                {
                    fitting = ConnDataManager.GetFamilySymbol(tfittingName[0], UIDoc.Document, ref error);
                }
            }

            if (fitting == null)
            {
                ErrorString = error;
                return false;
            }
            
            // NewLHWFitting returns a list, and success needs at least one instance in it; an
            // empty or null list leaves the result false.
            IList<FamilyInstance> teeFitting = connect.NewLHWFitting(SelectedDucts, true, fitting, ref error);
            if (teeFitting != null && teeFitting.Count > 0)
            {
                excuteResult = true;
                UIDoc.Document.Regenerate();
            }
            if (!excuteResult)
            {
                ErrorString = error;
            }
            return excuteResult;
        }
    }

    /// <summary>
    /// 三通连接操作类
    /// </summary>
    public class TeeConnOperation : ConnOperation
    {
        /// <summary>
        /// Same meaning as in the other operations: true picks three ducts interactively, false
        /// delegates by tee style.
        /// </summary>
        bool _ConnPointSel;

        /// <summary>
        /// 三通连接构造函数
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="connPointSel"></param>
        public TeeConnOperation(UIDocument uiDoc, bool connPointSel) : base(uiDoc)
        {
            _ConnPointSel = connPointSel;
        }

        /// <summary>
        /// 直接选择风管连接
        /// </summary>
        /// <returns></returns>
        public override bool SelectDucts()
        {
            // Interactive path: picks the basis duct, then the first and second branch ducts,
            // recording a point for each. Both lists hold three entries in that order, and later
            // code relies on index 2 being the second branch.
            if (_ConnPointSel)
            {
                ISelectionFilter ductFilter = new DuctFilter();
                Reference basisDuctReference = UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, ductFilter, "选择风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(basisDuctReference) as Duct);
                SelectedPoints.Add(basisDuctReference.GlobalPoint);
                HYDuctConnect connect = new HYDuctConnect();
                int basisDuctshape = new ConnectDuctManage().GetDuctShape(SelectedDucts[0]);
                if (SelectedDucts.Count < 1)
                {
                    ErrorString = "无法获取要连接的风管";
                    return false;
                }
                Reference targetDuctReference1 = UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, ductFilter, "选择第一个支路风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(targetDuctReference1) as Duct);
                SelectedPoints.Add(targetDuctReference1.GlobalPoint);

                Reference targetDuctReference2 = UIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, ductFilter, "选择第二个支路风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(targetDuctReference2) as Duct);
                SelectedPoints.Add(targetDuctReference2.GlobalPoint);
                // All three ducts must pass CheckDuctShape before the style checks run.
                if (!CheckDuctShape(SelectedDucts))
                {
                    ErrorString = "三通的所有风管必须同类型";
                    return false;
                }
                // Uses the inherited fittingStyle. The round-rectangular tee styles listed need
                // basis shape code 1, the styles in the next group need code 0, and styles in
                // neither group pass without a shape check.
                if (fittingStyle == ConnectDuctStyle.RoundRectTeeFullRound ||
                    fittingStyle == ConnectDuctStyle.RoundRectTeeFullRect ||
                    fittingStyle == ConnectDuctStyle.RoundRectTeeMinRect ||
                    fittingStyle == ConnectDuctStyle.RoundRectTee ||
                    fittingStyle == ConnectDuctStyle.RoundRectTeeRectRectRect ||
                    fittingStyle == ConnectDuctStyle.RoundRectTeeYYY)
                {
                    if (basisDuctshape != 1)
                    {
                        ErrorString = "所选择风管与圆矩三通要求的风管不一致";
                        return false;
                    }
                }
                if (fittingStyle == ConnectDuctStyle.RectRectTeeYYY ||
                    fittingStyle == ConnectDuctStyle.RectRectRectX ||
                    fittingStyle == ConnectDuctStyle.RoundRectTeeRectRect)
                {
                    if (basisDuctshape != 0)
                    {
                        ErrorString = "所选择风管与圆矩三通要求的风管不一致";
                        return false;
                    }
                }
                return true;
            }
            else
            {
                bool selResult = false;
                if (SelectDuctsMethod != null)
                {
                    string error = "";
                    IList<Duct> selectedDucts = null;
                    IList<XYZ> seletedPoints = null;
                    // Maps the tee style to a selection type. For RoundRectTeeXXX or any unlisted
                    // style, selResult stays false, so ErrorString is set to the empty error text.
                    switch (fittingStyle)
                    {
                        case ConnectDuctStyle.RoundRectTeeFullRound:
                        case ConnectDuctStyle.RoundRectTeeFullRect:
                        case ConnectDuctStyle.RoundRectTeeMinRect:
                        case ConnectDuctStyle.RectRectRectX:
                            selResult = SelectDuctsMethod.ConnDuctsSelecting(ConnDuctSelectType.TeeTConn, ref selectedDucts, ref seletedPoints, ref error);
                            break;
                        case ConnectDuctStyle.RoundRectTee:
                        case ConnectDuctStyle.RoundRectTeeRectRectRect:
                            selResult = SelectDuctsMethod.ConnDuctsSelecting(ConnDuctSelectType.TeeFConn, ref selectedDucts, ref seletedPoints, ref error);
                            break;
                        case ConnectDuctStyle.RoundRectTeeRectRect:
                            selResult = SelectDuctsMethod.ConnDuctsSelecting(ConnDuctSelectType.TeeXConn, ref selectedDucts, ref seletedPoints, ref error);
                            break;
                        case ConnectDuctStyle.RoundRectTeeYYY:
                        case ConnectDuctStyle.RectRectTeeYYY:
                            selResult = SelectDuctsMethod.ConnDuctsSelecting(ConnDuctSelectType.TeeYConn, ref selectedDucts, ref seletedPoints, ref error);
                            break;
                        case ConnectDuctStyle.RoundRectTeeXXX:
                            break;
                        default:
                            break;
                    }
                    if (selResult)
                    {
                        // On success both lists are replaced by copies of the selector's results.
                        SelectedDucts = selectedDucts.ToList();
                        SelectedPoints = seletedPoints.ToList();
                    }
                    else
                    {
                        ErrorString = error;
                    }
                }
                return selResult;
            }
        }

        /// <summary>
        /// 连接三通风管
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            bool excuteResult = false;
            // Guards the SelectedDucts[0] access below.
            if (SelectedDucts.Count < 1)
            {
                ErrorString = "无法获取要连接的风管";
                return excuteResult;
            }
            HYDuctConnect connect = new HYDuctConnect();
            // Unlike RoundConnOperation, a tee needs all selected ducts to share one shape.
            ConnectDuctManage ConnDataManager = new ConnectDuctManage();
            if (!ConnDataManager.BeSameShapeDucts(SelectedDucts))
            {
                ErrorString = "未能获得正确的管件类型";
                return excuteResult;
            }
            int basisDuctshape = ConnDataManager.GetDuctShape(SelectedDucts[0]);
            FamilyInstance teeFitting = null;
            FamilySymbol fitting = null;
            string error = string.Empty;
            List<string> tfittingName = new List<string>();
            // With ConnForm.Flag set, the fitting is the first Junctions routing-preference rule
            // of the first duct's type. The method returns true only when NewTeeFittingY
            // produced a fitting.
            if (ConnForm.Flag)
            {
                fitting = RevitDocumentExtension.GetElementById(UIDoc.Document, SelectedDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, 0).MEPPartId) as FamilySymbol;
                if (fitting == null)
                {
                    ErrorString = "没有促成和圆变径类型";
                    return excuteResult;
                }
                // This overload takes the symbol directly and reports no error text, so a null
                // result returns false without changing ErrorString.
                teeFitting = connect.NewTeeFittingY(SelectedDucts, SelectedPoints, fitting);
                if (teeFitting != null)
                {
                    excuteResult = true;
                    UIDoc.Document.Regenerate();
                }
                return excuteResult;
            }

            // The shape rules from SelectDucts are checked again here against the current
            // inherited fittingStyle. This check happens before any name lookup or fitting
            // creation.
            if (fittingStyle == ConnectDuctStyle.RoundRectTeeMinRect ||
                fittingStyle == ConnectDuctStyle.RoundRectTeeRectRectRect ||
                fittingStyle == ConnectDuctStyle.RoundRectTee ||
                fittingStyle == ConnectDuctStyle.RoundRectTeeYYY ||
                fittingStyle == ConnectDuctStyle.RoundRectTeeFullRound ||
                fittingStyle == ConnectDuctStyle.RoundRectTeeFullRect
                )
            {
                if (basisDuctshape != 1)
                {
                    ErrorString = "选择风管的形状与圆矩三通管件的类别不一致";
                    return excuteResult;
                }
            }
            if (fittingStyle == ConnectDuctStyle.RectRectRectX ||
                fittingStyle == ConnectDuctStyle.RoundRectTeeRectRect ||
                fittingStyle == ConnectDuctStyle.RectRectTeeYYY
                )
            {
                if (basisDuctshape != 0)
                {
                    ErrorString = "选择风管的形状与圆矩三通管件的类别不一致";
                    return excuteResult;
                }
            }
            // Names are fetched once for every branch; the alignment branch does not use them.
            tfittingName = ConnDataManager.GetFittingNames(fittingStyle);
            switch (fittingStyle)
            {
                case ConnectDuctStyle.RoundRectTeeFullRound:
                case ConnectDuctStyle.RoundRectTeeFullRect:
                case ConnectDuctStyle.RoundRectTeeMinRect:
                case ConnectDuctStyle.RoundRectTee:
                case ConnectDuctStyle.RoundRectTeeRectRectRect:
                    // These five styles are handed to an alignment object from
                    // ConnAlignmentFactory, which sets both the result and ErrorString. A null
                    // factory result leaves the result false.
                    ConnAlignment connAlignment = ConnAlignmentFactory.GetConnAlignment(fittingStyle, UIDoc.Document);
                    if (connAlignment != null)
                    {
                        excuteResult = connAlignment.connectAlignment(SelectedDucts, SelectedPoints);
                        ErrorString = connAlignment.ErrorString;
                    }
                    break;
                case ConnectDuctStyle.RectRectRectX:
                case ConnectDuctStyle.RoundRectTeeRectRect:
                    {
                        // The second branch duct, at index 2, decides the routine: a riser per
                        // BradaDor.IsRiserDuct gets NewTeeFittingHT, and otherwise NewTeeFittingT
                        // is used.
                        if (BradaDor.IsRiserDuct(SelectedDucts[2]))
                        {
                            teeFitting = connect.NewTeeFittingHT(SelectedDucts, SelectedPoints, tfittingName, ref error);
                            ErrorString = error;
                        }
                        else
                        {
                            teeFitting = connect.NewTeeFittingT(SelectedDucts, SelectedPoints, tfittingName, ref error);
                            ErrorString = error;
                        }
                    }
                    break;
                case ConnectDuctStyle.RoundRectTeeYYY:
                case ConnectDuctStyle.RectRectTeeYYY:
                    // Y-shaped styles use the name-based NewTeeFittingY overload with the selected
                    // points.
                    teeFitting = connect.NewTeeFittingY(SelectedDucts, SelectedPoints, tfittingName, ref error);
                    ErrorString = error;
                    break;
                case ConnectDuctStyle.RoundRectTeeXXX:
                    break;
            }
            // This test passes when a fitting was created and names exist, or whenever the name
            // list is null. For alignment styles, teeFitting stays null, so with a non-null name
            // list the test fails and the alignment result is returned without a regenerate here.
            if (((teeFitting != null && tfittingName != null) || tfittingName == null))
            {
                excuteResult = true;
                UIDoc.Document.Regenerate();
            }
            return excuteResult;
        }
    }
}

/*
 * Joins two ducts with an elbow fitting in Revit. SelectDucts fills the inherited SelectedDucts
 * and SelectedPoints lists in one of two ways: two interactive picks when connPointSel is true, or
 * a call to SelectDuctsMethod otherwise. Connect reads those lists and takes a FamilySymbol from
 * one of two sources. When ConnForm.Flag is set, it is the first Elbows rule of the duct type's
 * routing preferences; otherwise it is the single family named for fittingStyle. Connect then asks
 * HYDuctConnect.NewElbowFitting to place the fitting. GetRuleList and SetRuleList exchange
 * RuleList with the Elbows group of the first selected duct's type, so SelectDucts must have
 * filled SelectedDucts before either is called. Failures return false and leave a message in
 * ErrorString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using WelviVio.HVAC;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 弯头连接
    /// </summary>
    public class ElbowConnOperation : ConnOperation
    {
        /// <summary>
        /// 是否手动选择连接点
        /// </summary>
        bool connPointSel;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="connPointSel"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ElbowConnOperation(UIDocument uiDoc, bool connPointSel)
            : base(uiDoc)
        {
            this.connPointSel = connPointSel;
        }

        /// <summary>
        /// 选择风管
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool SelectDucts()
        {
            // When true, the user picks both ducts by hand and each click point is kept. When
            // false, selection is handed to SelectDuctsMethod.
            if (this.connPointSel)
            {
                ISelectionFilter filter = new DuctFilter();
                // DuctFilter limits the pick to elements it accepts. GlobalPoint records where the
                // duct was clicked. Ducts and points are appended in the same order, so index 0 of
                // each list refers to the first pick when NewElbowFitting receives them.
                Reference refer = UIDoc.Selection.PickObject(ObjectType.Element, filter, "选择第一根风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(refer) as Duct);
                SelectedPoints.Add(refer.GlobalPoint);

                HYDuctConnect connectManage = new HYDuctConnect();

                // The first duct's shape code chooses the prompt for the second pick. The prompt
                // strings pair code 1 with rectangular, 0 with round and 2 with oval ducts. Any
                // other code ends selection with false before a second pick is asked for.
                int ductSelectedShape = new ConnectDuctManage().GetDuctShape(SelectedDucts[0]);
                

                if (SelectedDucts.Count < 1)
                {
                    ErrorString = "未选择风管";
                    return false;
                }

                
                string info = "";

                if (ductSelectedShape == 1)
                {
                    info = "请选择另一根矩形风管";
                }
                else if (ductSelectedShape == 0)
                {
                    info = "请选择另一根圆形风管";
                }
                else if (ductSelectedShape == 2)
                {
                    info = "请选择另一根椭圆形风管";
                }
                else
                {
                    ErrorString = "风管选择不正确";
                    return false;
                }
                //选择风管
                Reference refer2 = UIDoc.Selection.PickObject(ObjectType.Element, filter, info);
                SelectedDucts.Add(UIDoc.Document.GetElement(refer2) as Duct);
                SelectedPoints.Add(refer2.GlobalPoint);
                // CheckDuctShape runs over both ducts, so a second duct of another shape is
                // rejected even though the prompt asked for a matching one.
                if (!CheckDuctShape(SelectedDucts))
                {
                    ErrorString = "风管类型不同";
                    return false;
                }
                return true;
            }
            
            else
            {
                bool conSel = false;
                if (this.SelectDuctsMethod != null)
                {
                    string errorInfo = "";
                    IList<Duct> duct=null;

                    IList<XYZ> point=null;
                    // The delegate returns ducts, points and an error text through ref parameters.
                    // Only on success are they turned into new lists for SelectedDucts and
                    // SelectedPoints; otherwise errorInfo becomes ErrorString. With no delegate
                    // set, conSel stays false and ErrorString is left as it was.
                    conSel=this.SelectDuctsMethod.ConnDuctsSelecting
                        (ConnDuctSelectType.EblowConn, ref duct, ref point, ref errorInfo);
                    if (conSel)
                    {
                        SelectedDucts = duct.ToList();
                        SelectedPoints = point.ToList();
                    }
                    else
                    {
                        ErrorString = errorInfo;
                    }
                }
                return conSel;

            }
        }

        /// <summary>
        /// 连接
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Connect()
        {
            bool connected = false;
            if (SelectedDucts.Count < 1)
            {
                ErrorString = "未选择风管";
                return connected;
            }
            HYDuctConnect hYDuctConnect = new HYDuctConnect();
            ConnectDuctManage managemodified = new ConnectDuctManage();
            // Shapes are checked again here because the delegate path of SelectDucts does not call
            // CheckDuctShape itself.
            if (!(managemodified.BeSameShapeDucts(SelectedDucts)))
            {
                ErrorString = "风管类型不同";
                return connected;
            }
            int ductSelectedShape = managemodified.GetDuctShape(SelectedDucts[0]);

            FamilySymbol familySymbol = null;
            string warning = string.Empty;

            Autodesk.Revit.DB.FamilyInstance fitting;

            // ConnForm.Flag chooses between the routing preferences of the first duct's type and
            // the fitting style picked in the form.
            if (ConnForm.Flag)
            {
                RoutingPreferenceManager routingManager = SelectedDucts[0].DuctType.RoutingPreferenceManager;
                // Only rule 0 of the Elbows group is read. If the group has no rules, or that
                // rule's part is not a FamilySymbol, familySymbol stays null and the method stops
                // below.
                familySymbol = routingManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Elbows) > 0 ? UIDoc.Document.GetElementById(routingManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0).MEPPartId) as FamilySymbol : null;

                if (familySymbol == null)
                {
                    ErrorString = "项目中的风管没有设置弯头类型，或者设置不合适，请重新设置或者切换到其它连接方式";
                    return connected;
                }
            }
            else
            {
                // Style and shape must agree: Elbow45, Elbow90 and Elbow3D need shape 1, and the
                // two round-side styles need shape 0. Any other style passes without a shape
                // check.
                if (fittingStyle == ConnectDuctStyle.Elbow45 || fittingStyle == ConnectDuctStyle.Elbow90 || fittingStyle == ConnectDuctStyle.Elbow3D)
                {
                    if (ductSelectedShape != 1)
                    {
                        ErrorString = "风管类型不同";
                        return connected;
                    }
                }
                if (fittingStyle == ConnectDuctStyle.ElbowRoundDuctSide || fittingStyle == ConnectDuctStyle.ElbowRoundSide)
                {
                    if (ductSelectedShape != 0)
                    {
                        ErrorString = "风管类型不同";
                        return connected;
                    }
                }
                // Elbow45 and Elbow90 also need exactly two ducts and two points. The line through
                // each duct's end and start connector origins must also be vertical to the
                // other's, as ObmeMex.IsVertical decides.
                if (fittingStyle == ConnectDuctStyle.Elbow45 || fittingStyle == ConnectDuctStyle.Elbow90)
                {
                    if (SelectedDucts.Count != 2 || SelectedPoints.Count != 2)
                    {
                        ErrorString = "选择风管错误，必须选两根呈对角关系的风管";
                        return connected;
                    }
                    HYPiping<Duct> start = new HYPiping<Duct>(SelectedDucts[0]);
                    HYPiping<Duct> end = new HYPiping<Duct>(SelectedDucts[1]);
                    ObmeMex l1 = new ObmeMex(start.EndConnector.Origin, start.StartConnector.Origin);
                    ObmeMex l2 = new ObmeMex(end.EndConnector.Origin, end.StartConnector.Origin);
                    if (!l1.IsVertical(l2.Line))
                    {
                        ErrorString = "选择风管错误，必须选两根垂直风管";
                        return connected;
                    }
                }

                ConnectDuctManage connectDuctManage = new ConnectDuctManage();

                List<string> familyNames = connectDuctManage.GetFittingNames(this.fittingStyle);
                // Exactly one family name must map to the style; zero names and several names both
                // abort.
                if (familyNames.Count != 1)
                {
                    ErrorString = "项目中没有装载适合选择的弯头族";
                    return connected;
                }

                // GetFamilySymbol may add text to warning. Its result is passed on to
                // NewElbowFitting as it comes back.
                familySymbol = connectDuctManage.GetFamilySymbol(familyNames[0], UIDoc.Document, ref warning);
            }

            fitting = hYDuctConnect.NewElbowFitting(SelectedDucts,
          SelectedPoints, familySymbol, ref warning);
            // Success needs both a placed fitting and a symbol. The symbol is assigned to the
            // fitting, and the document is regenerated before true is returned.
            if (fitting != null && familySymbol != null)
            {

                fitting.Symbol = familySymbol;
                UIDoc.Document.Regenerate();
                connected = true;
            }

            // ErrorString takes warning on every path that reaches here, success included, so a
            // true result can still carry a message.
            ErrorString = warning;
            // With no symbol, the document is still regenerated and connected stays false.
            if (familySymbol == null)
            {
                UIDoc.Document.Regenerate();
            }

            return connected;
        }

        /// <summary>
        /// 获取布管系统配置中定义的管件信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void GetRuleList()
        {
            // First() throws on an empty SelectedDucts, so a successful SelectDucts must come
            // first. The rule group is passed as its integer value.
            RuleList = UnifiedModified.GetSegmentRuleFitting(SelectedDucts.First().DuctType, (int)RoutingPreferenceRuleGroupType.Elbows);
        }
        /// <summary>
        /// 向布管系统配置中添加管件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetRuleList()
        {
            // The write is skipped when RuleList was never set.
            if (RuleList != null)
            {
                UnifiedModified.SetSegmentRuleFitting(SelectedDucts.First().DuctType, (int)RoutingPreferenceRuleGroupType.Elbows, RuleList);
            }
        }
    }
}

/*
 * Joins a branch duct to a main duct with a tap fitting. SelectDucts fills SelectedDucts and
 * SelectedPoints with the main duct first and the inserted duct second, either through two picks
 * or through SelectDuctsMethod with TakeOffConn. In the picking path it also sets fittingStyle
 * from the main duct's shape. Connect finds a FamilySymbol in one of two ways: by placing a test
 * instance for each Junctions rule of the first duct's routing preferences, or by the single
 * family named for the style. It then calls HYDuctConnect.NewTakeOffFitting. GetRuleList and
 * SetRuleList exchange RuleList with the MechanicalJoints group of the first duct's type and need
 * SelectedDucts filled first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
 
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using WelviVio.HVAC;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 四通连接
    /// </summary>
    public class LateralConnOperation : ConnOperation
    {
        #region 信息
        /// <summary>
        /// 是否手动选择连接点
        /// </summary>
        bool connPointSel;
        #endregion
        #region 功能实现
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="connPointSel"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LateralConnOperation(UIDocument uiDoc, bool connPointSel)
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
            // When true, the user picks the main duct and then the inserted duct. When false,
            // SelectDuctsMethod supplies both.
            if (this.connPointSel)
            {
                ISelectionFilter filter = new DuctFilter();
                // The main duct is picked first and the inserted duct second. This order carries
                // through SelectedDucts and SelectedPoints into NewTakeOffFitting.
                Reference refer = UIDoc.Selection.PickObject(ObjectType.Element, filter, "选择主风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(refer) as Duct);
                SelectedPoints.Add(refer.GlobalPoint);

                HYDuctConnect connectManage = new HYDuctConnect();

                // The shape code is read from the main duct only; CheckDuctShape later makes the
                // second duct match it.
                int ductSelectedShape = new ConnectDuctManage().GetDuctShape(SelectedDucts[0]);
                if (SelectedDucts.Count < 1)
                {
                    ErrorString = "未选择风管";
                    return false;
                }
                Reference refer2 = UIDoc.Selection.PickObject(ObjectType.Element, filter, "选择插入风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(refer2) as Duct);
                SelectedPoints.Add(refer2.GlobalPoint);
                if (!CheckDuctShape(SelectedDucts))
                {
                    ErrorString = "风管类型不同";
                    return false;
                }
                // Shape 1 maps to cross and shape 0 to cross2. For any other shape, fittingStyle
                // keeps whatever value it held before, and the guards below test that value.
                if (ductSelectedShape == 1)
                {
                    this.fittingStyle = ConnectDuctStyle.cross;
                }
                if (ductSelectedShape == 0)
                {
                    this.fittingStyle = ConnectDuctStyle.cross2;
                }

                // fittingStyle was just set from the same shape code. So these guards fail only
                // when the shape is neither 0 nor 1 and fittingStyle already held cross or cross2.
                if (this.fittingStyle == ConnectDuctStyle.cross && ductSelectedShape != 1)
                {
                    ErrorString = "矩形管件只适合矩形风管";
                    return false;
                }
                if (this.fittingStyle == ConnectDuctStyle.cross2 && ductSelectedShape != 0)
                {
                    ErrorString = "圆形管件只适合圆形风管";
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
                    IList<Duct> duct = null;

                    IList<XYZ> point = null;
                    // TakeOffConn tells the shared selector which kind of connection the ducts are
                    // for. Results are copied into new lists only when it reports success.
                    conSel = this.SelectDuctsMethod.ConnDuctsSelecting
                        (ConnDuctSelectType.TakeOffConn, ref duct, ref point, ref errorInfo);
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
            if (!(managemodified.BeSameShapeDucts(SelectedDucts)))
            {
                ErrorString = "风管类型不同";
                return connected;
            }
            int ductSelectedShape = managemodified.GetDuctShape(SelectedDucts[0]);

            FamilySymbol familySymbol = null;
            Element elementBase = null;
            string warning = string.Empty;

            Autodesk.Revit.DB.FamilyInstance fitting;

            // ConnForm.Flag chooses between searching the routing preferences of the first duct's
            // type and using the family mapped to the fitting style.
            if (ConnForm.Flag)
            {
                //激活设置的类型

                for (int i = 0; i < SelectedDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions); i++)
                {
                    // elementBase is reassigned only when the rule's MEPPartId is not null;
                    // otherwise it keeps the element found for the previous rule.
                    if (SelectedDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId != null)
                    {
                        elementBase = UIDoc.Document.GetElementById(SelectedDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId);

                    }

                    if (elementBase != null)

                    {
                        // The symbol is activated so a test instance can be placed at the origin
                        // on the active view's GenLevel. Its MEPModel is then read as a
                        // MechanicalFitting to get the part type.
                        UnifiedModified.ActivateFamilySymbol(elementBase as FamilySymbol);

                        Autodesk.Revit.DB.FamilyInstance testTakeoffTypeFamilyInstance = UIDoc.Document.Create.NewFamilyInstance(new XYZ(0, 0, 0), elementBase as FamilySymbol, elementBase, UIDoc.Document.ActiveView.GenLevel, StructuralType.NonStructural);

                        // Only TapAdjustable and TapPerpendicular parts are accepted; the first
                        // rule that yields one wins and the loop stops. The test instance is
                        // deleted on both branches.
                        if ((testTakeoffTypeFamilyInstance.MEPModel as MechanicalFitting).PartType == Autodesk.Revit.DB.PartType.TapAdjustable || (testTakeoffTypeFamilyInstance.MEPModel as MechanicalFitting).PartType == Autodesk.Revit.DB.PartType.TapPerpendicular)
                        {
                            familySymbol = elementBase as FamilySymbol;

                            UIDoc.Document.Delete(testTakeoffTypeFamilyInstance.Id);
                            break;
                        }
                        else
                        {
                            UIDoc.Document.Delete(testTakeoffTypeFamilyInstance.Id);
                        }

                    }
                }

                // When no rule yielded a tap part, the method stops with a message asking for the
                // tee type to be set or another connection method to be chosen.
                if (familySymbol == null)
                {
                    ErrorString = "项目中的风管没有设置三通类型，或者设置不合适，请重新设置或者切换到其它连接方式";
                    return connected;
                }

            }
            else
            {
                ConnectDuctManage managemodified1 = new ConnectDuctManage();

                // The style is worked out again from the shape here because the delegate path of
                // SelectDucts does not set fittingStyle. Shape 1 gives cross and shape 0 gives
                // cross2.
                if (ductSelectedShape == 1)
                {
                    this.fittingStyle = ConnectDuctStyle.cross;
                }

                if (ductSelectedShape == 0)
                {
                    this.fittingStyle = ConnectDuctStyle.cross2;
                }

                List<string> familyNames = managemodified1.GetFittingNames(this.fittingStyle);


                // Exactly one family name must map to the style; zero names and several names both
                // abort.
                if (familyNames.Count != 1)
                {
                    ErrorString = "项目中没有装载适合选择的三通族";
                    return connected;
                }

                familySymbol = managemodified1.GetFamilySymbol(familyNames[0], UIDoc.Document, ref warning);

            }

            // Both ducts and both pick points are passed in selection order, main duct first,
            // together with the chosen symbol.
            fitting = hYDuctConnect.NewTakeOffFitting(SelectedDucts,
            SelectedPoints, familySymbol, ref warning);

            // Success needs both a placed fitting and a symbol. The symbol is assigned and the
            // document regenerated before true is returned.
            if (fitting != null && familySymbol != null)
            {

                fitting.Symbol = familySymbol;
                UIDoc.Document.Regenerate();
                connected = true;
            }

            // With no symbol, the document is still regenerated and connected stays false.
            if (familySymbol == null)
            {
                ErrorString = warning;
                UIDoc.Document.Regenerate();
            }

            // ErrorString ends as warning on every path that reaches here, success included.
            ErrorString = warning;

            return connected;
        }

        /// <summary>
        /// 获取布管系统配置中定义的管件信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void GetRuleList()
        {
            // First() throws on an empty SelectedDucts. The rule group read here is
            // MechanicalJoints, passed as its integer value.
            RuleList = UnifiedModified.GetSegmentRuleFitting(SelectedDucts.First().DuctType, (int)RoutingPreferenceRuleGroupType.MechanicalJoints);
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
                UnifiedModified.SetSegmentRuleFitting(SelectedDucts.First().DuctType, (int)RoutingPreferenceRuleGroupType.MechanicalJoints, RuleList);
            }
        }
        #endregion
    }
}

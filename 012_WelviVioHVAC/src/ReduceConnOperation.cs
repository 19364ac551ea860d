/*
 * Joins two ducts of the same shape but different sizes with a transition fitting. SelectDucts has
 * two paths. It can take two picks, checking that the shapes match and the sizes differ, and set
 * fittingStyle from the shape. Or it can ask SelectDuctsMethod with ReduceConn. Connect chooses
 * the style from the first duct's shape and takes a FamilySymbol either from rule 0 of the
 * Transitions group or from the single family named for the style. It then calls
 * HYDuctConnect.NewTransitionFitting with the ducts and no points. GetRuleList and SetRuleList
 * exchange RuleList with the Transitions group of the first duct's type.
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
    /// 变径管连接
    /// </summary>
    public class ReduceConnOperation : ConnOperation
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
        public ReduceConnOperation(UIDocument uiDoc, bool connPointSel) : base(uiDoc)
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
            // When true, the user picks both ducts by hand. When false, SelectDuctsMethod supplies
            // them.
            if (this.connPointSel)
            {
                ISelectionFilter filter = new DuctFilter();
                Reference refer = UIDoc.Selection.PickObject(ObjectType.Element, filter, "选择第一根风管");
                SelectedDucts.Add(UIDoc.Document.GetElement(refer) as Duct);
                SelectedPoints.Add(refer.GlobalPoint);

                HYDuctConnect connectManage = new HYDuctConnect();

                // The first duct's shape code chooses the prompt for the second pick: code 1 pairs
                // with rectangular, 0 with round and 2 with oval ducts. Any other code ends
                // selection with false.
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

                //选择另一根风管
                Reference refer2 = UIDoc.Selection.PickObject(ObjectType.Element, filter, info);
                SelectedDucts.Add(UIDoc.Document.GetElement(refer2) as Duct);
                // CheckDuctShape runs over both ducts, so a second duct of another shape is
                // rejected.
                if (!CheckDuctShape(SelectedDucts))
                {
                    ErrorString = "风管类型不同";
                    return false;
                }

                // DuctSizeEqual returning true means both ducts have the same size, which a size
                // transition cannot join, so selection fails.
                if (DuctSizeEqual(SelectedDucts))
                {
                    ErrorString = "变径风管的管径不能相同";
                    return false;
                }

                //矩形
                if (ductSelectedShape == 1)
                {
                    // Shape 1 gives reducer and shape 0 gives reducer2. An oval duct (shape 2)
                    // still returns true, with fittingStyle left as it was.
                    this.fittingStyle = ConnectDuctStyle.reducer;
                }
                //圆形
                if (ductSelectedShape == 0)
                {
                    this.fittingStyle = ConnectDuctStyle.reducer2;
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
                    // ReduceConn tells the shared selector which kind of connection the ducts are
                    // for. Results are copied into new lists only when it reports success.
                    conSel=this.SelectDuctsMethod.ConnDuctsSelecting
                        (ConnDuctSelectType.ReduceConn, ref duct, ref point, ref errorInfo);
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
            // style starts as the form's connStyle and is replaced by reducer for shape 1 or
            // reducer2 for shape 0. For example, with shape 2 the form's style is kept.
            ConnectDuctStyle style = ConnForm.connStyle;
            int ductSelectedShape = managemodified.GetDuctShape(SelectedDucts[0]);

            if (ductSelectedShape == 1)
            {
                style = ConnectDuctStyle.reducer;
            }
            else if (ductSelectedShape == 0)
            {
                style = ConnectDuctStyle.reducer2;
            }

            FamilySymbol familySymbol = null;
            string warning = string.Empty;

            Autodesk.Revit.DB.FamilyInstance fitting;

            if (ConnForm.Flag)
            {
                // Only rule 0 of the Transitions group is read. If the group is empty, or that
                // rule's part is not a FamilySymbol, familySymbol stays null and the method stops.
                if (SelectedDucts[0].DuctType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Transitions) > 0)
                    familySymbol = UIDoc.Document.GetElementById(SelectedDucts[0].DuctType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0).MEPPartId) as FamilySymbol;

                if (familySymbol == null)
                {
                    ErrorString = "项目中的风管没有设置变扬类型，或者设置不合适，请重新设置或者切换到其它连接方式";
                    return connected;
                }
            }
            else
            {
                // Because style was just replaced from the shape, these guards trigger only for an
                // oval duct whose form style is reducer or reducer2.
                if (style == ConnectDuctStyle.reducer && ductSelectedShape != 1)
                {
                    ErrorString = "矩形管件只适合矩形风管";
                    return connected;
                }
                else if (style == ConnectDuctStyle.reducer2 && ductSelectedShape != 0)
                {
                    ErrorString = "圆形管件只适合圆形风管";
                    return connected;
                }


                ConnectDuctManage managemodified1 = new ConnectDuctManage();
                List<string> familyNames = managemodified1.GetFittingNames(style);
                // Exactly one family name must map to the style; zero names and several names both
                // abort.
                if (familyNames.Count != 1)
                {
                    ErrorString = "项目中没有装载适合选择的变径族";
                    return connected;
                }
                    familySymbol = managemodified1.GetFamilySymbol(familyNames[0], UIDoc.Document, ref warning);
            }


                // Only the ducts, the true flag and the symbol are passed; no pick points are used
                // for a transition.
                fitting = hYDuctConnect.NewTransitionFitting(SelectedDucts, true,
                familySymbol, ref warning);

            // Success needs both a placed fitting and a symbol. The symbol is assigned and the
            // document regenerated before true is returned.
            if (fitting != null && familySymbol != null)
            {
                connected = true;
                fitting.Symbol = familySymbol;
                UIDoc.Document.Regenerate();
            }


            // With no symbol, ErrorString takes warning and the document is still regenerated.
            if (familySymbol == null)
            {
                ErrorString = warning;

                UIDoc.Document.Regenerate();

            }
                


                // ErrorString is set from warning only on failure; on success it keeps whatever it
                // held before.
                if (!connected)
                    ErrorString = warning;
                return connected;
        }
             
        /// <summary>
          /// 定义的布管系统配置
          /// </summary>
           [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override void GetRuleList()
          {
             // First() throws on an empty SelectedDucts. The Transitions group is passed as its
             // integer value.
             RuleList = UnifiedModified.GetSegmentRuleFitting(SelectedDucts.First().DuctType, (int)RoutingPreferenceRuleGroupType.Transitions);
          }

          /// <summary>
         /// 布管系统配置加入定义构件
         /// </summary>
          [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
          public override void SetRuleList()
          {
             // The write is skipped when RuleList was never set.
             if (RuleList != null)
             {
                UnifiedModified.SetSegmentRuleFitting(SelectedDucts.First().DuctType, (int)RoutingPreferenceRuleGroupType.Transitions, RuleList);
             }
         }
    }
}

/*
 * Runs an interactive Revit command that places leader tags on riser detail components in a floor
 * plan. Execute switches to a usable floor plan, creates a temporary red line style and caches
 * every existing IndependentTag. It then repeatedly asks for a rectangle selection filtered by
 * DrivepipeFilter. A single selected element gets a tag at a point the user clicks, with the
 * direction chosen by the side of the click; several elements get tags at a fixed offset. Placing
 * a tag first deletes cached tags on the same element, and the temporary line style is deleted
 * when the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using Assist;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using SeltaZo;
using WelviVio.Controls;
using BraleTec.Public;



namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// 不连续水平管道标注
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    public class CmdDrivepipeDim : IExternalCommand
    {
        /// <summary>
        /// Line style applied to the temporary cross drawn by DrawCrossFlag; when it is null, the
        /// cross keeps the default style.
        /// </summary>
        GraphicsStyle m_gsGloabLineType;//线型   
        /// <summary>
        /// Holds the tags known to this run. GetTagList fills it at start, DrawGroupBasedLine adds
        /// to it and DelTag removes from it. So an element tagged again loses its earlier tag, even
        /// one placed in this session.
        /// </summary>
        List<IndependentTag> m_listTag = null; //所有标注

        /// <summary>
        /// 实现Result
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="msg"></param>
        /// <param name="elems"></param>
        /// <returns></returns>
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData cmdData, ref string msg,
            Autodesk.Revit.DB.ElementSet elems)
        {
            try
            {
                BraleZa.CmdViewType enumViewType = BraleZa.CmdViewType.FloorPlan;
                // Any result other than Succeeded from the view switch ends the command before the
                // line style or the selection loop is set up.
                if (BraleZa.SwitchView.SetUsableView(enumViewType, cmdData) != Result.Succeeded)
                {
                    return Result.Failed;
                }

                Autodesk.Revit.UI.UIDocument uiDocument = cmdData.Application.ActiveUIDocument;
                m_gsGloabLineType = HYDrawTool.LineTypeTool.CreateLineType(uiDocument.Document, CONST_String.strLineTypeName, new Autodesk.Revit.DB.Color(255, 0, 0),1,Autodesk.Revit.DB.GraphicsStyleType.Projection);
                GetTagList(uiDocument.Document);//获取项目内所有标注

                List<Element> elements = new List<Element>();
              

                // PickByRectangle returns false only when the pick throws, as it does on cancel,
                // which is the normal way out of the loop. An empty selection simply asks again.
                while (PickByRectangle(uiDocument, elements))
                {
                    if (elements.Count == 1)
                    {
                        PickPointSingle(uiDocument, elements[0]);

                    }
                    else if(elements.Count>1)
                    {
                        PickPointMuti(uiDocument, elements);
                    }

                    continue;                 
                }

                // The style is deleted both here and in the catch, so the temporary style does not
                // outlive the command.
                HYDrawTool.LineTypeTool.DeleteLineType(uiDocument.Document, CONST_String.strLineTypeName);
            }
            catch
            {
                HYDrawTool.LineTypeTool.DeleteLineType(cmdData.Application.ActiveUIDocument.Document, CONST_String.strLineTypeName);//删除线型        
                return Result.Failed;
            }
             
            return Result.Succeeded;
        }

        /// <summary>
        /// 矩形选择立管
        /// </summary>
        /// <param name="uIDocument"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        private bool PickByRectangle(Autodesk.Revit.UI.UIDocument uIDocument, List<Element> elements)
        {
            try
            {
                DrivepipeFilter filter = new DrivepipeFilter();
                // The filter limits the rectangle to riser family instances. The result replaces
                // the earlier contents of elements, which Execute reuses on every pass.
                IList<Autodesk.Revit.DB.Element> pickedElement = uIDocument.Selection.PickElementsByRectangle(filter, "请矩形框选管道");

                elements.Clear();
                foreach (Element e in pickedElement)
                {
                    elements.Add(e);
                }
                return true;

            }
            catch 
            {

            }
            return false;
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private string GetTagName(Element element, bool bDireciont = true)
        {
            string tagName = "";
            try
            {

                // A non-FamilyInstance makes the cast null and throws. The exception is caught and
                // the method returns an empty name.
                if ((element as FamilyInstance).Symbol.Family.Name.Contains("圆形洞口"))
                {
                    tagName = "给排水专业圆管编组(标注)";
                }
                else
                {
                    tagName = "给排水专业矩形编组(标注)";
                }

                // Trace: with the riser at X=10, a click at X=12 makes PickPointSingle pass true
                // and get the "-左向" suffix; a click at X=8 gives "-右向".
                tagName += bDireciont ? "-左向" : "-右向";

            }
            catch { }

            return tagName;
        }

        /// <summary>
        /// 单选
        /// </summary>
        /// <param name="uIDoc"></param>
        /// <param name="element"></param>
        private void PickPointSingle(UIDocument uIDoc, Element element)
        {
            // 测试属性
            if (false == IsTestProperty(element))
            {
                BelbeTec.Show("请先设置立管管径和立管编码");
                return;
            }

            // Assumes a point-located instance. This location is both the centre of the cross and
            // the end of the leader.
            XYZ ptPos = (element.Location as LocationPoint).Point;


            // Returns null when the pick is cancelled, which ends this single placement without
            // changes.
            XYZ ptClicked = SelectPointWithTmpLineType(uIDoc, "请选择立管名称", ptPos);
            if (ptClicked == null) { return; }//选择点为空


            string strGroupTypeName = GetTagName(element, ptClicked.X > ptPos.X);
            FamilySymbol symGroup = LoadFamilySymbol(uIDoc.Document, strGroupTypeName);
            // Old tags are deleted only after the tag type is available, so a failed load leaves
            // existing tags in place.
            if (symGroup == null) { return; }//加载族失败

            //删除以前的标注
            DelTag(uIDoc.Document, element.Id);

            //标注属性
            DrawGroupBasedLine(uIDoc.Document, symGroup, element, ptPos, ptClicked);

        }

        /// <summary>
        /// 多选
        /// </summary>
        /// <param name="uIDoc"></param>
        /// <param name="element"></param>
        private void PickPointMuti(UIDocument uIDoc, List<Element> elements)
        {
            // Revit internal units are feet, so the tag head sits 4 feet along both X and Y from
            // each riser.
            XYZ offsetVector = new XYZ(4, 4, 0);//标注多出的线段的变化向量
            foreach (Element element in elements)
            {
                // Elements missing either parameter are skipped silently, while the single-pick
                // path shows a message.
                if (false == IsTestProperty(element))
                {
                    continue;
                }

                // Multi-pick always uses the "-左向" variant.
                string strGroupTypeName = GetTagName(element, true);
                FamilySymbol symGroup = LoadFamilySymbol(uIDoc.Document, strGroupTypeName);
                if (symGroup == null) { continue; }//加载族失败


                XYZ ptPos = (element.Location as LocationPoint).Point;
                DelTag(uIDoc.Document, element.Id);
                DrawGroupBasedLine(uIDoc.Document, symGroup, element, ptPos, ptPos + offsetVector);

            }
        }

        /// <summary>
        /// 测试属性
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool IsTestProperty(Element element)
        {
           
                // Both parameters must exist and hold a non-empty string. For a parameter that
                // does not store a string, AsString gives null and the test fails.
                Parameter parameterDiameter = element.GetParameter("摆放直径");
                if (null == parameterDiameter || string.IsNullOrEmpty(parameterDiameter.AsString()))
                {
                    return false;
                }
            
                Parameter parameterElevation = element.GetParameter("立管编码");
                if (null == parameterElevation || string.IsNullOrEmpty(parameterElevation.AsString()))
                {
                    return false;
                }

                return true;
          
        }
      
        /// <summary>
        /// 加载组族
        /// </summary>
        /// <param name="strFamilyName"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        private FamilySymbol LoadFamilySymbol(Document document, string strFamilyName)
        {
            FamilySymbol symType = BradaDor.GetFamilySymbol(strFamilyName, document);
            // An already loaded type is reused, so the family file is loaded only when the lookup
            // finds nothing.
            if (symType != null) { return symType; }

            Transaction tran = new Transaction(document);
            tran.Start("加载族 " + strFamilyName);
            try
            {
                // The path layout is FamilyLocation\<Revit version>\GroupBased\<name>.rfa.
                string strgroupTypePath = Path.Combine(
                    WelviVio.LIB.Product.FamilyLocation,
                    RevitVersion.Version,
                    "GroupBased",
                    strFamilyName + ".rfa");

                document.LoadFamily(strgroupTypePath);
                symType = BradaDor.GetFamilySymbol(strFamilyName, document);
            }
            catch
            {
                BelbeTec.Show("载入族 " + strFamilyName + " 失败，请核对族是否存在");
            }

            // The transaction is committed whether or not loading succeeded. The method then
            // returns null if the type is still absent, and both callers treat null as a load
            // failure.
            tran.Commit();
            return symType;

        }

        /// <summary>
        /// 删除以前的标注
        /// </summary>
        /// <param name="doc"></param>
        private void DelTag(Document doc, ElementId eId)
        {
            Transaction tran = new Transaction(doc, "删除标注");
            tran.Start();
            // After Remove, the next tag shifts into slot n, so n-- makes the loop revisit that
            // index instead of skipping it.
            for (int n = 0; n < m_listTag.Count; n++)
            {
                IndependentTag tag = m_listTag[n];
                if (tag.TaggedLocalElementId == eId)
                {
                    doc.Delete(tag.Id);
                    m_listTag.Remove(tag);
                    n--;
                }
            }

            tran.Commit();
        }

        /// <summary>
        /// 放置组族
        /// </summary>
        /// <param name="element">选择的洞口</param>
        /// <param name="ptPos">洞口中心</param>
        /// <param name="ptStart">选择的点</param>
        /// <param name="symFamily">组族类型</param>
        private void DrawGroupBasedLine(Document doc, FamilySymbol symFamily, Element element, XYZ ptPos, XYZ ptStart)
        {
            Transaction tran = new Transaction(doc);
            tran.Start("绘制标注");

            // The symbol is activated before the tag is created, inside the same transaction.
            UnifiedModified.ActivateFamilySymbol(symFamily);
         

            // The tag head is placed at ptStart, and its type is switched to the group symbol
            // afterwards.
            IndependentTag tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView,
               new Reference(element),
               false,
               TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, ptStart);


            if (tag != null)
            {
                tag.ChangeTypeId(new ElementId(symFamily.Id.IntegerValue));
                tag.HasLeader = true;
                tag.LeaderEndCondition = LeaderEndCondition.Free;
                // A free leader end pinned at ptPos makes the leader run from the chosen point
                // back to the riser.
                tag.LeaderEnd = ptPos;
                // The new tag is cached so a later DelTag on the same element removes it too.
                m_listTag.Add(tag);
            }


            tran.Commit();
        }

        /// <summary>
        /// 获取所有已经标注组
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private void GetTagList(Document document)
        {
            m_listTag = new List<IndependentTag>();
            foreach (Element e in HYElementFilter.GetElementByClass(typeof(IndependentTag), document))
            {
                IndependentTag tag = e as IndependentTag;
                // Only tags that report a tagged local element are cached, because DelTag matches
                // on that id.
                if (tag != null && tag.TaggedLocalElementId != null)
                {
                    m_listTag.Add(tag);
                }
            }

        }

        /// <summary>
        /// 赶忙选择点
        /// </summary>
        /// <param name="pickingDocument"></param>
        /// <param name="strPickingDescribe"></param>
        /// <param name="ptPos"></param>
        /// <returns></returns>
        private XYZ SelectPointWithTmpLineType(UIDocument uIDoc, string strPickingDescribe, XYZ ptPos)
        {
            
            List<ElementId> divIds = new List<ElementId>();
            if (ptPos != null)
            {
                // The cross marks the riser while the user picks, and it is deleted below on both
                // success and cancel.
                divIds = DrawCrossFlag(uIDoc, ptPos);
            }

            XYZ pickedPoint;
            XYZ retPoint;

            try
            {
                pickedPoint = uIDoc.Selection.PickPoint(strPickingDescribe);
                DeleteCrossFlag(uIDoc, divIds);
                // The picked point keeps its X and Y but takes the Z of ptPos, so the tag head
                // stays at the riser's height.
                retPoint = new XYZ(pickedPoint.X, pickedPoint.Y, ptPos.Z);
            }
            catch
            {
                // 假如是点击右键ESC，进入这个选项
                DeleteCrossFlag(uIDoc, divIds);
                return null;
            }

            return retPoint;
        }

        /// <summary>
        /// 绘制提示短线
        /// </summary>
        /// <param name="UIDoc"></param>
        /// <param name="ptPos"></param>
        /// <returns></returns>
        private List<ElementId> DrawCrossFlag(UIDocument UIDoc, XYZ ptPos)
        {
            List<ElementId> divs = new List<ElementId>();
            Transaction tran = new Transaction(UIDoc.Document);
            tran.Start("绘制提示");

            try
            {
                // Each line runs from (x-d, y+d) to (x+d, y-d) or along the mirror diagonal.
                // Together they form an X centred on ptPos with d=200 mm, drawn at Z=0.
                double dLength = AssistFunc.mmToFeet(200);//200mm长度

                CurveArray cutLineCarr = new CurveArray();
                XYZ pnt1 = new XYZ(ptPos.X - dLength, ptPos.Y + dLength, 0);
                XYZ pnt2 = new XYZ(ptPos.X + dLength, ptPos.Y - dLength, 0);

                cutLineCarr.Append(WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(pnt1, pnt2));

                pnt1 = new XYZ(ptPos.X + dLength, ptPos.Y + dLength, 0);
                pnt2 = new XYZ(ptPos.X - dLength, ptPos.Y - dLength, 0);
                cutLineCarr.Append(WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(pnt1, pnt2));

                View actView = UIDoc.ActiveView;
                // Detail curves belong to one view, so the cross appears only in the active view.
                foreach (Autodesk.Revit.DB.DetailCurve curve in UIDoc.Document.Create.NewDetailCurveArray(actView, cutLineCarr))
                {
                    if (m_gsGloabLineType != null)
                    {
                        curve.LineStyle = m_gsGloabLineType;
                    }
                    divs.Add(curve.Id);
                }
                tran.Commit();
            }
            catch
            {
                // Rolling back leaves the drawing unchanged when drawing fails.
                tran.RollBack();//绘制点失败则回滚                                  
            }
         
            return divs;
        }

        /// <summary>
        /// 删除提示线
        /// </summary>
        /// <param name="divIds"></param>
        private void DeleteCrossFlag(UIDocument UiDoc, List<ElementId> divIds)
        {
            Transaction tran = new Transaction(UiDoc.Document, "删除标记线");//创建事务

            tran.Start();
            // All ids are deleted in one transaction; an empty list commits an empty transaction.
            foreach (ElementId eId in divIds)
            {
                UiDoc.Document.Delete(eId);
            }
            tran.Commit();
        }



    }

    /// <summary>
    /// 选择规则, 只能选择洞口
    /// </summary>
    public class DrivepipeFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        /// <summary>
        /// filters element
        /// ISelectionFilter的成员
        /// </summary>
        /// <param name="element"> The element to be tested for selecting</param>
        /// <returns></returns>

        public bool AllowElement(Element elem)
        {
            FamilyInstance fi = elem as FamilyInstance;
            // Accepts only family instances in the Detail Components category whose family name
            // contains "异形立管".
            return fi != null && fi.Category != null && fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DetailComponents && fi.Symbol.Family.Name.Contains("异形立管");
        }

        /// <summary>
        /// ISelectionFilter的成员
        /// </summary>
        /// <param name="reference"> Reference of the element to be tested for selecting</param>
        /// <param name="position">The 3D position of the mouse on current view</param>

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false blocks picking of sub-element references, so only whole elements can
            // be selected.
            return false;
        }
    }


}

/*
 * Checks the user's authorization for a module and makes sure a usable view is active. It then
 * lets the user box-select annotation family instances again and again, and places a parameter tag
 * on each one, with a leader pointing back to the instance's location. A temporary red projection
 * line style is created at the start for the cross marker drawn while a placement point is picked.
 * That style is deleted when the loop ends or when an exception escapes. m_allIndepenTags is
 * filled once by GetAllTag before the loop and kept up to date as tags are deleted and added, so
 * an element's existing tags are removed before its new one is placed. A single selected element
 * lets the user pick where its tag goes, which decides the left or right tag type; a multi-element
 * selection is tagged at a fixed offset with the right-side type.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using HYDrawTool;
using BraleZa;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelviVio.Revit.MEP.Opening
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdDrivepipeDim : IExternalCommand
    {
        /// <summary>
        /// Line style given to the cross marker curves; if it is null, DrawCrossFlag leaves the
        /// curves with their default style.
        /// </summary>
        private GraphicsStyle m_paramLineStyle = null;
        /// <summary>
        /// Cache of document tags that report a tagged local element id; GenerateTAG and
        /// DeleteTagOfElm keep it current, so a later pick in the same run also finds tags placed
        /// earlier in that run.
        /// </summary>
        private List<IndependentTag> m_allIndepenTags = null;

        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            bool isOk = false;
            if (LIB.Product.IsMEIPRO())
            {
                isOk = (LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(LIB.EMIModuleType.管道图层工具箱));
            }
            else
            {
                isOk = (LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(LIB.EMIModuleType.管道图层工具箱));
            }
            // Without authorization the command returns Cancelled before the view or document is
            // touched.
            if (!isOk)
            {
                return Result.Cancelled;
            }

            try
            {
                CmdViewType cmdViewType = CmdViewType.CmdDrivepipeDim;
                // Any result other than Succeeded from SetUsableView cancels the command.
                if (SwitchView.SetUsableView(cmdViewType, cmdData) != Result.Succeeded)
                {
                    return Result.Cancelled;
                }

                UIDocument uiDoc = cmdData.Application.ActiveUIDocument;

                // Created before the loop so DrawCrossFlag can use it; the name must match the one
                // passed to both DeleteLineType calls.
                m_paramLineStyle = LineTypeTool.CreateLineType(uiDoc.Document, "开洞标记线", new Color(255, 0, 0), 1,GraphicsStyleType.Projection);

                // Must run before any tag is generated, because DeleteTagOfElm and GenerateTAG
                // read and change the cache.
                GetAllTag(uiDoc.Document);

                List<Element> selElms = new List<Element>();
                // The loop ends only when PickDrivepipes returns false, which happens when the
                // rectangle pick throws; an empty selection returns true with an empty list, so
                // neither branch runs and the user is asked again.
                while (PickDrivepipes(uiDoc, selElms))
                {
                    if (selElms.Count == 1)
                    {
                        GenerateDrivepipeTag(uiDoc, selElms[0]);
                    }
                    else if (selElms.Count > 1)
                    {
                        GenerateDrivepipeTag(uiDoc, selElms);
                    }
                }

                // Removes the temporary style on normal exit; the catch below does the same before
                // returning Cancelled.
                LineTypeTool.DeleteLineType(uiDoc.Document, "开洞标记线");
            }
            catch
            {
                LineTypeTool.DeleteLineType(cmdData.Application.ActiveUIDocument.Document, "开洞标记线");
                return Result.Cancelled;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Copies the filtered elements from the user's rectangle into selType. The list is cleared
        /// only after a successful pick, and false means the pick threw.
        /// </summary>
        private bool PickDrivepipes(UIDocument uiDoc, List<Element> selType)
        {
            try
            {
                DrivepipeFilter filter = new DrivepipeFilter();
                IList<Element> selElms = uiDoc.Selection.PickElementsByRectangle(filter, "请选择");
                selType.Clear();
                foreach (Element ele in selElms)
                {
                    selType.Add(ele);
                }
                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// The returned type name is a family-based prefix followed by a side suffix: for example,
        /// a "出发" family with dir false gives "开洞标签_出发：左侧".
        /// </summary>
        private string GetTagName(Element elm, bool dir = true)
        {
            string name = "";
            try
            {
                FamilyInstance ins = (elm as FamilyInstance);

                // A family name containing "出发" gets the outgoing tag family and any other gets the
                // return one; a failed cast leaves the name empty.
                if (ins.Symbol.Family.Name.Contains("出发"))
                {
                    name = "开洞标签_出发：";
                }
                else
                {
                    name = "开洞标签_回发：";
                }

                name += (dir ? "右侧" : "左侧");
            }
            catch
            {
            }

            return name;
        }

        /// <summary>
        /// Single-element path: the user gets a message and nothing changes unless both required
        /// parameters hold text.
        /// </summary>
        private void GenerateDrivepipeTag(UIDocument uiDoc, Element elm)
        {
            if (!CheckIsQualified(elm))
            {
                BelbeTec.Show("请选择带参数标记的注释符号后重新执行该命令！");
                return;
            }

            XYZ selPt = (elm.Location as LocationPoint).Point;
            XYZ pt = PickPoint(uiDoc, "请选择标记放置位置", selPt);
            if (pt == null)
            {
                return;
            }

            // A picked point with a larger X than the element selects the right-side type; an
            // equal or smaller X selects the left-side type.
            string tagName = GetTagName(elm, (pt.X > selPt.X));

            FamilySymbol tagFamily = GetTagSymbol(uiDoc.Document, tagName);
            if (tagFamily == null)
            {
                return;
            }

            // Old tags are deleted before the new one is made, so the element ends up with only
            // the new tag.
            DeleteTagOfElm(uiDoc.Document, elm.Id);
            GenerateTAG(uiDoc.Document, tagFamily, elm, selPt, pt);

        }

        /// <summary>
        /// Multi-element path: no point is picked, and unqualified elements are skipped without a
        /// message.
        /// </summary>
        private void GenerateDrivepipeTag(UIDocument uiDoc, List<Element> elms)
        {
            // Offset of 4 internal units (feet) in X and Y, up and to the right, which fits the
            // right-side type requested with dir true.
            XYZ ptOffset = new XYZ(4, 4, 0);
            foreach (Element elm in elms)
            {
                if (!CheckIsQualified(elm))
                {
                    continue;
                }

                string tagName = GetTagName(elm, true);
                FamilySymbol tagFamily = GetTagSymbol(uiDoc.Document, tagName);
                if (tagFamily != null)
                {
                    XYZ selPt = (elm.Location as LocationPoint).Point;
                    DeleteTagOfElm(uiDoc.Document, elm.Id);
                    GenerateTAG(uiDoc.Document, tagFamily, elm, selPt, selPt + ptOffset);
                }
            }
        }

        /// <summary>
        /// 参数合法性检查
        /// </summary>
        /// <param name="elm"></param>
        /// <returns></returns>
        private bool CheckIsQualified(Element elm)
        {
            // Both "立管编号" and "系统分类" must exist and have a non-empty AsString value; a missing
            // parameter, or one whose AsString is null or empty, fails the check.
            Autodesk.Revit.DB.Parameter param = elm.GetParameter("立管编号");
            if (param == null || string.IsNullOrEmpty(param.AsString()))
            {
                return false;
            }

            Autodesk.Revit.DB.Parameter param2 = elm.GetParameter("系统分类");
            if (param2 == null || string.IsNullOrEmpty(param2.AsString()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据族类型的名称，
        //判断该族是否已被加载至Revit，如果没有加载过，则进行族载入操作
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        private FamilySymbol GetTagSymbol(Document doc, string tagName)
        {
            // Looks the symbol up by name first; the family file is loaded only when the lookup
            // fails, and the lookup is then repeated.
            FamilySymbol tagFamily = BradaDor.GetFamilySymbol(tagName, doc);
            if (tagFamily != null)
            {
                return tagFamily;
            }

            Transaction trans = new Transaction(doc);
            trans.Start("载入开洞标记族");
            try
            {
                // The file is the tag name plus ".rfa", in the "004开洞标记" folder under the product
                // family location for the running Revit version.
                string path = Path.Combine(LIB.Product.FamilyLocation, RevitVersion.Version, "004开洞标记", tagName + ".rfa");
                doc.LoadFamily(path);
                tagFamily = BradaDor.GetFamilySymbol(tagName, doc);
            }
            catch
            {
                // If loading throws, the message is shown, the transaction still commits, and the
                // method returns null, which makes callers skip the element.
                BelbeTec.Show("族加载失败，请您将族" + tagName + ".rfa放置于标准族库内，并联系研发部获取支持。");
            }
            trans.Commit();
            return tagFamily;
        }

        /// <summary>
        /// 删除选中注释符号上的参数标记
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="id"></param>
        private void DeleteTagOfElm(Document doc, ElementId id)
        {
            Transaction trans = new Transaction(doc, "Delete");
            //找到与选中元素相关联的标签元素
            trans.Start();
            // Because Remove shifts later entries down one place, i-- keeps the loop from skipping
            // the entry that moved into slot i.
            for (int i = 0; i < m_allIndepenTags.Count; i++)
            {
                IndependentTag tag = m_allIndepenTags[i];
                // Only tags whose TaggedLocalElementId equals the element's id are deleted, along
                // with their cache entries.
                if (tag.TaggedLocalElementId == id)
                {
                    doc.Delete(tag.Id);
                    m_allIndepenTags.Remove(tag);
                    i--;
                }
            }
            trans.Commit();
        }

        private void GenerateTAG(Document doc, FamilySymbol tagFamily, Element elm, XYZ selPt, XYZ pt)
        {
            Transaction t = new Transaction(doc);
            t.Start("ADD_TAG");
            // The tag type is activated inside the same transaction before the tag is created and
            // retyped.
            UnifiedModified.ActivateFamilySymbol(tagFamily);
            // The tag is created at the chosen point by category, then switched to the requested
            // tag type.
            IndependentTag new_tag = Assist.RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(elm), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, pt);

            if (new_tag != null)
            {
                new_tag.ChangeTypeId(new ElementId(tagFamily.Id.IntegerValue));
                new_tag.HasLeader = true;
                // A free leader end allows LeaderEnd to be set to the element's location, so the
                // leader runs from the tag back to the element.
                new_tag.LeaderEndCondition = LeaderEndCondition.Free;
                new_tag.LeaderEnd = selPt;

                // Caching the new tag lets a later re-tag of the same element in this run delete
                // it.
                m_allIndepenTags.Add(new_tag);
            }

            t.Commit();
        }

        /// <summary>
        /// 获取当前开洞标记(仅立管开洞标记)
        /// </summary>
        /// <param name="doc"></param>
        private void GetAllTag(Document doc)
        {
            m_allIndepenTags = new List<IndependentTag>();
            // Scans every IndependentTag in the document and keeps those whose
            // TaggedLocalElementId is not null.
            List<Element> elms = HYElementFilter.GetElementByClass(typeof(IndependentTag), doc);
            foreach (Element elm in elms)
            {
                IndependentTag tag = elm as IndependentTag;
                if (tag != null)
                {
                    if (tag.TaggedLocalElementId != null)
                    {
                        m_allIndepenTags.Add(tag);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a cross at selPt as a visual cue and waits for a point; the cross is deleted
        /// whether the pick succeeds or is cancelled, and a cancel returns null.
        /// </summary>
        private XYZ PickPoint(UIDocument UIDoc, string msg, XYZ selPt)
        {
            List<ElementId> elmIds = new List<ElementId>();
            if (selPt != null)
            {
                elmIds = DrawCrossFlag(UIDoc, selPt);
            }

            try
            {
                XYZ p = UIDoc.Selection.PickPoint(msg);
                DeleteDetailCurve(UIDoc, elmIds);
                // Keeps X and Y from the pick but takes Z from the element, so the tag sits at the
                // element's elevation.
                return new XYZ(p.X, p.Y, selPt.Z);
            }
            catch
            {
                DeleteDetailCurve(UIDoc, elmIds);
            }
            return null;
        }

        private List<ElementId> DrawCrossFlag(UIDocument UIDoc, XYZ ptPos)
        {
            List<ElementId> elmIds = new List<ElementId>();
            Transaction t = new Transaction(UIDoc.Document);
            t.Start("DrawCrossFlag");
            try
            {
                // Each arm of the cross reaches 200 mm from the centre, converted to feet.
                double dis = Assist.AssistFunc.mmToFeet(200);
                CurveArray array = new CurveArray();

                // Two diagonals through the point form an X; their Z is fixed at 0 whatever the
                // element's elevation.
                XYZ ptSt = new XYZ(ptPos.X - dis, ptPos.Y + dis, 0);
                XYZ ptEd = new XYZ(ptPos.X + dis, ptPos.Y - dis, 0);
                array.Append(ptSt.HYGetBound(ptEd));

                ptSt = new XYZ(ptPos.X + dis, ptPos.Y + dis, 0);
                ptEd = new XYZ(ptPos.X - dis, ptPos.Y - dis, 0);
                array.Append(ptSt.HYGetBound(ptEd));

                View view = UIDoc.ActiveView;

                IEnumerable<DetailCurve> curves = UIDoc.Document.Create.NewDetailCurveArray(view, array).Cast<DetailCurve>();
                foreach (DetailCurve curve in curves)
                {
                    if (m_paramLineStyle != null)
                    {
                        curve.LineStyle = m_paramLineStyle;
                    }
                    elmIds.Add(curve.Id);
                }

                t.Commit();
            }
            catch
            {
                // On any exception the transaction is rolled back, so no part of the cross stays
                // in the document.
                t.RollBack();
            }

            return elmIds;
        }

        /// <summary>
        /// Deletes the marker curves in one transaction; an empty list still starts and commits it.
        /// </summary>
        private void DeleteDetailCurve(UIDocument uiDoc, List<ElementId> elmIds)
        {
            Transaction t = new Transaction(uiDoc.Document, "deleteDrawCrossFlag");
            t.Start();
            foreach (ElementId id in elmIds)
            {
                uiDoc.Document.Delete(id);
            }
            t.Commit();
        }
    }

    /// <summary>
    /// Accepts only family instances of one fixed category whose family name contains "发";
    /// AllowReference always returns false, so only whole elements can be picked.
    /// </summary>
    public class DrivepipeFilter : ISelectionFilter
    {
        #region ISelectionFilter 成员

        public bool AllowElement(Element elem)
        {
            FamilyInstance ins = elem as FamilyInstance;
            return ins != null && ins.Category != null && ins.Category.Id.IntegerValue == -2002000 && ins.Symbol.Family.Name.Contains("发");
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        #endregion
    }
}

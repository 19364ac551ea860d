/*
 * Lets the user pick MEP runs or link instances in one selection, then returns a list of elements
 * to work on. If the first pick contains only link instances, a second pick takes elements inside
 * linked files. Those elements are fetched from the link document, and the link's transform is
 * passed back through the ref parameter. Otherwise only the host-document elements are returned.
 * The filter class decides what the first pick accepts.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

namespace  WelviVio.HVAC.PreviewCreateModel
{
    /// <summary>
    /// 拾取当前图元和链接文档图元
    /// </summary>
    public class PickElementAndLinkElement
    {
        /// <summary>
        /// 拾取需要布置管件的管线或者连接件，然后转化为当前工程的操作对象
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="strTip"></param>
        /// <param name="linkMatrix"></param>
        /// <returns></returns>
        public static List<Element> PickBoxAndClickForLink(UIDocument uiDoc, string strTip, ref Transform linkMatrix)
        {
            List<Element> ElemAns = new List<Element>();
            // All three flags set: risers, link instances and family instances are all accepted.
            AutoVoidPipeAndLinkSelectionFilter vertSelFilter = new AutoVoidPipeAndLinkSelectionFilter(true, true, true);
            AutoVoidPipeAndLinkSelectionFilter allSelFilter = new AutoVoidPipeAndLinkSelectionFilter(true, false, true);
            List<Element> eleAndLinkInc = new List<Element>();
            List<Element> eleWithoutLinkInc = new List<Element>();

            // PickObjects blocks until the user finishes; if the user cancels, the API's
            // cancellation exception passes up to the caller.
            foreach (Reference curRe in uiDoc.Selection.PickObjects(ObjectType.Element, vertSelFilter, strTip))//使用过滤器选择对象
            {
                Element curSelEle = uiDoc.Document.GetElement(curRe);//根据引用获取图元
                if (curSelEle != null)//图元不为空时
                {
                    if (curSelEle is RevitLinkInstance)//是RevitLinkInstance时，添加链接图元
                    {
                        eleAndLinkInc.Add(curSelEle);
                    }
                    else//不是RevitLinkInstance时，添加当前工程图元
                    {
                        eleWithoutLinkInc.Add(curSelEle);
                    }
                }
            }

            // A second prompt appears only when every accepted element of the first pick was a
            // link instance; picking nothing at all returns an empty list without a second prompt.
            if (eleWithoutLinkInc.Count == 0 && eleAndLinkInc.Count > 0)
            {
                foreach (Reference curRefer in uiDoc.Selection.PickObjects(ObjectType.LinkedElement, "请选择"))
                {
                    Element e = uiDoc.Document.GetElement(curRefer);//根据引用获取链接实例
                    if (e != null)//图元不为空时
                    {
                        // Overwritten for each picked reference, so with elements from several
                        // links it ends holding the transform of the last one handled. The caller
                        // must apply it, because the returned elements keep the link's own
                        // coordinates.
                        linkMatrix = (e as RevitLinkInstance).GetTotalTransform();
                        // The element is read from the link document by its linked id, so it
                        // belongs to that document, not to uiDoc.Document.
                        ElemAns.Add((e as RevitLinkInstance).GetLinkDocument().GetElementById(curRefer.LinkedElementId));
                    }
                }
            }
            else
            {
                // If any host element was picked, link instances from the same pick are dropped
                // and linkMatrix is left unchanged.
                ElemAns.AddRange(eleWithoutLinkInc);
            }
            return ElemAns;
        }
    }

    /// <summary>
    /// 自定义拾取管线及链接文档的过滤器
    /// </summary>
    public class AutoVoidPipeAndLinkSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// When false, elements that BradaDor.isRiserPiping reports as risers are refused.
        /// </summary>
        public bool bSelVert;//是否允许选择立管
        public bool bIsLinkIns;//是否允许选择链接模型实例
        public bool bIsFamIns;//是否允许选择族实例
        public AutoVoidPipeAndLinkSelectionFilter(bool bIsSelVert = true, bool bIsLinkIns = true, bool bIsFamIns = false)
        {
            bSelVert = bIsSelVert;
            this.bIsLinkIns = bIsLinkIns;
            this.bIsFamIns = bIsFamIns;
        }

        /// <summary>
        /// 自定义选择器选择管线元素
        /// </summary>
        public bool AllowElement(Element elem)
        {
            // Pipes, ducts, conduits and cable trays always pass this first gate. Link instances
            // and family instances pass only when their flags allow them.
            if ((elem as Pipe != null || elem as Duct != null || elem as Conduit != null || elem as CableTray != null) ||
                (bIsLinkIns && elem as RevitLinkInstance != null) || (bIsFamIns && elem as FamilyInstance != null))
            {
                // Doors and windows are refused even when family instances are allowed, and even
                // when bSelVert is true.
                if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors ||
                        elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows)
                    return false;

                if (bSelVert)
                {
                    return true;
                }
                else
                {
                    if (!BradaDor.isRiserPiping(elem))
                        return true;
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Every reference is refused, so only whole-element checks in AllowElement decide the
            // selection.
            return false;
        }
    }
}

/*
 * Picks the line style for a detail curve from an element's category and creates the style when it
 * is missing. The constructor maps three built-in categories to fixed style names and passes each
 * name to ReturnLineStyleId. That method searches the curve's usable line styles by name, adds a
 * Lines subcategory on a miss, regenerates and searches again. The id comes back through the out
 * parameter, or null.
 */
using Autodesk.Revit.DB;

namespace WelviVio.MEP
{
    /// <summary>
    /// 用于处理定义线类型的类
    /// </summary>
    public class DefinitionLineType
    {
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public DefinitionLineType()
        {

        }
        /// <summary>
        /// Categories are compared by integer id; any category other than sprinklers, mechanical
        /// equipment or fire alarm devices leaves detailLineStyleId null.
        /// </summary>
        public DefinitionLineType(Document doc, Element elem, DetailCurve detailCurve, out ElementId detailLineStyleId)
        {
            ElementId elementId = null;
            if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers)
            {
                var newLineStyleName = "管线路由";
                elementId = ReturnLineStyleId(doc, detailCurve, newLineStyleName);
            }
            else if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
            {
                var newLineStyleName = "支架";
                elementId = ReturnLineStyleId(doc, detailCurve, newLineStyleName);

            }
            else if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_FireAlarmDevices)
            {
                var newLineStyleName = "风管";
                elementId = ReturnLineStyleId(doc, detailCurve, newLineStyleName);
            }

            detailLineStyleId = elementId;
        }

        /// <summary>
        /// 辅助方法，用于返回线样式的ElementId
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="detailCurve">细线</param>
        /// <param name="newLineStyleName">线型名称</param>
        /// <returns></returns>
        public static ElementId ReturnLineStyleId(Document doc, DetailCurve detailCurve, string newLineStyleName)
        {
            ElementId elementId = null;
            // The first style whose name matches wins, so with duplicate names the earlier id in
            // GetLineStyleIds is returned.
            foreach (ElementId itemId in detailCurve.GetLineStyleIds())
            {
                Element element = doc.GetElement(itemId);
                if (element.Name == newLineStyleName)
                {
                    elementId = element.Id;
                    break;
                }
            }
            if (elementId == null)
            {
                // A SubTransaction needs a transaction already started on doc, so callers must
                // have one open before a missing style is created.
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    Category categoryOfLineStyle = doc.Settings.Categories[BuiltInCategory.OST_Lines];
                    doc.Settings.Categories.NewSubcategory(categoryOfLineStyle, newLineStyleName);
                    subTransaction.Commit();
                }
                // The second search fetches the line style ids again after Regenerate, so it sees
                // the document with the new subcategory added.
                doc.Regenerate();
                foreach (ElementId itemId in detailCurve.GetLineStyleIds())
                {
                    Element element = doc.GetElement(itemId);
                    if (element.Name == newLineStyleName)
                    {
                        elementId = element.Id;
                        break;
                    }
                }
            }
            // Null when the name is still not found after creation.
            return elementId;
        }
    }
}

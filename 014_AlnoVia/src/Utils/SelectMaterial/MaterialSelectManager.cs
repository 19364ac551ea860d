/*
 * Shows MaterialManageForm as a dialog preset with a material name and reports the user's choice,
 * either as the material's name or as its ElementId. Both overloads return false and leave the ref
 * argument unchanged when the dialog closes with anything other than OK.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace AlnoVia.Utils.SelectMaterial
{
    /// <summary>
    /// 材质选择管理器。
    /// </summary>
    public class MaterialSelectManager
    {
        /// <summary>
        /// 用于通过一个界面选择材质。
        /// </summary>
        /// <param name="doc">Revit文档对象。</param>
        /// <param name="materialName">默认的材质名。</param>
        /// <param name="selMaterialName">选择材质的名称。</param>
        /// <returns>如果选择了材质则返回true，否则返回false。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool MaterialSelect(Document doc, string materialName, ref string selMaterialName)
        {
            var materialForm = new MaterialManageForm(doc, materialName);
            if (materialForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;

            var materialId = materialForm.SelectedMaterialId();
            var materialInCondition = doc.GetElement(materialId) as Material;
            selMaterialName = materialInCondition.Name;
            return true;
        }

        /// <summary>
        /// 用于通过一个界面选择材质。
        /// </summary>
        /// <param name="doc">Revit文档对象。</param>
        /// <param name="materialId">默认的材质Id。</param>
        /// <param name="selMaterialId">选择材质的Id。</param>
        /// <returns>如果选择了材质则返回true，否则返回false。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool MaterialSelect(Document doc, ElementId materialId, ref ElementId selMaterialId)
        {
            var materialName = "";
            // An invalid id means no preset, so the dialog opens with the empty name; a valid id
            // is read as a Material to get its name.
            if (materialId != ElementId.InvalidElementId)
                materialName = (doc.GetElement(materialId) as Material).Name;

            var materialForm = new MaterialManageForm(doc, materialName);
            if (materialForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;

            // Unlike the name overload, the id is returned as the dialog gives it, without reading
            // the element from doc.
            selMaterialId = materialForm.SelectedMaterialId();
            return true;
        }
    }
}

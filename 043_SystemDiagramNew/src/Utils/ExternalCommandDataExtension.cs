/*
 * Supplies a text note type with a given height, width factor and font. It looks for the
 * document's type named after those values, and otherwise falls back to the first text note type.
 * A type whose size and width already match is returned unchanged. Any other type is duplicated
 * under the derived name and given the requested values.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using SystemDiagramNew.TypeDefinition;
using System.Linq;

namespace SystemDiagramNew.Utils
{
    /// <summary>
    /// Revit API核心类型的扩展方法
    /// </summary>
    public static class ExternalCommandDataExtension
    {
        /// <summary>
        /// 获取文件中包含的文字格式
        /// </summary>
        /// <param name="revit">Revit整体数据</param>
        /// <returns>文字格式，默认2.5mm，宽度系数0.7，宋体</returns>
        public static TextNoteType CreateTextNoteType(this ExternalCommandData revit)
        {
            // Defaults are a 2.5 mm height, a 0.7 width factor and the 宋体 font, which give the
            // type name "2.5mm_宋体".
            return revit.CreateTextNoteType(2.5, 0.7, "宋体");
        }

        /// <summary>
        /// 获取文件中包含的文字格式
        /// </summary>
        /// <param name="revit">Revit整体数据</param>
        /// <param name="textHeight">文字高度，注意：单位毫米</param>
        /// <param name="widthFactor">宽度系数</param>
        /// <param name="fontName">字体名称</param>
        /// <returns>文字格式</returns>
        public static TextNoteType CreateTextNoteType(this ExternalCommandData revit,
            double textHeight, double widthFactor, string fontName)
        {
            // TEXT_SIZE is held in Revit's internal feet, so the millimetre height is converted
            // before it is compared or set; 2.5 mm is about 0.0082 ft.
            var height = RevitUtils.MMtoFeet(textHeight);
            var factor = widthFactor;
            // F1 keeps one decimal, so both 2.5 and 2.54 give "2.5mm_宋体".
            var typeName = textHeight.ToString("F1") + "mm_" + fontName;
            var types = revit.GetDocument().GetElements<TextNoteType>();
            if (types.Any() == false)
            {
                // With no text note types there is nothing to reuse or duplicate, so null is
                // returned and callers must handle it.
                return null;
            }

            TextNoteType noteType = types.FirstOrDefault(a => a.Name == typeName) ?? types.First();
            if (noteType == null)
            {
                return null;
            }

            var textSizeParam = noteType.get_Parameter(BuiltInParameter.TEXT_SIZE);
            // A type lacking a size or width parameter is returned as it is, without comparing or
            // duplicating.
            if (textSizeParam == null)
            {
                return noteType;
            }

            var nTextSize = textSizeParam.AsDouble();

            var widthFactorParam = noteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE);
            if (widthFactorParam == null)
            {
                return noteType;
            }

            var nFactor = widthFactorParam.AsDouble();

            // A type that already matches within 0.001 is reused, whether it is the named type or
            // the first-type fallback. The size is compared in feet and the factor has no unit.
            // Reuse keeps repeated calls from creating new types.
            if (Geometry.IsEqual(height, nTextSize, 0.001)
                && Geometry.IsEqual(factor, nFactor, 0.001))
            {
                return noteType;
            }

            // The copy takes the derived name and then gets its size, width, font and leader
            // offset. This changes the document, so an open transaction is needed.
            var duplicate = noteType.Duplicate(typeName) as TextNoteType;
            if (duplicate == null)
            {
                return null;
            }

            duplicate.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(height);
            duplicate.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(factor);
            duplicate.get_Parameter(BuiltInParameter.TEXT_FONT).Set(fontName);
            duplicate.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(0.0);
            return duplicate;
        }
    }
}

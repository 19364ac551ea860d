/*
 * Gives drafted curves a named line style built from the style id, width and color held in
 * PipeInfo, either for one curve or for a whole array. GetLineStyle builds the style name and
 * looks for it among the styles the curve accepts. If the style is missing, it creates it through
 * BradaDor.GetLineCategory inside a sub-transaction and then searches again. Errors are swallowed,
 * leaving curves unchanged or returning null or false. A separate helper reads pattern, weight and
 * color from a piping system's type.
 */
using WelviVio.Revit;
using Autodesk.Revit.DB;
using System;
using System.Runtime.CompilerServices;
using Plumbing = Autodesk.Revit.DB.Plumbing;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 线型操作
    /// </summary>
    public class LineTypeOperate
    {
        /// <summary>
        /// 设置管线线型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="detailCurve"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetLineStyleId(Document doc, ref DetailCurve detailCurve)
        {
            try
            {
                GetLineStyle(doc, detailCurve);
                detailCurve.LineStyle = GetLineStyle(doc, detailCurve);
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }
        /// <summary>
        /// 设置管线线型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="detailCurveList"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetLineStyleId(Document doc, ref DetailCurveArray detailCurveList)
        {
            try
            {
                // A null or empty array returns without changing anything.
                if (detailCurveList == null || detailCurveList.Size < 1)
                {
                    return;
                }
                // The style is resolved once from the first curve and reused for every curve, so
                // all curves must accept it. If an assignment throws, the catch ends the loop and
                // curves already set keep the new style.
                Element element = GetLineStyle(doc, detailCurveList[0]);
                if (element == null)
                {
                    return;
                }
                for (int i = 0; i < detailCurveList.Size; i++)
                {
                    detailCurveList[i].LineStyle = element;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 获取线型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="detailCurve"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Element GetLineStyle(Document doc, DetailCurve detailCurve)
        {
            try
            {
                ElementId lineStyleId = null;
                // These are the defaults used when PipeInfo has no resolvable style id or no
                // color.
                string name = "<细线>";
                if (PipeInfo.LineStyleId != null && doc.GetElement(PipeInfo.LineStyleId) != null)
                {
                    name = doc.GetElement(PipeInfo.LineStyleId).Name;
                }
                string color = "<000,000,000>";
                if (PipeInfo.LineColor != null)
                {
                    color = $"<{PipeInfo.LineColor.Blue},{PipeInfo.LineColor.Red},{PipeInfo.LineColor.Green}>";
                }
                // The name is base name, width and color joined by underscores: the default name
                // with width 2 and no color gives "<细线>_2_<000,000,000>". Color parts are not
                // zero-padded, so a black color gives "<0,0,0>", which is a different name from
                // the default.
                string lineStyleName1 = $"{name}_{PipeInfo.LineWidth}_{color}";
                // Finds the style by exact name among the line styles this curve can use.
                foreach (ElementId id in detailCurve.GetLineStyleIds())
                {
                    Element element = doc.GetElement(id);
                    if (element.Name == lineStyleName1)
                    {
                        lineStyleId = element.Id;
                        break;
                    }
                }
                if (lineStyleId == null)
                {
                    // Creation runs in a SubTransaction, which Revit allows only while a
                    // Transaction is open on the document. After Regenerate, the same name search
                    // is repeated to find the new style.
                    using (SubTransaction subtran = new SubTransaction(doc))
                    {
                        subtran.Start();
                        BradaDor.GetLineCategory(doc, lineStyleName1, PipeInfo.LineStyleId, PipeInfo.LineWidth, PipeInfo.LineColor);
                        subtran.Commit();
                    }
                    doc.Regenerate();
                    foreach (ElementId id in detailCurve.GetLineStyleIds())
                    {
                        Element element = doc.GetElement(id);
                        if (element.Name == lineStyleName1)
                        {
                            lineStyleId = element.Id;
                            break;
                        }
                    }
                }
                return doc.GetElement(lineStyleId);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the line pattern id, line weight and color of the system's PipingSystemType into
        /// the ref arguments. If mepSystem is not a PipingSystem, the cast gives null, GetTypeId
        /// throws and the catch returns false. A missing type also returns false and leaves the ref
        /// arguments untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetPipeLinePatternAndLineWeight(Document doc, MEPSystem mepSystem, ref ElementId LinePatternId, ref int LineWeight, ref Autodesk.Revit.DB.Color col)
        {
            try
            {
                Plumbing.PipingSystem pipingSystem = mepSystem as Plumbing.PipingSystem;
                Plumbing.PipingSystemType mepSystemType = doc.GetElement(pipingSystem.GetTypeId()) as Plumbing.PipingSystemType;
                if (mepSystemType == null)
                {
                    return false;
                }
                LinePatternId = mepSystemType.LinePatternId;
                LineWeight = mepSystemType.LineWeight;
                col = mepSystemType.LineColor;
                if (LinePatternId != null && doc.GetElement(LinePatternId) != null || (LineWeight > 0 || LineWeight < 17 || col != null))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}

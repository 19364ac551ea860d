/*
 * Supplies the nine fitting family names for this tee variant. Validation, duct splitting, fitting
 * placement and connection are all inherited unchanged from RoundAngleTeeAlignment, whose
 * GetFamilyName picks one of these names by its position in the list.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Public;
using System;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class IntubationTeeAlignment : RoundAngleTeeAlignment
    {
        #region 构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IntubationTeeAlignment(Document doc) : base(doc)
        {
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<String> GetNineFamilyNames()
        {
            // Order matters: entry i answers NineAlignments value i, and
            // RoundAngleTeeAlignment.GetFamilyName indexes up to entry 8. The list must therefore
            // keep exactly nine entries in this order.
            return new List<String>()
            {
                Languages.BackLanguage.GetStringForName(4086), Languages.BackLanguage.GetStringForName(4132),
                Languages.BackLanguage.GetStringForName(4178), Languages.BackLanguage.GetStringForName(4224),
                Languages.BackLanguage.GetStringForName(4270), Languages.BackLanguage.GetStringForName(4316),
                Languages.BackLanguage.GetStringForName(4362), Languages.BackLanguage.GetStringForName(4408),
                Languages.BackLanguage.GetStringForName(4454)
            };
        }
    }
}

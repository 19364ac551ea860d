/*
 * Reuses YShapeTeeAlignment entirely and changes only the nine family names.
 * YShapeTeeAlignment.GetFamilyName maps NineAlignments value i straight to entry i, so this list
 * alone decides which fitting is placed for each alignment.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Controls;
using WelviVio.Public;
using System;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class TShapeTeeAlignment : YShapeTeeAlignment
    {
        #region 构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TShapeTeeAlignment(Document doc) : base(doc)
        {
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<String> GetNineFamilyNames()
        {
            // The list must keep exactly nine entries in alignment order. A shorter list would
            // throw inside GetFamilyName, and connectAlignment catches that and returns false with
            // the exception text in ErrorString.
            return new List<String>()
            {
                Languages.BackLanguage.GetStringForName(4956), Languages.BackLanguage.GetStringForName(4998),
                Languages.BackLanguage.GetStringForName(5040), Languages.BackLanguage.GetStringForName(5082),
                Languages.BackLanguage.GetStringForName(5124), Languages.BackLanguage.GetStringForName(5166),
                Languages.BackLanguage.GetStringForName(5208), Languages.BackLanguage.GetStringForName(5250),
                Languages.BackLanguage.GetStringForName(5292)
            };
        }
    }
}

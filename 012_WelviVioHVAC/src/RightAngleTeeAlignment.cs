/*
 * Gives the round-angle tee logic a different set of nine family names. Every other step is
 * inherited from RoundAngleTeeAlignment, including the rule that can swap the names in each pair
 * 0/1, 3/4 and 6/7.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.Public;
using System;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class RightAngleTeeAlignment : RoundAngleTeeAlignment
    {
        #region 构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RightAngleTeeAlignment(Document doc) : base(doc)
        {
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<String> GetNineFamilyNames()
        {
            // Entry positions are read by index in RoundAngleTeeAlignment.GetFamilyName.
            // Reordering or dropping an entry changes which fitting is placed for an alignment, or
            // makes the lookup throw.
            return new List<String>()
            {
                Languages.BackLanguage.GetStringForName(3672), Languages.BackLanguage.GetStringForName(3718),
                Languages.BackLanguage.GetStringForName(3764), Languages.BackLanguage.GetStringForName(3810),
                Languages.BackLanguage.GetStringForName(3856), Languages.BackLanguage.GetStringForName(3902),
                Languages.BackLanguage.GetStringForName(3948), Languages.BackLanguage.GetStringForName(3994),
                Languages.BackLanguage.GetStringForName(4040)
            };
        }
    }
}

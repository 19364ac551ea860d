/*
 * Pass-through collector whose CollectOpenings returns true at once without touching lsOpenings,
 * so a caller sees a successful pass that adds no openings.
 */
using SeltaZo.DbOpening;
using BraleTec.Public;
using Autodesk.Revit.DB;
using SeltaZo.OpeningProfile;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using OpeningCore;

namespace PassThroughCollectors
{
    internal class PassThroughOpeningCollector : OpeningServiceBase
    {
        public PassThroughOpeningCollector(ref List<Autodesk.Revit.DB.Document> docs, ZalreNor.WinForm.WindowHandle uiHandle) : base(ref docs, uiHandle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CollectOpenings(MEPData envData, ref LinkedList<DbOpeningBase> lsOpenings, Document doc)
        {
            return true;
        }
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZalreNor.WinForm;
using SeltaZo.DbOpening;
using SeltaZo.OpeningProfile;
using BraleTec.Public;
using OpeningCutting;
using OpeningModel;

namespace OpeningPlacement
{
    internal partial class WallOpeningGenerator
    {
        public WallOpeningGenerator(ref List<Document> docs, WindowHandle uiHandle) : base(ref docs, uiHandle)
        {
            // The links whose documents are searched after the main one.
            lstLink = new List<RevitLinkInstance>();
            foreach (Element link in new FilteredElementCollector(docs[0]).OfClass(typeof(RevitLinkInstance)))
                lstLink.Add((RevitLinkInstance)link);
        }

        /// <summary>
        /// The equipment's wall opening: none where an opening already stands in the zone around it (JudgeConflict),
        /// else a rectangular wall opening sized from the cut data FindHostWall filled.
        /// </summary>
        private void HandleOpen(ref Wall sourceHost, KeyValuePair<FamilyInstance, StructFiBindingData> item, ref LinkedList<DbOpeningBase> lstOpen,
            ref OpeningParameters mepData, XYZ sourceXYZ, double cutterTop, List<PointSort> lstBaseData, Document docLink)
        {
            if (JudgeConflict(mepData, null))
                return;
            DbOpeningBase dbOpen = new DbEquipRectWallOpening();
            OpeningProfileBase profile = new OpeningProfileRect();
            OpeningCutHelper.CopyToProfile(ref profile, mepData);
            OpeningCutHelper.CopyToOpening(mepData, ref dbOpen, profile);
            lstOpen.AddLast(dbOpen);
        }
    }
}

using Autodesk.Revit.DB;
using ElementModels;

namespace WallOpeningDetails
{
    partial class WallOpeningDetailer
    {
        /// <summary>
        /// The two label texts of an opening: the host's type name, and the name of the plan's level.
        /// </summary>
        private void GetWallLevelInfo(HostElementLink o, ref string wallTypeName, ref string wallName, XYZ point, ViewPlan view)
        {
            Element type = o.HostElement.Document.GetElement(o.HostElement.GetTypeId());
            wallTypeName = type != null ? type.Name : o.HostElement.Name;
            wallName = view.GenLevel != null ? view.GenLevel.Name : view.Name;
        }
    }
}

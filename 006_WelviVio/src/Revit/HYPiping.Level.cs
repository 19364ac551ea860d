using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>设置参照标高</summary>
        public void SetLevel(ElementId levelId)
        {
            m_piping.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM).Set(levelId);
        }
    }
}

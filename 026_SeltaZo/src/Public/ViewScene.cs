/*
 * Holds the 2D view a scene belongs to; the field is public and stays null until a caller sets it.
 */
using SeltaZo.DataEnum;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using VelbeNex.RevitDimensionUtility;

namespace SeltaZo.Public
{
    /// <summary>
    /// 场景所属视图
    /// </summary>
    public class ViewScene
    {
        //二维视图
        public View m_viewOpening2D;

        public ViewScene()
        {
        }
    }
}

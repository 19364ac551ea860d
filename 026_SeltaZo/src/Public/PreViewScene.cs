/*
 * Holds what a preview needs: the document, the element id of a highlighted model line and an
 * offset, all as public fields.
 */
using SeltaZo.DataEnum;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using System.Windows.Forms;

using VelbeNex.RevitDimensionUtility;
using SeltaZo.ProvideData2TrackDim;
using WelviVio.Revit.RevitExtension;

namespace SeltaZo.Public
{
    /// <summary>
    /// 预览场景
    /// </summary>
    public class PreViewScene
    {
        //revit文档
        public Document m_doc;
        //高亮显示的模型线
        public ElementId m_modelLineElemId;

        //偏差
        public double m_offset;

        /// <summary>
        /// 预览场景构造函数
        /// </summary>
        /// <param name="doc">revit文档</param>
        /// <param name="id">revit构件</param>
        /// <param name="offset">偏差</param>
        public PreViewScene(Document doc, ElementId id, double offset = 0.1000/0.3048)
        {
            // The default offset 0.1000/0.3048 is 0.1 m expressed in feet, about 0.328.
            m_doc = doc;
            m_modelLineElemId = id;
            m_offset = offset;
        }
    }
}

/*
 * Holds a pair of XYZ directions for a pipe level tag. The MarkPipeLevelUtility draw methods fill
 * it through a ref parameter: the along-pipe direction goes in HorizontalVector, and the
 * across-pipe or multi-select direction goes in VerticalVector.
 */
using Autodesk.Revit.DB;
namespace WelviVio.HVAC.LevelIndependentTag
{
    /// <summary>
    /// 方向向量
    /// </summary>
    public class DirectionVector
    {
        private XYZ horizontalVector;
        private XYZ verticalVector;

        public XYZ HorizontalVector
        {
            get
            {
                return horizontalVector;
            }

            set
            {
                horizontalVector = value;
            }
        }

        public XYZ VerticalVector
        {
            get
            {
                return verticalVector;
            }

            set
            {
                verticalVector = value;
            }
        }

        /// <summary>
        /// Both vectors start as the zero vector until a draw method overwrites them.
        /// </summary>
        public DirectionVector()
        {
            horizontalVector = new XYZ();
            verticalVector = new XYZ();
        }

    }
}

/*
 * Groups plain parameter holders for layout options: a selection value, an area layout with row
 * and column counts and spacings, a line layout with a count and spacings, and an automatic layout
 * with counts and a ratio. Each class only stores values, and no setter validates or derives
 * anything, so ranges are whatever the caller assigns. Constructors seed a few non-zero defaults
 * and leave every other number at 0.
 */
namespace WelviVio.LIB
{
    /// <summary>
    /// Carries a single design cooling value. With no constructor declared, it starts at 0.
    /// </summary>
    public class LayToSelectionParameter
    {
        private double m_CoolingDesign;

        public double CoolingDesign
        {
            get { return m_CoolingDesign; }
            set { m_CoolingDesign = value; }
        }

    }

    public class LayAreaParameter
    {
        private int m_LimitFlag;
        private int m_RowCount;
        private int m_ColCount;
        private double m_Ratio;
        private double m_RowDistance;
        private double m_ColDistance;
        private double m_RowDistanceSide;
        private double m_ColDistanceSide;
        private double m_LessDistance;
        private double m_Radius;
        /// <summary>
        /// Danger is the only string setting here. The constructor makes it empty, so reads see
        /// null only if null is later assigned.
        /// </summary>
        private string m_Danger;

        public double LessDistance
        {
            get { return m_LessDistance; }
            set { m_LessDistance = value; }
        }

        public double Radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public string Danger
        {
            get { return m_Danger; }
            set { m_Danger = value; }
        }

        public int LimitFlag
        {
            get { return m_LimitFlag; }
            set { m_LimitFlag = value; }
        }

        public int RowCount
        {
            get { return m_RowCount; }
            set { m_RowCount = value; }
        }

        public int ColCount
        {
            get { return m_ColCount; }
            set { m_ColCount = value; }
        }

        public double Ratio
        {
            get { return m_Ratio; }
            set { m_Ratio = value; }
        }

        public double RowDistance
        {
            get { return m_RowDistance; }
            set { m_RowDistance = value; }
        }

        public double ColDistance
        {
            get { return m_ColDistance; }
            set { m_ColDistance = value; }
        }

        public double RowDistanceSide
        {
            get { return m_RowDistanceSide; }
            set { m_RowDistanceSide = value; }
        }

        public double ColDistanceSide
        {
            get { return m_ColDistanceSide; }
            set { m_ColDistanceSide = value; }
        }

        /// <summary>
        /// Starts with LimitFlag 1, Radius 2 and Danger empty. RowCount, ColCount, Ratio and all
        /// distances remain 0 until they are assigned.
        /// </summary>
        public LayAreaParameter()
        {
            this.m_LimitFlag = 1;
            this.m_Radius = 2;
            this.m_Danger = "";
        }
    
    }

    public class LayLineParameter
    {
        private int m_LimitFlag;
        private int m_Count;
        private double m_Ratio;
        private double m_Distance;
        private double m_DistanceSide;
        private int m_OneLine;

        public int LimitFlag
        {
            get { return m_LimitFlag; }
            set { m_LimitFlag = value; }
        }

        public int OneLine
        {
            get { return m_OneLine; }
            set { m_OneLine = value; }
        }

        public int Count
        {
            get { return m_Count; }
            set { m_Count = value; }
        }

        public double Ratio
        {
            get { return m_Ratio; }
            set { m_Ratio = value; }
        }

        public double Distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        public double DistanceSide
        {
            get { return m_DistanceSide; }
            set { m_DistanceSide = value; }
        }

        /// <summary>
        /// LimitFlag and OneLine both start at 1. Count, Ratio, Distance and DistanceSide stay 0
        /// until set.
        /// </summary>
        public LayLineParameter()
        {
            this.m_LimitFlag = 1;
            this.m_OneLine = 1;
        }
       
    }

    public class LayAutoParameter
    {
        private int m_RowCount;
        private int m_ColCount;
        private int m_AllCount;
        private double m_Ratio;

        public int RowCount
        {
            get { return m_RowCount; }
            set { m_RowCount = value; }
        }

        public int ColCount
        {
            get { return m_ColCount; }
            set { m_ColCount = value; }
        }

        public int AllCount
        {
            get { return m_AllCount; }
            set { m_AllCount = value; }
        }

        public double Ratio
        {
            get { return m_Ratio; }
            set { m_Ratio = value; }
        }

        /// <summary>
        /// Unlike the other holders, every field here gets a non-zero default: one row, one column,
        /// a total of one and a ratio of 0.5. AllCount is stored separately and never computed from
        /// RowCount times ColCount, so the three values can disagree if they are set independently.
        /// </summary>
        public LayAutoParameter()
        {
            this.m_RowCount = 1;
            this.m_ColCount = 1;
            this.m_AllCount = 1;
            this.m_Ratio = 0.5;
        }
    }
}

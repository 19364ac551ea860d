/*
 * Holds the parameters for a grid layout: a type code, row and column counts, margins on four
 * sides, and the spacing between rows and between columns. All values are plain properties over
 * private fields with no constructor, so every count, distance and the type start at zero until a
 * caller assigns them. Nothing checks that the counts and spacing fit within the margins.
 */
namespace WelviVio.LIB
{
    public class LayMidParameter
    {
        /// <summary>
        /// Stored as ints, so the counts are whole numbers. Every distance is a double and can be
        /// fractional.
        /// </summary>
        private int rowCount;

        private int colCount;

        private double leftDistance;

        private double rightDistance;

        private double topDistance;

        private double bottomDistance;

        /// <summary>
        /// Row and column spacing are independent values, so a layout can use different gaps in the
        /// two directions.
        /// </summary>
        private double rowDistance;

        private double colDistance;

        /// <summary>
        /// An int code whose meaning this class does not define. It defaults to 0.
        /// </summary>
        private int type;

        public int Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public int RowCount
        {
            get
            {
                return this.rowCount;
            }
            set
            {
                this.rowCount = value;
            }
        }

        public int ColCount
        {
            get
            {
                return this.colCount;
            }
            set
            {
                this.colCount = value;
            }
        }

        public double LeftDistance
        {
            get
            {
                return this.leftDistance;
            }
            set
            {
                this.leftDistance = value;
            }
        }

        public double RightDistance
        {
            get
            {
                return this.rightDistance;
            }
            set
            {
                this.rightDistance = value;
            }
        }

        public double TopDistance
        {
            get
            {
                return this.topDistance;
            }
            set
            {
                this.topDistance = value;
            }
        }

        public double BottomDistance
        {
            get
            {
                return this.bottomDistance;
            }
            set
            {
                this.bottomDistance = value;
            }
        }

        public double RowDistance
        {
            get
            {
                return this.rowDistance;
            }
            set
            {
                this.rowDistance = value;
            }
        }

        public double ColDistance
        {
            get
            {
                return this.colDistance;
            }
            set
            {
                this.colDistance = value;
            }
        }
    }
}

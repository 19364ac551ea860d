/*
 * Holds the parameters for side-based placement: two flags, two integer distances and an integer
 * up/down value. Each is a plain get/set property over a private field, starting at false or 0.
 */
namespace WelviVio.LIB
{
    public class LaySideParameter
    {
        private bool beBasePoint;

        /// <summary>
        /// Both distances are ints, so only whole-number distances can be stored. Fractional input
        /// must be rounded before it is assigned.
        /// </summary>
        private int distance;

        private int sideDistance;

        private bool beNum;

        /// <summary>
        /// Stored as an int with no range check, so negative values are kept as given.
        /// </summary>
        private int upDownValue;

        public bool BeBasePoint
        {
            get
            {
                return this.beBasePoint;
            }
            set
            {
                this.beBasePoint = value;
            }
        }

        public int Distance
        {
            get
            {
                return this.distance;
            }
            set
            {
                this.distance = value;
            }
        }

        public int SideDistance
        {
            get
            {
                return this.sideDistance;
            }
            set
            {
                this.sideDistance = value;
            }
        }

        public bool BeNum
        {
            get
            {
                return this.beNum;
            }
            set
            {
                this.beNum = value;
            }
        }

        public int UpDownValue
        {
            get
            {
                return this.upDownValue;
            }
            set
            {
                this.upDownValue = value;
            }
        }
    }
}

/*
 * Groups the inputs for a duct speed calculation: a flow value, an integer section type, and an
 * integer width and height. They are exposed as plain get/set properties, and no arithmetic is
 * done here.
 */
namespace WelviVio.LIB
{
    public class CalcDuctSpeed
    {
        private double ductFlow;

        /// <summary>
        /// An int code whose values this class does not interpret. Width and height are ints too,
        /// so fractional sizes cannot be stored.
        /// </summary>
        private int secType;

        private int ductWidth;

        private int ductHeight;

        public double DuctFlow
        {
            get
            {
                return this.ductFlow;
            }
            set
            {
                this.ductFlow = value;
            }
        }

        public int SecType
        {
            get
            {
                return this.secType;
            }
            set
            {
                this.secType = value;
            }
        }

        public int DuctWidth
        {
            get
            {
                return this.ductWidth;
            }
            set
            {
                this.ductWidth = value;
            }
        }

        public int DuctHeight
        {
            get
            {
                return this.ductHeight;
            }
            set
            {
                this.ductHeight = value;
            }
        }
    }
}

/*
 * Holds the dimensions of a water tank, the sizes of its inlet, outlet, overflow and drain pipes,
 * and an offset, as eight double properties. Each property reads and writes one private field.
 * There is no constructor, so every value starts at 0.0. The class does no arithmetic, such as
 * computing volume from the three dimensions.
 */
namespace WelviVio.LIB
{
    public class WatertankParam
    {
        /// <summary>
        /// Offset is declared first here but exposed last; field order has no effect on behavior.
        /// </summary>
        private double offset;

        /// <summary>
        /// The four pipe values are independent doubles, and none is tied to or checked against the
        /// tank dimensions.
        /// </summary>
        private double inpipe;

        private double outpipe;

        private double overpipe;

        private double drainpipe;

        private double width;

        private double length;

        private double heigth;

        public double Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        public double Length
        {
            get
            {
                return this.length;
            }
            set
            {
                this.length = value;
            }
        }

        public double Heigth
        {
            get
            {
                return this.heigth;
            }
            set
            {
                this.heigth = value;
            }
        }

        public double Inpipe
        {
            get
            {
                return this.inpipe;
            }
            set
            {
                this.inpipe = value;
            }
        }

        public double Outpipe
        {
            get
            {
                return this.outpipe;
            }
            set
            {
                this.outpipe = value;
            }
        }

        public double Overpipe
        {
            get
            {
                return this.overpipe;
            }
            set
            {
                this.overpipe = value;
            }
        }

        public double Drainpipe
        {
            get
            {
                return this.drainpipe;
            }
            set
            {
                this.drainpipe = value;
            }
        }

        public double Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }
    }
}

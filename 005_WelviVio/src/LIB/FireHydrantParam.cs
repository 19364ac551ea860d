/*
 * Holds the settings for placing a fire hydrant, a subset of the extinguisher settings: offset,
 * radius, a range flag, an integer id and a symbol name. Each is a plain get/set property over a
 * private field.
 */
namespace WelviVio.LIB
{
    public class FireHydrantParam
    {
        private double offSet;

        private double radius;

        private bool range;

        private int id;

        private string symbolName;

        public string SymbolName
        {
            get
            {
                return this.symbolName;
            }
            set
            {
                this.symbolName = value;
            }
        }

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public double OffSet
        {
            get
            {
                return this.offSet;
            }
            set
            {
                this.offSet = value;
            }
        }

        public double Radius
        {
            get
            {
                return this.radius;
            }
            set
            {
                this.radius = value;
            }
        }

        public bool Range
        {
            get
            {
                return this.range;
            }
            set
            {
                this.range = value;
            }
        }

        public FireHydrantParam()
        {
            // Only the symbol name gets a starting value, empty text instead of null. The other
            // fields stay at 0, 0.0 and false.
            this.symbolName = "";
        }
    }
}

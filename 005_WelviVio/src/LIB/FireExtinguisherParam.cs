/*
 * Holds the settings for placing a fire extinguisher: offset, radius, a range flag, a symbol name,
 * several descriptive strings, a count, a scale, a label flag and an agent string. Each property
 * simply reads or writes its own private field. The constructor gives most string fields and the
 * scale starting values, so a fresh instance has defaults for them. Agent is not in that set and
 * starts as null.
 */
namespace WelviVio.LIB
{
    public class FireExtinguisherParam
    {
        private double offSet;

        private double radius;

        private bool range;

        private int id;

        private string symbolName;

        private string mode;

        private string xingHao;

        private string jiBie;

        /// <summary>
        /// Defaults to 0, as does id, and neither is constrained to be positive.
        /// </summary>
        private int count;

        /// <summary>
        /// The constructor sets this to 1.0 instead of the default 0.0. Any other value, including
        /// zero or a negative number, is stored as given.
        /// </summary>
        private double scale;

        private bool isLable;

        private string agent;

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

        public string Agent
        {
            get
            {
                return this.agent;
            }
            set
            {
                this.agent = value;
            }
        }

        public string XingHao
        {
            get
            {
                return this.xingHao;
            }
            set
            {
                this.xingHao = value;
            }
        }

        public string JiBie
        {
            get
            {
                return this.jiBie;
            }
            set
            {
                this.jiBie = value;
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

        public string Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                this.mode = value;
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }
            set
            {
                this.count = value;
            }
        }

        public double Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
            }
        }

        public bool IsLable
        {
            get
            {
                return this.isLable;
            }
            set
            {
                this.isLable = value;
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

        public FireExtinguisherParam()
        {
            // Four of the five string fields start as empty text rather than null, so they can be
            // read or concatenated without a null check. The agent field is not among them and
            // stays null until set.
            this.symbolName = "";
            this.mode = "";
            this.xingHao = "";
            this.jiBie = "";
            this.scale = 1.0;
        }
    }
}

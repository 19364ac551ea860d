/*
 * Carries a wider set of air terminal values than AirTerminalParam: the same offset, drop, flow,
 * speed, angle and tag, plus terminal and throat dimensions and a string type. Every property
 * passes straight through to its private field, so a read returns exactly what was last written.
 * Nothing keeps the values consistent with each other. Only the constructor sets anything: it
 * gives TerminalType a starting value, while every double stays 0.0 and the tag stays false.
 */
namespace WelviVio.LIB
{
    public class AirTerminalParamNew
    {
        private double offSet;

        private double drop;

        private double terminalWidth;

        private double terminalHeight;

        /// <summary>
        /// Width, height and diameter are stored side by side for both the terminal and the throat.
        /// The class never decides which of them applies, so all three hold whatever the caller
        /// wrote, or 0.0 if unset.
        /// </summary>
        private double terminalDiameter;

        private double terminalThick;

        private double throatWidth;

        private double throatHeight;

        private double throatDiameter;

        private bool tag;

        private double flow;

        private double speed;

        private double angle;

        /// <summary>
        /// Kept as a string rather than a number, so any comparison against this value is a text
        /// comparison.
        /// </summary>
        private string terminalType;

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

        public double Drop
        {
            get
            {
                return this.drop;
            }
            set
            {
                this.drop = value;
            }
        }

        public double TerminalWidth
        {
            get
            {
                return this.terminalWidth;
            }
            set
            {
                this.terminalWidth = value;
            }
        }

        public double TerminalHeight
        {
            get
            {
                return this.terminalHeight;
            }
            set
            {
                this.terminalHeight = value;
            }
        }

        public double TerminalDiameter
        {
            get
            {
                return this.terminalDiameter;
            }
            set
            {
                this.terminalDiameter = value;
            }
        }

        public double TerminalThick
        {
            get
            {
                return this.terminalThick;
            }
            set
            {
                this.terminalThick = value;
            }
        }

        public double ThroatWidth
        {
            get
            {
                return this.throatWidth;
            }
            set
            {
                this.throatWidth = value;
            }
        }

        public double ThroatHeight
        {
            get
            {
                return this.throatHeight;
            }
            set
            {
                this.throatHeight = value;
            }
        }

        public double ThroatDiameter
        {
            get
            {
                return this.throatDiameter;
            }
            set
            {
                this.throatDiameter = value;
            }
        }

        public bool Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }

        public double Flow
        {
            get
            {
                return this.flow;
            }
            set
            {
                this.flow = value;
            }
        }

        public double Speed
        {
            get
            {
                return this.speed;
            }
            set
            {
                this.speed = value;
            }
        }

        public double Angle
        {
            get
            {
                return this.angle;
            }
            set
            {
                this.angle = value;
            }
        }

        public string TerminalType
        {
            get
            {
                return this.terminalType;
            }
            set
            {
                this.terminalType = value;
            }
        }

        public AirTerminalParamNew()
        {
            // Starts as the text "0" rather than null, so reading TerminalType on a fresh instance
            // yields that string until a caller assigns something else.
            this.terminalType = "0";
        }
    }
}

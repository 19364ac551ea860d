/*
 * Holds six air terminal values as plain mutable properties: offset, flow, speed, drop, angle and
 * a tag flag. Each property's getter returns its private field, and its setter overwrites that
 * field with no checking or conversion.
 */
namespace WelviVio.LIB
{
    public class AirTerminalParam
    {
        private double offSet;

        private double flow;

        private double speed;

        private double drop;

        private double angle;

        /// <summary>
        /// There is no constructor, so this flag starts false and every double starts at 0.0. A
        /// caller that sets nothing gets an all-default instance.
        /// </summary>
        private bool tag;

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
    }
}

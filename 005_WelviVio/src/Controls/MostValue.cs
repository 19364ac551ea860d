/*
 * Holds a minimum and a maximum, with both at zero meaning no range. It is a mutable reference
 * type that the property grid edits through MostValueConverter.
 */
namespace WelviVio.Controls
{
    using System;
    using System.ComponentModel;

    [TypeConverter(typeof(MostValueConverter)), RefreshProperties(RefreshProperties.All)]
    public class MostValue
    {
        private double minimal;
        private double maximum;

        public MostValue()
        {
            this.minimal = 0.0;
            this.maximum = 0.0;
        }

        public MostValue(double min, double max)
        {
            this.minimal = min;
            this.maximum = max;
        }

        /// <summary>
        /// Returns true when no usable range exists: a minimum above the maximum, or both bounds
        /// within 1E-09 of zero. Otherwise both bounds are included, so with 1 and 10, Test(10) is
        /// true and Test(10.5) is false.
        /// </summary>
        public bool Test(double value)
        {
            if (this.Minimal > this.Maximum)
            {
                return true;
            }
            if ((Math.Abs(this.Maximum - this.Minimal) < 1E-09) && (Math.Abs(this.Maximum) < 1E-09))
            {
                return true;
            }
            return ((value >= this.minimal) && (value <= this.Maximum));
        }

        public double Minimal
        {
            get
            {
                return this.minimal;
            }
            set
            {
                this.minimal = value;
            }
        }

        public double Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                this.maximum = value;
            }
        }
    }
}

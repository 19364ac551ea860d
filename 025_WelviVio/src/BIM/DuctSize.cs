/*
 * Holds a duct cross-section: a diameter for the one-argument constructor, height and width for
 * the others, with Section set to 0 or 1 by whichever constructor ran unless the caller passes it.
 * All properties stay writable, and nothing keeps Section consistent with the sizes later
 * assigned.
 */
using System.Windows.Forms;

namespace WelviVio.BIM
{
    public class DuctSize
    {
        /// <summary>
        /// Sets Section to 0; Height and Width keep their default of 0.
        /// </summary>
        public DuctSize(double diameter)
        {
            this.Section = 0;
            this._diameter = diameter;
        }

        public DuctSize(double height, double width)
        {
            this.Section = 1;
            this._height = height;
            this._width = width;
        }

        /// <summary>
        /// Accepts any int for Section, and Diameter stays 0.
        /// </summary>
        public DuctSize(int section, double height, double width)
        {
            this.Section = section;
            this._height = height;
            this._width = width;
        }

        private int _section;

        public int Section
        {
            get { return _section; }
            set { _section = value; }
        }

        private double _height;

        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        private double _width;

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        private double _diameter;

        public double Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }
    }
}

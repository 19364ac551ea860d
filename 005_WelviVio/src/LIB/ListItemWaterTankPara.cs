/*
 * Holds one water tank specification as public string fields, with three constructors that fill
 * different subsets. The four-argument form derives the volume from the dimensions, while the
 * others take the volume as given text.
 */
using System;

namespace WelviVio.LIB
{
    public class ListItemWaterTankPara
    {
        public string id;
        public string specname;
        public string volume;
        public string height;
        public string width;
        public string length;
        public string pipein;
        public string pipeout;
        public string pipeoverflow;
        public string pipeblowoff;
        public string level;
        public string weight;
        public string externalLength;
        public string externalWidth;
        public string externalHeight;
        public double offSet;

        public ListItemWaterTankPara()
        {
        }

        /// <summary>
        /// Fills the internal dimensions, pipes and weight. externalLength, externalWidth,
        /// externalHeight and level stay null, and offSet stays 0.
        /// </summary>
        public ListItemWaterTankPara(string id, string specname, string volume, string height, string width, string length, string pipein, string pipeout, string pipeoverflow, string pipeblowoff, string weight)
        {
            this.id = id;
            this.specname = specname;
            this.volume = volume;
            this.length = length;
            this.height = height;
            this.width = width;
            this.pipein = pipein;
            this.pipeout = pipeout;
            this.pipeoverflow = pipeoverflow;
            this.pipeblowoff = pipeblowoff;
            this.weight = weight;
        }

        /// <summary>
        /// Does the same as the eleven-argument form and also sets the three external dimensions.
        /// level and offSet are still not set.
        /// </summary>
        public ListItemWaterTankPara(string id, string specname, string volume, string height, string width, string length
            , string pipein, string pipeout, string pipeoverflow, string pipeblowoff, string weight,string externalLen,string externalWid,string externalHeig)
        {
            this.id = id;
            this.specname = specname;
            this.volume = volume;
            this.length = length;
            this.height = height;
            this.width = width;
            this.pipein = pipein;
            this.pipeout = pipeout;
            this.pipeoverflow = pipeoverflow;
            this.pipeblowoff = pipeblowoff;
            this.weight = weight;
            this.externalLength = externalLen;
            this.externalWidth = externalWid;
            this.externalHeight = externalHeig;
        }

        /// <summary>
        /// Sets only id, volume and the three dimensions; specname, pipe sizes, weight and the
        /// other strings stay null.
        /// </summary>
        public ListItemWaterTankPara(string id, string height, string width, string length)
        {
            this.id = id;
            // Each dimension is divided by 1000 before multiplying, so millimetre inputs give
            // cubic metres. For example, length 2000, height 1500 and width 1000 give 2 × 1.5 × 1
            // = 3, stored as "3". double.Parse uses the current culture and throws on null or
            // non-numeric text.
            double volumeVal = double.Parse(length) / 1000d * double.Parse(height) / 1000d * double.Parse(width) / 1000d;
            // Rounded to two decimals before conversion, so 1.2345 becomes 1.23.
            volumeVal = Math.Round(volumeVal, 2);
            this.volume = volumeVal.ToString();
            this.length = length;
            this.height = height;
            this.width = width;
        }
    }
}

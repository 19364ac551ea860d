/*
 * Holds the three size strings of one steel embedded pipe and orders such entries by the numeric
 * value of the drive pipe size.
 */
using System;
using WelviVio.Controls;
namespace WelviVio.Revit.MEP.Opening
{
    #region 钢制预埋管
    public class SteelDrivePipeData : IComparable
    {

        public string MetalPipeDn { get; set; }
        public string PlasticPipeDn { get; set; }
        public string DrivePipeDn { get; set; }
        public SteelDrivePipeData()
        {
            MetalPipeDn = "";
            PlasticPipeDn = "";
            DrivePipeDn = "5258";
        }

        /// <summary>
        /// Sizes are compared as numbers, so "80" sorts before "150". An empty size counts as 0. A
        /// non-numeric size, a null argument or an argument that is not a SteelDrivePipeData ends
        /// in the catch, and the two are reported as equal.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            try
            {
                SteelDrivePipeData oData = (SteelDrivePipeData)obj;
                double a = string.IsNullOrEmpty(DrivePipeDn) ? 0: Convert.ToDouble(DrivePipeDn);
                double b = string.IsNullOrEmpty(oData.DrivePipeDn) ? 0 : Convert.ToDouble(oData.DrivePipeDn);
                // Equal sizes give 0.
                if (a < b)
                    return -1;
                else if (a > b)
                    return 1;
                else
                    return 0;
            }
            catch
            {

            }
            return 0;
        }

    }
    #endregion
}

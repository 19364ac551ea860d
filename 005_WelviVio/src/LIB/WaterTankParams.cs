/*
 * Plain data holders describing a water tank, its foundation or steel chassis, its fittings and
 * its pressure ports. Apart from two constructors that copy their four arguments into members,
 * none of these classes runs logic or checks values, so any validation, unit handling or parsing
 * happens wherever they are filled or read.
 */
using System;

namespace WelviVio.LIB
{
    /// <summary>
    /// Tank size appears twice, as the Length, Width and Height doubles and as the WaterTankLength,
    /// WaterTankWidth and WaterTankHeight strings; nothing here keeps the two forms in step.
    /// </summary>
    public class WaterTankFoundationParam
    {
        public string SericesType { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// The two checkbox flags are independent booleans; no code here stops both being set at
        /// once, or neither.
        /// </summary>
        public bool FoundationChecked { get; set; }
        public bool SteelChassisChecked { get; set; }
        public string Direction { get; set; }
        public double Span { get; set; }
        public double FoundHeight { get; set; }
        public double FoundWidth { get; set; }
        public double FoundLength { get; set; }
        public double SteelChassisHeight { get; set; }
        public double Offset { get; set; }
        public string Name { get; set; }
        public string WaterTankLength { get; set; }
        public string WaterTankWidth { get; set; }
        public string WaterTankHeight { get; set; }
    }

    public class WaterTankFitting
    {
        public string id { get; set; }
        public string name { get; set; }
        public string family { get; set; }
        public string image { get; set; }
        /// <summary>
        /// Each argument is stored as given, with no null or empty check.
        /// </summary>
        public WaterTankFitting(string id, string name, string family, string image)
        {
            this.id = id;
            this.name = name;
            this.family = family;
            this.image = image;
        }
    }

    public class WaterTankFittingFormPara
    {
        public string FittingName { get; set; }
        public string LevelGageType { get; set; }
        /// <summary>
        /// Fitting sizes and distances are ints, so fractional values cannot be held here.
        /// </summary>
        public int CircleManHoleDiameter { get; set; }
        public int SquareManHoleSide { get; set; }
        public int SpillwayDiameter { get; set; }
        public int SpillwayDisTankBottom { get; set; }
        public string WaterInletType { get; set; }
        public int WaterInletDiameter { get; set; }
        public int WaterInletDisTankTop { get; set; }
        public int WaterOutletDiameter { get; set; }
        public int WaterOutletDisTankButtom { get; set; }
        public int WaterVentDiameter { get; set; }
        public int WaterVentHeight { get; set; }
    }

    public class PressurePortParam
    {
        public string Picture { get; set; }
        public string SelectionType { get; set; }
        /// <summary>
        /// Area, count and model are all strings, so a caller must parse them before doing
        /// arithmetic.
        /// </summary>
        public string PressurePortArea { get; set; }
        public string PressurePortNum { get; set; }
        public string PressurePortModel { get; set; }
    }

    public class ListItemPressurePortPara
    {
        public string id { get; set; }
        public string model { get; set; }
        public string type { get; set; }
        public string width { get; set; }
        public string height { get; set; }
        /// <summary>
        /// Every dimension is a string, so code must parse width, height or area before comparing
        /// them as numbers.
        /// </summary>
        public string area { get; set; }
        public string openingSize { get; set; }
        public string manufacturer { get; set; }
    }
    public class ListItemWaterTank
    {
        /// <summary>
        /// Unlike WaterTankFitting, which has the same four members, these are public fields rather
        /// than properties, so code that reflects over properties only will not see them.
        /// </summary>
        public string id; public string name; public string family; public string image;
        public ListItemWaterTank(string id, string name, string family, string image)
        {
            this.id = id; this.name = name; this.family = family; this.image = image;
        }
    }
}

namespace Assist
{
    public static partial class AssistFunc
    {
        /// <summary>Millimetres to feet (Revit's internal length), as WelviVio.LIB.NumbericTools does it.</summary>
        public static double mmToFeet(double mm)
        {
            return WelviVio.LIB.NumbericTools.mmToFeet(mm);
        }
    }
}

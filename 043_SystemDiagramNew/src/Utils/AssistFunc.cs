namespace Assist
{
    public static partial class AssistFunc
    {
        /// <summary>Feet (Revit's internal length) to millimetres, as WelviVio.LIB.NumbericTools does it.</summary>
        public static double feetToMM(double feet)
        {
            return WelviVio.LIB.NumbericTools.feetTomm(feet);
        }
    }
}

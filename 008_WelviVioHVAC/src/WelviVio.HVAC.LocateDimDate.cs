#region
namespace WelviVio.HVAC
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The dialog fills its font combo from FontFamily; if it is null the combo stays empty and
    /// restoring the font throws.
    /// </summary>
    public class LocateDimDate
    {
        /// <summary>
        /// Get or Set static field FontFamily
        /// </summary>
        /// <value>The static field FontFamily.Value</value>
        /// <returns>The static field FontFamily.Value</returns>
        public static List<string> FontFamily { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
#endregion

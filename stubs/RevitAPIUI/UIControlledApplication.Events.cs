// Stands in for Revit's RevitAPIUI.dll (UIControlledApplication): the application object an add-in reaches at
// start-up, and the list of started applications that UIApplication.LoadedApplications reports.
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public partial class UIControlledApplication
    {
        /// <summary>The external applications started so far; the host adds each one whose OnStartup it called.</summary>
        public static readonly List<IExternalApplication> ExternalApplications = new List<IExternalApplication>();

        public ControlledApplication ControlledApplication { get; } = new ControlledApplication();
    }
}

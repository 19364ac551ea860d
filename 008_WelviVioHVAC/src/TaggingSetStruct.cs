/*
 * Holds four independent on/off switches for pipes, ducts, cable trays and conduits, each exposed
 * as a property that reads and writes its own private field.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.HVAC
{
    public class TaggingSetStruct
    {
        /// <summary>
        /// Every flag starts false, so a new instance selects no category until a caller sets one.
        /// </summary>
        private bool IndSetPipe = false;

        private bool IndSetDuct = false;

        private bool IndSetCableTray = false;

        private bool IndSetConduit = false;

        public bool SetPipe { get => IndSetPipe; set => IndSetPipe = value; }
        public bool SetDuct { get => IndSetDuct; set => IndSetDuct = value; }
        public bool SetCableTray { get => IndSetCableTray; set => IndSetCableTray = value; }
        public bool SetConduit { get => IndSetConduit; set => IndSetConduit = value; }
    }
}

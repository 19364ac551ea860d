using Autodesk.Revit.UI;
using SystemDiagramNew.SystemDiagramLegend;

namespace RevitLegendCommands
{
    /// <summary>
    /// Opens the legend dialogs of the system diagram: the mapping of families to legends, and the
    /// legend manager.
    /// </summary>
    public class LegendCommand
    {
        private readonly ExternalCommandData cmdData;

        public LegendCommand(ExternalCommandData cmdData)
        {
            this.cmdData = cmdData;
        }

        public void ShowLegendMappingForm()
        {
            using (var form = new LegendMappingForm(cmdData))
            {
                form.ShowDialog();
            }
        }

        public void ManageLegends()
        {
            using (var form = new LegendManageForm(cmdData))
            {
                form.ShowDialog();
            }
        }
    }
}

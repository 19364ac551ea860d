using Autodesk.Revit.UI;
using SystemDiagramNew;
using SystemDiagramNew.SystemDiagramLegend;
using SystemDiagramNew.SystemDiagramLegend.DataDefine;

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
            // 选择图例 takes the picked graphics into the chosen legend and reopens the dialog; 绘制 draws it at a picked point.
            bool selected;
            do
            {
                using (var form = new LegendManageForm(cmdData))
                {
                    form.ShowDialog();
                    Legend legend = form.CurrentSelectedLegend;
                    selected = form.theResultType == LegendManageForm.ResultType.RT_OnSelect && new LegendEditor(cmdData).SelectLegendGraphInfos(ref legend);
                    if (selected)
                        XMLKit.AddLegendInfoToLegendFile(LegendInfoFilePathKit.LegendDataFilePath(), form.CurrentSelectedLegendGroup);
                    else if (form.theResultType == LegendManageForm.ResultType.RT_OnDrawing)
                        new DrawingKit(cmdData, 0, form.DrawLegendScale) { View = cmdData.Application.ActiveUIDocument.ActiveView }
                            .DrawingLegend(legend, cmdData.Application.ActiveUIDocument.Selection.PickPoint("请选择图例位置。"));
                }
            } while (selected);
        }
    }
}

/*
 * Gathers the geometry of every model curve in the active document and runs
 * CurveGroupManger.GroupCurvesByIntersection on it, timing only that call. The result, a list of
 * curve lists, is reported in a WinForms message box: the input count, the number of groups, the
 * elapsed time and the size of each group. No transaction is started and the document is not
 * modified.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelbeNex.CurveUtility.CurveGroupSuite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace VelbeNex.SampleAndTest
{
    [Transaction(TransactionMode.Manual)]
    public class CmdCurveGroupTest : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            List<Curve> lstCurveElem = new FilteredElementCollector(commandData.Application.ActiveUIDocument.Document)
                .OfClass(typeof(CurveElement))
                .ToElements()
                .OfType<ModelCurve>()
                .Select(a=>a.GeometryCurve)
                .ToList();

           string str= $"选择对象{lstCurveElem.Count}个";


           // The elapsed time is the difference between two DateTime.Now readings around the
           // grouping call alone.
           DateTime dateTime= DateTime.Now;

          var ret=  CurveGroupManger.GroupCurvesByIntersection(lstCurveElem);

          var time = DateTime.Now - dateTime;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(str);
            sb.AppendLine($"结果：分组个数为{ret.Count}耗时{time.ToString()}");

            int index = 0;

            // Groups are numbered from 0 in the order they were returned.
            foreach (List<Curve> lst in ret)
            {
                sb.AppendLine($"组{index}对象有{lst.Count}个");
                index++;
            }

            MessageBox.Show(sb.ToString());

            return Result.Succeeded;
        }
    }
}

/*
 * Times one run of the HalfNSquareSupport manager over every model curve in the active document
 * and shows the elapsed time in a dialog. Each ModelCurve is wrapped in a CurveElementAdapter so
 * the manager receives IElement values. The clock starts only after the curves are collected and
 * wrapped, so it measures manager creation and Calculate alone.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZalreNor.AsyncUtility.AsyncSupport;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.SampleAndTest.HalfNSquareSupportTest
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdAsyncSupportTest : IExternalCommand
    {
        #region Methods
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            FilteredElementCollector filter = new FilteredElementCollector(commandData.Application.ActiveUIDocument.Document);
            // Curve elements that are not model curves are left out.
            List<ModelCurve> modelCurveLists = filter.OfClass(typeof(CurveElement)).ToElements().ToList().OfType<ModelCurve>().ToList();
            // The list is typed as IElement to match GetOneManger. It holds one adapter per curve,
            // in collector order.
            List<IElement> elementList = new List<IElement>();
            foreach (ModelCurve model in modelCurveLists)
            {
                elementList.Add(new AsyncElementHost.CurveElementAdapter(model));
            }
            var startTime = DateTime.Now;
            var oneManger = HalfNSquareSupport.GetOneManger(elementList);
            oneManger.Calculate();
            var timeSapn = DateTime.Now - startTime;
            TaskDialog.Show("提醒", $@"经过清理完成共花费时间：{ timeSapn.ToString()},其中时间过短不做记录");
            return Result.Succeeded;
        }
        #endregion
    }
}

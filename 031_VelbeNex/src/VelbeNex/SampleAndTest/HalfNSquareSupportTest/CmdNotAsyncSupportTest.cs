/*
 * Times a plain nested-loop intersection test over every model curve in the active document, as a
 * sequential counterpart to the managed run. Each curve is intersected with every curve whose
 * endpoints differ from its own, and the yes/no result is stored per pair. The dialog reports the
 * curve count and the elapsed time.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;


namespace VelbeNex.SampleAndTest.HalfNSquareSupportTest
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdNotAsyncSupportTest : IExternalCommand
    {
        #region Methods
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            FilteredElementCollector filter = new FilteredElementCollector(commandData.Application.ActiveUIDocument.Document);
            List<ModelCurve> modelCurveLists = filter.OfClass(typeof(CurveElement)).ToElements().ToList().OfType<ModelCurve>().ToList();
            DateTime startTime = DateTime.Now;
            Dictionary<ModelCurve, Dictionary<ModelCurve, bool>> interSectDic = new Dictionary<ModelCurve, Dictionary<ModelCurve, bool>>();
            foreach (ModelCurve model in modelCurveLists)
            {
                Dictionary<ModelCurve, bool> oneIntersectDic = new Dictionary<ModelCurve, bool>();
                foreach (ModelCurve models in modelCurveLists)
                {
                    // A pair is skipped only when start matches start and end matches end, which
                    // drops each curve's pairing with itself. A copy drawn in reverse direction is
                    // still tested. For n curves this makes about n × (n − 1) Intersect calls, for
                    // example 999,000 for 1000 curves.
                    if (!model.GeometryCurve.GetEndPoint(0).IsAlmostEqualTo(models.GeometryCurve.GetEndPoint(0)) || !model.GeometryCurve.GetEndPoint(1).IsAlmostEqualTo(models.GeometryCurve.GetEndPoint(1)))
                    {
                        IntersectionResultArray result = new IntersectionResultArray();
                        model.GeometryCurve.Intersect(models.GeometryCurve, out result);
                        // A pair counts as intersecting when the result array exists and is not
                        // empty.
                        bool ifHash = result != null && !result.IsEmpty;
                        oneIntersectDic.Add(models, ifHash);
                    }
                }
                interSectDic.Add(model, oneIntersectDic);
            }
            var count = modelCurveLists.Count;
            var timeSapn = (DateTime.Now - startTime);
            TaskDialog.Show("提醒", @"被分了" + count + @"类，经过清理完成共花费时间：" + timeSapn.ToString() + @",其中时间过短不做记录");
            return Result.Succeeded;

        }
        #endregion
    }
}

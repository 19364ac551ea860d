/*
 * Lets the user drag a rectangle in the active view and makes it the view's crop region, then
 * turns cropping on and shows the crop boundary. The picked corners are taken into the crop box's
 * own frame, sorted per axis, and written as a new crop box inside one transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// 创建视图裁剪和尺寸裁剪
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdViewScopeCreation : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            Selection selection = cmdData.Application.ActiveUIDocument.Selection;
            // The command stops here, before any picking, when the crop-visibility parameter that
            // is set at the end is read-only.
            if (cmdData.Application.ActiveUIDocument.ActiveView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE).IsReadOnly)
            {
                System.Windows.Forms.MessageBox.Show("当前视图裁剪区域不可编辑", "提示");
                return Result.Failed;
            }

            PickedBox pickedBox = null;
            try
            {
                pickedBox = selection.PickBox(PickBoxStyle.Directional, "请框选需要设置的裁剪区域");
            }
            catch
            {
                // PickBox throws when the user cancels, so that ends the command as Cancelled.
                return Result.Cancelled;
            }

            Transform viewTransform = cmdData.Application.ActiveUIDocument.ActiveView.CropBox.Transform;
            XYZ viewMin = cmdData.Application.ActiveUIDocument.ActiveView.CropBox.Min;
            XYZ viewMax = cmdData.Application.ActiveUIDocument.ActiveView.CropBox.Max;
            // The inverse crop transform maps the model-space corners into the crop box's local
            // frame, where its Min and Max are expressed.
            XYZ transMin = viewTransform.Inverse.OfPoint(pickedBox.Min);
            XYZ transMax = viewTransform.Inverse.OfPoint(pickedBox.Max);
            // Depth does not come from the pick: both corners keep the current crop box's Z
            // values.
            XYZ min = new XYZ(transMin.X, transMin.Y, viewMin.Z);
            XYZ max = new XYZ(transMax.X, transMax.Y, viewMax.Z);

            double minX = 0;
            double minY = 0;
            double maxY = 0;
            // The drag direction decides which corner is larger, so each axis is sorted; dragging
            // from (5,8) to (2,3) gives min (2,3) and max (5,8).
            minX = min.X < max.X ? min.X : max.X;
            double maxX = min.X < max.X ? max.X : min.X;
            minY = min.Y < max.Y ? min.Y : max.Y;
            maxY = min.Y < max.Y ? max.Y : min.Y;
            min = new XYZ(minX, minY, min.Z);
            max = new XYZ(maxX, maxY, max.Z);

            BoundingBoxXYZ box = cmdData.Application.ActiveUIDocument.ActiveView.CropBox;
            box.Min = min;
            box.Max = max;
            // Enabled and Transform are copied from the current crop box, so only the extents
            // change.
            BoundingBoxXYZ newBox = new BoundingBoxXYZ();
            newBox.Min = min;
            newBox.Max = max;
            newBox.Enabled = box.Enabled;
            newBox.Transform = box.Transform;

            Transaction myTran = new Transaction(doc, "视图裁剪");
            myTran.Start();
            cmdData.Application.ActiveUIDocument.ActiveView.CropBox = newBox;
            cmdData.Application.ActiveUIDocument.ActiveView.GetParameter(BuiltInParameter.VIEWER_CROP_REGION).Set(1);
            cmdData.Application.ActiveUIDocument.ActiveView.GetParameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE).Set(1);
            myTran.Commit();
            return Result.Succeeded;
        }
    }
}

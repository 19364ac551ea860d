/*
 * Runs the interactive cross-document copy in a plan view. A dialog chooses the source file and
 * options, the file is opened and its marked reference point found, the user picks where that
 * point should land, and elements are copied by the automatic and manual copy managers under one
 * combined transform. Copy drives these steps in a fixed order, because SetCrossDocumentTransForm
 * sets _sourceDoc, _centryPt, _angle and _isMirror, which SetTransform_RotateAndTranslate then
 * reads. SetOriginWithStandardRoom prepares the marker itself: it draws a cross of model lines at
 * a picked point and saves that point on them, and FindOriginInSourceDox reads it back from the
 * source document. OnDisplayChanged closes the source document on every exit from Copy that
 * follows the dialog step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WelviVio.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using Assist;
using WelviVio.Revit.RevitExtension;
using ModelCurveStorage;
using Transfer.Utils;

namespace Transfer.CrossDocument
{
    public class CrossDocCopyManager
    {
        #region///属性集
        private Autodesk.Revit.UI.ExternalCommandData _cmdData;//命令数据
        private Autodesk.Revit.DB.Document _sourceDoc;//源文档
        private ElementSelector _selector;//构件选择器
        /// <summary>
        /// Reference point read from the source document. It stays at zero when no marked model
        /// line is found, and the offset then equals the picked point.
        /// </summary>
        private XYZ _centryPt;//中心点
        /// <summary>
        /// Rotation angle taken from the dialog, applied about the vertical axis through the picked
        /// target point.
        /// </summary>
        private double _angle;//旋转角度
        /// <summary>
        /// When true, the user picks two extra points that define a vertical mirror plane.
        /// </summary>
        private bool _isMirror;//是否需要镜像
        #endregion///

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cmdData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrossDocCopyManager(ExternalCommandData cmdData)
        {
            _cmdData = cmdData;
            _selector = new ElementSelector(_cmdData);            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Copy(ref string msg)
        {
            //只能在楼层平面或天花板平面中操作
            ViewType viewType = _cmdData.Application.ActiveUIDocument.ActiveView.ViewType;
            // The view check runs before any document is opened, so nothing needs closing on this
            // path.
            if (viewType != ViewType.FloorPlan && viewType != ViewType.CeilingPlan)
            {
                MessageBox.Show("请在平面视图中操作！", "提示");
                return Result.Failed;
            }
            try
            {
                //设置源/目标文档、构件筛选及选择、选择可见性的变换
                if (!SetCrossDocumentTransForm())
                {
                    OnDisplayChanged();
                    return Result.Cancelled;
                }

                //设置自动复制和手动复制标记
                _selector.GetTransformElementsIdList(_sourceDoc,false);
                
                //计算目标文档放置位置(旋转/镜像及位移三步操作得到总体的变换)
                Transform sourceTransform=null;
                // Needs _centryPt from the dialog step above; a cancelled pick ends the command as
                // Cancelled.
                if(!SetTransform_RotateAndTranslate(ref sourceTransform))
                {
                    OnDisplayChanged();
                    return Result.Cancelled;
                }
                AutoCopyEntitiesManager autoCopyManager = new AutoCopyEntitiesManager(_cmdData);
                List<List<ElementId>> generalElements = new List<List<ElementId>>();
                _selector.GetGeneralElementsIdList(ref generalElements);
               
                //根据变换将目标文档复制到当前文档
                bool copyWindows = _selector.FindCopyTypeByName("window")||_selector.FindCopyTypeByName("窗");
                bool copyDoors = _selector.FindCopyTypeByName("door")||_selector.FindCopyTypeByName("门");
                bool copyOpenings = _selector.FindCopyTypeByName("openings")||_selector.FindCopyTypeByName("draftshing modely")||
                    _selector.FindCopyTypeByName("开口")||_selector.FindCopyTypeByName("内建模型");              
                // The automatic copy runs before the manual copy, and both use the same transform.
                autoCopyManager.Copy(_sourceDoc, sourceTransform, generalElements,copyWindows,copyDoors,copyOpenings);

                ManualCopyEntitiesManager manualCopyManager = new ManualCopyEntitiesManager(_cmdData, _sourceDoc, sourceTransform);
                List<FamilyInstance> windowList=null;
                List<FamilyInstance> doorsList = null;
                List<FamilyInstance> furnitureList = null;
                List<Element> roomList = null;
                _selector.GetManualCopyEntitiesList(ref windowList, ref doorsList, ref furnitureList, ref roomList);
                manualCopyManager.Copy(windowList,doorsList,furnitureList,roomList);

                OnDisplayChanged();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Any exception is passed back through msg, and the command returns Cancelled
                // rather than Failed after closing the source document.
                msg = ex.Message;
                OnDisplayChanged();
                return Result.Cancelled;
            }                      
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public   bool SetOriginWithStandardRoom()
        {
            Document doc = _cmdData.Application.ActiveUIDocument.Document;
            XYZ origin = XYZ.Zero;
            // A cancelled pick returns false before any transaction is started.
            if (!pickupPoint("Pick One Point", ref origin))
            {
                return false;
            }
                  
            //将一个点空间标记用一个十字交叉的辅助线取代            
            Transaction trans = new Transaction(doc);
            trans.Start("标准房间定位");
            double originX = origin.X;
            double originY = origin.Y;
            Plane plane = RevitVersionFuncs.CreatePlanByOriginAndBasis(XYZ.Zero, XYZ.BasisX, XYZ.BasisY);
            SketchPlane sketchplane = doc.CreatHYSketchPlane(plane);
            // Each line end lies 1000 mm (about 3.28 ft) from the origin along both axes. For
            // origin (0,0), the two lines run from (-L,-L) to (L,L) and from (-L,L) to (L,-L),
            // crossing at the picked point.
            double lineLength = Common.MMToFeet(1000);
            
            XYZ pt1 = new XYZ(originX - lineLength, originY - lineLength, 0);
            XYZ pt2 = new XYZ(originX + lineLength, originY + lineLength, 0);
            Line line1 = pt1.HYGetBound(pt2);
            // The picked point is saved on each created model curve, so either line can later
            // yield the origin.
            CurvePointStore.SavePoint((doc.Create as Autodesk.Revit.Creation.ItemFactoryBase).NewModelCurve(line1, sketchplane), origin);
            XYZ pt3 = new XYZ(originX - lineLength, originY + lineLength, 0);
            XYZ pt4 = new XYZ(originX + lineLength, originY - lineLength, 0);
            Line line2 = pt3.HYGetBound(pt4);
            CurvePointStore.SavePoint((doc.Create as Autodesk.Revit.Creation.ItemFactoryBase).NewModelCurve(line2, sketchplane), origin);

            trans.Commit();
            return true;
        }

        /// <summary>
        /// 查找参考点文档的参考点坐标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindOriginInSourceDox()
        {
            // Reset first, so a document without marked lines yields the zero point.
            _centryPt = XYZ.Zero;            
            FilteredElementCollector collector = new FilteredElementCollector(_sourceDoc);
            var allCurvers = collector.OfClass(typeof(CurveElement)).ToElements().ToList();

            //查找CAD插入标准房间编标记所在的模型线（从底层导出到CAD中的线物体是模型线，而不是图元线）
            //由于TF_标记 的标题会和CAD图元的图层重合，影响识别到真实的十字交叉点，所以现在用手工标记来手动选择标准房间编号的“坐标”
            foreach (var curver in allCurvers)
            {
                // Only exact ModelLine instances are checked. If several carry a stored point, the
                // one enumerated last wins.
                if (curver.GetType() == typeof(ModelLine))
                {
                    ModelLine model = curver as ModelLine;
                    if (CurvePointStore.HasPoint(model))
                    {
                        CurvePointStore.TryGetPoint(model, ref _centryPt);//读取模型线上保存的参考点
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SetTransform_RotateAndTranslate(ref Transform sourceTransform)
        {
            sourceTransform = Transform.Identity;
            //通过参考源文档和目标文档假如确定位移和旋转
            XYZ pickToOrigin=null;
            try
            {
                pickToOrigin = _cmdData.Application.ActiveUIDocument.Selection.PickPoint("Pick One Point");
                // Z is dropped so the offset is purely horizontal; the height is added separately
                // from the view's level.
                pickToOrigin = new XYZ(pickToOrigin.X, pickToOrigin.Y, 0);
            }
            catch (Exception)
            {
                return false;
            }
            // Example: a reference point of (10,5,0) and a pick of (30,20,0) give an offset of
            // (20,15,0). The translation therefore moves the reference point onto the picked
            // point, raised to the level elevation.
            XYZ offset = pickToOrigin - _centryPt;

            //视图的高度
            double height = _cmdData.Application.ActiveUIDocument.ActiveView.GenLevel.Elevation;
            Transform translation = RevitVersionFuncs.CreateTranslation(new XYZ(offset.X, offset.Y, height));
            // Rotating about the vertical axis through the picked point keeps that point fixed
            // while the copy turns around it.
            Transform rotation = RevitVersionFuncs.CreateRotationAtPoint(XYZ.BasisZ, _angle, pickToOrigin);            
            if (_isMirror)
            {
                //镜像操作              
                XYZ clickPoint1=XYZ.Zero;
                XYZ clickPoint2=XYZ.Zero;
                // A cancelled pick of either mirror point aborts the whole placement.
                if (!pickupPoint("Please Pick Start Point", 
                    ref clickPoint1))
                {
                    return false;
                }              
                if (!pickupPoint("Please Pick End Point",
                    ref clickPoint2))
                {
                    return false;
                }
                // The mirror plane is vertical and contains the line through the two picked
                // points.
                XYZ clickVec = (clickPoint2 - clickPoint1).Normalize();
                Transform mirrorTrans=RevitVersionFuncs.CreateReflection(RevitVersionFuncs.CreatePlanByOriginAndBasis(clickPoint1,clickVec,XYZ.BasisZ));
                sourceTransform=sourceTransform.Multiply(mirrorTrans);
            }

            // Multiply applies its right operand first, so points are translated, then rotated,
            // then mirrored. The order of these lines fixes that sequence.
            sourceTransform = sourceTransform.Multiply(rotation);
            sourceTransform = sourceTransform.Multiply(translation);
            return true;
        }

        /// <summary>
        /// 满足条件返回true，否则返回false
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SetCrossDocumentTransForm()
        {            
            CrossDocCopyForm form = new CrossDocCopyForm(_cmdData.Application, _selector);
            DialogResult res = DialogResult.Cancel;           
            // The dialog is shown again after each angle pick. OK with angle setting off accepts
            // the settings. OK with it on starts a three-point angle pick and saves the result
            // into the form. Any other dialog result leaves the loop.
            while (form.ShowDialog() == DialogResult.OK)
            {                
                if (form.SettingAngle == false)
                {
                    res = DialogResult.OK;
                    break;
                }
                // Reset so that leaving the dialog after an angle pick, without a final OK, counts
                // as a cancel.
                res = DialogResult.Cancel;

                //设置旋转角度                
                double angle = 0.0;
                if (getAngle(ref angle))
                {
                    form.Angle = angle;
                    form.SaveData();
                }
                else
                {
                    // A cancelled angle pick reopens the dialog without changing the stored angle.
                    continue;
                }
            }            
            if (res == DialogResult.Cancel)
            {
                return false;
            }
  
            //打开源文档
            _angle = form.Angle;
            _isMirror = form.Mirror;
            string filePath = form.GetSourceFileName();
            // The path must contain TF_ in any letter case; for example, a file name containing
            // tf_ passes.
            if (filePath.ToUpper().IndexOf("TF_") == -1)
            {
                MessageBox.Show("参照文件不是由TransferFirm插件导出的文件！", "提示");
                return false;
            }
            // The opened document stays in _sourceDoc until OnDisplayChanged closes it.
            _sourceDoc = _cmdData.Application.Application.OpenDocumentFile(filePath);
            if (_sourceDoc == null)
            {
                return false;
            }
            // The reference point is read right after opening, so the placement step can use it.
            FindOriginInSourceDox();
            return true;
        }
       
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool getAngle(ref double angle)
        {
            XYZ pickPoint1 = null, pickPoint2 = null,pickPoint3=null;
            if (!pickupPoint("Please Pick Center", ref pickPoint1))
            {
                return false;
            }
            if (!pickupPoint("Please Pick 0 degree", ref pickPoint2))
            {
                return false;
            }
            if (!pickupPoint("Please Pick Rotation", ref pickPoint3))
            {
                return false;
            }

            try
            {
                // The rotation comes from the center-to-zero and center-to-rotation angles,
                // combined by Geometry.BetweenTheAngles.
                double angle1 = Geometry.getAngle(pickPoint1, pickPoint2);
                double angle2 = Geometry.getAngle(pickPoint1, pickPoint3);
                angle = Geometry.BetweenTheAngles(angle1, angle2, true);
                return true;
            }
            catch (Exception)
            {
                // If the calculation throws, the angle becomes 0 and the method still returns
                // true, so the form stores a zero rotation.
                angle = 0;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool pickupPoint(string prompt, ref XYZ xyz)
        {
            XYZ pickPoint = null;
            try
            {
                // PickPoint throws when the user cancels. That or any other exception makes the
                // method return false and leaves xyz unchanged.
                pickPoint = _cmdData.Application.ActiveUIDocument.Selection.PickPoint(prompt);
                xyz = new XYZ(pickPoint.X, pickPoint.Y, 0);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDisplayChanged()
        {
            if (_sourceDoc != null)
            {
                // The document is closed without saving, so the source file on disk is not changed
                // by the command.
                _sourceDoc.Close(false);
            }            
        }

    }
}

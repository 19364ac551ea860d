/*
 * Runs Revit commands that place tags on ducts, plus a small command that adds an instance
 * parameter to one category. DuctIndependentCommond first checks the licence and loads the shared
 * parameters in their own transaction. It then requires a locked 3D view when the view is 3D,
 * opens a modeless form owned by the Revit main window, and loops on picking and tagging. In each
 * pass the form's radio buttons choose single pick, rectangle pick or two-point line pick, and a
 * DuctIndependent places the tags inside a transaction. Cancelling a pick either restarts the
 * loop, when the form has flagged a change of selection mode, or closes the form and ends the
 * command.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using System.Windows.Forms;
using WelviVio.LIB;
using WelviVio.HVAC.LevelIndependentTag;
using System.IO;

namespace WelviVio.HVAC
{
    public class HYCommond
    {
    }
    /// <summary>
    /// 功能：测试模块
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class TestIndependentCommond : Revit.HYNoTranExternalCommand
    {
        #region 实现类的过滤函数
        /// <summary>
        /// 功能：定制设置类的过滤函数
        /// </summary>
        public override void FilterProcess()
        {
            // Adds only the 3D view type to FilterViewType before the base filtering runs.
            FilterViewType.Add(ViewType.ThreeD);
            base.FilterProcess();
        }
        #endregion
        #region 实现接口的执行函数
        /// <summary>
        ///功能：实现基类的执行函数
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            // Works only when the marker file under the temp folder exists. It then adds the
            // instance parameter named "AltTag" to the one category in the set, inside a single
            // transaction.
            Transaction t = new Transaction(Doc, "HY-LoadParametes");
            string strFilePath;
            string strRfaName;
            strFilePath = Path.GetTempPath()+"\\TempFile\\maxLength.txt";
            // Returns before the transaction starts, so a missing file leaves the document
            // untouched.
            if (!File.Exists(strFilePath))
            {
                return Result.Cancelled;
            }
            strRfaName = "播放说明.docx";
            List<string> listParaName = new List<string>();
            CategorySet catrgorySet = null;
            //设置族类型过滤器
            listParaName.Add("AltTag");
            // The set holds exactly one category, taken from the active document's category
            // settings.
            catrgorySet = UiApp.Application.Create.NewCategorySet();
            t.Start();
            Category cateDuct = UiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_IOSDetailGroups);
            catrgorySet.Insert(cateDuct);
            // The transaction was started just before this call, so BradaDor.SetInstanceParameter
            // runs inside it.
            BradaDor.SetInstanceParameter(UiApp, strFilePath, strRfaName, listParaName, catrgorySet, false, BuiltInParameterGroup.PG_IDENTITY_DATA);
            t.Commit();
            return Result.Succeeded;
        }

        #endregion

    }
    /// <summary>
    /// 功能：风管批量独立标注命令
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]

    public class DuctIndependentCommond : Revit.HYNoTranExternalCommand
    {
        /// <summary>
        /// 定义标注窗口对象
        /// </summary>
        private FrmDuctIndependent ductMarkForm;
        /// <summary>
        /// 风管列表
        /// </summary>
        private List<Duct> ductList;
        /// <summary>
        /// Static, so the window handle is built once from the process main window and reused by
        /// every later run of this command.
        /// </summary>
        public static WelviVio.LIB.HYWindowHandle hWndRevit;
        /// <summary>
        /// 选取标注对象时候的pick点
        /// </summary>
        private XYZ pxyzPickPoint;
        /// <summary>
        /// 画线类里面新建标注的列表
        /// </summary>
        private ElementSet tagSetNew = new ElementSet();
        /// <summary>
        /// 坡度标注旋转角度
        /// </summary>
        private double dSlopeAngle = 1;
        /// <summary>
        /// 坡度标注箭头方向翻转
        /// </summary>
        private double reversalMode = 1;
        /// <summary>
        /// 功能：实现类的过滤函数
        /// </summary>
        public override void FilterProcess()
        {
            // Registers both 3D and section views, unlike the test command, which registers only
            // 3D.
            FilterViewType.Add(ViewType.ThreeD);
            FilterViewType.Add(ViewType.Section);
            base.FilterProcess();
        }
        /// <summary>
        /// 功能：标注核心实施
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            //水暖EMI授权判断
            if (EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.Mep) == false)
            {
                return Result.Failed;
            }
            // The shared parameters are committed before the view check, so they stay loaded even
            // when the command then stops on an unlocked 3D view.
            Transaction t = new Transaction(Doc, "HY-LoadParametes");
            t.Start();
            MarkOperation op = new MarkOperation();
            op.AddAllShareParametes(UiApp);
            t.Commit();
            // Only 3D views must be locked. A section view goes on without this check.
            if (Doc.ActiveView is View3D)
            {
                View3D view3d = Doc.ActiveView as View3D;
                if (!view3d.IsLocked)
                {
                    MessageBox.Show("请先锁定您要标注的三维视图！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return Result.Failed;
                }
            }
            //实例化风管独立标注主操作句柄
            ductMarkForm = new FrmDuctIndependent();
            //显示在最前面
            if (hWndRevit == null)
            {
                Process curProcess = Process.GetCurrentProcess();
                hWndRevit = new HYWindowHandle(curProcess.MainWindowHandle);
            }
            // When the main window handle is zero, the form is shown without an owner.
            if (hWndRevit.Handle != IntPtr.Zero) ductMarkForm.Show(hWndRevit); else ductMarkForm.Show();

            //转换之前的值
            ductMarkForm.commFont.LeadDistance = MarkPipeLevelUtility.GetTansferDistance(ductMarkForm.commFont.LeadDistance, 30);
            ductMarkForm.commFont.TubeDistance = MarkPipeLevelUtility.GetTansferDistance(ductMarkForm.commFont.TubeDistance, 30);
            #region 定义一些变量
            //3条腿的起点
            XYZ markPoint = null;
            //过滤后的相同管径管道的上方向
            XYZ pVector = null;
            #endregion
            //选择风管
            #region 选择风管
            while (true)
            {
                // The duct list and the change-of-selection flag are reset on every pass, so a
                // restarted pass starts from an empty selection.
                ductList = new List<Duct>();
                ductMarkForm.IsChangeSel = false;
                try
                {

                    // Built before picking so that the two-point mode can use it to collect ducts.
                    // The pick point passed here is the one stored by the previous single pick, if
                    // any.
                    DuctIndependent ductIndependent = new DuctIndependent(Doc, Sel, UiApp, UiDoc, ductMarkForm, pxyzPickPoint, tagSetNew, dSlopeAngle, reversalMode);
                    if (ductMarkForm.rboMultiple.Checked)
                    {
                        if (ductMarkForm.rboLine.Checked)
                        {
                            // Fills markPoint and pVector by reference as well as returning the
                            // ducts. Both are used later when the whole group is tagged at once.
                            ductList = ductIndependent.GetDuctsByTwoPoints(ref markPoint, ref pVector);
                        }
                        else
                        {
                            //多选风管，取风管
                            ductList = Sel.PickElementsByRectangle(new DuctSelectionFilter(), "选择你要标注的风管").Cast<Duct>().ToList();
                            //过滤长度过小的风管
                            throwTubeByLength(ref ductList);
                        }
                    }
                    else
                    {
                        Reference re = Sel.PickObject(ObjectType.Element, new DuctSelectionFilter(), "选择风管");
                        // Stored in the field, so the next DuctIndependent built sees this pick
                        // rather than the previous one.
                        pxyzPickPoint = re.GlobalPoint;
                        ductList.Add(Doc.GetElement(re) as Duct);
                    }

                    Transaction t1 = new Transaction(Doc, "HY-setduct");
                    t1.Start();
                    try
                    {
                        // Runs inside t1, before any tag is placed.
                        op.SetDuctDiameterUnit(Doc);
                        if (ductMarkForm.rboMultiple.Checked && ductMarkForm.rboLine.Checked)
                        {
                            ductIndependent.ListDuct = ductList;
                            ductIndependent.MarkPoint = markPoint;
                            ductIndependent.VVector = pVector;
                            // The line mode tags the whole list as one group, using the mark point
                            // and direction from the two-point pick.
                            ductIndependent.SetDuctsTag();
                        }
                        else
                        {
                            // Rebuilt so that it receives the pick point just stored by a single
                            // pick. Each duct is then tagged on its own with a null second
                            // argument.
                            ductIndependent = new DuctIndependent(Doc, Sel, UiApp, UiDoc, ductMarkForm, pxyzPickPoint, tagSetNew, dSlopeAngle, reversalMode);
                            foreach (var item in ductList)
                            {
                                ductIndependent.SetDuctTag(item, null);
                            }
                        }
                        
                        t1.Commit();
                    }
                    catch(Exception E)
                    {
                        // Commits rather than rolling back, so tags placed before the failure are
                        // kept. The exception is then rethrown to the outer handler, which closes
                        // the form.
                        if (t1 != null && t1.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            t1.Commit();
                        throw E;
                    }
                    // Runs after each successful pass, outside t1.
                    op.SetActiveDocAllLoadedTags(Doc, false);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    //是否是选择方式的变化？
                    if (ductMarkForm.IsChangeSel)
                    {
                        // A cancel caused by the form changing the selection mode starts a fresh
                        // pass instead of ending the command.
                        continue;
                    }
                    // Any other cancel, such as the user pressing Esc, closes the form and still
                    // reports success.
                    ductMarkForm.Close();
                    ductMarkForm.Dispose();
                    return Result.Succeeded;
                }
                catch (Exception ex)
                {
                    // Other errors close the form, show the message and end the command as failed.
                    ductMarkForm.Close();
                    MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return Result.Failed;
                }
            }
            #endregion
        }
        /// <summary>
        /// 功能：过滤掉长度过小的风管
        /// </summary>
        /// <param name="elemsFiltered"></param>
        private void throwTubeByLength(ref List<Duct> elemsFiltered)
        {
            // Keeps a duct only when its length times 1000 is strictly greater than TubeLength.
            // For example, with TubeLength 300, a length of 0.5 gives 500 and is kept, while 0.3
            // gives 300 and is dropped.
            elemsFiltered = elemsFiltered.Where(c => c.GetCurveLength(BuiltInParameter.CURVE_ELEM_LENGTH)*1000 > ductMarkForm.MarkSetting.TubeLength).ToList();
        }
    }
}

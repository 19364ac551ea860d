/*
 * Runs an interactive Revit command that checks authorization, switches to a floor plan, and then
 * repeatedly lets the user rectangle-select openings in the active plan and annotate them. Each
 * round does three things in turn. It draws a 2D filled-region outline (MarkElem) for each picked
 * opening whose flag in the static m_dicOpenings dictionary is true. Then, depending on a radio
 * choice in the modeless OpeningSignMainForm, it either places tags (TrackDimfunc) or builds a
 * table (OpeningDim.DimOpeningTable). Finally it adds dimension lines from each opening toward
 * points that TrackDimensions finds among walls and columns (PickPointInPlane). OpeningXData reads
 * each opening's stored data and writes back the UniqueIds of the created outline, tag and
 * dimension lines, so later runs can find or delete them. All rounds run inside one
 * TransactionGroup, and the loop ends when the rectangle pick throws, for example when the user
 * cancels it.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;
using AlnoVia.Utils;
using ZalreNor.WinForm;
using SeltaZo.DbOpening;
using SeltaZo.DataEnum;
using SeltaZo.OpeningDim;
using SeltaZo.OpeningEX;
using SeltaZo.Opening2D;
using SeltaZo.Public;
using SeltaZo.ProvideData2TrackDim;
using AlriNo.ConfigForm;
using WelviVio.LIB;
using Assist;
using TrackDim;
using NorvaDor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using View = Autodesk.Revit.DB.View;

namespace AlriNo.Cmd
{
    /// <summary>
    /// 孔洞标记类
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdOpeningDimension : IExternalCommand
    {
        /// <summary>
        /// Active document and UI document, assigned at the start of Execute; every other instance
        /// method reads them, so none of them can run before Execute has set them.
        /// </summary>
        private Document m_doc;
        private UIDocument m_uidoc;
        /// <summary>
        /// Line style, line pattern and filled region type for the 2D opening outlines, fetched
        /// from CreateOpening2D before the pick loop; Execute returns before any picking when one
        /// of them is null, so MarkElem uses them without further checks.
        /// </summary>
        private GraphicsStyle m_dStyleDraw;
        private LinePatternElement m_pLinePat;
        private FilledRegionType m_filledType;
        //孔洞集合
        static Dictionary<Element, bool> m_dicOpenings;

        /// <summary>
        /// Win32 SendMessageA import, used once in Execute to send a message to the Revit main
        /// window right after the modeless selection form is shown.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #region 函数
        /// <summary>
        /// 实施
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            #region 授权

            // The command only proceeds when the authorization check for the opening module
            // passes; otherwise it returns Result.Failed before touching the document.
            bool isOk = false;

            if (Product.IsMEIPRO())
            {
                isOk = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.EMIM_GGJ_OPENING_PRO);
            }
            else
            {

                isOk = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.EMIM_GGJ_OPENING_PRO);
            }
            if (!isOk)
            {
                return Result.Failed;
            }
            #endregion
            m_uidoc = commandData.Application.ActiveUIDocument;
            m_doc = m_uidoc.Document;
            // SetUsableView has to leave a floor plan active because GetActivePlaneLevel reads the
            // active view's GenLevel and MarkElem draws only in a ViewPlan; if it fails, the
            // command ends as Failed.
            if (BraleZa.SwitchView.SetUsableView(BraleZa.CmdViewType.FloorPlan, commandData) != Result.Succeeded)
            {
                return Result.Failed;
            }
            // The modal settings dialog comes first; Cancel ends the command as Succeeded with no
            // changes, since nothing has been started yet.
            var pItemForm = new OpeningSignForm(m_uidoc);
            if (pItemForm.ShowDialog() == DialogResult.Cancel)
            {
                pItemForm.Dispose();
                return Result.Succeeded;
            }
            // The selection form is modeless and, when the handle is non-zero, owned by the Revit
            // main window, so it stays open beside the pick prompts; it receives m_dicOpenings by
            // ref.
            var iWin32Window = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            var frmSel = new OpeningSignMainForm(iWin32Window, m_uidoc, ref m_dicOpenings);
            if (iWin32Window.Handle != System.IntPtr.Zero) frmSel.Show(iWin32Window); else frmSel.Show();
            int WM_KEYDOWN = 0x0007;
            SendMessage(iWin32Window.Handle, WM_KEYDOWN, System.IntPtr.Zero, System.IntPtr.Zero);
            // Elevation of the plan's level, used as the Z of every outline, tag projection and
            // dimension point so all 2D graphics lie in the level plane.
            double dLevel = GetActivePlaneLevel();//获取坐标Z
            CreateOpening2D op2D = new CreateOpening2D(m_doc);
            m_dStyleDraw = op2D.GetOpening2DLineStyle();
            m_pLinePat = op2D.GetOpening2DLineStylePattern();
            m_filledType = op2D.GetOpening2DFilledRegionType();       
            // Without the style, pattern and region type no outline can be drawn, so the command
            // stops here while still reporting Succeeded.
            if (m_dStyleDraw == null || m_pLinePat == null || m_filledType == null)
            {            
                return Result.Succeeded;
            }
            Selection pSel = m_uidoc.Selection;
            ISelectionFilter pFitler = new MassSelectionFilter();
            OpeningDim opingDim = new OpeningDim(m_doc);
            OpeningXData pOpeningData = new OpeningXData();
            if (opingDim == null || pOpeningData == null)
            {
                return Result.Succeeded;
            }
            // All rounds of picking run in one TransactionGroup; the transactions opened inside
            // MarkElem, TrackDimfunc and PickPointInPlane become its members, and Assimilate in
            // the finally block merges them into one undo step.
            using (var t = (new TransactionGroup(m_doc)))
            {
                try
                {
                    t.Start();
                    // Each pass is one round: rectangle pick, outlines, tags or table, dimension
                    // lines, then a cleared selection. Any exception in a pass, including the one
                    // Revit throws when the user cancels the rectangle pick, is caught by the
                    // inner catch and ends the loop.
                    while (true)
                    {
                        try
                        {
                            List<Element> refLst = pSel.PickElementsByRectangle(pFitler, "文本转表格 - 选择开洞对象").Cast<Element>().ToList();
                            // Picked elements are matched to m_dicOpenings keys by UniqueId; only
                            // keys whose value is true get a 2D outline from MarkElem.
                            foreach (Element pick in refLst)
                            {
                                foreach (Element ele in m_dicOpenings.Keys)
                                {
                                    if (pick.UniqueId == ele.UniqueId)
                                    {
                                        if (m_dicOpenings[ele])
                                        {//开洞标记
                                            MarkElem(pick, pOpeningData, dLevel);
                                        }
                                    }
                                }
                            }
                            // Default side for the dimension offsets; TrackDimfunc may replace it
                            // with the direction from a single opening to its picked tag point,
                            // and PickPointInPlane then places the dimension lines on the side
                            // making at least 90 degrees with it.
                            XYZ direction = new XYZ(1, 1, 0);

                            if (frmSel.IsRadExtractDimensionChecked())
                            {
                                //方式1：跟踪标记
                                TrackDimfunc(refLst, dLevel, pOpeningData, opingDim, frmSel, ref direction);
                            }
                            else
                            {
                                //方式2：自己创建标记 
                                // 创建孔洞标记
                                string strPerfix = frmSel.GetDimPrefix();
                                // Without a tag prefix the table path cannot run; the round is
                                // skipped, dimension lines included, and the next rectangle pick
                                // starts.
                                if (strPerfix == "")
                                {
                                    BelbeTec.Show("未设置孔洞标记前缀，不满足提取条件。");
                                    continue;
                                }
                                List<Element> lstElem = refLst.Cast<Element>().ToList();
                                var dimFirst = EDimItemType.eUnknown;
                                var dimSecond = EDimItemType.eUnknown;
                                frmSel.GetDimSelected(ref dimFirst, ref dimSecond);
                                // A false result from DimOpeningTable skips the dimension lines
                                // for this round as well.
                                if (!opingDim.DimOpeningTable(commandData, lstElem, strPerfix,
                                    dimSecond, dimFirst))
                                {
                                    continue;
                                }
                            }
                            // Dimension lines are made for the whole picked set on both paths,
                            // after tagging, so in track mode the side derived from the picked tag
                            // point is already known.
                            PickPointInPlane(refLst, pOpeningData, opingDim, direction, dLevel);
                            List<Element> pickList = new List<Element>();
                            // Setting an empty selection deselects the picked elements before the
                            // next round.
                            Assist.RevitVersionFuncs.SetSelection(m_uidoc.Selection, pickList);
                            m_uidoc.RefreshActiveView();
                        }
                        catch (Exception)
                        {
                            break; //右键退出选择
                        }
                    }
                    // Reached once the pick loop breaks; the modeless form is closed here on
                    // normal exit.
                    frmSel.Close();
                }
                catch (Exception ex)
                {
                    // If an exception escapes outside the inner pick handler, the group is rolled
                    // back, the message is logged and the exception is rethrown to Revit.
                    t.RollBack();
                    ExceptionLog.WriteLog(ex.Message, true);
                    throw;
                }
                finally
                {
                    // Runs on success and failure alike, so the log file is closed however the
                    // loop ends.
                    ExceptionLog.CloseLogFile();
                    t.Assimilate();
                }
            }
            return Result.Succeeded;
        }
        /// <summary>
        /// 将孔洞转为实体平面单方向标出尺寸
        /// </summary>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void PickPointInPlane(List<Element> lstOpening, OpeningXData pOpeningData,
            OpeningDim opingDim, XYZ direction, double dLevel)
        {
            // An element is dimensioned only if it has stored opening data and IsContainOpeningObj
            // accepts it. The host element, found by the UniqueId saved in that data, decides the
            // layout. Any failed step skips just that element and moves on to the next one.
            foreach (Element e in lstOpening)
            {
                //1.读取记忆数据
                if (!pOpeningData.ReadOpeningXData(e))
                {
                    continue;
                }
                XYZ position = pOpeningData.m_position;
                int profile = pOpeningData.m_eOpeningProfile;
                string strDimUniqueId = pOpeningData.m_strDimUniqueId;
                // The stored profile direction is normalized because it is compared by angle and
                // crossed with Z below.
                XYZ direction1 = pOpeningData.m_directionProfile.Normalize();
                string strDimHost = pOpeningData.m_strHostUniqueId;
                double dDimAngle = pOpeningData.m_dAngle;
                bool isSelected = false;
                double dWidth = pOpeningData.m_dWidth;
                double dHeight = pOpeningData.m_dHeight;
                //2.获取相应的配置
                if (pOpeningData.IsContainOpeningObj(e, ref isSelected))
                {
                    // The host is looked up by its stored UniqueId; if it no longer exists, the
                    // opening gets no dimensions.
                    Element dimHostObject = m_doc.GetElement(strDimHost);
                    if (dimHostObject == null)
                    {
                        continue;
                    }
                    TrackDimData trackDim = new TrackDimData(m_doc);
                    // Dimension lines made for this opening in an earlier run are deleted first,
                    // using the UniqueIds saved in m_lstLineGuid; if deletion reports failure the
                    // opening is left as it is.
                    if (!trackDim.DeleteDimLine(pOpeningData.m_lstLineGuid))
                    {
                        continue;
                    }
                    //3.标记
                    XYZ normal = XYZ.Zero;
                    XYZ pStart = null;
                    // The tag point is the stored opening position dropped to the plan level;
                    // every dimension point below is built around it.
                    XYZ insertTag = new XYZ(position.X, position.Y, dLevel);
                    XYZ pEnd = null;
                    // Bounding box of the host in the active view; its Min and Max bound the
                    // search that PickPonits runs.
                    BoundingBoxXYZ box = dimHostObject.get_BoundingBox(m_doc.ActiveView); //外参
                    ReferenceArray refArray = new ReferenceArray();
                    XYZ pDimDir = XYZ.Zero;
                    List<string> strUniqueIDs = new List<string>();
                    List<XYZ> pickPoints = new List<XYZ>();
                    Line refLine = null;
                    List<DimData> pDimData = new List<DimData>();
                    // Floor hosts with profile 1 get one line along the X axis, from the opening
                    // position to the point PickPonits finds. Any other profile gets two lines: a
                    // width line along the stored angle and a height line at 90 degrees to it,
                    // each measured to both opening edges.
                    if (dimHostObject is Floor)
                    {
                        if (profile == 1)
                        {
                            normal = XYZ.BasisX;
                            if (!PickPonits(box, normal, insertTag, out pEnd, strDimHost, false))
                            {
                                continue;
                            }
                            if (pEnd == null)
                            {
                                continue;
                            }
                            // The found point is moved to the tag's Z so the dimension direction
                            // stays horizontal.
                            pEnd = new XYZ(pEnd.X, pEnd.Y, insertTag.Z);//修改高度为插入点高度
                            pDimDir = (pEnd - insertTag).Normalize();
                            // GetDimStartPoint returns a horizontal unit vector perpendicular to
                            // the dimension, on the side away from direction; it is passed to
                            // CreateDimLine as the offset side.
                            pStart = GetDimStartPoint(direction, pDimDir);
                            if (pStart == null)
                            {
                                continue;
                            }
                            // Profile 1 uses a zero half-size, so references are taken only at the
                            // found point and the opening position.
                            refLine = trackDim.CreateDimLine(pDimDir, pStart, pEnd, insertTag, 0);
                            pickPoints.Add(pEnd);
                            pickPoints.Add(insertTag);
                            refArray = trackDim.GetReference(ref strUniqueIDs, pickPoints, pStart);
                            if (refArray == null || refArray.IsEmpty)
                            {
                                continue;
                            }
                            DimData pDim = new DimData(refLine, refArray);
                            pDimData.Add(pDim);
                        }
                        else
                        {
                            normal = XYZ.BasisX;
                            // Example: with m_dAngle of pi/2 the X axis rotates to the Y axis, so
                            // the width line runs along Y and the height line below, from Z cross
                            // Y, along negative X.
                            normal = Transform.CreateRotation(XYZ.BasisZ, dDimAngle).OfVector(normal);
                            if (!PickPonits(box, normal, insertTag, out pEnd, strDimHost, true))
                            {
                                continue;
                            }
                            if (pEnd == null)
                            {
                                continue;
                            }
                            pEnd = new XYZ(pEnd.X, pEnd.Y, insertTag.Z);//修改高度为插入点高度
                            pDimDir = (pEnd - insertTag).Normalize();
                            pStart = GetDimStartPoint(direction, pDimDir);
                            if (pStart == null)
                            {
                                continue;
                            }                         
                            // The half-width makes the line and the reference points cover both
                            // opening edges: for a width of 2 feet the points lie 1 foot each way
                            // from the tag point along pDimDir.
                            refLine = trackDim.CreateDimLine(pDimDir, pStart, pEnd, insertTag, dWidth / 2);
                            pickPoints.Add(pEnd);
                            pickPoints.Add(insertTag + pDimDir.Negate()* dWidth / 2);
                            pickPoints.Add(insertTag + pDimDir * dWidth / 2);
                            refArray = trackDim.GetReference(ref strUniqueIDs,pickPoints, pStart);
                            if (refArray == null || refArray.IsEmpty)
                            {
                                continue;
                            }
                            DimData dimWidth = new DimData(refLine, refArray);
                            pDimData.Add(dimWidth);

                            // Z cross normal turns the width direction by 90 degrees in plan,
                            // giving the direction of the height line.
                            normal = XYZ.BasisZ.CrossProduct(normal);
                            if (!PickPonits(box, normal, insertTag, out pEnd, strDimHost, true))
                            {
                                continue;
                            }
                            if (pEnd == null)
                            {
                                continue;
                            }
                            // As in the other branches this end point is flattened to the tag
                            // level.
                            pEnd = new XYZ(pEnd.X, pEnd.Y, insertTag.Z);//修改高度为插入点高度
                            pDimDir = (pEnd - insertTag).Normalize();
                            pStart = GetDimStartPoint(direction, pDimDir);
                            if (pStart == null)
                            {
                                continue;
                            }
                            refLine = trackDim.CreateDimLine(pDimDir, pStart, pEnd, insertTag, dHeight / 2);
                            // Only the pick points are cleared for the height line; strUniqueIDs
                            // is the same list passed again by ref, so it is not reset between the
                            // two lines.
                            pickPoints.Clear();
                            pickPoints.Add(pEnd);
                            pickPoints.Add(insertTag + pDimDir.Negate() * dHeight / 2);
                            pickPoints.Add(insertTag + pDimDir * dHeight / 2);
                            refArray = trackDim.GetReference(ref strUniqueIDs, pickPoints, pStart);
                            if (refArray == null || refArray.IsEmpty)
                            {
                                continue;
                            }
                            DimData dimHeight = new DimData(refLine, refArray);
                            pDimData.Add(dimHeight);
                        }

                    }
                    else if (dimHostObject is Wall || dimHostObject is Opening)
                    {
                        // For walls and openings the offset side is the stored profile direction
                        // or its reverse, whichever makes at least 90 degrees with direction.
                        // Example: profile (1,0,0) and direction (1,1,0) are 45 degrees apart, so
                        // (-1,0,0) is used.
                        if (direction1.AngleTo(direction) < Math.PI / 2)
                        {
                            pStart = direction1.Negate().Normalize();
                        }
                        else
                        {
                            pStart = direction1.Normalize();
                        }
                        // The search runs along the horizontal perpendicular of the profile
                        // direction, and these hosts get a single dimension line.
                        normal = XYZ.BasisZ.CrossProduct(direction1).Normalize();
                        if (!PickPonits(box, normal, insertTag, out pEnd, strDimHost, true))
                        {
                            continue;
                        }
                        if (pEnd == null)
                        {
                            continue;
                        }
                        pEnd = new XYZ(pEnd.X, pEnd.Y, insertTag.Z);//修改高度为插入点高度
                        pDimDir = (pEnd - insertTag).Normalize();
                        // Profile 1 measures to the opening position only; other profiles measure
                        // to both edges at half the width.
                        if (profile == 1)
                        {
                            refLine = trackDim.CreateDimLine(pDimDir, pStart, pEnd, insertTag, 0);
                            pickPoints.Add(pEnd);
                            pickPoints.Add(insertTag);
                        }
                        else
                        {
                            refLine = trackDim.CreateDimLine(pDimDir, pStart, pEnd, insertTag, dWidth / 2);
                            pickPoints.Add(pEnd);
                            pickPoints.Add(insertTag + pDimDir.Negate() * dWidth / 2);
                            pickPoints.Add(insertTag + pDimDir * dWidth / 2);
                        }
                        refArray = trackDim.GetReference(ref strUniqueIDs, pickPoints, pStart);
                        if (refArray == null || refArray.IsEmpty)
                        {
                            continue;
                        }
                        DimData dimWall = new DimData(refLine,refArray);
                        pDimData.Add(dimWall);
                    }
                    // For hosts other than floors, walls and openings nothing was added, so
                    // pDimData and strUniqueIDs are still empty at this point.
                    trackDim.CreateDim(pDimData);
                    // The UniqueIds gathered by GetReference are written to the opening in their
                    // own transaction so the next run can delete these lines first; a failure
                    // there is rolled back and the loop moves on.
                    Transaction ts = new Transaction(m_doc, "二次提取创建标识");
                    try
                    {
                        ts.Start();
                        pOpeningData.SetLineUniqueId(strUniqueIDs, e);
                        ts.Commit();
                    }
                    catch (Exception)
                    {
                        ts.RollBack();
                    }
                    
                }
            }
        }        
        /// <summary>
        /// TrackDimension
        /// </summary>
        /// <param name="box"></param>
        /// <param name="normal"></param>
        /// <param name="position"></param>
        /// <param name="dimPos"></param>
        /// <param name="strDimHost"></param>
        /// <param name="isHorizon"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool PickPonits(BoundingBoxXYZ box, XYZ normal,
            XYZ position, out XYZ dimPos, string strDimHost, bool isHorizon)
        {
            // Runs a TrackDimensions search from position along normal in both directions, with
            // probe points 100 feet (Revit's internal length unit) away on each side. The search
            // is limited to the wall and column categories and to the host's box. dimPos is
            // whatever GetRecentPt returns, and false means it returned null.
            XYZ startPoint = box.Min;
            XYZ endPoint = box.Max;
            List<BuiltInCategory> categories = new List<BuiltInCategory>();
            categories.Add(BuiltInCategory.OST_Walls);
            categories.Add(BuiltInCategory.OST_Columns);
            XYZ pCurDir1 = position + normal * 100;
            XYZ pCurDir2 = position + normal.Negate() * 100;
            TrackDimensions td = new TrackDimensions(m_doc, position, pCurDir1, pCurDir2, strDimHost, isHorizon);
            dimPos = td.GetRecentPt(startPoint, endPoint, 0, categories);
            if (dimPos == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 标记
        /// </summary>
        /// <param name="refer"></param>
        /// <param name="datas"></param>
        /// <param name="dLevel"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void MarkElem(
            Element refer, OpeningXData datas, double dLevel)
        {
            // If an outline saved earlier through Set2DUniqueId still exists in the document, the
            // opening is not drawn again; an outline that has been deleted is redrawn.
            datas.ReadOpeningXData(refer);
            if (datas.m_str2DUniqueId != "")
            {
                if (IsElemExist(m_doc, datas.m_str2DUniqueId))
                {
                    return;
                }
            }

            //选择几何
            XYZ position = datas.m_position;
            // direction1 is the rectangle's depth axis and direction2, its horizontal
            // perpendicular, the width axis.
            XYZ direction1 = datas.m_directionProfile;
            double width = datas.m_dWidth;

            //获取宿主的几何
            XYZ direction2 = new XYZ();
            if (datas.m_strHostObject != "墙")
            {
                // Non-wall hosts use the horizontal perpendicular of the profile direction; walls
                // use the same.
                direction2 = XYZ.BasisZ.CrossProduct(direction1);
            }
            else
            {
                direction2 = XYZ.BasisZ.CrossProduct(direction1);
            }
            double dWidthHost = datas.m_dHostWidth;

            //转换
            double dHeight = 0;
            double dPenetrationThickness = datas.m_dPenetrationThickness;
            // With no penetration thickness the rectangle spans the full host width along
            // direction1. Otherwise the centre is shifted so that one edge lands where the
            // full-width edge would be. Example: a host width of 2 and a thickness of 0.5 shift
            // the centre by 0.75 along direction1, so the rectangle spans from 0.5 to 1 beyond the
            // original position.
            if (Geometry.IsEqual(dPenetrationThickness, 0))
            {
                dHeight = dWidthHost;
            }
            else
            {
                position += direction1.Normalize() * (dWidthHost / 2.0 - dPenetrationThickness / 2.0);
                dHeight = dPenetrationThickness;
            }
            // Opening elements use the fixed DbOpeningBase.g_BeamWidth as depth instead, while
            // keeping any shift applied above.
            if (refer is Opening)
            {
                dHeight = DbOpeningBase.g_BeamWidth;
            }

            // 插入点
            XYZ pt = new XYZ(position.X, position.Y, dLevel);

            // 'poin1        poin4
            // '+------|------+
            // '|       |       |
            // '|       | pt     |
            // '+------|------+
            // 'poin2        poin3

            XYZ pOpen1 = pt + direction2.Negate().Normalize() * width / 2 + direction1.Normalize() * dHeight / 2;
            XYZ pOpen2 = pt + direction2.Negate().Normalize() * width / 2 + direction1.Negate().Normalize()
                         * dHeight / 2;
            // pOpen3 and pOpen4 are pOpen1 and pOpen2 reflected through pt. Example: pt at the
            // origin, direction1 (1,0,0), direction2 (0,1,0), width 2 and depth 1 give (0.5,-1),
            // (-0.5,-1), (-0.5,1) and (0.5,1), a rectangle in loop order.
            XYZ pOpen3 = pt * 2 - pOpen1;
            XYZ pOpen4 = pt * 2 - pOpen2;

            //绘制框线
            List<CurveLoop> lstCurveLoop = new List<CurveLoop>();
            // The four lines run corner to corner in order so the CurveLoop is closed, as
            // FilledRegion.Create requires.
            Autodesk.Revit.DB.CurveLoop curveLoop = new CurveLoop();
            curveLoop.Append(Line.CreateBound(pOpen1, pOpen2));
            curveLoop.Append(Line.CreateBound(pOpen2, pOpen3));
            curveLoop.Append(Line.CreateBound(pOpen3, pOpen4));
            curveLoop.Append(Line.CreateBound(pOpen4, pOpen1));
            lstCurveLoop.Add(curveLoop);
            //放置带线颜色的填充区域
            var t = new Transaction(m_doc, "孔洞创建标记");
            try
            {
                t.Start();
                FilledRegion pFilledRegion = null;
                // Filled regions are view-specific, so drawing needs the active view as a
                // ViewPlan; any other view rolls back and leaves the opening without an outline.
                ViewPlan currentView = m_doc.ActiveView as ViewPlan;
                if (currentView == null)
                {
                    t.RollBack();
                    return;
                }
                //绘制
                pFilledRegion = FilledRegion.Create(m_doc, m_filledType.Id, currentView.Id,
                    lstCurveLoop);
                // The region gets the configured line style, SetHYProjLinePatternOverrideByElement
                // receives its id with m_pLinePat, and its UniqueId is then stored on the opening
                // so the check at the top of this method finds it next time.
                pFilledRegion.SetLineStyleId(m_dStyleDraw.Id);
                List<ElementId> listEId = new List<ElementId>();
                listEId.Add(pFilledRegion.Id);
                currentView.SetHYProjLinePatternOverrideByElement(listEId, m_pLinePat);
                datas.Set2DUniqueId(pFilledRegion.UniqueId, refer);
                t.Commit();
            }
            catch (Exception)
            {
                t.RollBack();
            }
        }
        /// <summary>
        /// 获取平面视图的标高
        /// </summary>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private double GetActivePlaneLevel()
        {
            // Depends on the floor plan made active in Execute; GenLevel is the level that plan is
            // associated with.
            return m_doc.ActiveView.GenLevel.Elevation;
        }
        /// <summary>
        /// 获取开洞集合
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Dictionary<Element, bool> GetOpenings()
        {
              // The dictionary is static, so it outlives one run of the command and is shared with
              // callers of SetOpenings; Execute iterates it during every pick round, so it has to
              // be set before a round is processed.
              return m_dicOpenings;
        }
        /// <summary>
        /// 设置开洞集合
        /// </summary>
        /// <param name="lstElem"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void SetOpenings(Dictionary<Element, bool> lstElem)
        {
            // Replaces the whole dictionary reference; each pick round in Execute reads keys and
            // flags from whatever dictionary is current at that time.
            m_dicOpenings = lstElem;
        }
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="strId">编号</param>
        /// <returns>是否存在</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool IsElemExist(Document doc, string strId)
        {
            // A UniqueId that no longer resolves through GetElement counts as missing.
            if (doc.GetElement(strId) != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 跟踪标记
        /// </summary>
        /// <param name="lstElem"></param>
        /// <param name="dLevel"></param>
        /// <param name="pOpeningData"></param>
        /// <param name="opingDim"></param>
        /// <param name="frmSel"></param>
        /// <param name="dir"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void TrackDimfunc(List<Element> lstElem, double dLevel,
            OpeningXData pOpeningData, OpeningDim opingDim, OpeningSignMainForm frmSel, ref XYZ dir)
        {
            #region 方式一
            // With exactly one picked element the user picks the tag point, and that choice later
            // sets dir; with several, tags go at a fixed offset and dir falls back to (1,1,0).
            bool isOnlyOne = false;
            if (lstElem.Count == 1)
            {
                isOnlyOne = true;
            }
            XYZ posOpen = null;
            XYZ position = null;
            EDimItemType dimTagType = EDimItemType.eUnknown;
            foreach (Element refer in lstElem)
            {
                //1.读取记忆数据
                if (!pOpeningData.ReadOpeningXData(refer))
                {
                    continue;
                }
                // posOpen and position keep the values of the last processed element, which the
                // single-element case at the end relies on.
                posOpen = pOpeningData.m_position;
                int profile = pOpeningData.m_eOpeningProfile;
                string strDimUniqueId = pOpeningData.m_strDimUniqueId;
                bool isSelected = false;
                //2.获取相应的配置
                if (pOpeningData.IsContainOpeningObj(refer, ref isSelected))
                {
                    //3.删除旧标注
                    opingDim.DeleteOpeningDim(ref strDimUniqueId);
                    //4.获取相应的配置
                    if (SetDimTagType(refer, frmSel, profile, out dimTagType))
                    {
                        //5.标注
                        if (!frmSel.IsChkDimensionPro())
                        {
                            isSelected = false;
                        }
                        if (isOnlyOne)
                        {
                            // Cancelling this PickPoint throws; the exception reaches the pick
                            // loop in Execute and ends the rounds.
                            position = m_uidoc.Selection.PickPoint("选择标记的插入点");
                        }
                        else
                        {
                            // The offset is 4/scale, which equals 0.04 times the view scale: at
                            // 1:100 the tag sits 4 feet along X and Y from the opening, at 1:50 it
                            // sits 2 feet away.
                            double scale = (100.0) / m_doc.ActiveView.Scale;
                            position = posOpen + new XYZ(4 / scale, 4 / scale, 0);
                        }
                        // Opening elements get an AnnotationSymbol whose parameters are filled by
                        // WriteToOpeningTagParameters; other elements get an IndependentTag and
                        // only its UniqueId is stored.
                        if (refer is Opening)
                        {
                            AnnotationSymbol dimTag = opingDim.CreateOpeningDim(posOpen, position, isSelected, refer);
                            if (dimTag != null)
                            {
                                Transaction ts = new Transaction(m_doc, "孔洞转表格的跟踪标记");
                                try
                                {
                                    ts.Start();
                                    WriteToOpeningTagParameters(pOpeningData, posOpen, position, isSelected, refer, dimTag,
                                        dimTagType);
                                    pOpeningData.SetDimUniqueId(dimTag.UniqueId, refer);
                                    ts.Commit();
                                }
                                catch (Exception)
                                {
                                    ts.RollBack();
                                }
                            }
                        }
                        else
                        {
                            IndependentTag dimTag = opingDim.CreateDim(posOpen, position, isSelected, refer);
                            if (dimTag != null)
                            {
                                Transaction ts = new Transaction(m_doc, "孔洞转表格的跟踪标记");
                                try
                                {   ts.Start();
                                    pOpeningData.SetDimUniqueId(dimTag.UniqueId, refer);
                                    ts.Commit();
                                }
                                catch (Exception)
                                {
                                    ts.RollBack();
                                }
                            }
                        }
                    }
                }
            }
            // Example: an opening at (10,0) and a picked point (10,5) at the level height give dir
            // (0,1,0), so PickPointInPlane keeps dimension lines on the side at least 90 degrees
            // from the tag.
            if (isOnlyOne && posOpen != null && position != null)
            {
                XYZ posProject = new XYZ(posOpen.X, posOpen.Y, dLevel);
                dir = (position - posProject).Normalize();
                return;
            }
                dir = new XYZ(1, 1, 0);
            #endregion    
        }
        /// <summary>
        /// 将孔洞的标记写到他的参数
        /// </summary>
        /// <param name="pOpeningData"></param>
        /// <param name="posOpen"></param>
        /// <param name="position"></param>
        /// <param name="isSelected"></param>
        /// <param name="refer"></param>
        /// <param name="dimTag"></param>
        /// <param name="dimTagType"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void WriteToOpeningTagParameters(OpeningXData pOpeningData, XYZ posOpen, XYZ position,
            bool isSelected, Element refer, AnnotationSymbol dimTag, EDimItemType dimTagType)
        {
            // scale is 100 divided by the view scale, so dScale times scale is always 100.
            double dScale = m_doc.ActiveView.Scale; //视图比例
            double scale = (100)/dScale;
            //定义变量: 孔洞农户的offset
            double dDimensionLengthY = ((posOpen.Y - position.Y)/dScale) >= 0
                ? ((posOpen.Y - position.Y)/dScale)
                : -((posOpen.Y - position.Y)/dScale);
            //定义变量: offset两个孔洞
            double dDimensionLengthX = ((posOpen.X - position.X)/dScale) >= 0
                ? ((posOpen.X - position.X)/dScale)
                : -((posOpen.X - position.X)/dScale);

            Parameter pPara = dimTag.GetParameter(ParameterName.DIM_TXT_SIZE);
            if (pPara != null)
            {
                // Because dScale * scale is 100, the text size is mmToFeet(2500)/100 at every view
                // scale, and the leader offset below is likewise mmToFeet(250)/100.
                pPara.Set(AssistFunc.mmToFeet(2.5*1000)/dScale/scale);
            }
            pPara = dimTag.GetParameter(ParameterName.DIM_Length_H);
            if (pPara != null)
            {
                pPara.Set(dDimensionLengthY);
            }
            pPara = dimTag.GetParameter(ParameterName.DIM_Length_W);
            if (pPara != null)
            {
                pPara.Set(dDimensionLengthX);
            }
            pPara = dimTag.GetParameter(ParameterName.DIM_LEADERLINE_OFFSET);
            if (pPara != null)
            {
                pPara.Set(AssistFunc.mmToFeet(0.25*1000)/dScale/scale);
            }
            //专业
            pPara = dimTag.GetParameter(ParameterName.CommonParameter_Profession);
            if (pPara != null)
            {
                pPara.Set(pOpeningData.m_strSpeciality);
            }
            //尺寸
            pPara = dimTag.GetParameter(ParameterName.DIM_TAG_Chinese);
            if (pPara != null)
            {
                // For profile 1 the size text gets the prefix "矩形 "; other profiles use the stored
                // size string unchanged.
                string strSize = pOpeningData.m_strOpeningSize;
                if (pOpeningData.m_eOpeningProfile == 1)
                {
                    strSize = "矩形 " + strSize;
                }
                pPara.Set(strSize);
            }
            //标高
            pPara = dimTag.GetParameter(ParameterName.DIM_BIND_LEVEL);
            if (pPara != null)
            {
                // The level name is taken from beam opening data only when the element carries
                // that schema, choosing the top, centre or bottom level by dimTagType. Otherwise,
                // or for any other tag type, an empty name is written.
                string strLevelName = "";
                BeamOpeningXData beamDbData = new BeamOpeningXData();
                if (BeamOpeningXData.IsIncludeSchema(refer))
                {
                    beamDbData.ReadOpeningXData(refer);

                    if (dimTagType == EDimItemType.eTop)
                    {
                        strLevelName = beamDbData.m_strTopLevel;
                    }
                    else if (dimTagType == EDimItemType.eMid)
                    {
                        strLevelName = beamDbData.m_strCenterLevel;
                    }
                    else if (dimTagType == EDimItemType.eBottom)
                    {
                        strLevelName = beamDbData.m_strBottomLevel;
                    }
                }
                pPara.Set(strLevelName);
            }
            pPara = dimTag.GetParameter(ParameterName.DIM_ISSELECTED);
            if (pPara != null)
            {
                // The selection flag is stored as the integer 1 or 0.
                if (isSelected)
                {
                    pPara.Set(1);
                }
                else
                {
                    pPara.Set(0);
                }
            }
        }
        /// <summary>
        /// 如果孔洞类型没选中就退出标记操作
        /// </summary>
        /// <param name="refer"></param>
        /// <param name="frmSel"></param>
        /// <param name="profile"></param>
        /// <param name="tagType"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool SetDimTagType(Element refer, OpeningSignMainForm frmSel, int profile,
            out EDimItemType tagType)
        {
            // tagType stays eUnknown on the false path.
            tagType = EDimItemType.eUnknown;
            EDimItemType insertTagTypeStart = EDimItemType.eUnknown; // 插入尺寸标记的类型,默认为中间
            EDimItemType insertTagTypeRec = EDimItemType.eUnknown; //  方形或者圆形,

            frmSel.GetDimSelected(ref insertTagTypeStart, ref insertTagTypeRec);
            //直接退出
            if (insertTagTypeStart == EDimItemType.eUnknown || insertTagTypeRec == EDimItemType.eUnknown)
            {
                return false;
            }
            // Profile 1 takes the second item type from the form and every other profile the
            // first; the choice is written to the element through a new OpeningDim before
            // returning true.
            if (profile == 1)
            {
                tagType = insertTagTypeRec;
            }
            else
            {
                tagType = insertTagTypeStart;
            }

            var opening = new OpeningDim(m_doc);
            opening.SetOpeningDim(tagType, refer);
            return true;
        }
        /// <summary>
        ///  计算孔洞标记线起始点
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="pDimDir"></param>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private XYZ GetDimStartPoint(XYZ direction, XYZ pDimDir)
        {
            // A null argument yields null, which callers treat as a reason to skip the opening.
            if (direction == null || pDimDir == null)
            {
                return null;
            }
            // The result is the horizontal unit perpendicular of pDimDir that makes at least 90
            // degrees with direction. Example: pDimDir (1,0,0) gives Z cross X = (0,1,0), which is
            // 45 degrees from (1,1,0), so it is flipped to (0,-1,0).
            XYZ pStart = XYZ.BasisZ.CrossProduct(pDimDir).Normalize();
            if (Geometry.LessThan(pStart.AngleTo(direction), Math.PI / 2))
            {
                pStart = pStart.Negate().Normalize();
            }
            return pStart;
        }
        #endregion
    }
}

/*
 * Collects wall openings for ducts, cable trays and pipes. For each member it gathers the
 * intersecting walls from every document in Documents, finds where the member's line crosses each
 * wall, and turns each crossing into a rectangular or circular DbOpeningBase appended to one
 * shared linked list. CollectOpenings runs the duct, cable tray and pipe passes in that order,
 * each behind its own progress window, and stops at the first pass that fails or is cancelled.
 * Opening sizes are corrected for the crossing angle by UpdateRenderResult, which calls the
 * AdjustCutGeometry overloads on RenderTrace; each concrete generator points RenderTrace at
 * itself, so it applies either the oblique-crossing formula or no change at all. Round duct and
 * pipe openings can be swapped for square ones when the public settings ask for it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using SeltaZo.Public;
using BraleTec.Public;
using SeltaZo.DbOpening;
using SeltaZo.OpeningProfile;
using NorvaDor;
using OpeningCore;
using OpeningCutting;
using OpeningModel;
using StringResources;

namespace WallOpeningGeneration
{
    /// <summary>
    /// 墙体开洞生成基类
    /// </summary>
    abstract class WallOpeningGeneratorBase : OpeningServiceBase
    {
        /// <summary>
        /// Hands docs and uiHandle straight to OpeningServiceBase; nothing else is set up here, so
        /// RenderTrace stays null until SetNextGenerator runs.
        /// </summary>
        protected WallOpeningGeneratorBase(ref List<Autodesk.Revit.DB.Document> docs, ZalreNor.WinForm.WindowHandle uiHandle) : base(ref docs, uiHandle)
        {
        }


        /// <summary>
        /// Generator whose AdjustCutGeometry overloads UpdateRenderResult calls. Both derived
        /// classes point it at themselves at the start of CollectOpenings, so the size correction
        /// always comes from the generator that started the run.
        /// </summary>
        WallOpeningGeneratorBase RenderTrace;

        /// <summary>
        /// 按夹角修正开洞尺寸
        /// </summary>
        public abstract void AdjustCutGeometry(double horAng, double width
            , double height, ref double verH);
        /// <summary>
        /// Applies any change that needs the whole result rather than a single size;
        /// UpdateRenderResult calls it last, after Radius and Clearance are final.
        /// </summary>
        public abstract void AdjustCutGeometry(ref OpeningParameters result);

        /// <summary>
        /// Must run before CollectOpenings reaches UpdateRenderResult; otherwise the call on a null
        /// RenderTrace throws, ConstructData catches it, and the whole collection returns false.
        /// </summary>
        public void SetNextGenerator(WallOpeningGeneratorBase trace)
        {
            RenderTrace = trace;
        }
        /// <summary>
        /// 收集风管、桥架、管道穿墙的开洞数据。
        /// </summary>
        /// <param name="mepData">机电构件的数据</param>
        /// <param name="opeingList">开洞数据对象</param>
        /// <param name="doc">操作数据库。</param>
        public virtual bool CollectOpenings(MEPData mepData, ref LinkedList<DbOpeningBase> opeingList, Autodesk.Revit.DB.Document doc)
        {
            // The three passes share opeingList. A false from any pass, whether from failure or
            // cancel, returns at once, so later passes never run and openings already appended
            // stay in the list.
            if (!TraceFuncDuct(mepData.m_lstDuct, mepData.m_lstInfos, ref opeingList, doc))
            {
                return false;
            }
            if (!TraceFuncCableTray(mepData.m_lstCableTray, mepData.m_lstInfos, ref opeingList, doc))
            {
                return false;
            }
            if (!TraceFuncPipe(mepData.m_lstPipe, mepData.m_lstInfos, ref opeingList, doc))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 碰风管的开洞逻辑。
        /// </summary>
        /// <param name="elmList">需要碰撞的元素</param>
        /// <param name="lstPointSort">点位信息。</param>
        /// <param name="opeingList">开洞对象存储List链表。</param>
        /// <param name="doc">数据库信息</param>
        /// <returns>返回操作成功与否</returns>
        private bool TraceFuncDuct(List<Duct> elmList, List<PointSort> lstPointSort, ref LinkedList<DbOpeningBase> opeingList, Autodesk.Revit.DB.Document doc)
        {
            // One progress step per duct, counting ducts that hit no wall, so the bar reaches its
            // end after the last duct.
            WelviVio.ProgressBar.ProgressBarForm progress = new WelviVio.ProgressBar.ProgressBarForm(elmList.Count, System.Windows.Forms.ProgressBarStyle.Blocks, true);
            try
            {
                progress.Text = StringTable.GetString(2010);

                progress.ShowInTaskbar = false;
                // The progress window is owned by the host window when its handle is non-zero, and
                // otherwise is shown free-standing.
                if (ParentWindow.Handle != System.IntPtr.Zero) progress.Show(ParentWindow); else progress.Show();
                List<Wall> lstWalls = new List<Wall>();
                foreach (Duct dt in elmList)
                {
                    // Walls are gathered from every document in Documents, so one duct can collect
                    // walls from several models before ConstructData handles them together.
                    foreach (var linkDoc in Documents)
                    {
                        lstWalls.AddRange(OpeningCutHelper.GetIntersectingElements<Wall>(dt, linkDoc, BuiltInCategory.OST_Walls));
                    }
                    // A duct that crosses no wall only advances the bar; the stop flag is not
                    // checked on this path.
                    if (0 == lstWalls.Count)
                    {
                        progress.RefreshProgressBar();
                        continue;
                    }
                    if (!ConstructData(lstWalls, dt, lstPointSort, ref opeingList, doc))
                    {
                        progress.Dispose();
                        return false;
                    }
                    // lstWalls is reused across ducts, so it must be cleared after each one;
                    // otherwise a later duct would also be cut against the walls of earlier ducts.
                    lstWalls.Clear();
                    progress.RefreshProgressBar();
                    // Cancelling returns false, which makes CollectOpenings skip the cable tray
                    // and pipe passes.
                    if (progress.m_stopTag)
                    {
                        return false;
                    }
                }
                progress.Dispose();
            }
            catch (System.Exception ex)
            {
                progress.Dispose();
                // Only the duct pass logs the exception message; the cable tray and pipe passes
                // return false without logging.
                ExceptionLog.WriteLog(ex.Message, true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 碰桥架的开洞逻辑
        /// </summary>
        /// <param name="elmList">需要碰撞的元素</param>
        /// <param name="lstPointSort">点位信息。</param>
        /// <param name="opeingList">开洞对象存储List链表。</param>
        /// <param name="doc">数据库信息</param>
        /// <returns>返回操作成功与否</returns>
        private bool TraceFuncCableTray(List<CableTray> elmList, List<PointSort> lstPointSort, ref LinkedList<DbOpeningBase> opeingList, Autodesk.Revit.DB.Document doc)
        {
            // Same flow as the duct pass, using cable trays and their own title string.
            WelviVio.ProgressBar.ProgressBarForm progress = new WelviVio.ProgressBar.ProgressBarForm(elmList.Count, System.Windows.Forms.ProgressBarStyle.Blocks, true);
            try
            {
                progress.Text = StringTable.GetString(2030);

                progress.ShowInTaskbar = false;
                if (ParentWindow.Handle != System.IntPtr.Zero) progress.Show(ParentWindow); else progress.Show();
                List<Wall> lstWalls = new List<Wall>();
                foreach (CableTray cableTray in elmList)
                {
                    foreach (var linkDoc in Documents)
                    {
                        lstWalls.AddRange(OpeningCutHelper.GetIntersectingElements<Wall>(cableTray, linkDoc, BuiltInCategory.OST_Walls));
                    }
                    if (0 == lstWalls.Count)
                    {
                        progress.RefreshProgressBar();
                        continue;
                    }
                    if (!ConstructData(lstWalls, cableTray, lstPointSort, ref opeingList, doc))
                    {
                        progress.Dispose();
                        return false;
                    }
                    lstWalls.Clear();
                    progress.RefreshProgressBar();
                    if (progress.m_stopTag)
                    {
                        return false;
                    }
                }
                progress.Dispose();
            }
            catch (System.Exception)
            {
                // The exception is swallowed here, and only the false result reports the failure.
                progress.Dispose();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 碰水管的开洞逻辑
        /// </summary>
        /// <param name="elmList">需要碰撞的元素</param>
        /// <param name="lstPointSort">点位信息。</param>
        /// <param name="opeingList">开洞对象存储List链表。</param>
        /// <param name="doc">数据库信息</param>
        /// <returns>返回操作成功与否</returns>
        private bool TraceFuncPipe(List<Pipe> elmList, List<PointSort> lstPointSort, ref LinkedList<DbOpeningBase> opeingList, Autodesk.Revit.DB.Document doc)
        {
            WelviVio.ProgressBar.ProgressBarForm progress = new WelviVio.ProgressBar.ProgressBarForm(elmList.Count, System.Windows.Forms.ProgressBarStyle.Blocks, true);
            try
            {
                progress.Text = StringTable.GetString(2054);

                progress.ShowInTaskbar = false;
                if (ParentWindow.Handle != System.IntPtr.Zero) progress.Show(ParentWindow); else progress.Show();
                List<Wall> lstWalls = new List<Wall>();
                foreach (Pipe pipe in elmList)
                {
                    foreach (var linkDoc in Documents)
                    {
                        lstWalls.AddRange(OpeningCutHelper.GetIntersectingElements<Wall>(pipe, linkDoc, BuiltInCategory.OST_Walls));
                    }
                    if (0 == lstWalls.Count)
                    {
                        progress.RefreshProgressBar();
                        // Unlike the duct and cable tray passes, the pipe pass also checks the
                        // stop flag when a pipe hits no wall, so a cancel takes effect even during
                        // a run of pipes with no crossings.
                        if (progress.m_stopTag)
                        {
                            return false;
                        }
                        continue;
                    }
                    if (!ConstructData(lstWalls, pipe, lstPointSort, ref opeingList, doc))
                    {
                        progress.Dispose();
                        return false;
                    }
                    lstWalls.Clear();
                    progress.RefreshProgressBar();
                    if (progress.m_stopTag)
                    {
                        return false;
                    }
                }
                progress.Dispose();

            }
            catch (System.Exception)
            {
                progress.Dispose();
                return false;
            }
            return true;
        }
        /// <summary>
        /// 组织开洞数据
        /// </summary>
        /// <param name="element">机电构件对象</param>
        /// <param name="lstPointSort">点位对象列表</param>
        /// <param name="opeingList">开洞对象</param>
        /// <param name="doc">数据库</param>
        bool ConstructData(List<Wall> lstWalls, Autodesk.Revit.DB.Element element, List<PointSort> lstPointSort, ref LinkedList<DbOpeningBase> opeingList, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                // When a member has no line, ConstructData returns false, which ends the whole
                // pass and not just this member.
                Line line = OpeningCutHelper.GetElementLine(element, doc);
                if (null == line)
                {
                    return false;
                }
                foreach (Wall wall in lstWalls)
                {
                   // Curtain and stacked walls get no opening; they are skipped before any
                   // intersection is computed.
                   if ((wall.WallType.Kind == Autodesk.Revit.DB.WallKind.Curtain || wall.WallType.Kind == Autodesk.Revit.DB.WallKind.Stacked))
                    {
                        continue;
                    }
                    // A wall can be crossed at more than one point; each non-null point becomes
                    // its own opening.
                    foreach (XYZ po in OpeningCutHelper.GetCurveIntersections(line, wall, doc))
                    {
                        if (null == po)
                        {
                            continue;
                        }
                        // A fresh result, dbOpen and profile are made for each crossing point, so
                        // nothing from an earlier point carries over.
                        OpeningParameters result = new OpeningParameters();
                        DbOpeningBase dbOpen = null;
                        OpeningProfileBase profile = null;
                        if ((element as Autodesk.Revit.DB.Mechanical.Duct) != null)
                        {
                            // A duct whose type parameter value string differs from string 566
                            // gets a rectangular opening; a duct whose value matches it goes to
                            // the circular branch below.
                            if ((element as Autodesk.Revit.DB.Mechanical.Duct).get_Parameter(
                                BuiltInParameter.ELEM_TYPE_PARAM).AsValueString()
                                != StringTable.GetString(566))
                            {
                                dbOpen = new DbRectWallOpening();
                                // When BuildCutContext fails, only this point is skipped; the
                                // other crossings of this wall and of later walls still go on.
                                if (!OpeningCutHelper.BuildCutContext(ref dbOpen, ref result, po, wall, element, lstPointSort, OpeningProfileBase.WallPageData, doc))
                                {
                                    continue;
                                }
                                // Adjusts Radius by the horizontal crossing angle and Clearance by
                                // the vertical one before they are read as the cut width and
                                // height.
                                UpdateRenderResult(ref result, 0.0);
                                profile = new OpeningProfileRect();
                                OpeningProfileRect tempProfile = profile as OpeningProfileRect;
                                tempProfile.m_cutHeight = result.Clearance;
                                tempProfile.m_cutWidth = result.Radius;
                                tempProfile.m_cutElement = element;

                                // DuctValue and combineTolerance are read from the settings in
                                // millimetres and converted to feet, Revit's internal length unit,
                                // before CopyToProfile and CopyToOpening take them from result.
                                result.LeftOffset = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(OpeningProfileBase.WallPageData.DuctValue));
                                result.Width = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(OpeningProfileBase.PublicPageData.combineTolerance));
                                OpeningCutHelper.CopyToProfile(ref profile, result);
                                OpeningCutHelper.CopyToOpening(result, ref dbOpen, profile);
                            }
                            else
                            {
                                dbOpen = new DbCircleWallOpening();
                                if (!OpeningCutHelper.BuildCutContext(ref dbOpen, ref result, po, wall, element, lstPointSort, OpeningProfileBase.WallPageData, doc))
                                {
                                    continue;
                                }
                                // The first correction runs on the sizes BuildCutContext set. Then
                                // Radius and Clearance are both reset to Depth and corrected
                                // again, so the second call decides their final values. With
                                // DefaultWallOpeningGenerator, the first call has also replaced
                                // BasePoint with Direction, and the second call measures its
                                // angles from that.
                                UpdateRenderResult(ref result, 0.0);
                                result.Radius = result.Clearance = result.Depth;
                                UpdateRenderResult(ref result, 0.0);
                                profile = new OpeningProfileCircle();
                                OpeningProfileCircle tempProfile = profile as OpeningProfileCircle;
                                // The diameter is Depth itself, which neither
                                // DefaultWallOpeningGenerator nor NullWallOpeningGenerator
                                // changes, so a round duct's circle is not widened for the
                                // crossing angle.
                                tempProfile.m_dCutDiameter = result.Depth;
                                tempProfile.m_cutElement = element;
                                result.LeftOffset = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(OpeningProfileBase.WallPageData.DuctValue));
                                result.Width = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(OpeningProfileBase.PublicPageData.combineTolerance));
                                OpeningCutHelper.CopyToProfile(ref profile, result);
                                OpeningCutHelper.CopyToOpening(result, ref dbOpen, profile);
                                // dx is the transValue setting in feet. When checkTrans is 1 and
                                // Geometry.Lessthan_Or_Equal(dx, diameter) holds, the circle just
                                // built is replaced by a square whose side equals the diameter.
                                double dx = Assist.AssistFunc.mmToFeet(double.Parse(OpeningProfileBase.PublicPageData.transValue));
                                if (OpeningProfileBase.PublicPageData.checkTrans == 1 && Geometry.Lessthan_Or_Equal(dx, tempProfile.m_dCutDiameter))
                                {
                                    // The replacement is filled by hand rather than through
                                    // CopyToProfile and CopyToOpening. Its profile keeps the
                                    // circle's directions, penetration thickness and position, its
                                    // text, type and host fields come straight from result, and
                                    // the circular dbOpen built above is dropped.
                                    dbOpen = new SeltaZo.DbOpening.DbRectWallOpening();
                                    SeltaZo.OpeningProfile.OpeningProfileBase profileBase = new SeltaZo.OpeningProfile.OpeningProfileRect();
                                    SeltaZo.OpeningProfile.OpeningProfileRect rectProfile = profileBase as SeltaZo.OpeningProfile.OpeningProfileRect;
                                    rectProfile.m_cutHeight = rectProfile.m_cutWidth = tempProfile.m_dCutDiameter;
                                    rectProfile.m_cutElement = element;
                                    dbOpen.m_profile = profileBase;
                                    dbOpen.m_strCutElementId = result.SizeText;
                                    dbOpen.m_strCutUniqueId = result.Description;
                                    // SetOpeningDistances runs once the profile and the two id
                                    // strings are in place; the remaining fields are set after it.
                                    OpeningCutHelper.SetOpeningDistances(ref dbOpen, doc);
                                    dbOpen.m_profile.m_directionCutObj = profile.m_directionCutObj;
                                    dbOpen.m_profile.m_directionCutObj = profile.m_directionCutObj;
                                    dbOpen.m_profile.m_directionProfile = profile.m_directionProfile;
                                    dbOpen.m_profile.m_dPenetrationThickness = profile.m_dPenetrationThickness;
                                    dbOpen.m_profile.m_position = profile.m_position;
                                    dbOpen.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
                                    // result.Tolerance is stored as the host width; it is the same
                                    // value UpdateRenderResult passes as the width term of the
                                    // angle correction.
                                    dbOpen.m_dHostWidth = result.Tolerance;
                                    dbOpen.m_eCutObject = result.CutObjectType;
                                    dbOpen.m_eHostObject = result.HostObjectType;
                                    dbOpen.m_eSpeciality = result.Speciality;
                                    dbOpen.m_strAxisX = result.OpeningName;
                                    dbOpen.m_strAxisY = result.HostName;
                                    dbOpen.m_strCutElementId = result.SizeText;
                                    dbOpen.m_strCutUniqueId = result.Description;
                                    dbOpen.m_strFloorPlan = result.Comments;
                                    // Each swapped opening gets a new m_strGuid of its own.
                                    dbOpen.m_strGuid = System.Guid.NewGuid().ToString();
                                    dbOpen.m_strHostUniqueId = result.ViewName;
                                }
                            }
                        }
                        else if ((element as Autodesk.Revit.DB.Electrical.CableTray) != null)
                        {
                            // Cable trays always get a rectangular opening, built like the
                            // rectangular duct case except that the left offset comes from
                            // CableTrayValue.
                            dbOpen = new DbRectWallOpening();
                            if (!OpeningCutHelper.BuildCutContext(ref dbOpen, ref result, po, wall, element, lstPointSort, OpeningProfileBase.WallPageData, doc))
                            {
                                continue;
                            }
                            UpdateRenderResult(ref result, 0.0);
                            profile = new OpeningProfileRect();
                            OpeningProfileRect tempProfile = profile as OpeningProfileRect;
                            tempProfile.m_cutHeight = result.Clearance;
                            tempProfile.m_cutWidth = result.Radius;
                            tempProfile.m_cutElement = element;
                            result.LeftOffset = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(OpeningProfileBase.WallPageData.CableTrayValue));
                            result.Width = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(OpeningProfileBase.PublicPageData.combineTolerance));
                            OpeningCutHelper.CopyToProfile(ref profile, result);
                            OpeningCutHelper.CopyToOpening(result, ref dbOpen, profile);
                        }
                        else if ((element as Autodesk.Revit.DB.Plumbing.Pipe) != null)
                        {
                            // Pipes always start as circles. The profile is created before
                            // BuildCutContext, so a skipped point simply discards it.
                            dbOpen = new DbCircleWallOpening();
                            profile = new OpeningProfileCircle();
                            if (!OpeningCutHelper.BuildCutContext(ref dbOpen, ref result, po, wall, element, lstPointSort, OpeningProfileBase.WallPageData, doc))
                            {
                                continue;
                            }
                            // Unlike the round duct, the pipe sets Radius and Clearance to Depth
                            // before a single correction, so Radius ends as Depth widened for the
                            // horizontal angle.
                            result.Radius = result.Clearance = result.Depth;
                            UpdateRenderResult(ref result, 0.0);
                            // The extension distance is looked up from Depth before Depth is
                            // overwritten below, so it depends on the uncorrected size; it is then
                            // converted from millimetres to feet.
                            double TpTransValue = OpeningProfileBase.GetExtendDist(result.Depth, OpeningProfileBase.WallPageData);
                            result.LeftOffset = Assist.AssistFunc.mmToFeet(TpTransValue);
                            OpeningProfileCircle tempProfile = profile as OpeningProfileCircle;
                            // Depth and the diameter both take the corrected Radius. For example,
                            // with DefaultWallOpeningGenerator, Depth 0.5, Tolerance 1.0 and a
                            // horizontal angle of π/4 give Radius = 1.0/1 + 0.5/0.7071 ≈ 1.707,
                            // which becomes the diameter.
                            tempProfile.m_dCutDiameter = result.Depth = result.Radius;
                            tempProfile.m_cutElement = element;
                            result.Width = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(OpeningProfileBase.PublicPageData.combineTolerance));
                            OpeningCutHelper.CopyToProfile(ref profile, result);
                            OpeningCutHelper.CopyToOpening(result, ref dbOpen, profile);
                            // Same square-swap test as the round duct, but here it is applied to
                            // the angle-corrected diameter, so a pipe crossing at a slant can
                            // reach the transValue threshold when its straight size would not.
                            double dx = Assist.AssistFunc.mmToFeet(double.Parse(OpeningProfileBase.PublicPageData.transValue));
                            if (OpeningProfileBase.PublicPageData.checkTrans == 1 && Geometry.Lessthan_Or_Equal(dx, tempProfile.m_dCutDiameter))
                            {
                                dbOpen = new SeltaZo.DbOpening.DbRectWallOpening();
                                SeltaZo.OpeningProfile.OpeningProfileBase profileBase = new SeltaZo.OpeningProfile.OpeningProfileRect();
                                SeltaZo.OpeningProfile.OpeningProfileRect rectProfile = profileBase as SeltaZo.OpeningProfile.OpeningProfileRect;
                                rectProfile.m_cutHeight = rectProfile.m_cutWidth = tempProfile.m_dCutDiameter;
                                rectProfile.m_cutElement = element;
                                dbOpen.m_profile = profileBase;
                                dbOpen.m_strCutElementId = result.SizeText;
                                dbOpen.m_strCutUniqueId = result.Description;
                                OpeningCutHelper.SetOpeningDistances(ref dbOpen, doc);
                                dbOpen.m_profile.m_directionCutObj = profile.m_directionCutObj;
                                dbOpen.m_profile.m_directionCutObj = profile.m_directionCutObj;
                                dbOpen.m_profile.m_directionProfile = profile.m_directionProfile;
                                dbOpen.m_profile.m_dPenetrationThickness = profile.m_dPenetrationThickness;
                                dbOpen.m_profile.m_position = profile.m_position;
                                dbOpen.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
                                dbOpen.m_dHostWidth = result.Tolerance;
                                dbOpen.m_eCutObject = result.CutObjectType;
                                dbOpen.m_eHostObject = result.HostObjectType;
                                dbOpen.m_eSpeciality = result.Speciality;
                                dbOpen.m_strAxisX = result.OpeningName;
                                dbOpen.m_strAxisY = result.HostName;
                                dbOpen.m_strCutElementId = result.SizeText;
                                dbOpen.m_strCutUniqueId = result.Description;
                                dbOpen.m_strFloorPlan = result.Comments;
                                dbOpen.m_strGuid = System.Guid.NewGuid().ToString();
                                dbOpen.m_strHostUniqueId = result.ViewName;
                            }
                        }
                        // Each crossing that passed BuildCutContext is appended here, whether it
                        // is the first opening built or its square replacement.
                        opeingList.AddLast(dbOpen);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception abandons the remaining walls and points of this member and returns
                // false, which ends the current pass; openings already appended stay in
                // opeingList.
                ExceptionLog.WriteLog(ex.Message, true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 将风管、水管、电管的结果修正到正确的洞的位置上。
        /// </summary>
        /// <param name="result">开洞数据结果对象</param>
        void UpdateRenderResult(ref OpeningParameters result, double dDegree)
        {
            XYZ basePoint = result.BasePoint;
            XYZ direction = result.Direction;
            XYZ endPoint = result.EndPoint;
            // The horizontal and vertical angles are taken from the member's base point, direction
            // and end point as held in result.
            double horAng = CommonInterface.GetPipe2WallHAng(basePoint, direction, endPoint);
            double verAng = CommonInterface.GetPipe2WallVAng(basePoint, direction, endPoint);
            // Angles above π/2 are folded to π minus the angle, so values from 0 to π map into 0
            // to π/2; for example, 2.5 rad becomes about 0.64 rad. A member running either way
            // along its line therefore gets the same correction.
            if (Geometry.LessThan(Math.PI / 2, verAng))
            {
                verAng = Math.PI - verAng;
            }
            if (Geometry.LessThan(Math.PI / 2, horAng))
            {
                horAng = Math.PI - horAng;
            }
            // Radius is corrected with the horizontal angle and Clearance with the vertical one,
            // both using Tolerance as the width term; each call gets the old size by value and
            // writes the new one back into the same field.
            RenderTrace.AdjustCutGeometry(horAng, result.Tolerance, result.Radius, ref result.Radius);
            RenderTrace.AdjustCutGeometry(verAng, result.Tolerance, result.Clearance, ref result.Clearance);
            // The whole-result overload runs last, after both sizes are final.
            RenderTrace.AdjustCutGeometry(ref result);
        }
    }
}

namespace WallOpeningDefaults
{
    using WallOpeningGeneration;

    /// <summary>
    /// 默认的墙体开洞生成策略，按夹角修正开洞尺寸
    /// </summary>
    class DefaultWallOpeningGenerator : WallOpeningGeneratorBase
    {
        public DefaultWallOpeningGenerator(ref List<Autodesk.Revit.DB.Document> docs, ZalreNor.WinForm.WindowHandle uiHandle) : base(ref docs, uiHandle)
        {
        }

        public override bool CollectOpenings(MEPData mepData, ref LinkedList<DbOpeningBase> opeingList, Autodesk.Revit.DB.Document doc)
        {
            // Points RenderTrace at this generator before the base pass runs, so
            // UpdateRenderResult uses the angle formula below.
            SetNextGenerator(this);
            return base.CollectOpenings(mepData, ref opeingList, doc);
        }

        public override void AdjustCutGeometry(ref OpeningParameters result)
        {
            // Replaces BasePoint with Direction. Later UpdateRenderResult calls on the same
            // result, such as the second one for round ducts, read this replaced BasePoint.
            result.BasePoint = result.Direction;
        }
        public override void AdjustCutGeometry(double horAng, double width, double height, ref double verH)
        {
            // At 0 the tangent and sine are zero and the formula would divide by zero, so the size
            // is left as it is. At π/2 the formula gives width·0 + height/1 = height, the same
            // value, so returning early changes nothing.
            if (Geometry.IsEqual(horAng, 0.0)
                || Geometry.IsEqual(Math.PI / 2, horAng))
            {
                return;
            }
            // With width the host width and height the member size, this is the length along the
            // wall that covers a member crossing at angle a on both faces. For example, width 0.5,
            // height 1.0 and a = π/6 give 0.5/0.5774 + 1.0/0.5 ≈ 0.866 + 2.0 = 2.866.
            verH = width / Math.Tan(horAng) + height / Math.Sin(horAng);
        }
    }
}

namespace WallOpeningNoOp
{
    using WallOpeningGeneration;

    /// <summary>
    /// 不修正开洞尺寸与位置的墙体开洞生成策略
    /// </summary>
    class NullWallOpeningGenerator : WallOpeningGeneratorBase
    {
        public NullWallOpeningGenerator(ref List<Autodesk.Revit.DB.Document> docs, ZalreNor.WinForm.WindowHandle uiHandle) : base(ref docs, uiHandle)
        {
        }

        public override bool CollectOpenings(MEPData mepData, ref LinkedList<DbOpeningBase> opeingList, Autodesk.Revit.DB.Document doc)
        {
            // Points RenderTrace at this generator, whose overloads do nothing, so the openings
            // keep the sizes from BuildCutContext and the fixed reset-to-Depth steps.
            SetNextGenerator(this);
            return base.CollectOpenings(mepData, ref opeingList, doc);
        }

        /// <summary>
        /// Empty: Radius, Clearance and BasePoint pass through unchanged, so rectangles use the
        /// member's straight sizes.
        /// </summary>
        public override void AdjustCutGeometry(ref OpeningParameters result)
        {
        }
        public override void AdjustCutGeometry(double horAng, double width, double height, ref double verH)
        {
        }
    }
}

/*
 * Finds where ducts, cable trays and pipes pass through floors in the host and linked documents,
 * and turns each crossing point into a floor opening record appended to one shared list.
 * CollectOpenings runs the three element kinds in that order and stops at the first phase that
 * fails or is cancelled. Each per-kind method shows its own progress window, gathers the
 * intersecting floors from every stored document for each element, and hands them to
 * OpeningGeneral. OpeningGeneral picks a round or rectangular opening by element kind and duct
 * shape, sizes it from the element, the floor and the page settings, and may swap a large round
 * opening for a square one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.DB;

using OpeningModel;
using WelviVio.ProgressBar;
using BraleTec.Public;
using SeltaZo.DbOpening;
using NorvaDor;
using Assist;
using SeltaZo.OpeningProfile;
using SeltaZo.Public;
using OpeningCutting;
using OpeningCore;
using ZalreNor.Math;

namespace FloorOpenings
{
    /// <summary>
    /// Floor-specific opening service that relies on the base class for the stored document list
    /// and the owner window used to parent the progress forms.
    /// </summary>
    class FloorOpeningCollector : OpeningServiceBase
    {
        /// <summary>
        /// Hands both values to the base unchanged; this class keeps no state of its own, so every
        /// document in that list is searched for floors.
        /// </summary>
        public FloorOpeningCollector(ref List<Autodesk.Revit.DB.Document> docs, ZalreNor.WinForm.WindowHandle uiHandle) : base(ref docs, uiHandle)
        {
        }

        /// <summary>
        /// Results accumulate in resultData across all three phases, so duct openings come first,
        /// then cable trays, then pipes. On a false return the list keeps whatever was added before
        /// the failure or cancel. The same m_lstInfos list is passed to every phase as the host
        /// point data.
        /// </summary>
        public override bool CollectOpenings(MEPData sdata, ref LinkedList<DbOpeningBase> resultData, Document doc)
        {
            //风管
            if (!CreateOpeningDucts(sdata.m_lstDuct, sdata.m_lstInfos, ref resultData, doc))
            {
                return false;
            }

            //桥架
            if (!CreateOpeningCableTray(sdata.m_lstCableTray, sdata.m_lstInfos, ref resultData, doc))
            {
                return false;
            }

            //管道
            if (!CreateOpeningPipe(sdata.m_lstPipe, sdata.m_lstInfos, ref resultData, doc))
            {
                return false;
            }
            // True only when all three phases finished without failure or cancel.
            return true;
        }

        /// <summary>
        /// Processes ducts one at a time: collects every floor the duct meets in each stored
        /// document, skips ducts that meet none, and sends the rest to OpeningGeneral. Returns
        /// false when OpeningGeneral fails, the user stops the progress window, or an exception is
        /// caught and logged.
        /// </summary>
        private bool CreateOpeningDucts(List<Autodesk.Revit.DB.Mechanical.Duct> entityList, List<PointSort> hostPoints, ref LinkedList<DbOpeningBase> openingInfos, Document doc)
        {
            // The bar's maximum is the element count and it advances once per duct, including
            // ducts with no floors, so with 10 ducts it reaches 10 at the end.
            ProgressBarForm bar = new ProgressBarForm(entityList.Count, ProgressBarStyle.Blocks, true);
            try
            {
                bar.Text = "与楼板/零件的交点位置开洞";
                bar.ShowInTaskbar = false;
                // A zero handle means no owner window is known, so the progress form is shown
                // unowned instead of parented.
                if (ParentWindow.Handle != System.IntPtr.Zero) bar.Show(ParentWindow); else bar.Show();

                // Reused across iterations; it is cleared after each duct that had floors, and is
                // already empty when the skip branch runs.
                List<Autodesk.Revit.DB.Floor> floors = new List<Autodesk.Revit.DB.Floor>();
                foreach (Autodesk.Revit.DB.Mechanical.Duct sourceElement in entityList)
                {
                    foreach (var linkDoc in Documents)
                    {
                        // Floors from all documents are pooled, so one duct crossing two floors in
                        // different linked models yields openings for both.
                        floors.AddRange(OpeningCutHelper.GetIntersectingElements<Autodesk.Revit.DB.Floor>(sourceElement, linkDoc, BuiltInCategory.OST_Floors));
                    }

                    if (floors.Count == 0)
                    {
                        bar.RefreshProgressBar(); continue;
                    }

                    // A failure here aborts the whole duct phase, and CollectOpenings then skips
                    // cable trays and pipes.
                    if (!OpeningGeneral(floors, sourceElement, hostPoints, ref openingInfos, doc))
                    {
                        bar.Dispose();
                        return false;
                    }
                    floors.Clear();
                    bar.RefreshProgressBar();
                    // The stop flag is checked only after a duct that reached OpeningGeneral;
                    // ducts skipped for having no floors do not check it.
                    if (bar.m_stopTag)
                    {
                        return false;
                    }
                }
                bar.Dispose();
                return true;
            }
            catch (Exception err)
            {
                bar.Dispose();
                // Unlike the cable tray and pipe phases, this catch logs the message before
                // returning false.
                ExceptionLog.WriteLog(err.Message, true);
                return false;
            }
        }

        /// <summary>
        /// 创建桥架与楼板的交点
        /// </summary>
        /// <param name="cableTrays">桥架列表</param>
        /// <param name="hostPoints">洞口标高和偏移列表（动态数据）</param>
        /// <param name="openingInfos">返还洞口列表</param>
        private bool CreateOpeningCableTray(List<Autodesk.Revit.DB.Electrical.CableTray> cableTrays, List<PointSort> hostPoints, ref LinkedList<DbOpeningBase> openingInfos, Document doc)
        {
            // Same flow as the duct phase, applied to cable trays; the bar again ticks once per
            // tray.
            ProgressBarForm bar = new ProgressBarForm(cableTrays.Count, ProgressBarStyle.Blocks, true);
            try
            {
                bar.Text = "与楼板/零件的交点位置开洞";
                bar.ShowInTaskbar = false;
                if (ParentWindow.Handle != System.IntPtr.Zero) bar.Show(ParentWindow); else bar.Show();

                List<Autodesk.Revit.DB.Floor> floors = new List<Autodesk.Revit.DB.Floor>();
                foreach (Autodesk.Revit.DB.Electrical.CableTray sourceElement in cableTrays)
                {
                    foreach (var linkDoc in Documents)
                    {
                        floors.AddRange(OpeningCutHelper.GetIntersectingElements<Autodesk.Revit.DB.Floor>(sourceElement, linkDoc, BuiltInCategory.OST_Floors));
                    }

                    if (floors.Count == 0)
                    {
                        bar.RefreshProgressBar(); continue;
                    }

                    if (!OpeningGeneral(floors, sourceElement, hostPoints, ref openingInfos, doc))
                    {
                        bar.Dispose();
                        return false;
                    }
                    floors.Clear();
                    bar.RefreshProgressBar();
                    if (bar.m_stopTag)
                    {
                        return false;
                    }
                }
                bar.Dispose();
                return true;
            }
            catch (Exception)
            {
                // Exceptions in this phase produce no log entry; the caller only sees false.
                bar.Dispose();
                return false;
            }
        }

        /// <summary>
        /// 创建管道与楼板的交点
        /// </summary>
        /// <param name="pipes">管道列表</param>
        /// <param name="hostPoints">洞口标高和偏移列表（动态数据）</param>
        /// <param name="openingInfos">返还洞口列表</param>
        private bool CreateOpeningPipe(List<Autodesk.Revit.DB.Plumbing.Pipe> pipes, List<PointSort> hostPoints, ref LinkedList<DbOpeningBase> openingInfos, Document doc)
        {
            // Same flow as the duct and cable tray phases, applied to pipes, the last phase
            // CollectOpenings runs.
            ProgressBarForm bar = new ProgressBarForm(pipes.Count, ProgressBarStyle.Blocks, true);
            try
            {
                bar.Text = "与楼板/零件的交点位置开洞";
                bar.ShowInTaskbar = false;
                if (ParentWindow.Handle != System.IntPtr.Zero) bar.Show(ParentWindow); else bar.Show();

                List<Autodesk.Revit.DB.Floor> floors = new List<Autodesk.Revit.DB.Floor>();
                foreach (Autodesk.Revit.DB.Plumbing.Pipe sourceElement in pipes)
                {
                    foreach (var linkDoc in Documents)
                    {
                        floors.AddRange(OpeningCutHelper.GetIntersectingElements<Autodesk.Revit.DB.Floor>(sourceElement, linkDoc, BuiltInCategory.OST_Floors));
                    }

                    if (floors.Count == 0)
                    {
                        bar.RefreshProgressBar(); continue;
                    }

                    if (!OpeningGeneral(floors, sourceElement, hostPoints, ref openingInfos, doc))
                    {
                        bar.Dispose();
                        return false;
                    }
                    floors.Clear();
                    bar.RefreshProgressBar();
                    if (bar.m_stopTag)
                    {
                        return false;
                    }
                }
                bar.Dispose();
                return true;
            }
            catch (Exception)
            {
                // As with cable trays, a caught exception here only yields false, with nothing
                // logged.
                bar.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Builds opening records for one MEP element against each floor it meets, one record per
        /// intersection point, appending them to openingInfos. Points without a usable cut context
        /// are skipped silently; a missing element line or a logged exception makes it return
        /// false, leaving records appended so far in the list.
        /// </summary>
        private bool OpeningGeneral(List<Autodesk.Revit.DB.Floor> floors, Autodesk.Revit.DB.Element sourceElement, List<PointSort> hostPoints, ref LinkedList<DbOpeningBase> openingInfos, Document doc)
        {
            try
            {
                // The element's line is what gets intersected with each floor; without it no point
                // can be found, so the element fails outright rather than being skipped.
                var sourceCurve = OpeningCutHelper.GetElementLine(sourceElement, doc);
                if (sourceCurve == null)
                {
                    return false;
                }

                #region 设置洞口参数

                foreach (var host in floors)
                {
                    // Null means this floor gives no points and the loop moves to the next floor.
                    // A curve crossing a floor may yield several points, and each becomes its own
                    // opening.
                    var lstPoints = CommonInterface.GetCvIntersect2FloorPoints(sourceCurve, host);

                    if (lstPoints == null)
                    {
                        continue;
                    }

                    foreach (XYZ point in lstPoints)
                    {
                        if (point == null)
                        {
                            continue;
                        }

                        // Fresh per point: BuildCutContext fills this with the sizes, names and
                        // ids that later lines copy into the profile and the opening record.
                        OpeningParameters resultProfile = new OpeningParameters();

                        DbOpeningBase dbOpeningBase = null;
                        OpeningProfileBase openingProfile = null;

                        //与楼板交点计算开洞
                        if (sourceElement is Autodesk.Revit.DB.Mechanical.Duct)
                        {
                            // Ducts whose type value string is anything other than the round label
                            // get a rectangular opening; only exactly matching round ducts take
                            // the circle branch.
                            if ((sourceElement as Autodesk.Revit.DB.Mechanical.Duct).get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString() != "圆形")
                            {
                                dbOpeningBase = new DbRectFloorOpening();
                                // When the cut context cannot be built for this point, no opening
                                // is added and the loop moves to the next point.
                                if (!OpeningCutHelper.BuildCutContext(ref dbOpeningBase, ref resultProfile, point, host, sourceElement, hostPoints, OpeningProfileBase.FloorPageData, doc))
                                {
                                    continue;
                                }
                                openingProfile = new OpeningProfileRect();
                                var rectProfile = openingProfile as OpeningProfileRect;
                                // Rectangular cut height comes from Clearance and width from
                                // Radius, as filled by BuildCutContext; the angle is carried into
                                // the profile as well.
                                rectProfile.m_cutHeight = resultProfile.Clearance;
                                rectProfile.m_cutWidth = resultProfile.Radius;
                                rectProfile.m_cutElement = sourceElement;
                                rectProfile.m_angle = resultProfile.Angle;
                                // The extra offset for ducts is a fixed page setting in
                                // millimetres, converted to feet; Width carries the combine
                                // tolerance, likewise converted.
                                resultProfile.LeftOffset = Convert.ToDouble(OpeningProfileBase.FloorPageData.DuctValue).mmToFeet();
                                resultProfile.Width = Convert.ToDouble(OpeningProfileBase.PublicPageData.combineTolerance).mmToFeet();
                                // The profile is filled first and then handed to CopyToOpening, so
                                // the opening record is built from the completed profile.
                                OpeningCutHelper.CopyToProfile(ref openingProfile, resultProfile);
                                OpeningCutHelper.CopyToOpening(resultProfile, ref dbOpeningBase, openingProfile);
                            }
                            else
                            {
                                dbOpeningBase = new DbCircleFloorOpening();
                                if (!OpeningCutHelper.BuildCutContext(ref dbOpeningBase, ref resultProfile, point, host, sourceElement, hostPoints, OpeningProfileBase.FloorPageData, doc))
                                {
                                    continue;
                                }
                                openingProfile = new OpeningProfileCircle();
                                var circleProfile = openingProfile as OpeningProfileCircle;
                                // Round ducts use Depth from the cut context as the circle
                                // diameter.
                                circleProfile.m_dCutDiameter = resultProfile.Depth;
                                circleProfile.m_cutElement = sourceElement;

                                resultProfile.LeftOffset = Convert.ToDouble(OpeningProfileBase.FloorPageData.DuctValue).mmToFeet();
                                resultProfile.Width = Convert.ToDouble(OpeningProfileBase.PublicPageData.combineTolerance).mmToFeet();
                                OpeningCutHelper.CopyToProfile(ref openingProfile, resultProfile);
                                OpeningCutHelper.CopyToOpening(resultProfile, ref dbOpeningBase, openingProfile);

                                //生成方形洞口
                                double squarelength = double.Parse(OpeningProfileBase.PublicPageData.transValue).mmToFeet();
                                // Only when conversion is switched on (checkTrans equals 1) and
                                // the threshold does not exceed the diameter is the circle opening
                                // replaced.
                                if (OpeningProfileBase.PublicPageData.checkTrans == 1 &&
                                    squarelength.Lessthan_Or_Equal(circleProfile.m_dCutDiameter))
                                {
                                    // The circle record built above is discarded; the square
                                    // record is filled field by field instead of through
                                    // CopyToOpening.
                                    dbOpeningBase = new DbRectFloorOpening();
                                    // The square side equals the circle diameter in both
                                    // directions, so a 1.2 ft circle becomes a 1.2 by 1.2 ft
                                    // square.
                                    OpeningProfileBase openingProfile1 = (new OpeningProfileRect());
                                    var rectProfile = openingProfile1 as OpeningProfileRect;
                                    (openingProfile1 as OpeningProfileRect).m_cutHeight = (openingProfile1 as OpeningProfileRect).m_cutWidth = circleProfile.m_dCutDiameter;
                                    rectProfile.m_cutElement = sourceElement;

                                    dbOpeningBase.m_profile = openingProfile1;

                                    dbOpeningBase.m_strCutElementId = resultProfile.SizeText;
                                    dbOpeningBase.m_strCutUniqueId = resultProfile.Description;

                                    // Called once the square profile and the cut ids are attached
                                    // to the new record.
                                    OpeningCutHelper.SetOpeningDistances(ref dbOpeningBase, doc);
                                    // Direction, penetration thickness and position come from the
                                    // circle profile that CopyToProfile filled, so the square sits
                                    // at the same crossing.
                                    dbOpeningBase.m_profile.m_directionCutObj = openingProfile.m_directionCutObj;
                                    dbOpeningBase.m_profile.m_directionCutObj = openingProfile.m_directionCutObj;
                                    dbOpeningBase.m_profile.m_directionProfile = openingProfile.m_directionProfile;
                                    dbOpeningBase.m_profile.m_dPenetrationThickness = openingProfile.m_dPenetrationThickness;
                                    dbOpeningBase.m_profile.m_position = openingProfile.m_position;
                                    dbOpeningBase.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
                                    dbOpeningBase.m_dHostWidth = resultProfile.Tolerance;
                                    dbOpeningBase.m_eCutObject = resultProfile.CutObjectType;
                                    dbOpeningBase.m_eHostObject = resultProfile.HostObjectType;
                                    dbOpeningBase.m_eSpeciality = resultProfile.Speciality;
                                    dbOpeningBase.m_strAxisX = resultProfile.OpeningName;
                                    dbOpeningBase.m_strAxisY = resultProfile.HostName;
                                    dbOpeningBase.m_strCutElementId = resultProfile.SizeText;
                                    dbOpeningBase.m_strCutUniqueId = resultProfile.Description;
                                    dbOpeningBase.m_strFloorPlan = resultProfile.Comments;
                                    // Each square record gets a new random GUID.
                                    dbOpeningBase.m_strGuid = System.Guid.NewGuid().ToString();
                                    dbOpeningBase.m_strHostUniqueId = resultProfile.ViewName;
                                }
                            }
                        }
                        else if (sourceElement is Autodesk.Revit.DB.Electrical.CableTray)
                        {
                            // Cable trays always get a rectangular opening, sized like rectangular
                            // ducts but with the cable tray page offset.
                            dbOpeningBase = new DbRectFloorOpening();
                            if (!OpeningCutHelper.BuildCutContext(ref dbOpeningBase, ref resultProfile, point, host, sourceElement, hostPoints, OpeningProfileBase.FloorPageData, doc))
                            {
                                continue;
                            }
                            openingProfile = new OpeningProfileRect();
                            var rectProfile = openingProfile as OpeningProfileRect;
                            rectProfile.m_cutHeight = resultProfile.Clearance;
                            rectProfile.m_cutWidth = resultProfile.Radius;
                            rectProfile.m_cutElement = sourceElement;
                            rectProfile.m_angle = resultProfile.Angle;
                            resultProfile.LeftOffset = Convert.ToDouble(OpeningProfileBase.FloorPageData.CableTrayValue).mmToFeet();
                            resultProfile.Width = Convert.ToDouble(OpeningProfileBase.PublicPageData.combineTolerance).mmToFeet();
                            OpeningCutHelper.CopyToProfile(ref openingProfile, resultProfile);
                            OpeningCutHelper.CopyToOpening(resultProfile, ref dbOpeningBase, openingProfile);
                        }
                        else if (sourceElement is Autodesk.Revit.DB.Plumbing.Pipe)
                        {
                            // Pipes always start with a circular opening whose diameter is Depth.
                            dbOpeningBase = new DbCircleFloorOpening();
                            if (!OpeningCutHelper.BuildCutContext(ref dbOpeningBase, ref resultProfile, point, host, sourceElement, hostPoints, OpeningProfileBase.FloorPageData, doc))
                            {
                                continue;
                            }
                            openingProfile = new OpeningProfileCircle();
                            var circleProfile = openingProfile as OpeningProfileCircle;
                            circleProfile.m_dCutDiameter = resultProfile.Depth;
                            circleProfile.m_cutElement = sourceElement;


                            // Unlike ducts and cable trays, the pipe offset depends on the opening
                            // size: GetExtendDist takes the diameter and the floor page settings,
                            // and its result is treated as millimetres and converted to feet.
                            var dPipeValue = OpeningProfileBase.GetExtendDist(resultProfile.Depth, OpeningProfileBase.FloorPageData);
                            resultProfile.LeftOffset = dPipeValue.mmToFeet();
                            resultProfile.Width = Convert.ToDouble(OpeningProfileBase.PublicPageData.combineTolerance).mmToFeet();
                            OpeningCutHelper.CopyToProfile(ref openingProfile, resultProfile);
                            OpeningCutHelper.CopyToOpening(resultProfile, ref dbOpeningBase, openingProfile);

                            //生成方形洞口
                            double squarelength = double.Parse(OpeningProfileBase.PublicPageData.transValue).mmToFeet();
                            // Same square conversion rule as round ducts: the enabled flag plus a
                            // threshold not above the diameter.
                            if (OpeningProfileBase.PublicPageData.checkTrans == 1 &&
                                squarelength.Lessthan_Or_Equal(circleProfile.m_dCutDiameter))
                            {
                                // Replaces the circle record; only the values copied below carry
                                // over to the square record.
                                dbOpeningBase = new DbRectFloorOpening();
                                OpeningProfileBase openingProfile1 = new OpeningProfileRect();

                                var rectOpeningProfile = openingProfile1 as OpeningProfileRect;
                                // 方形洞口尺寸等于原来的圆洞口
                                (openingProfile1 as OpeningProfileRect).m_cutHeight = (openingProfile1 as OpeningProfileRect).m_cutWidth = circleProfile.m_dCutDiameter;
                                rectOpeningProfile.m_cutElement = sourceElement;

                                dbOpeningBase.m_profile = openingProfile1;

                                dbOpeningBase.m_strCutElementId = resultProfile.SizeText;
                                dbOpeningBase.m_strCutUniqueId = resultProfile.Description;

                                OpeningCutHelper.SetOpeningDistances(ref dbOpeningBase, doc);
                                // Placement values are taken from the circle profile, the same
                                // object openingProfile refers to.
                                dbOpeningBase.m_profile.m_directionCutObj = circleProfile.m_directionCutObj;
                                dbOpeningBase.m_profile.m_directionCutObj = circleProfile.m_directionCutObj;
                                dbOpeningBase.m_profile.m_directionProfile = circleProfile.m_directionProfile;
                                dbOpeningBase.m_profile.m_dPenetrationThickness = circleProfile.m_dPenetrationThickness;
                                dbOpeningBase.m_profile.m_position = circleProfile.m_position;
                                dbOpeningBase.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
                                dbOpeningBase.m_dHostWidth = resultProfile.Tolerance;
                                dbOpeningBase.m_eCutObject = resultProfile.CutObjectType;
                                dbOpeningBase.m_eHostObject = resultProfile.HostObjectType;
                                dbOpeningBase.m_eSpeciality = resultProfile.Speciality;
                                dbOpeningBase.m_strAxisX = resultProfile.OpeningName;
                                dbOpeningBase.m_strAxisY = resultProfile.HostName;
                                dbOpeningBase.m_strCutElementId = resultProfile.SizeText;
                                dbOpeningBase.m_strCutUniqueId = resultProfile.Description;
                                dbOpeningBase.m_strFloorPlan = resultProfile.Comments;
                                dbOpeningBase.m_strGuid = System.Guid.NewGuid().ToString();
                                dbOpeningBase.m_strHostUniqueId = resultProfile.ViewName;
                            }
                        }

                        // One record is appended per point that passed BuildCutContext: the
                        // circle, the rectangle or its square replacement.
                        openingInfos.AddLast(dbOpeningBase);
                    }
                }
                #endregion
            }
            catch (Exception err)
            {
                ExceptionLog.WriteLog(err.Message, true);
                return false;
            }
            // Reached when every floor and point was processed, even if none produced an opening.
            return true;
        }
    }
}

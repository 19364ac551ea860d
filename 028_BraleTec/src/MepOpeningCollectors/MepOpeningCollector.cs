/*
 * Finds where ducts, cable trays and pipes cross structural framing and turns each crossing point
 * into an opening record appended to one shared linked list. CollectOpenings runs three
 * type-specific collectors in a fixed order (ducts, then cable trays, then pipes) and stops at the
 * first that returns false. Each collector shows its own progress form, gathers the framing
 * instances its element intersects in every document of Documents, and hands them with the element
 * to CreateOpenings. CreateOpenings intersects the element's line with each framing instance and
 * builds a rectangular or circular beam opening per point, chosen by element type and settings.
 * Openings added before a failing stage stay in the list.
 */
using BraleTec.Public;
using System;
using Autodesk.Revit.DB;
using SeltaZo.OpeningProfile;
using SeltaZo.DbOpening;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using NorvaDor;
using OpeningCore;
using OpeningModel;

namespace MepOpeningCollectors
{
    /// <summary>
    /// Implements CollectOpenings for beam penetrations, using the base class's Documents list and
    /// ParentWindow.
    /// </summary>
    class MepOpeningCollector: OpeningServiceBase
    {
        /// <summary>
        /// Passes the document list and window handle straight to the base; no extra state is kept
        /// here.
        /// </summary>
        public MepOpeningCollector(ref List<Autodesk.Revit.DB.Document> docs, ZalreNor.WinForm.WindowHandle uiHandle) : base(ref docs, uiHandle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CollectOpenings(MEPData envData, 
            ref LinkedList<DbOpeningBase> lsOpenings, Document doc)
        {
            // All three passes share the same point list and the same lsOpenings. A false result
            // from an exception, a failed opening build or the user stopping the progress form
            // skips every later pass.
            if (!CollectDuctOpenings(envData.m_lstDuct, envData.m_lstInfos, 
                ref lsOpenings, doc))
            {
                return false;
            }
            if (!CollectCableTrayOpenings(envData.m_lstCableTray, envData.m_lstInfos, 
                ref lsOpenings, doc))
            {
                return false;
            }
            if (!CollectPipeOpenings(envData.m_lstPipe, envData.m_lstInfos, 
                ref lsOpenings, doc))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// For each duct, gathers every structural framing FamilyInstance it intersects across all
        /// documents and passes them to CreateOpenings; returns true only when every duct was
        /// handled without error or stop. Example: with two documents and a duct crossing one beam
        /// in each, the list holds two instances, and CreateOpenings makes one opening per
        /// intersection point on each.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CollectDuctOpenings(List<Autodesk.Revit.DB.Mechanical.Duct> ducts, 
            List<PointSort> jsons, ref LinkedList<DbOpeningBase> lsOpenings, Document doc)
        {
            //进度条
            WelviVio.ProgressBar.ProgressBarForm form = new WelviVio.ProgressBar.ProgressBarForm(ducts.Count,
                ProgressBarStyle.Blocks, true);
            try
            {
                // The title comes from a resource lookup with an empty fallback.
                form.Text = Assist.AssistFunc.GetResourceString("18126", "");
                form.ShowInTaskbar = false;
                // With a non-zero handle the form is shown owned by the parent window; otherwise
                // it is shown unowned.
                if (this.ParentWindow.Handle != System.IntPtr.Zero) form.Show(this.ParentWindow); else form.Show();
                // One list is reused for all ducts: it is cleared after each duct with hits, and a
                // duct without hits leaves it empty, so results never carry over to the next duct.
                List<FamilyInstance> filterRet = new List<FamilyInstance>();
                foreach (var duct in ducts)
                {
                    // Hits from every document in Documents are merged into one list for this
                    // duct.
                    foreach (var subDoc in Documents)
                    {
                        filterRet.AddRange(OpeningCutting.OpeningCutHelper.GetIntersectingElements<FamilyInstance>(
                            duct, subDoc,
                                      BuiltInCategory.OST_StructuralFraming));
                    }
                    // A duct touching no framing still advances the bar, so the bar reaches the
                    // duct count. Because of the continue, the stop flag below is not checked for
                    // such ducts.
                    if (filterRet.Count == 0)
                    {
                        form.RefreshProgressBar();
                        continue;
                    }
                    // A failed CreateOpenings, from an exception or from a duct with no usable
                    // line, aborts the whole duct pass.
                    if (!CreateOpenings(filterRet, duct, jsons, ref lsOpenings, doc))
                    {
                        form.Dispose();
                        return false;
                    }
                    filterRet.Clear();
                    form.RefreshProgressBar();
                    if (form.m_stopTag == true)
                    {
                        return false;
                    }
                }
                form.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception is logged by its message and turned into a false result.
                form.Dispose();
                SeltaZo.Public.ExceptionLog.WriteLog(ex.Message, true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same flow as CollectDuctOpenings for cable trays, with its own progress title;
        /// CreateOpenings picks the tray branch from the element's runtime type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CollectCableTrayOpenings(List<Autodesk.Revit.DB.Electrical.CableTray> trays, 
            List<PointSort> jsons, ref LinkedList<DbOpeningBase> lsOpenings, Document doc)
        {
            
            //进度条
            WelviVio.ProgressBar.ProgressBarForm form = new WelviVio.ProgressBar.ProgressBarForm(trays.Count,
                ProgressBarStyle.Blocks, true);
            try
            {
                form.Text = Assist.AssistFunc.GetResourceString("18127", "");
                form.ShowInTaskbar = false;
                if (this.ParentWindow.Handle != System.IntPtr.Zero) form.Show(this.ParentWindow); else form.Show();
                List<FamilyInstance> filterRet = new List<FamilyInstance>();
                foreach (var tray in trays)
                {
                    foreach (var subDoc in Documents)
                    {
                        filterRet.AddRange(OpeningCutting.OpeningCutHelper.GetIntersectingElements<FamilyInstance>(
                            tray, subDoc,
                                      BuiltInCategory.OST_StructuralFraming));
                    }
                    if (filterRet.Count == 0)
                    {
                        form.RefreshProgressBar();
                        continue;
                    }
                    if (!CreateOpenings(filterRet, tray, jsons, ref lsOpenings, doc))
                    {
                        form.Dispose();
                        return false;
                    }
                    filterRet.Clear();
                    form.RefreshProgressBar();
                    if (form.m_stopTag == true)
                    {
                        return false;
                    }
                }
                form.Dispose();
            }
            catch (Exception ex)
            {
                form.Dispose();
                SeltaZo.Public.ExceptionLog.WriteLog(ex.Message, true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same flow as CollectDuctOpenings for pipes, with its own progress title; CreateOpenings
        /// picks the pipe branch from the element's runtime type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CollectPipeOpenings(List<Autodesk.Revit.DB.Plumbing.Pipe> pipes, 
            List<PointSort> jsons, ref LinkedList<DbOpeningBase> lsOpenings, Document doc)
        {
            //进度条
            WelviVio.ProgressBar.ProgressBarForm form = new WelviVio.ProgressBar.ProgressBarForm(pipes.Count,
                ProgressBarStyle.Blocks, true);
            try
            {
                form.Text = Assist.AssistFunc.GetResourceString("18128", "");
                form.ShowInTaskbar = false;
                if (this.ParentWindow.Handle != System.IntPtr.Zero) form.Show(this.ParentWindow); else form.Show();
                List<FamilyInstance> filterRet = new List<FamilyInstance>();
                foreach (var pipe in pipes)
                {
                    foreach (var subDoc in Documents)
                    {
                        filterRet.AddRange(OpeningCutting.OpeningCutHelper.GetIntersectingElements<FamilyInstance>(
                            pipe, subDoc,
                                      BuiltInCategory.OST_StructuralFraming));
                    }
                    if (filterRet.Count == 0)
                    {
                        form.RefreshProgressBar();
                        continue;
                    }
                    if (!CreateOpenings(filterRet, pipe, jsons, ref lsOpenings, doc))
                    {
                        form.Dispose();
                        return false;
                    }
                    filterRet.Clear();
                    form.RefreshProgressBar();
                    if (form.m_stopTag == true)
                    {
                        return false;
                    }
                }
                form.Dispose();
            }
            catch (Exception ex)
            {
                form.Dispose();
                SeltaZo.Public.ExceptionLog.WriteLog(ex.Message, true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Turns one MEP element and the framing it crosses into openings. It takes the element's
        /// line, intersects it with each framing instance, and for every non-null point builds an
        /// opening through BuildCutContext, a type-specific profile and the copy helpers, then
        /// appends it. A point whose BuildCutContext fails is skipped without failing the call; a
        /// missing line or any exception returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool CreateOpenings(List<FamilyInstance> filterRet, Element ele, List<PointSort> jsons,
            ref LinkedList<DbOpeningBase> lsOpenings, Document doc)
        {
            try
            {
                // Without a line there is nothing to intersect, and the false result stops the
                // calling collector's loop.
                Line line = OpeningCutting.OpeningCutHelper.GetElementLine(ele, doc);
                if (line == null)
                {
                    return false;
                }
                foreach (var filter in filterRet)
                {
                    List<XYZ> xyzs = OpeningCutting.OpeningCutHelper.GetCurveIntersections(
                        line, filter, doc);
                    foreach (var xyz in xyzs)
                    {
                        if (xyz == null)
                        {
                            continue;
                        }
                        // A fresh parameters object, opening and profile are made for each point,
                        // so values never carry over between points.
                        OpeningParameters datas = new OpeningParameters();
                        DbOpeningBase dbOpening = null;
                        OpeningProfileBase profile = null;
                        // Ducts are split by the display string of their type parameter: any value
                        // other than "1000" gets a rectangular opening, and "1000" gets a circular
                        // one.
                        if (ele is Autodesk.Revit.DB.Mechanical.Duct)//Duct
                        {
                            if (((ele as Autodesk.Revit.DB.Mechanical.Duct).get_Parameter(
                                BuiltInParameter.ELEM_TYPE_PARAM)).AsValueString() != "1000")
                            {
                                dbOpening = new DbRectBeamOpening();
                                // BuildCutContext fills datas and dbOpening for this point from
                                // the element, the framing instance, the point list and the beam
                                // settings; false drops only this point.
                                if (!OpeningCutting.OpeningCutHelper.BuildCutContext(ref dbOpening, 
                                    ref datas, xyz, filter, ele, jsons, OpeningProfileBase.BeamPageData, doc))
                                {
                                    continue;
                                }
                                profile = new OpeningProfileRect();
                                var tProfile = profile as OpeningProfileRect;
                                // The rectangle's height and width are read from datas.Clearance
                                // and datas.Radius as BuildCutContext left them.
                                tProfile.m_cutHeight = datas.Clearance;
                                tProfile.m_cutWidth = datas.Radius;
                                tProfile.m_cutElement = ele;
                                // LeftOffset and Width take millimetre settings converted to feet,
                                // Revit's internal length unit; for example, 50 mm becomes about
                                // 0.164 ft. They are set before CopyToProfile, so the profile
                                // receives them.
                                datas.LeftOffset = Assist.AssistFunc.mmToFeet(Convert.ToDouble(
                                    OpeningProfileBase.BeamPageData.DuctValue));
                                datas.Width = Assist.AssistFunc.mmToFeet(Convert.ToDouble(
                                    OpeningProfileBase.PublicPageData.combineTolerance));
                                // The order matters: the profile is filled from datas first, and
                                // CopyToOpening then gets both datas and the finished profile.
                                OpeningCutting.OpeningCutHelper.CopyToProfile(ref profile, datas);
                                OpeningCutting.OpeningCutHelper.CopyToOpening(datas, ref dbOpening, profile);
                            }
                            else
                            {
                                dbOpening = new DbCircleBeamOpening();
                                if (!OpeningCutting.OpeningCutHelper.BuildCutContext(ref dbOpening, 
                                    ref datas, xyz, filter, ele, jsons, 
                                    OpeningProfileBase.BeamPageData, doc))
                                {
                                    continue;
                                }
                                profile = new OpeningProfileCircle();
                                var tProfile = profile as OpeningProfileCircle;
                                // The circle's diameter comes from datas.Depth.
                                tProfile.m_dCutDiameter = datas.Depth;
                                tProfile.m_cutElement = ele;
                                datas.LeftOffset = Assist.AssistFunc.mmToFeet(Convert.ToDouble(
                                    OpeningProfileBase.BeamPageData.DuctValue));
                                datas.Width = Assist.AssistFunc.mmToFeet(Convert.ToDouble(
                                    OpeningProfileBase.PublicPageData.combineTolerance));
                                OpeningCutting.OpeningCutHelper.CopyToProfile(ref profile, datas);
                                OpeningCutting.OpeningCutHelper.CopyToOpening(datas, ref dbOpening, profile);

                                // A non-numeric transValue makes double.Parse throw; the catch
                                // below then logs it and fails the whole call.
                                double dTransMax = Assist.AssistFunc.mmToFeet(double.Parse(
                                    OpeningProfileBase.PublicPageData.transValue));
                                // When conversion is on (checkTrans == 1) and the threshold is at
                                // most the circle's diameter, the circular opening is replaced by
                                // a square one whose side equals that diameter. Example: with a
                                // 300 mm threshold (about 0.984 ft), a 1.0 ft diameter converts
                                // and a 0.5 ft diameter stays circular.
                                if (OpeningProfileBase.PublicPageData.checkTrans == 1 &&
                                    Geometry.Lessthan_Or_Equal(dTransMax, tProfile.m_dCutDiameter))
                                {
                                    // The replacement is built by hand rather than through
                                    // BuildCutContext. Its distances come from
                                    // SetOpeningDistances; direction, position and penetration
                                    // thickness come from the circular profile; and the
                                    // descriptive fields come from datas. The circular opening
                                    // built above is dropped.
                                    dbOpening = new DbRectBeamOpening();
                                    OpeningProfileBase tempProfile = new OpeningProfileRect();
                                    var tempTProfile = tempProfile as OpeningProfileRect;
                                    (tempProfile as OpeningProfileRect).m_cutHeight = (tempProfile as OpeningProfileRect).m_cutWidth = tProfile.m_dCutDiameter;
                                    tempTProfile.m_cutElement = ele;
                                    dbOpening.m_profile = tempProfile;
                                    dbOpening.m_strCutElementId = datas.SizeText;
                                    dbOpening.m_strCutUniqueId = datas.Description;
                                    // Called once the square profile and the id fields are on the
                                    // opening, and before the direction and position fields are
                                    // copied over.
                                    OpeningCutting.OpeningCutHelper.SetOpeningDistances(ref dbOpening, doc);
                                    dbOpening.m_profile.m_directionCutObj = profile.m_directionCutObj;
                                    dbOpening.m_profile.m_directionCutObj = profile.m_directionCutObj;
                                    dbOpening.m_profile.m_directionProfile = profile.m_directionProfile;
                                    dbOpening.m_profile.m_dPenetrationThickness = profile.m_dPenetrationThickness;
                                    dbOpening.m_profile.m_position = profile.m_position;
                                    dbOpening.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
                                    dbOpening.m_dHostWidth = datas.Tolerance;
                                    dbOpening.m_eCutObject = datas.CutObjectType;
                                    dbOpening.m_eHostObject = datas.HostObjectType;
                                    dbOpening.m_eSpeciality = datas.Speciality;
                                    dbOpening.m_strAxisX = datas.OpeningName;
                                    dbOpening.m_strAxisY = datas.HostName;
                                    dbOpening.m_strCutElementId = datas.SizeText;
                                    dbOpening.m_strCutUniqueId = datas.Description;
                                    dbOpening.m_strFloorPlan = datas.Comments;
                                    // Each replacement opening gets a new random GUID.
                                    dbOpening.m_strGuid = Guid.NewGuid().ToString();
                                    dbOpening.m_strHostUniqueId = datas.ViewName;
                                }
                            }
                        }
                        else if (ele is Autodesk.Revit.DB.Electrical.CableTray)//Cable
                        {
                            // Cable trays always get a rectangular opening.
                            dbOpening = new DbRectBeamOpening();
                            if (!OpeningCutting.OpeningCutHelper.BuildCutContext(ref dbOpening, 
                                ref datas, xyz, filter, ele, jsons, OpeningProfileBase.BeamPageData, doc))
                            {
                                continue;
                            }
                            datas.LeftOffset = Assist.AssistFunc.mmToFeet(Convert.ToDouble(
                                OpeningProfileBase.BeamPageData.CableTrayValue));
                            // Sized like rectangular ducts, but offset by the CableTrayValue
                            // setting instead of DuctValue.
                            profile = new OpeningProfileRect();
                            var tProfile = profile as OpeningProfileRect;
                            tProfile.m_cutHeight = datas.Clearance;
                            tProfile.m_cutWidth = datas.Radius;
                            tProfile.m_cutElement = ele;
                            datas.LeftOffset = Assist.AssistFunc.mmToFeet(Convert.ToDouble(
                                OpeningProfileBase.BeamPageData.CableTrayValue));
                            datas.Width = Assist.AssistFunc.mmToFeet(Convert.ToDouble(
                                OpeningProfileBase.PublicPageData.combineTolerance));
                            OpeningCutting.OpeningCutHelper.CopyToProfile(ref profile, datas);
                            OpeningCutting.OpeningCutHelper.CopyToOpening(datas, ref dbOpening, profile);
                        }
                        else if (ele is Autodesk.Revit.DB.Plumbing.Pipe)//Pipe
                        {
                            // Pipes always start with a circular opening and may be squared by the
                            // conversion rule below.
                            dbOpening = new DbCircleBeamOpening();
                            if (!OpeningCutting.OpeningCutHelper.BuildCutContext(ref dbOpening, 
                                ref datas, xyz, filter, ele, jsons, OpeningProfileBase.BeamPageData, doc))
                            {
                                continue;
                            }
                            profile = new OpeningProfileCircle();
                            var tProfile = profile as OpeningProfileCircle;
                            tProfile.m_dCutDiameter = datas.Depth; 
                            tProfile.m_cutElement = ele;
                            // Unlike the duct and tray offsets, the pipe's offset depends on its
                            // size: GetExtendDist derives a millimetre value from datas.Depth and
                            // the beam settings, which is then converted to feet.
                            double dRadiusExtend = OpeningProfileBase.GetExtendDist(datas.Depth, OpeningProfileBase.BeamPageData);
                            datas.LeftOffset = Assist.AssistFunc.mmToFeet(dRadiusExtend);  
                            datas.Width = Assist.AssistFunc.mmToFeet(Convert.ToDouble(
                                OpeningProfileBase.PublicPageData.combineTolerance));
                            OpeningCutting.OpeningCutHelper.CopyToProfile(ref profile, datas);
                            OpeningCutting.OpeningCutHelper.CopyToOpening(datas, ref dbOpening, profile);
                            double dTransMax = Assist.AssistFunc.mmToFeet(double.Parse(
                                OpeningProfileBase.PublicPageData.transValue));
                            // Same square-conversion rule as for circular ducts, using the same
                            // threshold setting.
                            if (OpeningProfileBase.PublicPageData.checkTrans == 1 &&
                                Geometry.Lessthan_Or_Equal(dTransMax, tProfile.m_dCutDiameter))
                            {
                                dbOpening = new DbRectBeamOpening();
                                OpeningProfileBase tempProfile = new OpeningProfileRect();
                                var tempTProfile = tempProfile as OpeningProfileRect;
                                (tempProfile as OpeningProfileRect).m_cutHeight = (tempProfile as OpeningProfileRect).m_cutWidth = tProfile.m_dCutDiameter;
                                tempTProfile.m_cutElement = ele;
                                dbOpening.m_profile = tempProfile;
                                dbOpening.m_strCutElementId = datas.SizeText;
                                dbOpening.m_strCutUniqueId = datas.Description;
                                OpeningCutting.OpeningCutHelper.SetOpeningDistances(ref dbOpening, doc);
                                dbOpening.m_profile.m_directionCutObj = profile.m_directionCutObj;
                                dbOpening.m_profile.m_directionCutObj = profile.m_directionCutObj;
                                dbOpening.m_profile.m_directionProfile = profile.m_directionProfile;
                                dbOpening.m_profile.m_dPenetrationThickness = profile.m_dPenetrationThickness;
                                dbOpening.m_profile.m_position = profile.m_position;
                                dbOpening.m_strSpecialty = OpeningProfileBase.PublicPageData.strPoleType;
                                dbOpening.m_dHostWidth = datas.Tolerance;
                                dbOpening.m_eCutObject = datas.CutObjectType;
                                dbOpening.m_eHostObject = datas.HostObjectType;
                                dbOpening.m_eSpeciality = datas.Speciality;
                                dbOpening.m_strAxisX = datas.OpeningName;
                                dbOpening.m_strAxisY = datas.HostName;
                                dbOpening.m_strCutElementId = datas.SizeText;
                                dbOpening.m_strCutUniqueId = datas.Description;
                                dbOpening.m_strFloorPlan = datas.Comments;
                                dbOpening.m_strGuid = Guid.NewGuid().ToString();
                                dbOpening.m_strHostUniqueId = datas.ViewName;
                            }
                        }
                        // For a duct, tray or pipe, each point that passed BuildCutContext adds
                        // one opening, either the original one or its square replacement.
                        lsOpenings.AddLast(dbOpening);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged by its message, and the false result stops the calling
                // collector; openings already appended for earlier points stay in the list.
                SeltaZo.Public.ExceptionLog.WriteLog(ex.Message, true);
                return false;
            }
            return true;
        }
    }
}

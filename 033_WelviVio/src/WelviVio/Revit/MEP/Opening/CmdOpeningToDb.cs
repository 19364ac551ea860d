/*
 * Finds where ducts, pipes, cable trays and structural framing pass through walls, floors and
 * beams, and builds a planned-opening record for each crossing before showing them in a detection
 * dialog. Execute checks that the document has been saved, hooks a failure handler and lets the
 * user pick an XML data file. It then gathers MEP curves and structural instances and runs the
 * per-category creators in a fixed order, all appending to one shared list; each creator's
 * progress bar lets the user stop the run. After collection, grid intersections give every opening
 * its nearest axis pair. A separate reader loads stored openings from XML and flags those whose
 * MEP curve has since been removed, moved or resized.
 */
namespace WelviVio.Revit.MEP.Opening
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;
    using Assist;
    using DBService;
    using WelviVio.ProgressBar;
    using WelviVio.Revit.RevitExtension;
    using ZalreNor.WinForm;
    using Localization;
    using RevitOpeningTools;

    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using Autodesk.Revit.DB.Events;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.UI;

    /// <summary>
    /// Manual transaction and regeneration mode: Revit opens no transaction around this command, so
    /// any model change made by the helpers it calls must open its own transaction and regenerate
    /// as needed.
    /// </summary>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CmdOpeningToDb : IExternalCommand
    {
        public static WindowHandle _hWndRevit;

        /// <summary>
        /// Handler for the application-wide FailuresProcessing event, subscribed in Execute, so it
        /// sees failures from transactions in any open document while subscribed. Only the
        /// transaction whose name equals string 5036 is treated specially: its warnings are deleted
        /// and the transaction is rolled back rather than committed. Every other transaction, and
        /// any transaction with no failure messages, gets Continue and so takes Revit's normal
        /// handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFailuresProcessing(object sender, FailuresProcessingEventArgs args)
        {
            FailuresAccessor failuresAccessor = args.GetFailuresAccessor();
            string transactionName = failuresAccessor.GetTransactionName();
            IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
            // With no messages there is nothing to resolve, so processing continues whatever the
            // transaction name is.
            if (failureMessages.Count == 0)
            {
                args.SetProcessingResult(FailureProcessingResult.Continue);
            }
            else if (transactionName.Equals(StringTable.GetString(5036)))
            {
                // Only Warning severity messages are deleted; errors stay in the accessor, but the
                // rollback below discards the transaction's changes either way.
                foreach (FailureMessageAccessor failureMessage in failureMessages)
                {
                    if (failureMessage.GetSeverity() == FailureSeverity.Warning)
                        failuresAccessor.DeleteWarning(failureMessage);
                }
                // ProceedWithRollBack undoes the named transaction's changes while still letting
                // the caller's commit call return instead of showing a failure dialog.
                args.SetProcessingResult(FailureProcessingResult.ProceedWithRollBack);
            }
            else
            {
                args.SetProcessingResult(FailureProcessingResult.Continue);
            }
        }

        [DllImport("user32.dll", EntryPoint="SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #region class PointSort
        /// <summary>
        /// Holds one grid intersection for axis lookup: the point, the pair of grid names that
        /// cross there, and a per-opening sort key. UpdateOpeningAxisXYData builds one instance per
        /// crossing pair and reuses each instance for every opening.
        /// </summary>
        public class PointSort
        {
            /// <summary>
            /// Stored with Z forced to 0, so every candidate point lies on the same horizontal
            /// plane whatever elevation the grids' curves have.
            /// </summary>
            public XYZ Point;

            /// <summary>
            /// Sort key for PointComparer. UpdateOpeningAxisXYData overwrites it with the distance
            /// to the current opening before every sort, so a value left from an earlier opening is
            /// never read.
            /// </summary>
            public double param;

            /// <summary>
            /// Always filled with exactly two names by UpdateOpeningAxisXYData; index 0 becomes
            /// AxisX and index 1 becomes AxisY. The construction step decides which grid goes
            /// first.
            /// </summary>
            public List<string> m_lstGridName;

            /// <summary>
            /// Defaults keep a new instance usable before the builder fills it: an empty name list,
            /// a zero key and the origin point.
            /// </summary>
            public PointSort()
            {
                this.m_lstGridName = new List<string>();
                this.param = 0.0;
                this.Point = XYZ.Zero;
            }
        }
        #endregion

        #region class PointCompare
        /// <summary>
        /// Orders PointSort items by param ascending. Values that NorvaDor.Geometry.IsEqual treats
        /// as equal compare as 0; List.Sort is not a stable sort, so among tied intersections the
        /// one that ends up first is not defined.
        /// </summary>
        public class PointComparer : IComparer<PointSort>
        {
            /// <summary>
            /// Example: params 2.0 and 3.5 give -1 (first comes before second); 3.5 and 2.0 give 1.
            /// Two params within the helper's tolerance give 0.
            /// </summary>
            int IComparer<PointSort>.Compare(PointSort first, PointSort second)
            {
                if (NorvaDor.Geometry.IsEqual(first.param, second.param))
                {
                    return 0;
                }
                else if (first.param < second.param)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }
        #endregion

        /// <summary>
        /// Entry point. It returns Cancelled when the document was never saved or the user closes
        /// the data-file dialog without OK. Every other path returns Succeeded: a normal finish, a
        /// user stop in any progress bar except the round-duct one, and any exception, whose
        /// message is shown in a message box. Because a stop also returns Succeeded, Revit keeps
        /// whatever the helpers changed before that point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData cmdData, ref string messages, Autodesk.Revit.DB.ElementSet elements)
        {
            try
            {
                // PathName is empty for a document that has never been saved. The XML file name
                // below is derived from this path, so the command stops here with a message.
                string pathName = cmdData.Application.ActiveUIDocument.Document.PathName;
                if (pathName == "")
                {
                    MessageBox.Show(StringTable.GetString(4896));
                    return Result.Cancelled;
                }
                // Subscribed on every run of the command, so the handler's rollback of the named
                // transaction applies to whatever the helpers below do.
                cmdData.Application.Application.FailuresProcessing += new EventHandler<FailuresProcessingEventArgs>(OnFailuresProcessing);
                bool isCoordinated = false;
                bool hasLinkFiles = false;
                // The dialog's file name is preset under the product's user-data folder: a
                // subfolder string, then the document's name from SplitPathName with a suffix
                // string appended. Whatever name the user confirms is the one used below.
                ConfigDataXMLSelectForm form = new ConfigDataXMLSelectForm(true);
                string xmlFileName = XmlUtils.SplitPathName(pathName) + StringTable.GetString(4914);
                form.FileName = LIB.Product.UserDataLocation + StringTable.GetString(4926) + xmlFileName;
                // Only OK continues; any other dialog result falls through to Cancelled at the
                // end.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    UIApplication app = cmdData.Application;
                    Document doc = app.ActiveUIDocument.Document;//current document
                    // Tags are cleared before any geometry is collected.
                    DbOpeningBase.ClearTag(doc);//删除Tag
                    // Each collection below is read from the host document only; elements in
                    // linked files are reached later, per element, through the link list.
                    List<Duct> ductList = RevitOpeningUtils.GetDucts(doc);//主文件中的风管
                    RevitOpeningUtils.RemoveZeroLengthDuctElbows(doc);
                    List<Pipe> pipeList = RevitOpeningUtils.GetPipes(doc);//主文件中的管道
                    List<CableTray> cableTrayList = RevitOpeningUtils.GetCableTrays(doc);//主文件中的桥架
                    List<FamilyInstance> structualFamiInstannceList = RevitOpeningUtils.GetStructuralFamilyInstances(doc);//主文件中的结构柱和框架
                    List<LinkFile> linkfiles = LinkFile.GetLinkFiles(doc);//主文件中的链接

                    // new XYZ() is the origin. Every creator subtracts relativePoint from
                    // endpoints, so with the origin the coordinates stay in the host document's
                    // own space.
                    XYZ relativePoint = new XYZ();
                    string msg = "";
                    // Shared output list: every creator below appends the openings it finds here.
                    // The same list then gets its axis names and is handed to the dialog.
                    List<DbOpeningBase> failedOpeing = new List<DbOpeningBase>();
                    // Project id stamped on every opening record that the creators build.
                    int teamCompanyID = 0;

                    // Only tells the dialog whether any links exist; the creators iterate the list
                    // themselves.
                    if (linkfiles.Count > 0)
                    {
                        hasLinkFiles = true;
                    }
                    // Creates the XML data file at the confirmed path. msg keeps that path so the
                    // dialog can use the same file.
                    if (!isCoordinated)//非工作共享状态
                    {
                        msg = form.FileName;
                        XmlUtils.CreateDataFile(msg, doc);
                    }
                    else
                    {
                        DbProject dbProject = DbProject.GetProjectByCurrentDoc(doc);
                        if (dbProject == null)
                        {
                            string centralPathName = "";
                            if (Assist.RevitVersionFuncs.GetWorksharingCentralFilename(doc) != "") {
                                centralPathName = Assist.RevitVersionFuncs.GetWorksharingCentralFilename(doc);
                            }
                            else {
                                centralPathName = doc.PathName;
                            }
                            MessageBox.Show(StringTable.GetString(5066) + centralPathName + StringTable.GetString(5124));
                            Clipboard.SetDataObject(centralPathName);
                            return Result.Cancelled;
                        }
                        teamCompanyID = dbProject.Id;
                    }
                    try
                    {
                        // Ducts are split on their type's shape. With the ?. operator a duct whose
                        // DuctType is null yields null, which is not Round, so that duct goes to
                        // the rectangular pass. The round pass returns nothing, so stopping its
                        // progress bar only ends that pass; the later passes still run.
                        CreateOpeningToBeOpenedForRoundDucts(app, doc, ductList.FindAll(d => d.DuctType?.Shape == ConnectorProfileType.Round), linkfiles, relativePoint, failedOpeing, teamCompanyID);
                        // From here each creator returns false when the user stops its progress
                        // bar. The command then returns Succeeded at once, skipping axis
                        // assignment and the dialog, so the openings already collected are not
                        // shown. The order is: other ducts, pipes, cable trays, then structural
                        // framing.
                        if (!CreateOpeningToBeOpenedForDucts(app, doc, ductList.FindAll(d => d.DuctType?.Shape != ConnectorProfileType.Round), linkfiles, relativePoint, failedOpeing, teamCompanyID))
                        {
                            return Result.Succeeded;
                        }
                        // Pipes need no shape split; their sections are always built from the
                        // pipe's radius.
                        if (!CreateOpeningToBeOpenedForPipes(app, doc, pipeList, linkfiles, relativePoint, failedOpeing, teamCompanyID))
                        {
                            return Result.Succeeded;
                        }
                        if (!CreateOpeningToBeOpenedForCableTrays(app, doc, cableTrayList, linkfiles, relativePoint, failedOpeing, teamCompanyID))
                        {
                            return Result.Succeeded;
                        }
                        // This last pass produces openings where beams or columns pass through
                        // walls, rather than where MEP curves do.
                        if (!CreateOpeningToBeOpenedForBeams(app, doc, structualFamiInstannceList, linkfiles, relativePoint, failedOpeing, teamCompanyID))
                        {
                            return Result.Succeeded;
                        }

                        //给OpeningAxisXY属性赋值
                        UpdateOpeningAxisXYData(failedOpeing, doc);
                        // The dialog receives the full list together with the coordination flag,
                        // the link flag and the data-file path.
                        SolsaTo.ShowDlgApp.Instance.ShowDlgOpeningDetect(failedOpeing, app, isCoordinated, hasLinkFiles, msg);
                        return Result.Succeeded;
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the collection stage are shown and reported as Succeeded,
                        // not Failed, so Revit does not roll back changes made before the error.
                        MessageBox.Show(ex.Message);
                        return Result.Succeeded;
                    }
                }
                // Reached only when the data-file dialog returns something other than OK.
                return Result.Cancelled;
            }
            catch (System.Exception exception)
            {
                // Catches errors outside the inner block, such as the dialog or the collectors
                // before the creators run; they are also reported as Succeeded.
                MessageBox.Show(exception.Message);
                return Result.Succeeded;
            }
        }

        /// <summary>
        /// Reads the stored openings for the current document from an XML file and returns those
        /// that no longer match the model. The file's beam, floor and wall groups are loaded first.
        /// Every opening not hosted on a beam is then checked in turn against its MEP curve. An
        /// opening fails when its curve is gone, no longer passes through the stored location, has
        /// moved endpoints or has changed size; a failing opening is marked invalid and added to
        /// the result. A missing file gives an empty list. Any exception ends the work silently and
        /// returns whatever had been flagged up to that point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<DbOpeningBase> GetFailedOpenings(UIApplication app, string xmlFile)
        {
            Document
                doc = app.ActiveUIDocument.Document;
            FileInfo xmlFileInfo = new FileInfo(xmlFile);
            List<DbOpeningBase> opeingList = new List<DbOpeningBase>();
            List<DbOpeningBase> failedList = new List<DbOpeningBase>();
            if (xmlFileInfo.Exists)
            {
                try
                {
                    #region fill opeings in list
                    string archFileName = XmlUtils.SplitPathName(doc.PathName);
                    XmlDocument xmlDoc = new XmlDocument();
                    // A null resolver means Load does not fetch external resources such as DTDs or
                    // entities referenced by the file.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(xmlFile);
                    // The item node is looked up by the document name from SplitPathName; its
                    // child nodes are the opening groups read below.
                    XmlNodeList beamOpeningsXmlNodeList
                        = XmlUtils.GetXmlItemNodeByFileName
                        (xmlDoc, archFileName, true).ChildNodes;
                    DbOpeningBase opeing;
                    foreach (XmlNode item in beamOpeningsXmlNodeList)
                    {
                        opeing = null;
                        // Each group name is compared with three table strings: beam, floor and
                        // wall. A group with any other name is ignored, and every child of a
                        // matched group becomes one opening.
                        string nodeName = item.Name;
                        if (nodeName == StringTable.GetString(4932))
                        {
                            foreach (XmlNode xmlNodeItem in item) {
                                opeing = XmlUtils.ReadBeamOpening(xmlNodeItem);
                                opeingList.Add(opeing);
                            }
                        }
                        else if (nodeName == StringTable.GetString(4940))
                        {
                            foreach (XmlNode xmlNodeItem in item) {
                                opeing = XmlUtils.ReadFloorOpening(xmlNodeItem);
                                opeingList.Add(opeing);
                            }
                        }
                        else if (nodeName == StringTable.GetString(4948))
                        {
                            foreach (XmlNode xmlNodeItem in item) {
                                opeing = XmlUtils.ReadWallOpening(xmlNodeItem);
                                opeingList.Add(opeing);
                            }
                        }
                    }
                    #endregion
                    #region 验证所有开孔是否还与某个管道相关
                    // Collects the ids of every MEPCurve in the host document. Checking existence
                    // against this set also rejects an id that now belongs to an element that is
                    // not an MEP curve.
                    FilteredElementCollector collector = new FilteredElementCollector(doc);
                    ICollection<ElementId> elements
                        = collector.OfClass(typeof(MEPCurve)).ToElementIds();
                    foreach (DbOpeningBase item in opeingList)
                    {
                        // Beam-hosted openings are not checked at all, so they never reach the
                        // failed list.
                        if (item.HostType != HostType.eBeam)
                        {
                            ElementId hostElementId = new ElementId(item.PipeId);
                            // PipeId is the MEP element id that the creators stored. If it is no
                            // longer an MEPCurve here, the opening counts as failed.
                            if (!elements.Contains(hostElementId))
                            {
                                item.IsValid = false;
                                failedList.Add(item);
                            }
                            else
                            {
                                MEPCurve mepCurve
                                    = doc.GetElement(hostElementId) as MEPCurve;
                                Curve curve
                                    = (mepCurve.Location as LocationCurve).Curve;

                                //curve is externally changed.
                                if (!NorvaDor.Geometry.IsEqual(curve.Distance(item.Location), 1E-06))
                                {
                                    item.IsValid = false;
                                    failedList.Add(item);
                                }
                                else
                                {
                                    Line keyLine
                                        = Line.CreateBound(item.PipeStartPoint
                                        , item.PipeEndPoint);
                                    // Endpoint order matters: a curve that was reversed but is
                                    // otherwise unchanged still fails, because end 0 must match
                                    // the stored start and end 1 the stored end.
                                    if(!curve.GetEndPoint(0).IsAlmostEqualTo(item.PipeStartPoint)
                                        || !curve.GetEndPoint(1).IsAlmostEqualTo(item.PipeEndPoint))
                                    {
                                        item.IsValid = false;
                                        failedList.Add(item);
                                    }
                                    else
                                    {
                                        double diameter = 0f;
                                        double height = 0f;
                                        // When the size cannot be read the section check is
                                        // skipped and the opening stays valid.
                                        if (RevitOpeningUtils.GetElementSize
                                            (mepCurve, ref diameter, ref height))
                                        {
                                            // The stored section is in millimetres and the read
                                            // size is in feet, so it is converted before
                                            // comparing. The creators build rectangular sections
                                            // as (height, width), so Parameter1 is the height and
                                            // Parameter2 the width. The first value GetElementSize
                                            // returns is compared with Parameter2 and the second
                                            // with Parameter1. Example: stored (400, 200) passes
                                            // when the element reads as 200 mm then 400 mm. Pipes
                                            // store one diameter in Parameter1, and only that
                                            // value is compared.
                                            double height2 = AssistFunc.mmToFeet
                                                (item.SectionParameter.Parameter2);
                                            double diameter2 = AssistFunc.mmToFeet
                                                (item.SectionParameter.Parameter1);
                                            //external pipe sections is changed.
                                            //圆形管道, 只比较直径; 其它管道, 比较高度和宽度
                                            if(mepCurve is Autodesk.Revit.DB.Plumbing.Pipe)
                                            {
                                                if (!NorvaDor.Geometry.IsEqual(diameter, diameter2))
                                                {
                                                    item.IsValid = false;
                                                    failedList.Add(item);
                                                }
                                            }
                                            else if(!NorvaDor.Geometry.IsEqual(diameter, height2)
                                                || !NorvaDor.Geometry.IsEqual(height, diameter2))
                                            {
                                                item.IsValid = false;
                                                failedList.Add(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                catch { }
            }
            return failedList;
        }


        /// <summary>
        /// Gives each opening the names of the two grids whose crossing lies nearest to it. The
        /// grid source is the host document if it has any grids, otherwise the first linked
        /// document that has some. Every pair of differently named grids that intersect contributes
        /// one point. If no document has grids, or no two grids cross, the openings keep their
        /// existing axis values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateOpeningAxisXYData(List<DbOpeningBase> lstOpenings,Document doc)
        {
            List<Document> lstDoc = LinkFile.GetLinkDocs(doc);
            // Inserting at index 0 makes the host document win: the loop stops at the first
            // document with any grid, so linked grids are used only when the host has none.
            lstDoc.Insert(0,doc);
            List<Grid> grids = new List<Grid>();
            foreach (Document docTmp in lstDoc)
            {
                grids = GetGrids(docTmp);
                if (grids.Count > 0)
                {
                    break;
                }
            }
            if (grids.Count == 0)
            {
                return;
            }
            //合并轴网的pt
            List<PointSort> ptList = new List<PointSort>();
            int cnt = grids.Count;
            // Visits each unordered pair once; n grids give n(n-1)/2 checks, for example 4 grids
            // give 6.
            for (int i = 0; i < cnt - 1; ++i)
            {
                var gridI = grids[i];
                Curve curveI = gridI.Curve;
                for (int j = i + 1; j < cnt; ++j)
                {
                    var gridJ = grids[j];
                    // Grids with the same name are skipped, so they never form a point.
                    if (gridI.Name == gridJ.Name)
                    {
                        continue;
                    }
                    Curve curveJ = gridJ.Curve;
                    IntersectionResultArray xs = null;
                    // Only an Overlap result produces a point, and only its first intersection is
                    // used. Grids that are parallel or do not meet add nothing.
                    if (curveI.Intersect(curveJ, out xs)
                        == SetComparisonResult.Overlap)
                    {
                        XYZ pt = xs.get_Item(0).XYZPoint;
                        PointSort ptItem = new PointSort();
                        ptItem.Point = new XYZ(pt.X, pt.Y, 0);
                        // Puts the lettered name first when gridI has a letter, otherwise gridJ's
                        // name first. Example: for grids "A" and "1", gridI "A" gives [A, 1];
                        // gridI "1" has no letter, so the result is again [A, 1]. When exactly one
                        // name has a letter it therefore always ends up as AxisX. When both names
                        // have letters gridI comes first; when neither does, gridJ comes first.
                        if (ContainsLetter(gridI.Name))
                        {
                            ptItem.m_lstGridName.Add(gridI.Name);
                            ptItem.m_lstGridName.Add(gridJ.Name);
                        }
                        else
                        {
                            ptItem.m_lstGridName.Add(gridJ.Name);
                            ptItem.m_lstGridName.Add(gridI.Name);
                        }
                        ptList.Add(ptItem);
                    }
                }
            }
            if (ptList != null && ptList.Count > 0)
            {
                foreach (DbOpeningBase dbOpening in lstOpenings)
                {
                    //开洞位置
                    XYZ checkPt = new XYZ(dbOpening.Location.X, dbOpening.Location.Y, 0);
                    // The distance is taken to the opening's full 3D location, while every point
                    // sits at Z 0. The same height z is added for every point, giving sqrt(h² +
                    // z²), which grows with the plan distance h, so the nearest point is still the
                    // nearest in plan.
                    foreach (var ptItem in ptList)
                    {
                        double minLength = ptItem.Point.DistanceTo(dbOpening.Location);
                        ptItem.param = minLength;
                    }
                    // Sorting reorders the shared list in place. This is harmless because every
                    // param is rewritten for each opening before its sort.
                    ptList.Sort(new PointComparer());
                    // The nearest point's name list supplies both axes; the list always has two
                    // entries.
                    dbOpening.AxisX =ptList[0].m_lstGridName[0];
                    dbOpening.AxisY = ptList[0].m_lstGridName[1];
                }
            }
        }

        /// <summary>
        /// Returns every Grid element in the document, in collector order. The as-cast check keeps
        /// the list typed even though the collector is already filtered by class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<Autodesk.Revit.DB.Grid> GetGrids(Document doc)
        {
            List<Autodesk.Revit.DB.Grid> list = new List<Autodesk.Revit.DB.Grid>();
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            foreach (Autodesk.Revit.DB.Element element in collector.OfClass(typeof(Autodesk.Revit.DB.Grid)).ToElements())
            {
                Autodesk.Revit.DB.Grid item = element as Autodesk.Revit.DB.Grid;
                if (item != null)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns true as soon as a character in the ASCII ranges A-Z or a-z is found. Digits,
        /// punctuation and non-ASCII letters do not count, so a name made only of those returns
        /// false. A null name throws inside the try and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ContainsLetter(string name)
        {
            try
            {
                string str = name;
                for (int i = 0; i < str.Length; i++)
                {
                    char ch = str[i];
                    if (((ch >= 'A') && (ch <= 'Z')) || ((ch >= 'a') && (ch <= 'z')))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the horizontal direction used to orient an opening tag on a wall. For a straight
        /// wall this is the wall's Orientation. For an arc wall it is the direction from the arc
        /// centre to the point, with both first projected onto the horizontal plane through the
        /// origin. Example: centre (0, 0, 2) and point (3, 4, 5) project to (0, 0, 0) and (3, 4,
        /// 0), giving (0.6, 0.8, 0). On an arc wall this direction points away from the centre
        /// whichever way the wall is flipped. Any exception gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetOpeningTagNormal(Wall wall, XYZ pt)
        {
            XYZ orientation;
            try
            {
                //wall normal
                orientation = wall.Orientation;
                // The as-casts make arc stay null for a straight wall, so the straight-wall
                // Orientation is kept.
                Autodesk.Revit.DB.Arc arc
                    = (wall.Location as LocationCurve).Curve as Arc;
                //修正弧形墙的法向
                if (arc is Arc)
                {
                    var xyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
                    XYZ tmpP_pt = RevitOpeningUtils.ProjectPointToPlane(pt, xyPlane);
                    XYZ tmpP_ct = RevitOpeningUtils.ProjectPointToPlane(arc.Center, xyPlane);
                    orientation = (tmpP_pt - tmpP_ct).Normalize();
                }
                return orientation;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// For each cable tray whose size can be read, builds openings where the tray crosses
        /// walls, floors and beams in the host and linked documents, and appends them to the shared
        /// list. Sizes are converted to millimetres once per tray and give rectangular sections
        /// built as (height, width). Returns false as soon as the user stops the progress bar, and
        /// true after every tray has been processed. An exception is not caught here and propagates
        /// to Execute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CreateOpeningToBeOpenedForCableTrays(UIApplication app, Document doc, List<Autodesk.Revit.DB.Electrical.CableTray> cableTrayList, List<LinkFile> linkFiles, XYZ relativePoint, List<DbOpeningBase> openings, int projectId)
        {
            string mepFileName = XmlUtils.SplitPathName(doc.PathName);
            ProgressBarForm form = new ProgressBarForm(cableTrayList.Count, ProgressBarStyle.Blocks, true);
            form.Text = StringTable.GetString(5194);
            form.Show();
            foreach (Autodesk.Revit.DB.Electrical.CableTray tray in cableTrayList)
            {
                double width = 0.0;
                double height = 0.0;
                // A tray whose size cannot be read is skipped entirely, including the progress
                // update at the end of the loop body.
                if (RevitOpeningUtils.GetElementSize(tray, ref width, ref height))
                {
                    width = AssistFunc.feetToMM(width);
                    height = AssistFunc.feetToMM(height);
                    List<Wall> wallList = RevitOpeningUtils.GetWallsByCableTray(doc, tray, relativePoint);
                    // Each link file is opened as a document and searched for walls that the tray
                    // crosses, using the tray's host-document geometry.
                    foreach (LinkFile file in linkFiles)
                    {
                        Document linkDoc = app.Application.OpenDocumentFile(file.FileName);
                        wallList.AddRange(RevitOpeningUtils.GetWallsByCableTray(linkDoc, tray, relativePoint));
                    }
                    // This loop opens only the files of type RevitLink and adds the walls found in
                    // them.
                    foreach (LinkFile revitLinkFile in linkFiles)
                    {
                        if (revitLinkFile.FlieType == Autodesk.Revit.DB.ExternalFileReferenceType.RevitLink)
                        {
                            Document revitLinkDoc = app.Application.OpenDocumentFile(revitLinkFile.FileName);
                            wallList.AddRange(RevitOpeningUtils.GetWallsByCableTray(revitLinkDoc, tray, relativePoint));
                        }
                    }
                    foreach (Wall wall in wallList)
                    {
                        // Curtain and stacked walls are skipped; only basic walls get wall
                        // openings.
                        if ((wall.WallType.Kind != WallKind.Curtain) && (wall.WallType.Kind != WallKind.Stacked))
                        {
                            List<Face> faceList = RevitOpeningUtils.GetWallFaces(wall);
                            foreach (Face face in faceList)
                            {
                                if (face != null)
                                {
                                    Line keyLine = RevitOpeningUtils.GetCableTrayLine(tray);
                                    // The tray's axis, shifted by relativePoint, is used to
                                    // intersect each wall face. One opening is created for each
                                    // intersection point found.
                                    Line bound = ObmeMexEx.HYGetBound(RevitDocumentExtension.GetHYEndPoint(keyLine, 0) - relativePoint, RevitDocumentExtension.GetHYEndPoint(keyLine, 1) - relativePoint);
                                    foreach (XYZ point in RevitOpeningUtils.GetFaceIntersections(face, bound))
                                    {
                                        if (point != null)
                                        {
                                            // Sections are (height, width) in millimetres. The
                                            // clearance box comes from the XML configuration for a
                                            // tray cut in an architectural wall, and that same box
                                            // is used whichever host type the wall turns out to
                                            // have.
                                            SectionParameter sectionParameter = new SectionParameter(height, width);
                                            RectOutSize desOut = XmlUtils.GetRectOutSize(CutType.eBridge, HostType.eArchWall);
                                            BoxParameter boxParameter = new BoxParameter(desOut.Top, desOut.Bottom, desOut.Left, desOut.Right);
                                            HostType hostType;
                                            // The opening's host type is finally set from
                                            // IsStructuralWall: structural wall when it reports
                                            // true, architectural wall otherwise.
                                            if (wall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).AsInteger() == 0)
                                            {
                                                hostType = HostType.eArchWall;
                                            }
                                            else
                                            {
                                                hostType = HostType.eStruWall;
                                            }
                                            hostType = RevitOpeningUtils.IsStructuralWall(wall.Id, wall.Document) ? HostType.eStruWall : HostType.eArchWall;
                                            DbWallToBeOpened wallOpening = new DbWallToBeOpened(projectId, point, wall.Id.IntegerValue, tray.Id.IntegerValue, sectionParameter, boxParameter, CutType.eBridge, hostType, RevitElementExtension.GetHYLevel(wall).Name);
                                            // Status is computed per point from the tray and its
                                            // location. Beam openings below always start as Unopen
                                            // instead.
                                            wallOpening.Status = RevitOpeningUtils.GetOpeningStatus(app, tray, doc, relativePoint, point);
                                            wallOpening.MEPFileName = mepFileName;
                                            // An invalid id means no Revit opening element exists
                                            // yet for this record.
                                            wallOpening.OpeningID = ElementId.InvalidElementId;
                                            wallOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(keyLine, 0);
                                            wallOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(keyLine, 1);
                                            // WallType.Width is in Revit's internal feet, while
                                            // the section above is in millimetres.
                                            wallOpening.dWallWidth = wall.WallType.Width;
                                            wallOpening.vtWallOrient = GetOpeningTagNormal(wall, point);
                                            // Contains uses the opening type's equality, so a
                                            // record equal to one already in the shared list, from
                                            // any earlier pass, is not added again.
                                            if (!openings.Contains(wallOpening))
                                            {
                                                openings.Add(wallOpening);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Floors come from the host document and from links of type RevitLink only.
                    List<Floor> floorList = RevitOpeningUtils.GetFloorsByCableTray(doc, tray, relativePoint);
                    foreach (LinkFile floorLinkFile in linkFiles)
                    {
                        if (floorLinkFile.FlieType == Autodesk.Revit.DB.ExternalFileReferenceType.RevitLink)
                        {
                            Document floorLinkDoc = app.Application.OpenDocumentFile(floorLinkFile.FileName);
                            floorList.AddRange(RevitOpeningUtils.GetFloorsByCableTray(floorLinkDoc, tray, relativePoint));
                        }
                    }
                    foreach (Floor floor in floorList)
                    {
                        Face floorFace = RevitOpeningUtils.GetFloorFace(floor);
                        if (null != floorFace)
                        {
                            // Angle of the tray's section axis relative to the floor, stored so
                            // the floor opening can be rotated to match the tray.
                            double sectionAngle = RevitOpeningUtils.GetSectionAxisAngle(tray, floor);
                            Line trayLine = RevitOpeningUtils.GetCableTrayLine(tray);
                            Line boundLine = ObmeMexEx.HYGetBound(RevitDocumentExtension.GetHYEndPoint(trayLine, 0) - relativePoint, RevitDocumentExtension.GetHYEndPoint(trayLine, 1) - relativePoint);
                            foreach (XYZ floorPoint in RevitOpeningUtils.GetFaceIntersections(floorFace, boundLine))
                            {
                                if (floorPoint != null)
                                {
                                    SectionParameter floorSection = new SectionParameter(height, width);
                                    RectOutSize floorOutSize = XmlUtils.GetRectOutSize(CutType.eBridge, HostType.eFloor);
                                    BoxParameter floorBox = new BoxParameter(floorOutSize.Top, floorOutSize.Bottom, floorOutSize.Left, floorOutSize.Right);
                                    DbFloorToBeOpened floorOpening = new DbFloorToBeOpened(projectId, floorPoint, floor.Id.IntegerValue, tray.Id.IntegerValue, floorSection, floorBox, CutType.eBridge, HostType.eFloor, RevitElementExtension.GetHYLevel(floor).Name);
                                    floorOpening.Status = RevitOpeningUtils.GetOpeningStatus(app, tray, doc, relativePoint, floorPoint);
                                    floorOpening.MEPFileName = mepFileName;
                                    floorOpening.OpeningID = ElementId.InvalidElementId;
                                    floorOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(trayLine, 0);
                                    floorOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(trayLine, 1);
                                    floorOpening.PipeConnAxisXOnSectionPlaneAng = sectionAngle;
                                    if (!openings.Contains(floorOpening))
                                    {
                                        openings.Add(floorOpening);
                                    }
                                }
                            }
                        }
                    }
                    // Beams are searched in the host document and in every link file, whatever its
                    // type.
                    List<FamilyInstance> familyInstanceList = RevitOpeningUtils.GetBeamsByCurve(tray, doc, relativePoint);
                    foreach (LinkFile beamLinkFile in linkFiles)
                    {
                        Document beamLinkDoc = app.Application.OpenDocumentFile(beamLinkFile.FileName);
                        familyInstanceList.AddRange(RevitOpeningUtils.GetBeamsByCurve(tray, beamLinkDoc, relativePoint));
                    }
                    foreach (FamilyInstance instance in familyInstanceList)
                    {
                        List<Face> beamFaces = RevitOpeningUtils.GetBeamFaces(instance);
                        if (beamFaces.Count != 0)
                        {
                            Line beamTrayLine = RevitOpeningUtils.GetCableTrayLine(tray);
                            if (!(beamTrayLine == null))
                            {
                                // Only the first beam face is intersected, so each beam yields at
                                // most one opening for this tray. A null result adds nothing.
                                XYZ pt = RevitOpeningUtils.GetFaceIntersection(beamFaces[0], beamTrayLine);
                                if (null != pt)
                                {
                                    SectionParameter beamSection = new SectionParameter(height, width);
                                    RectOutSize beamOutSize = XmlUtils.GetRectOutSize(CutType.eBridge, HostType.eBeam);
                                    BoxParameter beamBox = new BoxParameter(beamOutSize.Top, beamOutSize.Bottom, beamOutSize.Left, beamOutSize.Right);

                                    // The level name comes from the instance's host when that host
                                    // is a Level, otherwise from its family level parameter as
                                    // display text.
                                    Level level = instance.Host as Level;
                                    string levelName = "";
                                    if (level != null)
                                    {
                                        levelName = level.Name;
                                    }
                                    else
                                    {
                                        levelName = RevitElementExtension.GetParameter(instance,
                                            BuiltInParameter.FAMILY_LEVEL_PARAM).AsValueString();
                                    }

                                    DbBeamToBeOpened beamOpening = new DbBeamToBeOpened(projectId, pt, instance.Id.IntegerValue, tray.Id.IntegerValue, beamSection, beamBox, CutType.eBridge, HostType.eBeam, levelName);
                                    beamOpening.Status = OpeningStatus.Unopen;
                                    beamOpening.MEPFileName = mepFileName;
                                    beamOpening.OpeningID = ElementId.InvalidElementId;
                                    beamOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(beamTrayLine, 0);
                                    beamOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(beamTrayLine, 1);
                                    if (!openings.Contains(beamOpening))
                                    {
                                        openings.Add(beamOpening);
                                    }
                                }
                            }
                        }
                    }
                    // The progress bar advances once per tray that reached this point, and the
                    // stop flag is read only here, so a stop takes effect after the current tray
                    // is finished.
                    form.RefreshProgressBar();
                    if (form.m_stopTag)
                    {
                        return false;
                    }
                }
            }
            // Reached only when every tray has been processed.
            form.Dispose();
            return true;
        }

        /// <summary>
        /// Pipe version of the tray creator. It uses circular sections from the pipe's radius and
        /// finds wall crossings with GetWallIntersections rather than by face. For walls, a failure
        /// to open a link is shown and that link is skipped, while an error for one point is shown
        /// and the next point is tried. Any other exception is shown once, ends the whole pass and
        /// still returns true, so Execute continues with cable trays. Returns false only when the
        /// user stops the progress bar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CreateOpeningToBeOpenedForPipes(UIApplication app, Document doc, List<Autodesk.Revit.DB.Plumbing.Pipe> pipeList, List<LinkFile> linkFiles, XYZ relativePoint, List<DbOpeningBase> openings, int projectId)
        {
            string mepFileName = XmlUtils.SplitPathName(doc.PathName);
            ProgressBarForm form = new ProgressBarForm(pipeList.Count, ProgressBarStyle.Blocks, true);
            form.Text = StringTable.GetString(5210);
            form.Show();
            try
            {
                foreach (Autodesk.Revit.DB.Plumbing.Pipe pipe in pipeList)
                {
                    List<Wall> wallList = RevitOpeningUtils.GetWallsByPipe(doc, pipe, relativePoint);
                    // Every link file, whatever its type, is opened and searched for walls that
                    // this pipe crosses.
                    foreach (LinkFile file in linkFiles)
                    {
                        try
                        {
                            Document linkDoc = app.Application.OpenDocumentFile(file.FileName);
                            wallList.AddRange(RevitOpeningUtils.GetWallsByPipe(linkDoc, pipe, relativePoint));
                        }
                        catch (System.Exception exp)
                        {
                            MessageBox.Show(exp.Message);
                        }
                    }
                    foreach (Wall wall in wallList)
                    {
                        // An error while handling a wall skips that wall silently and moves on to
                        // the next one.
                        try
                        {
                            if ((wall.WallType.Kind != WallKind.Curtain) && (wall.WallType.Kind != WallKind.Stacked))
                            {
                                Line keyLine = RevitOpeningUtils.GetPipeLine(pipe);
                                // Intersections are taken between the pipe's axis line and the
                                // wall itself, without the relativePoint shift applied in the tray
                                // and duct passes.
                                foreach (XYZ point in RevitOpeningUtils.GetWallIntersections(keyLine, wall))
                                {
                                    try
                                    {
                                        if (point != null)
                                        {
                                            // Pipes use a circular section given by the diameter,
                                            // as the openings, outlines and tags read it.
                                            SectionParameter sectionParameter = new SectionParameter(RevitOpeningUtils.GetPipeRadius(pipe) * 2.0);
                                            BoxParameter boxParameter = new BoxParameter(XmlUtils.GetCircleOutSize(CutType.ePipe, HostType.eArchWall));
                                            HostType hostType;
                                            // As in the other passes, IsStructuralWall decides the
                                            // final host type: structural wall when true,
                                            // architectural wall otherwise.
                                            if (wall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).AsInteger() == 0)
                                            {
                                                hostType = HostType.eArchWall;
                                            }
                                            else
                                            {
                                                hostType = HostType.eStruWall;
                                            }
                                            hostType = RevitOpeningUtils.IsStructuralWall(wall.Id, wall.Document) ? HostType.eStruWall : HostType.eArchWall;
                                            DbWallToBeOpened wallOpening = new DbWallToBeOpened(projectId, point, wall.Id.IntegerValue, pipe.Id.IntegerValue, sectionParameter, boxParameter, CutType.ePipe, hostType, RevitElementExtension.GetHYLevel(wall).Name);
                                            wallOpening.Status = RevitOpeningUtils.GetOpeningStatus(app, pipe, doc, relativePoint, point);
                                            wallOpening.MEPFileName = mepFileName;
                                            wallOpening.OpeningID = ElementId.InvalidElementId;
                                            wallOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(keyLine, 0);
                                            wallOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(keyLine, 1);
                                            wallOpening.dWallWidth = wall.WallType.Width;
                                            wallOpening.vtWallOrient = GetOpeningTagNormal(wall, point);
                                            // Wall openings for pipes are appended directly, with
                                            // no Contains check.
                                            openings.Add(wallOpening);
                                        }
                                    }
                                    catch (System.Exception exp)
                                    {
                                        MessageBox.Show(exp.Message);
                                        continue;
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                            continue;
                        }
                    }
                    // Floors are searched in the host document and in every link file, unlike
                    // walls in the tray pass, which open only Revit links for floors.
                    List<Floor> floorList = RevitOpeningUtils.GetFloorsByPipe(doc, pipe, relativePoint);
                    foreach (LinkFile floorLinkFile in linkFiles)
                    {
                        Document floorLinkDoc = app.Application.OpenDocumentFile(floorLinkFile.FileName);
                        floorList.AddRange(RevitOpeningUtils.GetFloorsByPipe(floorLinkDoc, pipe, relativePoint));
                    }
                    foreach (Floor floor in floorList)
                    {
                        // The section angle is read before the floor face is checked, so it is
                        // computed even for floors whose face turns out null.
                        double sectionAngle = RevitOpeningUtils.GetSectionAxisAngle(pipe, floor);
                        Face floorFace = RevitOpeningUtils.GetFloorFace(floor);
                        if (null != floorFace)
                        {
                            Line pipeLine = RevitOpeningUtils.GetPipeLine(pipe);
                            foreach (XYZ floorPoint in RevitOpeningUtils.GetFaceIntersections(floorFace, pipeLine))
                            {
                                if (floorPoint != null)
                                {
                                    SectionParameter floorSection = new SectionParameter(RevitOpeningUtils.GetPipeRadius(pipe) * 2.0);
                                    BoxParameter floorBox = new BoxParameter(XmlUtils.GetCircleOutSize(CutType.ePipe, HostType.eFloor));
                                    DbFloorToBeOpened floorOpening = new DbFloorToBeOpened(projectId, floorPoint, floor.Id.IntegerValue, pipe.Id.IntegerValue, floorSection, floorBox, CutType.ePipe, HostType.eFloor, RevitElementExtension.GetHYLevel(floor).Name);
                                    floorOpening.Status = RevitOpeningUtils.GetOpeningStatus(app, pipe, doc, relativePoint, floorPoint);
                                    floorOpening.MEPFileName = mepFileName;
                                    floorOpening.OpeningID = ElementId.InvalidElementId;
                                    floorOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(pipeLine, 0);
                                    floorOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(pipeLine, 1);
                                    floorOpening.PipeConnAxisXOnSectionPlaneAng = sectionAngle;
                                    if (!openings.Contains(floorOpening))
                                    {
                                        openings.Add(floorOpening);
                                    }
                                }
                            }
                        }
                    }
                    // Beams crossed by the pipe, from the host document and from every link file.
                    List<FamilyInstance> familyInstanceList = RevitOpeningUtils.GetBeamsByCurve(pipe, doc, relativePoint);
                    foreach (LinkFile beamLinkFile in linkFiles)
                    {
                        Document beamLinkDoc = app.Application.OpenDocumentFile(beamLinkFile.FileName);
                        familyInstanceList.AddRange(RevitOpeningUtils.GetBeamsByCurve(pipe, beamLinkDoc, relativePoint));
                    }
                    foreach (FamilyInstance instance in familyInstanceList)
                    {
                        List<Face> beamFaces = RevitOpeningUtils.GetBeamFaces(instance);
                        if (beamFaces.Count != 0)
                        {
                            Line beamPipeLine = RevitOpeningUtils.GetPipeLine(pipe);
                            if (!(beamPipeLine == null))
                            {
                                XYZ pt = RevitOpeningUtils.GetFaceIntersection(beamFaces[0], beamPipeLine);
                                // When the first beam face gives no intersection, an approximate
                                // point is found on the beam's own axis instead. The beam's start
                                // is projected onto the pipe line, and that result is projected
                                // back onto the beam line. Example: a beam from (0,0,3) to
                                // (10,0,3) and a pipe line from (4,-5,3) to (4,5,3): (0,0,3)
                                // projects to (4,0,3) on the pipe, which projects to (4,0,3) on
                                // the beam. A beam whose location is not a straight line is
                                // skipped.
                                if (pt == null)
                                {
                                    Line curvePlace = (instance.Location as LocationCurve).Curve as Line;
                                    if (curvePlace == null)
                                        continue;
                                    
                                    var tmpPt = curvePlace.Project(beamPipeLine.Project(RevitDocumentExtension.GetHYEndPoint(curvePlace, 0)).XYZPoint).XYZPoint;
                                    if (tmpPt == null)
                                        continue;
                                    else
                                        pt = tmpPt;
                                }

                                // The beam opening uses the same diameter section as the wall and
                                // floor openings, with the circular clearance configured for
                                // beams.
                                SectionParameter beamSection = new SectionParameter(RevitOpeningUtils.GetPipeRadius(pipe) * 2.0);
                                BoxParameter beamBox = new BoxParameter(XmlUtils.GetCircleOutSize(CutType.ePipe, HostType.eBeam));

                                Level level = instance.Host as Level;
                                string levelName = "";
                                if (level != null)
                                {
                                    levelName = level.Name;
                                }
                                else
                                {
                                    levelName = RevitElementExtension.GetParameter(instance,
                                        BuiltInParameter.FAMILY_LEVEL_PARAM).AsValueString();
                                }

                                DbBeamToBeOpened beamOpening = new DbBeamToBeOpened(projectId, pt, instance.Id.IntegerValue, pipe.Id.IntegerValue, beamSection, beamBox, CutType.ePipe, HostType.eBeam, levelName);
                                beamOpening.MEPFileName = mepFileName;
                                beamOpening.OpeningID = ElementId.InvalidElementId;
                                beamOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(beamPipeLine, 0);
                                beamOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(beamPipeLine, 1);
                                // Beam openings start as Unopen instead of taking a computed
                                // status.
                                beamOpening.Status = OpeningStatus.Unopen;
                                if (!openings.Contains(beamOpening))
                                {
                                    openings.Add(beamOpening);
                                }
                            }
                        }
                    }
                    // One progress step per pipe; the stop flag is checked after the pipe's walls,
                    // floors and beams have all been handled.
                    form.RefreshProgressBar();
                    if (form.m_stopTag)
                    {
                        return false;
                    }
                }
            }
            catch (System.Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
            form.Dispose();
            return true;
        }

        /// <summary>
        /// Round-duct version of the pipe creator, using the duct's diameter for circular sections.
        /// Walls are searched in the host document and in links of type RevitLink; floors and beams
        /// are searched in every link file. It returns nothing, so a user stop only ends this pass,
        /// and Execute then carries on with the rectangular ducts. An exception is not caught here
        /// and propagates to Execute.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreateOpeningToBeOpenedForRoundDucts(UIApplication app, Document doc, List<Autodesk.Revit.DB.Mechanical.Duct> ductList, List<LinkFile> linkFiles, XYZ relativePoint, List<DbOpeningBase> openings, int projectId)
        {
            string mepFileName = XmlUtils.SplitPathName(doc.PathName);
            ProgressBarForm form = new ProgressBarForm(ductList.Count, ProgressBarStyle.Blocks, true);
            form.Text = StringTable.GetString(5226);
            form.Show();
            foreach (var duct in ductList)
            {
                List<Wall> wallList = RevitOpeningUtils.GetWallsByDuct(duct, doc, relativePoint);
                //link wall
                foreach (LinkFile wallLinkFile in linkFiles)
                {
                    if (wallLinkFile.FlieType == Autodesk.Revit.DB.ExternalFileReferenceType.RevitLink)
                    {
                        Document wallLinkDoc = app.Application.OpenDocumentFile(wallLinkFile.FileName);
                        wallList.AddRange(RevitOpeningUtils.GetWallsByDuct(duct, wallLinkDoc, relativePoint));
                    }
                }
                foreach (Wall wall in wallList)
                {
                    // Only basic walls are processed. Each face of the wall is intersected with
                    // the duct's axis, so a wall can produce one point per face it crosses.
                    if ((wall.WallType.Kind != WallKind.Curtain) && (wall.WallType.Kind != WallKind.Stacked))
                    {
                        List<Face> wallFaces = RevitOpeningUtils.GetWallFaces(wall);
                        foreach (Face face in wallFaces)
                        {
                            if (null != face)
                            {
                                Line keyLine = RevitOpeningUtils.GetDuctLine(duct);
                                Line bound = ObmeMexEx.HYGetBound(RevitDocumentExtension.GetHYEndPoint(keyLine, 0) - relativePoint, RevitDocumentExtension.GetHYEndPoint(keyLine, 1) - relativePoint);
                                // Intersections use the duct's own axis line; the shifted bound
                                // computed just above is not what gets intersected.
                                foreach (XYZ point in RevitOpeningUtils.GetFaceIntersections(face, keyLine))
                                {
                                    if (point != null)
                                    {
                                        // The single diameter value gives a circular section; the
                                        // clearance box is the circular duct clearance configured
                                        // for architectural walls.
                                        SectionParameter sectionParameter = new SectionParameter(RevitOpeningUtils.GetDuctDiameter(duct));
                                        BoxParameter boxParameter = new BoxParameter(XmlUtils.GetCircleOutSize(CutType.eDuct, HostType.eArchWall));
                                        HostType hostType;
                                        if (wall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).AsInteger() == 0)
                                        {
                                            hostType = HostType.eArchWall;
                                        }
                                        else
                                        {
                                            hostType = HostType.eStruWall;
                                        }
                                        // The final host type comes from IsStructuralWall:
                                        // structural wall when it reports true, architectural wall
                                        // otherwise.
                                        hostType = RevitOpeningUtils.IsStructuralWall(wall.Id, wall.Document) ? HostType.eStruWall : HostType.eArchWall;
                                        DbWallToBeOpened wallOpening = new DbWallToBeOpened(projectId, point, wall.Id.IntegerValue, duct.Id.IntegerValue, sectionParameter, boxParameter, CutType.eDuct, hostType, RevitElementExtension.GetHYLevel(wall).Name);
                                        wallOpening.Status = RevitOpeningUtils.GetOpeningStatus(app, duct, doc, relativePoint, point);
                                        wallOpening.MEPFileName = mepFileName;
                                        wallOpening.OpeningID = ElementId.InvalidElementId;
                                        wallOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(keyLine, 0);
                                        wallOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(keyLine, 1);
                                        wallOpening.dWallWidth = wall.WallType.Width;
                                        wallOpening.vtWallOrient = GetOpeningTagNormal(wall, point);
                                        // Skips a record equal to one already in the shared list,
                                        // as the opening type's equality defines it.
                                        if (!openings.Contains(wallOpening))
                                        {
                                            openings.Add(wallOpening);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                List<Floor> floorList = RevitOpeningUtils.GetFloorsByDuct(duct, doc, relativePoint);
                foreach (LinkFile floorLinkFile in linkFiles)
                {
                    Document floorLinkDoc = app.Application.OpenDocumentFile(floorLinkFile.FileName);
                    floorList.AddRange(RevitOpeningUtils.GetFloorsByDuct(duct, floorLinkDoc, relativePoint));
                }
                foreach (Floor floor in floorList)
                {
                    // The section angle is computed once per floor and then stored on every
                    // opening found in that floor.
                    double sectionAngle = RevitOpeningUtils.GetSectionAxisAngle(duct, floor);
                    Face floorFace = RevitOpeningUtils.GetFloorFace(floor);
                    if (null != floorFace)
                    {
                        Line ductLine = RevitOpeningUtils.GetDuctLine(duct);
                        foreach (XYZ floorPoint in RevitOpeningUtils.GetFaceIntersections(floorFace, ductLine))
                        {
                            if (floorPoint != null)
                            {
                                SectionParameter floorSection = new SectionParameter(RevitOpeningUtils.GetDuctDiameter(duct));
                                BoxParameter floorBox = new BoxParameter(XmlUtils.GetCircleOutSize(CutType.eDuct, HostType.eFloor));
                                DbFloorToBeOpened floorOpening = new DbFloorToBeOpened(projectId, floorPoint, floor.Id.IntegerValue, duct.Id.IntegerValue, floorSection, floorBox, CutType.eDuct, HostType.eFloor, RevitElementExtension.GetHYLevel(floor).Name);
                                floorOpening.Status = RevitOpeningUtils.GetOpeningStatus(app, duct, doc, relativePoint, floorPoint);
                                floorOpening.MEPFileName = mepFileName;
                                floorOpening.OpeningID = ElementId.InvalidElementId;
                                floorOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(ductLine, 0);
                                floorOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(ductLine, 1);
                                floorOpening.PipeConnAxisXOnSectionPlaneAng = sectionAngle;
                                if (!openings.Contains(floorOpening))
                                {
                                    openings.Add(floorOpening);
                                }
                            }
                        }
                    }
                }
                // Beams crossed by the duct, from the host document and from every link file.
                List<FamilyInstance> beamList = RevitOpeningUtils.GetBeamsByCurve(duct, doc, relativePoint);
                foreach (LinkFile beamLinkFile in linkFiles)
                {
                    Document beamLinkDoc = app.Application.OpenDocumentFile(beamLinkFile.FileName);
                    beamList.AddRange(RevitOpeningUtils.GetBeamsByCurve(duct, beamLinkDoc, relativePoint));
                }
                foreach (FamilyInstance instance in beamList)
                {
                    List<Face> beamFaces = RevitOpeningUtils.GetBeamFaces(instance);
                    if (beamFaces.Count != 0)
                    {
                        Line beamDuctLine = RevitOpeningUtils.GetDuctLine(duct);
                        if (!(beamDuctLine == null))
                        {
                            // Only the first beam face is used, and no fallback point is computed
                            // as it is in the pipe pass, so a miss adds no beam opening.
                            XYZ pt = RevitOpeningUtils.GetFaceIntersection(beamFaces[0], beamDuctLine);
                            if (null != pt)
                            {
                                SectionParameter beamSection = new SectionParameter(RevitOpeningUtils.GetDuctDiameter(duct));
                                BoxParameter beamBox = new BoxParameter(XmlUtils.GetCircleOutSize(CutType.eDuct, HostType.eBeam));

                                Level level = instance.Host as Level;
                                string levelName = "";
                                if (level != null)
                                {
                                    levelName = level.Name;
                                }
                                else
                                {
                                    levelName = RevitElementExtension.GetParameter(instance,
                                        BuiltInParameter.FAMILY_LEVEL_PARAM).AsValueString();
                                }

                                DbBeamToBeOpened beamOpening = new DbBeamToBeOpened(projectId, pt, instance.Id.IntegerValue, duct.Id.IntegerValue, beamSection, beamBox, CutType.eDuct, HostType.eBeam, levelName);
                                beamOpening.Status = OpeningStatus.Unopen;
                                beamOpening.MEPFileName = mepFileName;
                                beamOpening.OpeningID = ElementId.InvalidElementId;
                                beamOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(beamDuctLine, 0);
                                beamOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(beamDuctLine, 1);
                                if (!openings.Contains(beamOpening))
                                {
                                    openings.Add(beamOpening);
                                }
                            }
                        }
                    }
                }
                // The stop flag is read once per duct. Returning here ends only this pass, because
                // the caller ignores it.
                form.RefreshProgressBar();
                if (form.m_stopTag)
                {
                    return;
                }
            }

            form.Dispose();
        }

        /// <summary>
        /// Rectangular-duct version of the creator: each section is (height, width) from the duct's
        /// own helpers, and each clearance is the rectangular duct clearance for its host.
        /// Gathering and processing of walls, floors and beams run in separate try blocks with
        /// empty catches, so an error drops only that stage for the current duct and the loop moves
        /// on. Returns false when the user stops the progress bar, true otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CreateOpeningToBeOpenedForDucts(UIApplication app, Document doc, List<Duct> ductList, List<LinkFile> linkFiles, XYZ relativePoint, List<DbOpeningBase> openings, int projectId)
        {
            string mepFileName = XmlUtils.SplitPathName(doc.PathName);
            ProgressBarForm form = new ProgressBarForm(ductList.Count, ProgressBarStyle.Blocks, true);
            form.Text = StringTable.GetString(5226);
            form.Show();

            foreach (Duct duct in ductList)
            {
                //主文件中的墙
                List<Wall> wallList = null;
                // If GetWallsByDuct throws, wallList stays null. The foreach in the next block
                // then throws, and that block's empty catch swallows it, so the duct simply gets
                // no wall openings. If a link fails instead, the walls gathered before it are
                // kept.
                try
                {
                    wallList = RevitOpeningUtils.GetWallsByDuct(duct, doc, relativePoint);
                    //link wall
                    foreach (LinkFile wallLinkFile in linkFiles)
                    {
                        Document wallLinkDoc = app.Application.OpenDocumentFile(wallLinkFile.FileName);
                        wallList.AddRange(RevitOpeningUtils.GetWallsByDuct(duct, wallLinkDoc, relativePoint));
                    }
                }
                catch (Exception ex)
                {
                }

                try
                {
                    foreach (Wall wall in wallList)
                    {
                        if ((wall.WallType.Kind != WallKind.Curtain) && (wall.WallType.Kind != WallKind.Stacked))
                        {
                            Line keyLine = RevitOpeningUtils.GetDuctLine(duct);

                            // Crossings come from the duct's axis and the wall, as in the pipe
                            // pass, rather than from individual wall faces.
                            foreach (XYZ point in RevitOpeningUtils.GetWallIntersections(keyLine, wall))
                            {
                                if (point != null)
                                {
                                    // Width and height are read for every intersection point; they
                                    // depend only on the duct, so all points of one duct get the
                                    // same section.
                                    double ductWidth = RevitOpeningUtils.GetDuctWidth(duct, doc);

                                    SectionParameter parameter = new SectionParameter(RevitOpeningUtils.GetDuctHeight(duct, doc), ductWidth);
                                    RectOutSize rectOut = XmlUtils.GetRectOutSize(CutType.eDuct, HostType.eArchWall);
                                    BoxParameter boxParameter = new BoxParameter(rectOut.Top,rectOut.Bottom,rectOut.Left,rectOut.Right);

                                    DbWallToBeOpened dbwall = null;
                                    HostType hostType;
                                    if (wall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT).AsInteger() == 0)
                                    {
                                        hostType = HostType.eArchWall;
                                    }
                                    else
                                    {
                                        hostType = HostType.eStruWall;
                                    }
                                    // The final host type comes from IsStructuralWall: structural
                                    // wall when it reports true, architectural wall otherwise.
                                    hostType = RevitOpeningUtils.IsStructuralWall(wall.Id, wall.Document) ? HostType.eStruWall : HostType.eArchWall;
                                    dbwall = new DbWallToBeOpened(projectId, point, wall.Id.IntegerValue, duct.Id.IntegerValue, parameter, boxParameter, CutType.eDuct, hostType, RevitElementExtension.GetHYLevel(wall).Name);
                                    dbwall.Status = RevitOpeningUtils.GetOpeningStatus(app, duct, doc, relativePoint, point);
                                    dbwall.MEPFileName = mepFileName;
                                    dbwall.OpeningID =ElementId.InvalidElementId ;
                                    dbwall.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(keyLine, 0);
                                    dbwall.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(keyLine, 1);
                                    dbwall.dWallWidth = wall.WallType.Width;
                                    dbwall.vtWallOrient = GetOpeningTagNormal(wall, point);
                                    if (!openings.Contains(dbwall))
                                    {
                                        openings.Add(dbwall);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                // Same null handling as for walls: a failure in the host lookup leaves floorList
                // null, and the next block's catch absorbs the resulting exception.
                List<Floor> floorList = null;
                try
                {
                    floorList = RevitOpeningUtils.GetFloorsByDuct(duct, doc, relativePoint);
                    foreach (LinkFile floorLinkFile in linkFiles)
                    {
                        Document floorLinkDoc = app.Application.OpenDocumentFile(floorLinkFile.FileName);
                        floorList.AddRange(RevitOpeningUtils.GetFloorsByDuct(duct, floorLinkDoc, relativePoint));
                    }
                }
                catch (Exception ex)
                {
                }

                try
                {
                    foreach (Floor floor in floorList)
                    {
                        // The angle is taken once per floor and stored on each of that floor's
                        // openings.
                        double floorConnection = RevitOpeningUtils.GetSectionAxisAngle(duct, floor);

                        Face floorFace = RevitOpeningUtils.GetFloorFace(floor);
                        
                            if (null != floorFace)
                            {
                                Line ductLine = RevitOpeningUtils.GetDuctLine(duct);
                            //find all intersection point
                            foreach (XYZ floorPoint in RevitOpeningUtils.GetFaceIntersections(floorFace, ductLine))
                                {
                                    if (floorPoint != null)
                                    {
                                        double ductWidth = RevitOpeningUtils.GetDuctWidth(duct, doc);

                                        SectionParameter floorSection = new SectionParameter(RevitOpeningUtils.GetDuctHeight(duct, doc), ductWidth);
                                        RectOutSize rectOut = XmlUtils.GetRectOutSize(CutType.eDuct, HostType.eFloor);
                                        BoxParameter floorBox = new BoxParameter(rectOut.Top,rectOut.Bottom,rectOut.Left,rectOut.Right);
                                        DbFloorToBeOpened floorOpening = new DbFloorToBeOpened(projectId, floorPoint, floor.Id.IntegerValue, duct.Id.IntegerValue, floorSection, floorBox, CutType.eDuct, HostType.eFloor, RevitElementExtension.GetHYLevel(floor).Name);
                                        floorOpening.Status = RevitOpeningUtils.GetOpeningStatus(app, duct, doc, relativePoint, floorPoint);
                                        floorOpening.MEPFileName = mepFileName;
                                        floorOpening.OpeningID = ElementId.InvalidElementId;
                                        floorOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(ductLine, 0);
                                        floorOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(ductLine, 1);
                                        floorOpening.PipeConnAxisXOnSectionPlaneAng = floorConnection;
                                        if (!openings.Contains(floorOpening))
                                        {
                                            openings.Add(floorOpening);
                                        }
                                    }
                                }
                            }
                    }
                }
                catch (Exception ex)
                {

                }

                // Same pattern for beams: host document first, then every link file. A failure
                // leaves null or partial results, which the next block tolerates.
                List<FamilyInstance> familyInstanceList = null;

                try
                {
                    familyInstanceList = RevitOpeningUtils.GetBeamsByCurve(duct, doc, relativePoint);
                    foreach (LinkFile beamLinkFile in linkFiles)
                    {
                        Document beamLinkDoc = app.Application.OpenDocumentFile(beamLinkFile.FileName);
                        familyInstanceList.AddRange(RevitOpeningUtils.GetBeamsByCurve(duct, beamLinkDoc, relativePoint));
                    }
                }
                catch (Exception ex)
                {
                }
                try
                {
                    foreach (FamilyInstance instance in familyInstanceList)
                    {
                        List<Face> beamFaces = RevitOpeningUtils.GetBeamFaces(instance);
                        if (beamFaces.Count != 0)
                        {
                            Line beamDuctLine = RevitOpeningUtils.GetDuctLine(duct);
                            if (!(beamDuctLine == null))
                            {
                                // Only the first beam face is intersected, so each beam gives at
                                // most one opening for this duct.
                                XYZ pt = RevitOpeningUtils.GetFaceIntersection(beamFaces[0], beamDuctLine);
                                if (null != pt)
                                {
                                    double ductWidth = RevitOpeningUtils.GetDuctWidth(duct, doc);
                                    SectionParameter beamSection = new SectionParameter(RevitOpeningUtils.GetDuctHeight(duct, doc), ductWidth);
                                    
                                    RectOutSize rectOut = XmlUtils.GetRectOutSize(CutType.eDuct, HostType.eBeam);
                                    BoxParameter beamBox = new BoxParameter(rectOut.Top,rectOut.Bottom,rectOut.Left,rectOut.Right);
                                    Level level = instance.Host as Level;
                                    string levelName = "";
                                    if(level!=null)
                                    {
                                        levelName = level.Name;
                                    }
                                    else
                                    {
                                        levelName = RevitElementExtension.GetParameter(instance,
                                            BuiltInParameter.FAMILY_LEVEL_PARAM).AsValueString();
                                    }
                                    DbBeamToBeOpened beamOpening = new DbBeamToBeOpened(projectId, pt, instance.Id.IntegerValue, duct.Id.IntegerValue, beamSection, beamBox, CutType.eDuct, HostType.eBeam,levelName);
                                    beamOpening.Status = OpeningStatus.Unopen;
                                    beamOpening.MEPFileName = mepFileName;
                                    beamOpening.OpeningID = ElementId.InvalidElementId;
                                    beamOpening.PipeStartPoint = RevitDocumentExtension.GetHYEndPoint(beamDuctLine, 0);
                                    beamOpening.PipeEndPoint = RevitDocumentExtension.GetHYEndPoint(beamDuctLine, 1);
                                    if (!openings.Contains(beamOpening))
                                    {
                                        openings.Add(beamOpening);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }

                // One progress step per duct, reached even when every stage above failed.
                form.RefreshProgressBar();
                if (form.m_stopTag)
                {
                    return false;
                }
            }
            form.Dispose();
            return true;
        }

        /// <summary>
        /// Builds wall openings for structural instances such as beams and columns that pass
        /// through walls, searching walls in the host document and in every link file.
        /// CreateBeamWallOpening builds each record; a null result is skipped, and the rest get the
        /// host document's name as MEPFileName. Any exception while handling an instance abandons
        /// the rest of that instance silently. Returns false when the user stops the progress bar,
        /// true otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CreateOpeningToBeOpenedForBeams(UIApplication app, Document doc, List<FamilyInstance> instanceList, List<LinkFile> linkFiles, XYZ relativePoint, List<DbOpeningBase> openings, int projectId)
        {
            ProgressBarForm form = new ProgressBarForm(instanceList.Count, ProgressBarStyle.Blocks, true);
            form.Text = StringTable.GetString(5242);
            form.Show();

            foreach (FamilyInstance instance in instanceList)
            {
                //主文件中的墙
                List<Wall> wallList = null;
                try
                {
                    // GetWallsByBeam takes no relativePoint, so these walls are found in each
                    // document's own coordinates.
                    wallList = RevitOpeningUtils.GetWallsByBeam(instance, doc);
                    foreach (LinkFile file in linkFiles)
                    {
                        Document linkDoc = app.Application.OpenDocumentFile(file.FileName);
                        wallList.AddRange(RevitOpeningUtils.GetWallsByBeam(instance, linkDoc));
                    }

                    foreach (Wall wall in wallList)
                    {
                        // The builder takes only the wall and the instance; the project id passed
                        // to this method is not handed on, and records are appended without a
                        // Contains check.
                        DbOpeningBase opening = RevitOpeningUtils.CreateBeamWallOpening(wall, instance);
                        if (opening != null)
                        {
                            // The host document's name is recomputed for each opening; for a given
                            // document it is always the same value.
                            opening.MEPFileName = XmlUtils.SplitPathName(doc.PathName);
                            openings.Add(opening);
                        }
                    }
                }
                catch (System.Exception)
                {
                }

                // One progress step per instance, including instances whose processing threw.
                form.RefreshProgressBar();
                if (form.m_stopTag)
                {
                    return false;
                }
            }

            form.Dispose();

            return true;
        }
    }
}

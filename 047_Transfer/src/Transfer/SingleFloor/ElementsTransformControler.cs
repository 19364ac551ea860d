/*
 * Copies chosen Revit elements from one place to another by mapping a base frame onto one or more
 * target frames. ConvertElements drives the flow: it makes sure the document has a path, lets the
 * user build and store selection sets through TransformTypeForm, then sorts the elements chosen
 * there into ElementBuckets by how each kind must be copied. A base frame and then each target
 * frame are read either from two picked walls or from three picked points, all flattened to z = 0.
 * The product of target and inverse base becomes m_Transform, and CurrTransformControler hands
 * each bucket to GeneralElementsTransfer or ElementMirrorTransfer inside one transaction per
 * target. The buckets are filled once and reused for every target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
using System.Windows.Forms;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using Transfer.Utils;
using Transfer.CommonUnit;
using FamilyMirrorTools;

namespace Transfer.SingleFloor
{
    /// <summary>
    /// 图元平移的具体处理类
    /// </summary>
    public class ElementsTransformControler
    {
        #region Constructure
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="cmdData">命令行传过来的数据</param>
        public ElementsTransformControler(ExternalCommandData cmdData)
        {
            m_Componenttypes = new List<ComponentType>();
            m_CmdData = cmdData;
            m_Gsset = new ElementBuckets();
            //初始化全局选择集管理
            string sDocPath = m_CmdData.Application.ActiveUIDocument.Document.PathName;
            ElementId eViewId = m_CmdData.Application.ActiveUIDocument.ActiveView.Id;
            // The manager gets the document path as it is now plus the active view id; after a
            // save-as, FoundElementCtrl passes it the new path through SetDocumentPathName.
            m_SelectionSetManager = new SelectionSetManager(sDocPath, eViewId);
        }
        #endregion

        #region General Methods
        /// <summary>
        /// 转换图元
        /// </summary>
        public Result ConvertElements()
        {
            string message = String.Empty;
            // When the manager reports the file as unsaved, FoundElementCtrl must end in a
            // save-as, otherwise the command is cancelled before any selection set is read or
            // anything is changed.
            if (m_SelectionSetManager.FileIsNotSaved())
            {
                if (!FoundElementCtrl()) return Result.Cancelled;//文件未保存且未另存　则返回
            }
            //按步进行数据检查
            //读取所有选择集
            m_SelectionSetManager.ReadInfoFromFile(m_CmdData.Application.ActiveUIDocument.Document);
            TransformTypeForm frmChooseType = null;
            // The form reopens after each pick so several selection sets can be added; only a form
            // closed with OK and without the select-elements request leaves the loop, and that
            // last form instance supplies every choice read below. A cancelled pick makes
            // SelelctElements return false, so no set is added and the form simply reopens.
            while (true)
            {
                frmChooseType = new TransformTypeForm(m_CmdData, m_SelectionSetManager);
                if (frmChooseType.ShowDialog() != DialogResult.OK)
                {
                    return Result.Cancelled;
                }
                if (frmChooseType.DialogResultIsSelecteElement)
                {
                    try
                    {
                        List<Element> slElements = new List<Element>();
                        if (SelelctElements(ref slElements, ref message))
                        {
                            // Each new set stores the picked ids plus the distinct class and
                            // category pairs of its elements, under the Title resource string.
                            List<ComponentType> lComponentType = GetComponentTypeFromElements(slElements);
                            List<ElementId> lElementId = new List<ElementId>();

                            foreach (var item in slElements)
                            {
                                lElementId.Add(item.Id);
                            }
                            SelectionSet ss = new SelectionSet(Resources.R1.Title, lElementId, lComponentType);
                            //添加到集合中
                            m_SelectionSetManager.AddSelectionSet(ss);
                        }
                    }
                    catch (Exception)
                    {
                        // Exceptions not handled inside SelelctElements, such as an element with
                        // no category reaching GetComponentTypeFromElements, end the command as
                        // Cancelled before the selection sets are written.
                        return Result.Cancelled;
                    }
                }
                else
                {
                    break;
                }
            }
            //保存选择集到文件
            m_SelectionSetManager.WriteInfoToFile();

            //获取变换类型
            List<Element> elementsToTransform = frmChooseType.SelectElements();
            // m_Componenttypes is replaced by the form's choice here; SortElements and the
            // category checks in CurrTransformControler both read it, so it has to be set before
            // SortElements runs.
            m_Componenttypes = frmChooseType.SelectedTypeList();
            bool bByWall = frmChooseType.IsByWall();
            m_Tolerance = frmChooseType.Tolerance();

            // A failure while sorting cancels the command before any pick or copy.
            if (!SortElements(elementsToTransform, ref message))
            {
                return Result.Cancelled;
            }

            // The base frame is taken once; if any of its picks is cancelled, or the two walls do
            // not meet, nothing has been changed and the command is cancelled.
            Transform tBase = new Transform(Transform.Identity);
            if (!GetTransformElement(bByWall, true, ref tBase))
            {
                return Result.Cancelled;
            }
            // Runs until a target pick is cancelled, so one base frame can be applied to many
            // targets, each copy in its own transaction. Cancelling a target pick ends the command
            // and keeps the copies already made.
            while (true)
            {
                Transform tTarget = new Transform(Transform.Identity);
                if (!GetTransformElement(bByWall, false, ref tTarget))
                {
                    return Result.Succeeded;
                }

                // tBase.Inverse takes a world point into coordinates relative to the base frame
                // and tTarget places those coordinates relative to the target frame. Example: a
                // base at the origin with world axes and a target at (10,5,0) with world axes send
                // (2,3,0) to (12,8,0); a target at (10,5,0) with X (0,1,0) and Y (-1,0,0) adds a
                // quarter turn and gives (10-3, 5+2, 0) = (7,7,0).
                m_Transform = tTarget * tBase.Inverse;
                Transaction trans = new Transaction(m_CmdData.Application.ActiveUIDocument.Document);
                trans.Start(Resources.R1.T1);
                try
                {
                    CurrTransformControler();
                    trans.Commit();
                }
                catch (Exception)
                {
                    // A failure in any bucket rolls back the whole copy for this target, including
                    // the detail-level change made inside it, and ends the command as Failed;
                    // copies committed for earlier targets stay.
                    trans.RollBack();
                    return Result.Failed;
                }
            }
        }
        #endregion

        #region "General Things" Methods
        /// <summary>
        /// 提示另存未保存的文档
        /// </summary>
        /// <returns></returns>
        private bool FoundElementCtrl()
        {
            // Returns true only when the user answers Yes and then picks a file name; the document
            // is saved there, overwriting any existing file, and the manager is pointed at that
            // path so later reads and writes of selection sets use it.
            DialogResult dlgResult = System.Windows.Forms.MessageBox.Show(Resources.R1.M6, Resources.R1.M7
                , MessageBoxButtons.YesNo
                , MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

            if (DialogResult.Yes == dlgResult)
            {
                SaveFileDialog saveDia = new SaveFileDialog();
                saveDia.Filter = Resources.R1.RevitFileFilter;
                saveDia.RestoreDirectory = true;
                // FilterIndex is 1-based, so the first entry of the filter string is preselected.
                saveDia.FilterIndex = 1;
                if (saveDia.ShowDialog() == DialogResult.OK)
                {
                    string sSaveFileName = saveDia.FileName;
                    SaveAsOptions saOption = new SaveAsOptions();
                    saOption.OverwriteExistingFile = true;

                    Assist.RevitVersionFuncs.SaveAs(m_CmdData.Application.ActiveUIDocument.Document, sSaveFileName, saOption);
                    m_SelectionSetManager.SetDocumentPathName(sSaveFileName);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 选中的构件中是否包含该类别
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        private bool IsChosenCategory(string category)
        {
            // Matches on category name alone through string CompareTo, which compares
            // culture-sensitively; true as soon as any chosen component type has that category,
            // whatever its class name.
            int index = m_Componenttypes.FindIndex((a) => { return a.m_Category.CompareTo(category) == 0; });
            if (index < 0)
            {
                return false;
            }
            // 找到该项
            return true;
        }
        /// <summary>
        /// 选中的构件中是否包含幕墙门类型
        /// </summary>
        /// <returns></returns>
        private bool IsCurtainDoorTypeChosen()
        {
            // Compares each chosen type's m_Type, not its category, with the C4AndC8 resource
            // string; when it matches, SortElements leaves door-like family instances out of the
            // door bucket.
            foreach (ComponentType item in m_Componenttypes)
            {
                if (item.m_Type.CompareTo(Transfer.Resources.R1.C4AndC8) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 执行当前变换
        /// </summary>
        private void CurrTransformControler()
        {
            // Detail level is forced to Fine while copying and restored at the end; the change is
            // made inside the caller's transaction, so a rollback undoes it too.
            ViewDetailLevel currLevel = m_CmdData.Application.ActiveUIDocument.ActiveView.DetailLevel;
            m_CmdData.Application.ActiveUIDocument.ActiveView.DetailLevel = ViewDetailLevel.Fine;
            //移动　通用构件
            GeneralElementsTransfer generalElemetsTF = new GeneralElementsTransfer(m_CmdData, m_Transform)
            {
                //是否拷贝窗
                CoypWindows = IsChosenCategory(Transfer.Resources.R1.C1 /*窗*/) | IsChosenCategory(Transfer.Resources.R1.C2/*带窗族*/),
                //是否拷贝门
                CopyDoors = IsChosenCategory(Transfer.Resources.R1.C3/*门*/) | IsChosenCategory(Transfer.Resources.R1.C4AndC8/*幕墙门*/),
                //是否拷贝洞口
                CopyOpenings = IsChosenCategory(Transfer.Resources.R1.C5/*洞口*/) |
                                IsChosenCategory(Transfer.Resources.R1.C6) |
                                IsChosenCategory(Transfer.Resources.R1.C7) |
                                IsChosenCategory(Transfer.Resources.R1.C9)
            };

            // The tolerance chosen in the form reaches only this mirror transfer.
            ElementMirrorTransfer anConp = new ElementMirrorTransfer(m_CmdData, m_Transform, m_Tolerance);

            // The same bucket lists are processed in this fixed order for every target, general
            // routes first and then families, dimensions and tags, since SortElements ran once
            // before the target loop.
            generalElemetsTF.TrasformGeneralElements(m_Gsset.GetGeneralIds());
            generalElemetsTF.TrasformGeneralElements(m_Gsset.GetSecondaryIds());
            generalElemetsTF.TrasformGeneralElements(m_Gsset.GetRoomIds());
            generalElemetsTF.TrasformGeneralElements(m_Gsset.GetTypeThreeIds());

            // The second argument equals the FAMILY_HOSTING_BEHAVIOR value that put ids into that
            // bucket in SortElements (1 and 5); the door bucket, filled by category rather than by
            // that parameter, gets -1.
            anConp.TransferFamilies(m_Gsset.GetDoorIds(), -1);
            anConp.TransferFamilies(m_Gsset.GetTypeOneIds(), 1);
            anConp.TransferFamilies(m_Gsset.GetSpecialIds(), 5);
            anConp.RecreateDimensions(m_Gsset.GetAnnotationIds());
            anConp.RecreateTags(m_Gsset.GetTagIds());

            m_CmdData.Application.ActiveUIDocument.ActiveView.DetailLevel = currLevel;
        }
        /// <summary>
        /// 获取选中图元类型
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        private List<ComponentType> GetComponentTypeFromElements(List<Element> elements)
        {
            // Keeps one entry per distinct class name and category name pair in first-seen order,
            // with IsEquals deciding duplicates; two Wall elements and one door FamilyInstance
            // give two entries, and an empty input gives an empty list.
            List<ComponentType> lComponentType = new List<ComponentType>();
            foreach (var item in elements)
            {
                string classname = item.GetType().Name;
                string categoryname = item.Category.Name;
                ComponentType ctType = new ComponentType(classname, categoryname);
                if (lComponentType.FindIndex(a => a.IsEquals(ctType)) < 0)
                {
                    lComponentType.Add(ctType);
                }
            }
            return lComponentType;
        }
        /// <summary>
        /// 从设计界面中选择图元
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool SelelctElements(ref List<Element> elements, ref string message)
        {
            Transaction trans = null;
            Document doc = m_CmdData.Application.ActiveUIDocument.Document;
            // This line sits before the try, so an exception here, such as from a view whose
            // GenLevel is null, is caught only in ConvertElements, which then returns Cancelled.
            double currViewElevation = m_CmdData.Application.ActiveUIDocument.ActiveView.GenLevel.Elevation;
            trans = new Transaction(doc);
            // The pick runs inside a transaction that is committed after a successful pick and
            // rolled back on any exception; PickObjects throws when the user cancels, so a
            // cancelled pick returns false with nothing added.
            trans.Start(Resources.R1.T2);
            try
            {
                IList<Reference> refs = m_CmdData.Application.ActiveUIDocument.Selection.PickObjects(ObjectType.Element);
                for (int i = 0; i < refs.Count; i++)
                {
                    Element el = doc.GetElement(refs[i]);
                    // Tags are matched by exact runtime type and dimensions by built-in category
                    // id, and both are kept; Group elements are skipped.
                    if (el.GetType() == typeof(RoomTag) || el.GetType() == typeof(SpaceTag) || el.GetType() == typeof(AreaTag) || el.GetType() == typeof(IndependentTag))
                    {
                        elements.Add(el);
                    }
                    else if (el.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Dimensions)
                    {
                        elements.Add(el);
                    }
                    else if (el.GetType() == typeof(Group) ||
                            IsETAGlobalBoundElements(el, currViewElevation))
                    {
                        continue;
                    }
                    else
                    {
                        elements.Add(el);
                    }
                }
            }
            catch (Exception)
            {
                if (trans != null && trans.HasStarted() && (!trans.HasEnded()))
                {
                    trans.RollBack();
                }
                return false;
            }
            trans.Commit();
            return true;
        }
        #region Is ETA GlobalBoundElements
        private bool IsETAGlobalBoundElements(Element el, double currViewElevation)
        {
            return false;
        }

        #endregion
        /// <summary>
        /// 整理图元
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool SortElements(List<Element> elements, ref string message)
        {
            try
            {
                // Each element lands in at most one bucket, chosen by the first branch it matches:
                // exact room-like types, then tag types, then the dimension category, then
                // FamilyInstance, else the general bucket. Elements whose class and category pair
                // is not among the chosen types are skipped.
                for (int i = 0; i < elements.Count; i++)
                {
                    Element el = elements[i];
                    if (!IsSelectedComponentType(el))
                    {
                        continue;
                    }
                    if (el.GetType() == typeof(Room) || el.GetType() == typeof(Space) ||
                        el.GetType() == typeof(Zone) || el.GetType() == typeof(Area))
                    {
                        m_Gsset.GetRoomIds().Add(el.Id);
                    }
                    else if (el.GetType() == typeof(RoomTag) || el.GetType() == typeof(SpaceTag) ||
                        el.GetType() == typeof(AreaTag) || el.GetType() == typeof(IndependentTag))
                    {
                        m_Gsset.GetTagIds().Add(el.Id);
                    }
                    else if (el.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Dimensions)
                    {
                        m_Gsset.GetAnnotationIds().Add(el.Id);
                    }
                    else if (el.GetType() == typeof(FamilyInstance))
                    {
                        //处理族实例
                        FamilyInstance temp = el as FamilyInstance;
                        // Door, window and two more categories given by raw id count as door-like;
                        // when the C4AndC8 type is chosen they go into no bucket at all.
                        if (temp.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors /*门*/||
                            temp.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows/*窗*/||
                            temp.Category.Id.IntegerValue == -2000997 ||
                            temp.Category.Id.IntegerValue == -2000999)
                        {
                            if (!IsCurtainDoorTypeChosen())
                            {
                                m_Gsset.GetDoorIds().Add(el.Id);
                            }
                        }
                        else
                        {
                            // Other family instances are sorted by the family's
                            // FAMILY_HOSTING_BEHAVIOR integer: 0 general, 1 type one, 3 type
                            // three, 5 special. Any other value, or a family without the
                            // parameter, leaves the element out of every bucket.
                            Parameter p = temp.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
                            if (p != null)
                            {
                                int value = p.AsInteger();
                                switch (value)
                                {
                                    case 0:
                                        m_Gsset.GetGeneralIds().Add(el.Id);
                                        break;
                                    case 1:
                                        m_Gsset.GetTypeOneIds().Add(el.Id);
                                        break;
                                    case 3:
                                        m_Gsset.GetTypeThreeIds().Add(el.Id);
                                        break;
                                    case 5:
                                        m_Gsset.GetSpecialIds().Add(el.Id);
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        m_Gsset.GetGeneralIds().Add(el.Id);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception makes ConvertElements cancel; buckets may be partly filled by
                // then, but nothing has been copied.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses the same class name plus category name key as GetComponentTypeFromElements, so an
        /// element is kept only if its pair equals one of the types chosen in the form.
        /// </summary>
        private bool IsSelectedComponentType(Element el)
        {
            string classname = el.GetType().Name;
            string categoryname = el.Category.Name;
            ComponentType ctType = new ComponentType(classname, categoryname);
            if (m_Componenttypes.FindIndex(a => a.IsEquals(ctType)) < 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取变换的目标
        /// </summary>
        /// <param name="bByWall"></param>
        /// <param name="isBaseTransform"></param>
        /// <param name="tResult"></param>
        /// <returns></returns>
        private bool GetTransformElement(bool bByWall, bool isBaseTransform, ref Transform tResult)
        {
            // ConvertElements passes one bByWall for both base and target, so both frames come
            // from the same kind of pick; isBaseTransform only changes the prompt text.
            if (bByWall)
            {
                return GetTransformByWall(isBaseTransform, ref tResult);
            }
            else
            {
                return GetTransformByPoints(isBaseTransform, ref tResult);
            }
        }
        /// <summary>
        /// Builds a frame from two picked straight walls: origin at the meeting point of their plan
        /// lines, X toward the foot of the first click on the first wall, Y in plan toward the side
        /// of the second click, Z vertical.
        /// </summary>
        private bool GetTransformByWall(bool typeIsBase, ref Transform baseTransform)
        {
            string transformType;
            if (typeIsBase)
            {
                transformType = Transfer.Resources.R1.M6;
            }
            else
            {
                transformType = Transfer.Resources.R1.M7;
            }
            XYZ pt0 = null;
            Line line1 = null;
            // A cancelled pick on either wall returns false and leaves the transform passed in
            // untouched.
            if (!GetTwoLines(ref line1, ref pt0, Transfer.Resources.R1.M0 + transformType + Transfer.Resources.R1.M8))
            {
                return false;
            }
            XYZ pt3 = null;
            Line line2 = null;
            if (!GetTwoLines(ref line2, ref pt3, Transfer.Resources.R1.M0 + transformType + Transfer.Resources.R1.M12))
            {
                return false;
            }
            //计算交点
            IntersectionResultArray ira;
            // Both lines are flattened to z = 0 and bounded, so parallel walls or walls whose
            // bounded lines do not meet give no intersection. The pick then fails as a cancelled
            // pick does.
            SetComparisonResult scr = line1.Intersect(line2, out ira);

            if (scr != SetComparisonResult.Overlap)
            {
                return false;//两线无交点
            }
            XYZ origin = ira[0].XYZPoint;
            XYZ pt1 = line1.CalculateFootPoint(pt0);
            XYZ pt2 = line2.CalculateFootPoint(pt3);
            // Example: origin (0,0,0), pt1 (4,0,0) and pt2 (0,3,0) give BasisX (1,0,0) and BasisZ
            // (0,1,0), so BasisY = (0,0,1) and BasisY2 = (0,1,0); with pt2 at (0,-3,0) instead,
            // BasisY = (0,0,-1) and BasisY2 = (0,-1,0).
            XYZ BasisX = (pt1 - origin).Normalize();
            XYZ BasisZ = (pt2 - origin).Normalize();

            XYZ BasisY = BasisX.CrossProduct(BasisZ).Normalize();
            XYZ BasisY2 = BasisY.CrossProduct(BasisX);

            // Axes are stored crosswise: the in-plan perpendicular BasisY2 becomes Y and the
            // vertical cross product becomes Z, giving a right-handed frame whose Z points up or
            // down by the side of the second click. When base and target disagree, the combined
            // transform mirrors: a base with world axes and a target with X (1,0,0), Y (0,-1,0), Z
            // (0,0,-1) send (a,b,c) to (a,-b,-c).
            baseTransform.Origin = origin;
            baseTransform.BasisX = BasisX;
            baseTransform.BasisY = BasisY2;
            baseTransform.BasisZ = BasisY;
            return true;
        }
        /// <summary>
        /// Three picks, each flattened to z = 0: origin, a point giving X, and a point giving the
        /// side of Y; Y is rebuilt perpendicular to X, so the third point need not form a right
        /// angle. Origin (0,0,0), second (5,0,0) and third (2,3,0) give X (1,0,0), Z (0,0,1), Y
        /// (0,1,0); a third point at (2,-3,0) gives Z (0,0,-1) and Y (0,-1,0).
        /// </summary>
        private bool GetTransformByPoints(bool typeIsBase, ref Transform baseTransform)
        {
            string transformType;
            if (typeIsBase)
            {
                transformType = Transfer.Resources.R1.M6;
            }
            else
            {
                transformType = Transfer.Resources.R1.M7;
            }
            XYZ origin = null;
            // A cancelled pick at any of the three steps returns false before baseTransform is
            // touched.
            if (!GetOnePoint(ref origin, Transfer.Resources.R1.M0
                                        + transformType
                                        + Transfer.Resources.R1.M1))
            {
                return false;
            }
            XYZ temp = null;
            if (!GetOnePoint(ref temp, Transfer.Resources.R1.M0
                                        + transformType
                                        + Transfer.Resources.R1.M2))
            {
                return false;
            }
            XYZ pt0X = (temp - origin).Normalize();
            XYZ pt = null;
            if (!GetOnePoint(ref pt, Transfer.Resources.R1.M0
                                        + transformType
                                        + Transfer.Resources.R1.M3))
            {
                return false;
            }
            XYZ pt0Y = (pt - origin).Normalize();
            XYZ basisZ = pt0X.CrossProduct(pt0Y).Normalize();
            XYZ bisisY = basisZ.CrossProduct(pt0X).Normalize();

            baseTransform.Origin = origin;
            baseTransform.BasisX = pt0X;
            baseTransform.BasisY = bisisY;
            baseTransform.BasisZ = basisZ;
            return true;
        }
        /// <summary>
        /// 获取一个点
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool GetOnePoint(ref XYZ origin, string message)
        {

            try
            {
                // PickPoint throws when the user cancels, which becomes false here; the picked z
                // is dropped so every frame lies in the plane z = 0.
                XYZ point = m_CmdData.Application.ActiveUIDocument.Selection.PickPoint(message);
                origin = new XYZ(point.X, point.Y, 0.0);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取两条直线
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pt"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool GetTwoLines(ref Line line, ref XYZ pt, string message)
        {
            Reference refer = null;
            try
            {
                Selection selection = m_CmdData.Application.ActiveUIDocument.Selection;
                LocationCurve locCurve = null;
                // Re-prompts until the pick is an element of exact type Wall with a straight
                // location line; other picks are refused without a message and the prompt repeats.
                // Only an exception, such as the user cancelling, leaves the loop, and then the
                // method returns false.
                while (true)
                {
                    refer = selection.PickObject(ObjectType.Element, new WallFilter(), message);
                    Element el = m_CmdData.Application.ActiveUIDocument.Document.GetElement(refer);
                    if (el.GetType() != typeof(Wall))
                    {
                        continue;
                    }
                    locCurve = el.Location as LocationCurve;
                    if (locCurve == null) continue;

                    if (locCurve.Curve.GetType() != typeof(Line)) continue;

                    break;
                }
                Line lineCurve = locCurve.Curve as Line;
                //将三维坐标添加到二维坐标集合中

                XYZ p1 = (lineCurve as Curve).GetHYEndPoint(0);
                // Both ends are flattened before the line is built, matching the flattened click
                // point returned below, so CalculateFootPoint later projects within one plane.
                p1 = new XYZ(p1.X, p1.Y, 0.0);
                XYZ p2 = (lineCurve as Curve).GetHYEndPoint(1);
                p2 = new XYZ(p2.X, p2.Y, 0.0);
                line = ObmeMexEx.HYGetBound(p1, p2);
                // The click point is returned so GetTransformByWall can choose which way along the
                // line the axis points.
                pt = new XYZ(refer.GlobalPoint.X, refer.GlobalPoint.Y, 0.0);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Variable
        ExternalCommandData m_CmdData;
        /// <summary>
        /// Filled once by SortElements and read by CurrTransformControler for every target.
        /// </summary>
        ElementBuckets m_Gsset;//General Things
        /// <summary>
        /// 数据变化矩阵　线性代数
        /// </summary>
        Transform m_Transform;
        /// <summary>
        /// 图元分类信息　类型　＋　类别
        /// </summary>
        List<ComponentType> m_Componenttypes;
        /// <summary>
        /// 选择集管理者
        /// </summary>
        SelectionSetManager m_SelectionSetManager;
        /// <summary>
        /// Set from the form in ConvertElements and handed only to ElementMirrorTransfer.
        /// </summary>
        double m_Tolerance;//误差
        #endregion

        #region ElementBuckets
        /// <summary>
        /// 按处理方式分类的图元集合
        /// </summary>
        private class ElementBuckets
        {
            /// <summary>
            /// Nine separate lists, one per handling route; SortElements picks a single branch per
            /// element, so each id it adds goes into one list.
            /// </summary>
            private List<ElementId> m_GeneralIds;
            private List<ElementId> m_SecondaryIds;
            private List<ElementId> m_RoomIds;
            private List<ElementId> m_TagIds;
            private List<ElementId> m_DoorIds;
            private List<ElementId> m_SpecialIds;
            private List<ElementId> m_TypeOneIds;
            private List<ElementId> m_TypeThreeIds;
            private List<ElementId> m_AnnotationIds;

            public ElementBuckets()
            {
                m_GeneralIds = new List<ElementId>();
                m_SecondaryIds = new List<ElementId>();
                m_RoomIds = new List<ElementId>();
                m_TagIds = new List<ElementId>();
                m_DoorIds = new List<ElementId>();
                m_SpecialIds = new List<ElementId>();
                m_TypeOneIds = new List<ElementId>();
                m_TypeThreeIds = new List<ElementId>();
                m_AnnotationIds = new List<ElementId>();
            }

            ~ElementBuckets()
            {
                m_GeneralIds.Clear();
                m_GeneralIds = null;
                m_SecondaryIds.Clear();
                m_SecondaryIds = null;
                m_RoomIds.Clear();
                m_RoomIds = null;
                m_TagIds.Clear();
                m_TagIds = null;
                m_DoorIds.Clear();
                m_DoorIds = null;
                m_SpecialIds.Clear();
                m_SpecialIds = null;
                m_TypeOneIds.Clear();
                m_TypeOneIds = null;
                m_TypeThreeIds.Clear();
                m_TypeThreeIds = null;
                m_AnnotationIds.Clear();
                m_AnnotationIds = null;
            }

            /// <summary>
            /// The getters hand out the list itself, which is how SortElements fills the buckets by
            /// calling Add on the result.
            /// </summary>
            public List<ElementId> GetGeneralIds()
            {
                return m_GeneralIds;
            }
            public void SetGeneralIds(List<ElementId> value)
            {
                m_GeneralIds = value;
            }
            public List<ElementId> GetSecondaryIds()
            {
                return m_SecondaryIds;
            }
            public void SetSecondaryIds(List<ElementId> value)
            {
                m_SecondaryIds = value;
            }
            public List<ElementId> GetRoomIds()
            {
                return m_RoomIds;
            }
            public void SetRoomIds(List<ElementId> value)
            {
                m_RoomIds = value;
            }
            public List<ElementId> GetTagIds()
            {
                return m_TagIds;
            }
            public void SetTagIds(List<ElementId> value)
            {
                m_TagIds = value;
            }
            public List<ElementId> GetDoorIds()
            {
                return m_DoorIds;
            }
            public void SetDoorIds(List<ElementId> value)
            {
                m_DoorIds = value;
            }
            public List<ElementId> GetSpecialIds()
            {
                return m_SpecialIds;
            }
            public void SetSpecialIds(List<ElementId> value)
            {
                m_SpecialIds = value;
            }
            public List<ElementId> GetTypeOneIds()
            {
                return m_TypeOneIds;
            }
            public void SetTypeOneIds(List<ElementId> value)
            {
                m_TypeOneIds = value;
            }
            public List<ElementId> GetTypeThreeIds()
            {
                return m_TypeThreeIds;
            }
            public void SetTypeThreeIds(List<ElementId> value)
            {
                m_TypeThreeIds = value;
            }
            public List<ElementId> GetAnnotationIds()
            {
                return m_AnnotationIds;
            }
            public void SetAnnotationIds(List<ElementId> value)
            {
                m_AnnotationIds = value;
            }
        }
        #endregion
    }
}

/*
 * Abstract base for a planned opening in a host element (wall, floor or beam), carrying the host
 * and pipe ids, the crossing point, the section size and an extra box extension, plus text
 * properties that a property grid shows. Its state goes to three places: rows in the
 * WelviVioOpening table through an IDatabase connection, extensible-storage entities on Revit
 * elements, and Revit geometry or groups that subclasses create. There are two entity schemas: a
 * date schema handled through EntityUtils, and a schema holding a Guid and a tag flag that
 * WriteData and ReadData handle. AddToDb must run before UpdateToDb or RemoveFromDb, because only
 * it assigns the Database those two use. Combine groups openings of the same type and host whose
 * enlarged outlines meet, using Equals for list membership, and CombineList turns each group into
 * one enclosing opening.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using DataBase;
using DBService;
using WelviVio;
using WelviVio.Controls;
using WeldeRex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// 开口基类
    /// </summary>
    public abstract class DbOpeningBase
    {
        /// <summary>
        /// Integer element id of the host wall or floor. Combine and CombineList turn it back into
        /// an ElementId to fetch the wall, the database methods store it, and groups of merged
        /// openings take the first member's value.
        /// </summary>
        protected int mHostId;
        /// <summary>
        /// The System.ComponentModel attributes only steer how a property grid lists this object:
        /// Browsable(false) hides the property, ReadOnly(true) blocks editing, and DisplayName,
        /// Category and Description set its label and help text.
        /// </summary>
        [Browsable(false)]
        [DisplayName("开洞主体Id")]
        [Category("属性")]
        [ReadOnly(true)]
        [Description("开洞主体Id")]
        public int HostId
        {
            get { return mHostId; }
            set { mHostId = value; }
        }

        /// <summary>
        /// Id of the crossing pipe. AddToDb writes it, but it is not in UpdateToDb's SET list, so
        /// later changes to it do not reach a row that already exists.
        /// </summary>
        protected int mPipeId;
        [Browsable(false)]
        public int PipeId
        {
            get { return mPipeId; }
            set { mPipeId = value; }
        }
        /// <summary>
        /// 计算开口尺寸
        /// </summary>
        protected BoxParameter OpeningParameter
        {
            // Adds the box extension to half the section size, giving the distance from the centre
            // to each edge of the cut. The section's own type picks the branch. A round section
            // gives one radius: a 200 diameter with box Parameter1 of 50 gives 150. A rectangular
            // section gives four values: half of section Parameter1 plus box Parameter1 and
            // Parameter2, then half of section Parameter2 plus box Parameter3 and Parameter4. A
            // 300 by 500 section with 50 on every side gives 200, 200, 300, 300. Both mParameter
            // and BoxParameter must be set.
            get
            {
                //矩形和圆形分开处理
                if (mParameter.SectionType == SectionType.Arc)
                    return new BoxParameter(mParameter.Parameter1 / 2 + this.BoxParameter.Parameter1);
                else
                    return new BoxParameter(mParameter.Parameter1 / 2 + this.BoxParameter.Parameter1
                                          , mParameter.Parameter1 / 2 + this.BoxParameter.Parameter2
                                          , mParameter.Parameter2 / 2 + this.BoxParameter.Parameter3
                                          , mParameter.Parameter2 / 2 + this.BoxParameter.Parameter4);
            }
        }

        //信息来自RevitServer端
        public static string SynergyDataPath = "";
        /// <summary>
        /// Schema id used only by SetDate and GetDate for the single Date field. It is separate
        /// from m_schemaGuid, which keys the Guid and tag flag written by WriteData. FindAllOpening
        /// and FindOpening recognise openings solely by a parseable date stored under this id.
        /// </summary>
        public static Guid OpeningAppGuid = new Guid("bd9cc3f2-6787-45e2-956b-bfd5dd831499");

        /// <summary>
        /// 设置日期参数
        /// </summary>
        public void SetDate(Element element)
        {
            try
            {
                // A null element is ignored. Any failure in creating the schema or writing the
                // value is swallowed as well, so the caller gets no sign that the date was not
                // stored.
                if (element == null)
                    return;

                // add our schema data type
                List<SchemaData> data = new List<SchemaData>();
                // The field name Date must match the name GetDate reads back; the value type is
                // string, so the date travels as text.
                data.Add(new SchemaData("Date", typeof(String)));

                EntityUtils.CreateSchema(OpeningAppGuid, "RMEServer", data);
                // The value stored is Date.ToString(), the current culture's general date format.
                // GetDate parses it back with DateTime.TryParse under the current culture's rules.
                EntityUtils.SetValueString(element, OpeningAppGuid, "Date", Date.ToString()); // get the user data and set it.                   
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取日期参数
        /// </summary>
        public static DateTime GetDate(Element elem)
        {
            // If the stored text is missing or does not parse, TryParse leaves default(DateTime)
            // in t. FindAllOpening and FindOpening read that default as "no opening date". An
            // exception thrown by EntityUtils itself is not caught here.
            DateTime t = new DateTime();
            DateTime.TryParse(EntityUtils.GetValueString(elem, OpeningAppGuid, "Date"), out t);
            return t;
        }

        /// <summary>
        /// 开口类型
        /// </summary> 
        HostType mHostType;
        [Browsable(false)]
        public HostType HostType
        {
            get { return mHostType; }
            set { mHostType = value; }
        }

        [DisplayName("是否开洞")]
        public bool IsOpened
        {
            // Reading gives true only for Opened. Setting false always writes Unopen, so an
            // Invalid status turns into Unopen once this box is toggled off.
            get { return Status == OpeningStatus.Opened; }
            set { Status = value ? OpeningStatus.Opened : OpeningStatus.Unopen; }
        }

        [DisplayName("建筑主体")]
        [ReadOnly(true)]
        public string HostTypeString
        {
            get
            {
                // Only eFloor, eStruWall and eBeam have their own labels. Every other HostType
                // value, including the eArchWall that CombineList gives merged wall openings,
                // falls through to the last label.
                if (HostType == Opening.HostType.eFloor)
                    return "楼板";
                else if (HostType == Opening.HostType.eStruWall)
                    return "结构墙";
                else if (HostType == Opening.HostType.eBeam)
                    return "梁";
                else
                    return "建筑墙";
            }
        }

        CutType mCutType;
        [Browsable(false)]
        public CutType CutType
        {
            get { return mCutType; }
            set { mCutType = value; }
        }
        [DisplayName("专业主体")]
        public string CutTypeString
        {
            get
            {
                // eDuct, ePipe and eBridge map to fixed labels. eOther and any other value fall
                // through to the last label.
                if (CutType == Opening.CutType.eDuct)
                    return "固定值";
                else if (CutType == Opening.CutType.ePipe)
                    return "RM Pipe";
                else if (CutType == Opening.CutType.eBridge)
                    return "RM Bridge";
                else
                    return "其他";
            }
        }

        [Browsable(false)]
        [DisplayName("专业")]
        public string MajorString
        {
            get
            {
                // Uses the same three-way CutType check as CutTypeString but returns a second set
                // of labels; the property is hidden from the grid.
                if (CutType == CutType.eDuct)
                    return "未知";
                else if (CutType == CutType.ePipe)
                    return "机电";
                else if (CutType == CutType.eBridge)
                    return "桥架";
                else
                    return "其他";
            }
        }

        /// <summary>
        /// Null until AddToDb succeeds, unless a subclass sets it. UpdateToDb, RemoveFromDb,
        /// ArchPath and MepPath all go through this connection holder.
        /// </summary>
        protected IDatabase mDatabase;
        [Browsable(false)]
        public IDatabase Database
        {
            get { return mDatabase; }
        }

        /// <summary>
        /// Identity of the opening. Equals compares it for generic openings, AddToDb stores it as
        /// text, UpdateToDb and RemoveFromDb find their row by it, and FindTag builds the tag group
        /// type name from it.
        /// </summary>
        protected Guid mGuid;
        [Browsable(false)]
        public Guid Guid
        {
            get { return mGuid; }
            set { mGuid = value; }
        }

        /// <summary>
        /// Level name text. It is stored as Axis_Level and copied to merged openings by
        /// CombineList; GetViewPlanByName appends a fixed suffix to it to find the plan view.
        /// </summary>
        string mLevel;
        [Browsable(false)]
        public string Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }

        [DisplayName("楼层")]
        public string LevelString
        {
            get { return Level; }
        }

        string mAxisX;
        [ReadOnly(true)]
        [DisplayName("X")]
        public string AxisX
        {
            get { return mAxisX; }
            set { mAxisX = value; }
        }
        string mAxisY;
        [ReadOnly(true)]
        [DisplayName("Y")]
        public string AxisY
        {
            get { return mAxisY; }
            set { mAxisY = value; }
        }

        /// <summary>
        /// SortReportsByDisplayOrder moves openings with this flag ahead of all others.
        /// </summary>
        bool mIsCurrentProject;
        [DisplayName("当前项目")]
        public bool IsCurrentProject
        {
            get { return mIsCurrentProject; }
            set { mIsCurrentProject = value; }
        }

        /// <summary>
        /// Project key written to every row. ArchPath and MepPath use it to look up the project,
        /// and CombineList passes the first member's value to the merged opening.
        /// </summary>
        protected int mProjectId;

        /// <summary>
        /// 开口参数
        /// </summary>
        protected SectionParameter mParameter;
        /// <summary>
        /// Pipe section in millimetres; CreateBoundBox and CombineList convert it with mmToFeet.
        /// For round sections Parameter1 is the diameter. For rectangular ones Parameter1 is the
        /// size along the local Y axis and Parameter2 the size along local X. ToString,
        /// GetSectionString, OpeningParameter and the database methods read it without null checks.
        /// </summary>
        [Browsable(false)]
        public SectionParameter SectionParameter
        {
            get { return mParameter; }
            set { mParameter = value; }
        }
        [DisplayName("管道尺寸")]
        public string SectionParameterString
        {
            get { return GetSectionString(); }
        }

        protected String m_strDrivePipeTypeName = "未知";
        [DisplayName("套管类型")]
        [Browsable(false)]
        [ReadOnly(true)]
        public String DrivePipeTypeName
        {
            get { return m_strDrivePipeTypeName; }
            set { m_strDrivePipeTypeName = value; }
        }

        /// <summary>
        /// Extra clearance around the section in millimetres, one value per side. In
        /// CreateBoundBox's local frame Parameter1 is above, Parameter2 below, Parameter3 left and
        /// Parameter4 right. Its SectionType decides whether CreateBoundBox and CombineList treat
        /// the opening as round.
        /// </summary>
        BoxParameter m_BoxParameter;
        [Browsable(false)]
        /// <summary>
        /// 外包尺寸
        /// </summary>
        public BoxParameter BoxParameter
        {
            get { return m_BoxParameter; }
            set { m_BoxParameter = value; }
        }
        [DisplayName("外扩尺寸")]
        public string BoxParameterString
        {
            get { return this.BoxParameter.ToString(); }
            set
            {
                double lenth = 0;
                try
                {
                    lenth = Convert.ToDouble(value);
                }
                catch
                {
                }
                this.BoxParameter.Parameter1 = this.BoxParameter.Parameter2 = this.BoxParameter.Parameter3 = this.BoxParameter.Parameter4 = lenth;
            }
        }

        [Browsable(false)]
        public String ArchPath
        {
            get
            {
                // Each read runs a new DbProject.GetFromDB lookup with mProjectId on mDatabase, so
                // the database must already be set, normally by AddToDb.
                return DbProject.GetFromDB(mProjectId, mDatabase).RacFilePath;
            }
        }
        [Browsable(false)]
        public String MepPath
        {
            get
            {
                // Same lookup as ArchPath, returning the project's other file path instead.
                return DbProject.GetFromDB(mProjectId, mDatabase).RmeFilePath;
            }
        }

        /// <summary>
        /// New openings start as Unopen. The database methods store Status as its integer value.
        /// </summary>
        OpeningStatus m_Status = OpeningStatus.Unopen;
        [DisplayName("开洞状态")]
        [Browsable(false)]
        [Description("开洞状态:1.Opened表示已开 2.Unopen表示未开 3.Invalid表示不需要开")]
        [Category("属性")]
        public OpeningStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        [Browsable(false)]
        [DisplayName("开洞状态")]
        public string OpeningStatusString
        {
            get
            {
                // Opened and Unopen get their own labels; every other status is shown with the
                // last label.
                if (m_Status == OpeningStatus.Opened)
                    return "已开洞";
                else if (m_Status == OpeningStatus.Unopen)
                    return "未开洞";
                else
                    return "无效";
            }
        }

        String mRemark;
        [Browsable(false)]
        public String Remark
        {
            get { return mRemark; }
            set { mRemark = value; }
        }

        /// <summary>
        /// Date that SetDate writes into the element. It starts at default(DateTime), which is also
        /// what GetDate returns for elements without a stored date.
        /// </summary>
        DateTime dateTime;
        [ReadOnly(true)]
        [DisplayName("日期")]
        public DateTime Date
        {
            get { return dateTime; }
            set { dateTime = value; }
        }

        [DisplayName("备注")]
        public String RemarkString
        {
            get { return Remark; }
            set { Remark = value; }
        }

        //管道轴线交于楼板处的点
        protected XYZ mPt;
        /// <summary>
        /// In Revit internal units (feet). CreateBoundBox and CombineList transform it directly,
        /// and AddToDb and UpdateToDb store its X, Y and Z unchanged.
        /// </summary>
        [Browsable(false)]
        public XYZ Location
        {
            get { return mPt; }
            set { mPt = value; }
        }
        bool m_bPrimaryStructureOpening = false;
        [Browsable(false)]
        public bool IsPrimaryStructureOpening
        {
            get { return m_bPrimaryStructureOpening; }
            set { m_bPrimaryStructureOpening = value; }
        }
        String m_strMEPFileName;
        [Browsable(false)]
        public String MEPFileName
        {
            get { return m_strMEPFileName; }
            set { m_strMEPFileName = value; }
        }
        ElementId m_OpeningID;
        [Browsable(false)]
        public ElementId OpeningID
        {
            get { return m_OpeningID; }
            set { m_OpeningID = value; }
        }
        /// <summary>
        /// Merged openings from CombineList set both pipe points one internal unit on either side
        /// of the centre: along the wall's orientation vector for walls, along world Z for floors.
        /// </summary>
        XYZ m_PipeStartPoint;
        [Browsable(false)]
        public XYZ PipeStartPoint
        {
            get { return m_PipeStartPoint; }
            set { m_PipeStartPoint = value; }
        }
        XYZ m_PipeEndPoint;
        [Browsable(false)]
        public XYZ PipeEndPoint
        {
            get { return m_PipeEndPoint; }
            set { m_PipeEndPoint = value; }
        }

        double m_PipeConnAxisXOnSectionPlaneAng;
        [Browsable(false)]
        public double PipeConnAxisXOnSectionPlaneAng
        {
            get { return m_PipeConnAxisXOnSectionPlaneAng; }
            set { m_PipeConnAxisXOnSectionPlaneAng = value; }
        }

        [Browsable(false)]
        public bool IsValid = true; //无效孔

        public override bool Equals(object obj)
        {
            // Wall and floor openings hand the comparison to their own Equals with this object as
            // the argument, so those types decide what equality means for them. Any other
            // DbOpeningBase counts as equal when its Guid matches. Combine and NeedCombine rely on
            // this through List.Contains.
            if (obj != null)
            {
                if (obj is DbWallToBeOpened)
                    return ((DbWallToBeOpened)obj).Equals(this);
                if (obj is DbFloorToBeOpened)
                    return ((DbFloorToBeOpened)obj).Equals(this);
                if (obj is DbOpeningBase)
                    return ((DbOpeningBase)obj).Guid.Equals(Guid);
                return false;
            }
            else
                return false;
        }

        public override string ToString()
        {
            // Builds the section text followed by a status label. A status outside the three
            // listed leaves the label empty, and a null section parameter throws.
            string strStatus = "";
            if (Status == OpeningStatus.Opened)
                strStatus = "已开洞";
            else if (Status == OpeningStatus.Unopen)
                strStatus = "未开洞";
            else if (Status == OpeningStatus.Invalid)
                strStatus = "无效";

            return mParameter.ToString() + " " + strStatus;
        }

        /// <summary>
        /// Reads the date schema from every family instance in the document and keeps those with a
        /// stored date. Any instance marked by SetDate counts, whatever its family, and each call
        /// visits all family instances.
        /// </summary>
        public static List<FamilyInstance> FindAllOpening(Document doc)
        {
            FilteredElementCollector filter = new FilteredElementCollector(doc);
            IList<Element> openingList = filter.OfClass(typeof(FamilyInstance)).ToElements();
            List<FamilyInstance> fmlList = new List<FamilyInstance>();

            foreach (Element elem in openingList)
            {
                // OfClass(typeof(FamilyInstance)) already limits the elements to family instances,
                // so the as cast does not yield null here.
                if (GetDate(elem) != default(DateTime))
                    fmlList.Add(elem as FamilyInstance);
            }

            return fmlList;
        }

        public static List<FamilyInstance> FindOpening(Document doc, DateTime min, DateTime max)
        {
            // Subtracting the hour count moves min back to hour 0 and max forward by the hours
            // left to 24, but minutes and seconds stay as they were. A min of 14:30 becomes 00:30
            // of the same day, and a max of 09:15 becomes 00:15 of the next day. Both ends of the
            // range are inclusive.
            min = min.AddHours(-min.Hour);
            max = max.AddHours(24 - max.Hour);

            FilteredElementCollector filter = new FilteredElementCollector(doc);
            IList<Element> openingList = filter.OfClass(typeof(FamilyInstance)).ToElements();
            List<FamilyInstance> fmlList = new List<FamilyInstance>();

            foreach (Element elem in openingList)
            {
                DateTime t = GetDate(elem);
                // Elements without a date are left out even if default(DateTime) would lie inside
                // the range.
                if (t != default(DateTime) && t >= min && t <= max)
                    fmlList.Add(elem as FamilyInstance);
            }

            return fmlList;
        }

        /// <summary>
        /// Runs three cleanups in order, each in its own Transaction: tagged Opening elements
        /// first, then group types. The second and third steps both call ClearOpeningGroupType.
        /// </summary>
        public static void ClearTag(Document doc)
        {
            //1.移除开口
            ClearOpeningFromDoc(doc);
            //2.移除标记组
            ClearOpeningTags(doc);

            //3.移除类型
            ClearOpeningGroupType(doc);
        }
        /// <summary>
        /// 移除开口
        /// </summary>
        /// <param name="doc"></param>
        static void ClearOpeningFromDoc(Document doc)
        {
            FilteredElementCollector filter = new FilteredElementCollector(doc);
            // Only Autodesk.Revit.DB.Opening elements are scanned, and only those whose WriteData
            // entity carries isTag true are deleted. Elements without that entity keep isTag
            // false, because ReadData leaves its ref values alone when it reads nothing.
            IList<Element> allOpenings = filter.OfClass(typeof(Autodesk.Revit.DB.Opening)).ToElements();

            Transaction t = new Transaction(doc, "移除开口");
            try
            {
                t.Start();
                foreach (Element e in allOpenings)
                {
                    // A failure on one element is swallowed so the rest are still processed. A
                    // failure outside the loop rolls back every deletion made in this pass.
                    try
                    {
                        Guid guid = new Guid();
                        bool isTag = false;

                        ReadData(e, ref guid, ref isTag);
                        if (isTag)
                            doc.Delete(e.Id);
                    }
                    catch (Exception ex)
                    {
                    }
                }
                t.Commit();
            }
            catch
            {
                t.RollBack();
            }
        }
        /// <summary>
        /// 移除标记组
        /// </summary>
        /// <param name="doc"></param>
        static void ClearOpeningTags(Document doc)
        {
            ClearOpeningGroupType(doc);
        }

        /// <summary>
        /// 移除标记组类型
        /// </summary>
        /// <param name="doc"></param>
        static void ClearOpeningGroupType(Document doc)
        {
            FilteredElementCollector filter = new FilteredElementCollector(doc);
            IList<Element> allGroupTypes = filter.OfClass(typeof(GroupType)).ToElements();

            Transaction t = new Transaction(doc, "移除标记组");
            try
            {
                t.Start();
                foreach (Element e in allGroupTypes)
                {
                    // Any group type whose name contains the marker text is deleted. That covers
                    // every name FindTag looks for (the marker followed by an opening Guid) and
                    // also any other name that merely contains the marker.
                    // OfClass(typeof(GroupType)) means the cast always succeeds.
                    GroupType groupType = e as GroupType;
                    // Datum 名字中有百络孔定位 则全部清除之 防止有遗漏
                    if (groupType.Name.IndexOf("百络孔定位") > -1)
                    {
                        try
                        {
                            // A group type that cannot be deleted is skipped silently and the loop
                            // goes on.
                            doc.Delete(e.Id);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                t.Commit();
            }
            catch
            {
                t.RollBack();
            }
        }

        /// <summary>
        /// 创建外扩Box
        /// </summary>
        BoundingBoxUV CreateBoundBox(Transform et, UIApplication app, double dBigLenth)
        {
            // Builds a 2D box in the local frame et. Location is mapped into that frame through
            // et.Inverse. With the wall frame from Combine, the UV plane is the wall face (U along
            // the wall, V up); with the identity frame it is the plan. Only X and Y of the mapped
            // point are used.
            BoundingBoxUV bbuv = new BoundingBoxUV();
            XYZ ObjInMouseBoxPt = TransformPoint(Location, et.Inverse);

            if (this.BoxParameter.SectionType == SectionType.Arc)
            {
                // These sizes are in millimetres and are converted to feet once the total is
                // summed. The radius is box extension plus half of section Parameter1 (the
                // diameter) plus the extra margin.
                double dR = Assist.AssistFunc.mmToFeet(
                    BoxParameter.Parameter1 +
                    SectionParameter.Parameter1 / 2 + dBigLenth);
                // With box Parameter1 of 50, a 200 diameter and dBigLenth of 25, dR is
                // mmToFeet(175), so the box spans 175 mm on each side of the centre in both
                // directions.
                XYZ FromPoint = new XYZ(ObjInMouseBoxPt.X - dR, ObjInMouseBoxPt.Y - dR, ObjInMouseBoxPt.Z);
                XYZ ToPoint = new XYZ(ObjInMouseBoxPt.X + dR, ObjInMouseBoxPt.Y + dR, ObjInMouseBoxPt.Z);

                bbuv = new BoundingBoxUV(FromPoint.X, FromPoint.Y, ToPoint.X, ToPoint.Y);
            }
            else
            {
                // Rectangular sides: section Parameter1 is split between top and bottom, and
                // Parameter2 between left and right. Each side adds its own box value and the
                // margin. With a 300 by 500 section, 50 on every box side and a margin of 25, top
                // and bottom are 225 mm and left and right are 325 mm.
                double topoffset = Assist.AssistFunc.mmToFeet(
                  BoxParameter.Parameter1 +
                  SectionParameter.Parameter1 / 2 + dBigLenth);

                double bottomoffset = Assist.AssistFunc.mmToFeet(
                  BoxParameter.Parameter2 +
                  SectionParameter.Parameter1 / 2 + dBigLenth);

                double leftoffset = Assist.AssistFunc.mmToFeet(
                  BoxParameter.Parameter3 +
                  SectionParameter.Parameter2 / 2 + dBigLenth);

                double rightoffset = Assist.AssistFunc.mmToFeet(
                  BoxParameter.Parameter4 +
                  SectionParameter.Parameter2 / 2 + dBigLenth);

                XYZ PointA = new XYZ(ObjInMouseBoxPt.X - leftoffset, ObjInMouseBoxPt.Y + topoffset, ObjInMouseBoxPt.Z);
                XYZ PointB = new XYZ(ObjInMouseBoxPt.X + rightoffset, ObjInMouseBoxPt.Y + topoffset, ObjInMouseBoxPt.Z);
                XYZ PointC = new XYZ(ObjInMouseBoxPt.X + rightoffset, ObjInMouseBoxPt.Y - bottomoffset, ObjInMouseBoxPt.Z);
                XYZ PointD = new XYZ(ObjInMouseBoxPt.X - leftoffset, ObjInMouseBoxPt.Y - bottomoffset, ObjInMouseBoxPt.Z);

                // The UV box runs from the lower-left corner (left and bottom offsets) to the
                // upper-right corner (right and top offsets).
                bbuv = new BoundingBoxUV(PointD.X, PointD.Y, PointB.X, PointB.Y);
            }

            return bbuv;
        }

        /// <summary>
        /// 查找Opening形成的标记
        /// </summary>
        public static Element FindTag(DbOpeningBase dob, Document doc)
        {
            Element tag = null;

            // Scans every Group and returns the first whose type name is the marker text followed
            // by the opening Guid in its default string form; returns null when none matches. An
            // error while reading one group's type is swallowed and the scan continues.
            FilteredElementCollector filter = new FilteredElementCollector(doc);
            List<Group> allGroups = filter.OfClass(typeof(Group)).Cast<Group>().ToList();

            foreach (Group e in allGroups)
            {
                try
                {
                    if (e.GroupType.Name == "百络孔定位" + dob.Guid.ToString())
                    {
                        tag = e;
                        break;
                    }
                }
                catch (Exception ex)
                {
                }
            }

            return tag;
        }

        /// <summary>
        /// 添加命令参数
        /// </summary>
        static void AddParameter(DbCommand cmd, string name, object value)
        {
            System.Data.Common.DbParameter param = cmd.CreateParameter();
            param.ParameterName = name;
            // A null value is sent as an empty string, so unset text such as Remark or Level is
            // stored as '' rather than as database NULL.
            param.Value = value ?? "";
            cmd.Parameters.Add(param);
        }

        /// <summary>
        /// 清空数据库中某工程的全部开洞
        /// </summary>
        /// <param name="project"></param>
        public static void ClearFromDbByProject(DbProject project)
        {
            try
            {
                // The connection is opened only when its state is Closed and is closed again
                // afterwards. On failure it is closed and the exception is thrown on to the
                // caller.
                if (project.Database.Connection.State == System.Data.ConnectionState.Closed)
                    project.Database.Connection.Open();
                DbCommand cmd = project.Database.Connection.CreateCommand();
                // Removes every opening row of the project in one statement.
                cmd.CommandText = "DELETE FROM WelviVioOpening WHERE ProjectId = @ProjectId";
                AddParameter(cmd, "@ProjectId", project.Id);

                cmd.ExecuteNonQuery();
                if (project.Database.Connection.State == System.Data.ConnectionState.Open)
                    project.Database.Connection.Close();
            }
            catch (Exception e)
            {
                if (project.Database.Connection.State == System.Data.ConnectionState.Open)
                    project.Database.Connection.Close();
                throw e;
            }
        }

        /// <summary>
        /// 增加本开洞到指定数据库
        /// </summary>
        public virtual void AddToDb(IDatabase db)
        {
            try
            {
                // Same connection handling as ClearFromDbByProject: open if Closed, close when
                // done, and on failure close and rethrow.
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                    db.Connection.Open();
                DbCommand cmd = db.Connection.CreateCommand();

                // Twenty columns, each bound by name below. Enum values (section types, status,
                // cut and host types) go in as integers, the Guid as text, and Location's
                // coordinates in feet.
                string strInsert = "INSERT INTO WelviVioOpening(ProjectId,HostId,X,Y,Z, Section1,Section2,SectionType,Status,Guid"
                    + ",BoxParameter1,BoxParameter2,BoxParameter3,BoxParameter4,Axis_Level,CutType,HostType,BoxSectionType,PipeId,Remark) VALUES("
                    + "@ProjectId,@HostId,@X,@Y,@Z,@Section1,@Section2,@SectionType,@Status,@Guid,"
                    + "@BoxParameter1,@BoxParameter2,@BoxParameter3,@BoxParameter4,@Axis_Level,@CutType,@HostType,@BoxSectionType,@PipeId,@Remark)";

                cmd.CommandText = strInsert;
                AddParameter(cmd, "@ProjectId", mProjectId);
                AddParameter(cmd, "@HostId", HostId);
                AddParameter(cmd, "@X", mPt.X);
                AddParameter(cmd, "@Y", mPt.Y);
                AddParameter(cmd, "@Z", mPt.Z);
                AddParameter(cmd, "@Section1", mParameter.Parameter1);
                AddParameter(cmd, "@Section2", mParameter.Parameter2);
                AddParameter(cmd, "@SectionType", (int)mParameter.SectionType);
                AddParameter(cmd, "@Status", (int)Status);
                AddParameter(cmd, "@Guid", Guid.ToString());
                AddParameter(cmd, "@BoxParameter1", BoxParameter.Parameter1);
                AddParameter(cmd, "@BoxParameter2", BoxParameter.Parameter2);
                AddParameter(cmd, "@BoxParameter3", BoxParameter.Parameter3);
                AddParameter(cmd, "@BoxParameter4", BoxParameter.Parameter4);
                AddParameter(cmd, "@Axis_Level", Level);
                AddParameter(cmd, "@CutType", (int)CutType);
                AddParameter(cmd, "@HostType", (int)HostType);
                AddParameter(cmd, "@BoxSectionType", (int)(BoxParameter.SectionType));
                AddParameter(cmd, "@PipeId", PipeId);
                AddParameter(cmd, "@Remark", Remark);

                cmd.ExecuteNonQuery();

                // The database is remembered only after the insert succeeds; UpdateToDb and
                // RemoveFromDb depend on it.
                mDatabase = db;


                if (db.Connection.State == System.Data.ConnectionState.Open)
                    db.Connection.Close();
            }
            catch (Exception e)
            {
                if (db.Connection.State == System.Data.ConnectionState.Open)
                    db.Connection.Close();
                throw e;
            }
        }
        /// <summary>
        /// 存入XML文件
        /// </summary>
        public virtual void WirteToXML(String fileName)
        {
        }

        /// <summary>
        /// 更新到数据库
        /// </summary>
        public virtual void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == System.Data.ConnectionState.Closed)
                    Database.Connection.Open();
                DbCommand cmd = Database.Connection.CreateCommand();

                // Matches the row by Guid and rewrites every other stored column except PipeId. If
                // no row has this Guid, nothing changes and no error is raised, because the
                // affected-row count is ignored.
                cmd.CommandText = "UPDATE WelviVioOpening SET ProjectId=@ProjectId,HostId=@HostId,X=@X,Y=@Y,Z=@Z,Section1=@Section1,Section2=@Section2,SectionType=@SectionType,Status=@Status" +
                    ",BoxParameter1=@BoxParameter1,BoxParameter2=@BoxParameter2,BoxParameter3=@BoxParameter3,BoxParameter4=@BoxParameter4,Axis_Level=@Axis_Level,CutType=@CutType,HostType=@HostType,BoxSectionType=@BoxSectionType,Remark=@Remark WHERE Guid = @Guid";
                AddParameter(cmd, "@ProjectId", mProjectId);
                AddParameter(cmd, "@HostId", mHostId);
                AddParameter(cmd, "@X", mPt.X);
                AddParameter(cmd, "@Y", mPt.Y);
                AddParameter(cmd, "@Z", mPt.Z);
                AddParameter(cmd, "@Section1", mParameter.Parameter1);
                AddParameter(cmd, "@Section2", mParameter.Parameter2);
                AddParameter(cmd, "@SectionType", (int)mParameter.SectionType);
                AddParameter(cmd, "@Status", (int)Status);
                AddParameter(cmd, "@BoxParameter1", BoxParameter.Parameter1);
                AddParameter(cmd, "@BoxParameter2", BoxParameter.Parameter2);
                AddParameter(cmd, "@BoxParameter3", BoxParameter.Parameter3);
                AddParameter(cmd, "@BoxParameter4", BoxParameter.Parameter4);
                AddParameter(cmd, "@Axis_Level", Level);
                AddParameter(cmd, "@CutType", (int)CutType);
                AddParameter(cmd, "@HostType", (int)HostType);
                AddParameter(cmd, "@BoxSectionType", (int)(BoxParameter.SectionType));
                AddParameter(cmd, "@Remark", Remark);
                AddParameter(cmd, "@Guid", Guid.ToString());

                cmd.ExecuteNonQuery();

                if (Database.Connection.State == System.Data.ConnectionState.Open)
                    Database.Connection.Close();
            }
            catch (Exception e)
            {
                if (Database.Connection.State == System.Data.ConnectionState.Open)
                    Database.Connection.Close();
                throw e;
            }
        }
        /// <summary>
        /// 从数据库中删除
        /// </summary>
        public virtual void RemoveFromDb()
        {
            try
            {
                //删除当前开洞
                if (Database.Connection.State == System.Data.ConnectionState.Closed)
                    Database.Connection.Open();
                DbCommand cmd = Database.Connection.CreateCommand();

                // Removes every row carrying this Guid; rows of other openings in the same project
                // stay.
                cmd.CommandText = "DELETE FROM WelviVioOpening WHERE Guid = @Guid";
                AddParameter(cmd, "@Guid", Guid.ToString());

                cmd.ExecuteNonQuery();

                if (Database.Connection.State == System.Data.ConnectionState.Open)
                    Database.Connection.Close();
            }
            catch (Exception e)
            {
                if (Database.Connection.State == System.Data.ConnectionState.Open)
                    Database.Connection.Close();
                throw e;
            }
        }
        /// <summary>
        /// 从XML文件中更新
        /// </summary>
        public virtual void UpdateToXML(String fileName)
        {
        }

        /// <summary>
        /// 添加标注
        /// </summary>
        public virtual void AddOpeningTag(UIApplication uiApp, TagStyle ts)
        { }

        /// <summary>
        /// The base version returns null; subclasses that build the Revit opening element override
        /// it.
        /// </summary>
        public virtual Element Create(UIApplication uiApp)
        {
            return null;
        }

        /// <summary>
        /// 移除标注
        /// </summary>
        public virtual void RemoveOpeningTag(Document doc)
        {
            // Finds the tag group by its Guid-based name and deletes it in its own transaction.
            // Start is outside the try, so a failure to start reaches the caller, while a failed
            // delete is rolled back silently. Nothing happens when no tag exists.
            Element elem = FindTag(this, doc);
            if (elem != null)
            {
                //移除
                Transaction t = new Transaction(doc, "移除开洞标记");
                t.Start();
                try
                {
                    doc.Delete(elem.Id);
                    t.Commit();
                }
                catch (Exception exception)
                {
                    t.RollBack();
                }
            }
        }

        /// <summary>
        /// 更新标记
        /// </summary> 
        public virtual void UpdateTag(UIApplication uiApp, TagStyle ts)
        {
            // The old tag is removed before a new one is added, so only one group carries this
            // opening's name, which matters because FindTag returns only the first match.
            // AddOpeningTag does nothing in this base class.
            Document doc = uiApp.ActiveUIDocument.Document;
            RemoveOpeningTag(doc);
            AddOpeningTag(uiApp, ts);
        }

        #region basic geometry functions

        /// <summary>
        /// m 两点的中点
        /// </summary>
        public static XYZ Midpoint(XYZ pt1, XYZ pt2)
        {
            // Componentwise average: (0,0,0) and (2,4,6) give (1,2,3).
            return new XYZ(
              (pt1.X + pt2.X) / 2,
              (pt1.Y + pt2.Y) / 2,
              (pt1.Z + pt2.Z) / 2);
        }

        /// <summary>
        /// 矩阵操作
        /// </summary> 
        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            double x1 = point.X;
            double y1 = point.Y;
            double z1 = point.Z;

            // Computes basis × point + origin, the same mapping as the transform's point
            // transformation. Passing et.Inverse maps world points into the local frame, and
            // passing et maps them back. Example: basis X (0,1,0), Y (-1,0,0), Z (0,0,1) and
            // origin (10,0,0) send (2,3,0) to (7,2,0).
            XYZ row0 = transform.get_Basis(0);
            XYZ row1 = transform.get_Basis(1);
            XYZ row2 = transform.get_Basis(2);
            XYZ O = transform.Origin;

            double x2 = x1 * row0.X + y1 * row1.X + z1 * row2.X + O.X;
            double y2 = x1 * row0.Y + y1 * row1.Y + z1 * row2.Y + O.Y;
            double z2 = x1 * row0.Z + y1 * row1.Z + z1 * row2.Z + O.Z;

            return new XYZ(x2, y2, z2);
        }

        /// <summary>
        /// 是否需要组合
        /// </summary> 

        static bool NeedCombine(List<DbOpeningBase> ls1, List<DbOpeningBase> ls2)
        {
            // True only when both lists have the same count and every member of ls1 is in ls2 by
            // Equals. Combine uses it to keep a group from being merged with itself, since a list
            // compared with itself always counts as the same.
            bool isSame = false;
            if (ls1.Count == ls2.Count)
            {
                isSame = true;
                foreach (DbOpeningBase dob in ls1)
                {
                    if (!ls2.Contains(dob))
                    {
                        isSame = false;
                        break;
                    }
                }
            }
            return isSame;
        }

        /// <summary>
        /// 联合开口
        /// </summary>
        public static List<DbOpeningBase> Combine(List<DbOpeningBase> oList, UIApplication uiApp, double size, double exLenght, bool isBox)
        {
            // Inner lists are the groups that CombineList later reduces to single openings.
            List<List<DbOpeningBase>> dobList = new List<List<DbOpeningBase>>();

            Document doc = uiApp.ActiveUIDocument.Document;
            // The linked file list is read once; it is used only when a host wall is not in the
            // active document.
            List<LinkFile> linkList = Opening.LinkFile.GetLinkFiles(doc);

            foreach (DbOpeningBase ws in oList)
            {
                // eOther openings, including those that CombineList already produced, are never
                // paired. Each gets a singleton group unless it is already in one.
                if (ws.CutType == CutType.eOther)
                {
                    bool isAdded = false;
                    foreach (List<DbOpeningBase> l in dobList)
                    {
                        if (l.Contains(ws))
                        {
                            isAdded = true;
                            break;
                        }
                    }

                    if (!isAdded)
                    {
                        List<DbOpeningBase> tmpList = new List<DbOpeningBase>();
                        tmpList.Add(ws);
                        dobList.Add(tmpList);
                    }
                    continue;
                }
                // Every opening is compared with every other, in both orders, so the work grows
                // with the square of the list size, plus scans of the group list.
                foreach (DbOpeningBase ws2 in oList)
                {
                    if (ws2.CutType == CutType.eOther)
                    {
                        bool isAdded = false;
                        foreach (List<DbOpeningBase> l in dobList)
                        {
                            if (l.Contains(ws2))
                            {
                                isAdded = true;
                                break;
                            }
                        }

                        if (!isAdded)
                        {
                            List<DbOpeningBase> tmpList = new List<DbOpeningBase>();
                            tmpList.Add(ws2);
                            dobList.Add(tmpList);
                        }
                        continue;
                    }
                    Type t1 = ws.GetType();
                    Type t2 = ws2.GetType();
                    // Only distinct openings of exactly the same runtime type are compared. Pairs
                    // of different types fall through without grouping, and the check after the
                    // inner loop still gives such an opening a group.
                    if (!ws.Equals(ws2) && t1.Equals(t2))//同类型开口
                    {
                        //宿主一样
                        if (ws is DbWallToBeOpened)
                        {
                            DbWallToBeOpened w1 = ws as DbWallToBeOpened;
                            DbWallToBeOpened w2 = ws2 as DbWallToBeOpened;
                            // Openings on different host walls are never merged, however close
                            // they are.
                            if (w2.HostId == w1.HostId)
                            {
                                ElementId wallId = new ElementId(w1.HostId);
                                Wall wall = doc.GetElement(wallId) as Wall;

                                if (wall == null)
                                {
                                    foreach (LinkFile lf in linkList)
                                    {
                                        // When the wall is not in the active document, this opens
                                        // each linked file in turn until one contains the same
                                        // element id. The linked document is held separately, so
                                        // later lookups still start from the active document.
                                        Document linkDoc = uiApp.Application.OpenDocumentFile(lf.FileName);
                                        wall = linkDoc.GetElement(wallId) as Wall;
                                        if (wall != null)
                                            break;
                                    }
                                }

                                if (wall != null)
                                {
                                    // The wall must have a curve location, since the cast result
                                    // is used without a null check.
                                    LocationCurve lcv = wall.Location as LocationCurve;

                                    Curve cv = lcv.Curve;

                                    //从墙的左边连接点处得到变换矩阵
                                    Transform et = Transform.Identity;
                                    // Local frame: the origin is at the wall curve's end point 0,
                                    // X points along the chord to end point 1, Y is world up, and
                                    // Z = X × Y. The wall face becomes the local XY plane that
                                    // CreateBoundBox measures in.
                                    et.Origin = cv.GetHYEndPoint(0);
                                    et.BasisX = ((cv.GetHYEndPoint(1) - cv.GetHYEndPoint(0))).Normalize();
                                    et.BasisY = (XYZ.BasisZ).Normalize();
                                    et.BasisZ = et.BasisX.CrossProduct(et.BasisY);

                                    //判断相交
                                    if (BoundingBoxUtils.UnIntersect(w1.CreateBoundBox(et, uiApp, size / 2),
                                                                     w2.CreateBoundBox(et, uiApp, size / 2)) == false)
                                    {
                                        // Reached when UnIntersect returns false for the two
                                        // boxes, each enlarged by half of size. Take two round
                                        // openings of 100 mm diameter with no box extension,
                                        // centres 250 mm apart. With size 60 each box reaches 80
                                        // mm from its centre and the boxes stay apart. With size
                                        // 200 each reaches 150 mm and the boxes overlap.
                                        bool isAdded = false;
                                        foreach (List<DbOpeningBase> l in dobList)
                                        {
                                            if (l.Contains(ws))
                                            {
                                                isAdded = true; // w1 已经被添加

                                                // When ws2 already sits in another group l2, that
                                                // whole group is appended to l and l2 is removed.
                                                // Chains where A meets B and B meets C therefore end
                                                // up in one group. Otherwise ws2 is simply added to
                                                // l if it is not there yet.
                                                bool isMerge = false;
                                                List<DbOpeningBase> ll = new List<DbOpeningBase>();
                                                foreach (List<DbOpeningBase> l2 in dobList)
                                                {
                                                    if (!NeedCombine(l, l2))
                                                        if (l2.Contains(ws2))
                                                        {
                                                            ll = l2;
                                                            l.AddRange(l2);
                                                            isMerge = true;
                                                            break;
                                                        }
                                                }
                                                if (!isMerge)
                                                {
                                                    if (!l.Contains(ws2))
                                                        l.Add(ws2);
                                                }
                                                else
                                                    dobList.Remove(ll);

                                                break;
                                            }
                                        }

                                        // When ws is in no group yet, a new group holding both
                                        // members of the pair is added.
                                        if (!isAdded)
                                        {
                                            List<DbOpeningBase> tmpList = new List<DbOpeningBase>();
                                            tmpList.Add(ws);
                                            tmpList.Add(ws2);
                                            dobList.Add(tmpList);
                                        }
                                    }
                                    else
                                    {
                                        // Boxes apart: each of the two gets a singleton group only
                                        // if it is in no group yet, so a later overlap can still
                                        // merge it into another group.
                                        bool isFound1 = false;
                                        bool isFound2 = false;
                                        foreach (List<DbOpeningBase> l in dobList)
                                        {
                                            if (l.Contains(ws))
                                                isFound1 = true;
                                            if (l.Contains(ws2))
                                                isFound2 = true;
                                        }
                                        List<DbOpeningBase> ll1 = new List<DbOpeningBase>();
                                        List<DbOpeningBase> ll2 = new List<DbOpeningBase>();
                                        if (!isFound1)
                                        {
                                            ll1.Add(ws);
                                            dobList.Add(ll1);
                                        }
                                        if (!isFound2)
                                        {
                                            ll2.Add(ws2);
                                            dobList.Add(ll2);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //宿主不一样
                                bool isFound1 = false;
                                // Different hosts: only make sure both openings have some group.
                                bool isFound2 = false;
                                foreach (List<DbOpeningBase> l in dobList)
                                {
                                    if (l.Contains(ws))
                                        isFound1 = true;
                                    if (l.Contains(ws2))
                                        isFound2 = true;
                                }
                                List<DbOpeningBase> ll1 = new List<DbOpeningBase>();
                                List<DbOpeningBase> ll2 = new List<DbOpeningBase>();
                                if (!isFound1)
                                {
                                    ll1.Add(ws);
                                    dobList.Add(ll1);
                                }
                                if (!isFound2)
                                {
                                    ll2.Add(ws2);
                                    dobList.Add(ll2);
                                }
                            }
                        }
                        else
                        {
                            // Any opening that is not a wall opening is handled here as a floor
                            // opening.
                            DbFloorToBeOpened w1 = ws as DbFloorToBeOpened;
                            DbFloorToBeOpened w2 = ws2 as DbFloorToBeOpened;

                            //宿主一样
                            if (w2.HostId == w1.HostId)
                            {
                                // Floors use the identity frame, so the boxes are compared in plan
                                // X and Y.
                                Transform et = Transform.Identity;

                                //判断相交
                                if (BoundingBoxUtils.UnIntersect(w1.CreateBoundBox(et, uiApp, size / 2),
                                                                 w2.CreateBoundBox(et, uiApp, size / 2)) == false)
                                {
                                    // The same grouping steps as in the wall branch: join ws's
                                    // group, pull in ws2's group, or start a new pair.
                                    bool isAdded = false;
                                    foreach (List<DbOpeningBase> l in dobList)
                                    {
                                        if (l.Contains(ws))
                                        {
                                            isAdded = true; // w1 已经被添加

                                            bool isMerge = false;
                                            List<DbOpeningBase> ll = new List<DbOpeningBase>();
                                            foreach (List<DbOpeningBase> l2 in dobList)
                                            {
                                                if (!NeedCombine(l, l2))
                                                    if (l2.Contains(ws2))
                                                    {
                                                        ll = l2;
                                                        l.AddRange(l2);
                                                        isMerge = true;
                                                        break;
                                                    }
                                            }
                                            if (!isMerge)
                                            {
                                                if (!l.Contains(ws2))
                                                    l.Add(ws2);
                                            }
                                            else
                                                dobList.Remove(ll);

                                            break;
                                        }
                                    }

                                    if (!isAdded)
                                    {
                                        List<DbOpeningBase> tmpList = new List<DbOpeningBase>();
                                        tmpList.Add(ws);
                                        tmpList.Add(ws2);
                                        dobList.Add(tmpList);
                                    }
                                }
                                else
                                {
                                    // Boxes apart on the same floor: each gets a singleton group
                                    // only if it has none yet.
                                    bool isFound1 = false;
                                    bool isFound2 = false;
                                    foreach (List<DbOpeningBase> l in dobList)
                                    {
                                        if (l.Contains(ws))
                                            isFound1 = true;
                                        if (l.Contains(ws2))
                                            isFound2 = true;
                                    }
                                    List<DbOpeningBase> ll1 = new List<DbOpeningBase>();
                                    List<DbOpeningBase> ll2 = new List<DbOpeningBase>();
                                    if (!isFound1)
                                    {
                                        ll1.Add(ws);
                                        dobList.Add(ll1);
                                    }
                                    if (!isFound2)
                                    {
                                        ll2.Add(ws2);
                                        dobList.Add(ll2);
                                    }
                                }
                            }
                            else
                            {
                                //宿主不一样
                                bool isFound1 = false;
                                // Different floors: only make sure both openings have some group.
                                bool isFound2 = false;
                                foreach (List<DbOpeningBase> l in dobList)
                                {
                                    if (l.Contains(ws))
                                        isFound1 = true;
                                    if (l.Contains(ws2))
                                        isFound2 = true;
                                }
                                List<DbOpeningBase> ll1 = new List<DbOpeningBase>();
                                List<DbOpeningBase> ll2 = new List<DbOpeningBase>();
                                if (!isFound1)
                                {
                                    ll1.Add(ws);
                                    dobList.Add(ll1);
                                }
                                if (!isFound2)
                                {
                                    ll2.Add(ws2);
                                    dobList.Add(ll2);
                                }
                            }
                        }


                    }
                }
                // Gives ws a group even when no pairing above placed it, for example when its host
                // wall could not be found.
                if (!dobList.Any(l => l.Contains(ws)))
                    dobList.Add(new List<DbOpeningBase> { ws });
            }

            // Each group becomes one opening, so the result has one entry per group. Single-member
            // groups pass through as the same object.
            List<DbOpeningBase> dobList2 = new List<DbOpeningBase>();
            foreach (List<DbOpeningBase> l in dobList)
            {
                dobList2.Add(CombineList(l, uiApp, exLenght, isBox));
            }
            return dobList2;
        }

        //公差内小于比较
        public static bool LessThan(double val1, double val2)
        {
            // Tolerant comparison: LessThan(1.0, 1.0 + 5e-10) is false because the difference is
            // within 1e-9, while LessThan(1.0, 1.1) is true.
            return val1 - val2 < -_epsDouble;
        }

        public static bool GreaterThan(double val1, double val2)
        {
            return val1 - val2 > _epsDouble;
        }
        /// <summary>
        /// Tolerance in the same units as the compared values; in CombineList those are feet in the
        /// wall's local frame.
        /// </summary>
        public const double _epsDouble = 1e-9;

        /// <summary>
        /// 当前项目的在前面
        /// </summary>
        public static void SortReportsByDisplayOrder(ref BindingList<DbOpeningBase> reportList)
        {
            // Stable partition: openings of the current project come first and others after, each
            // keeping its relative order. Clearing and refilling the same BindingList raises a
            // reset event and one item-added event per entry for bound controls.
            BindingList<DbOpeningBase> strCurrent = new BindingList<DbOpeningBase>();
            BindingList<DbOpeningBase> strOther = new BindingList<DbOpeningBase>();

            foreach (DbOpeningBase dbo in reportList)
            {
                if (dbo.IsCurrentProject)
                    strCurrent.Add(dbo);
                else
                    strOther.Add(dbo);
            }

            //剔除当前项目的
            reportList.Clear();

            //先添加当前项目的
            foreach (DbOpeningBase dbo in strCurrent)
            {
                reportList.Add(dbo);
            }
            //添加本地文件的
            foreach (DbOpeningBase dbo in strOther)
            {
                reportList.Add(dbo);
            }
        }
        /// <summary>
        /// 组合开口
        /// </summary>
        public static DbOpeningBase CombineList(List<DbOpeningBase> oList, UIApplication uiApp, double exLenght, bool isBox)
        {
            DbOpeningBase dob;
            // A single-member list returns that same object unchanged, and an empty list throws
            // when oList[0] is read.
            if (oList.Count > 1)
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                List<LinkFile> linkList = LinkFile.GetLinkFiles(doc);

                // The first member's type picks the branch, and its HostId is used as the host for
                // the whole group, which matches how Combine groups only same-type, same-host
                // openings.
                if (oList[0] is DbWallToBeOpened)
                {
                    ElementId wallId = new ElementId(((DbWallToBeOpened)oList[0]).HostId);
                    Wall wall = doc.GetElement(wallId) as Wall;

                    if (wall == null)
                    {
                        foreach (LinkFile lf in linkList)
                        {
                            // Here doc itself is switched to the linked document where the wall is
                            // found.
                            doc = uiApp.Application.OpenDocumentFile(lf.FileName);

                            wall = doc.GetElement(wallId) as Wall;
                            if (wall != null)
                                break;
                        }
                    }

                    if (wall != null)
                    {
                        LocationCurve lcv = wall.Location as LocationCurve;

                        Curve cv = lcv.Curve;

                        //从墙的左边连接点处得到变换矩阵
                        Transform et = Transform.Identity;
                        et.Origin = cv.GetHYEndPoint(0);
                        et.BasisX = ((cv.GetHYEndPoint(1) - cv.GetHYEndPoint(0))).Normalize();
                        et.BasisY = (XYZ.BasisZ).Normalize();
                        et.BasisZ = et.BasisX.CrossProduct(et.BasisY);

                        // Collects points on each member's section outline in the wall frame. Only
                        // the section size counts; each member's own box extension is left out.
                        List<XYZ> tmpList = new List<XYZ>();
                        //得到每个孔洞在新的坐标系下的形状
                        foreach (DbOpeningBase tmpDob in oList)
                        {
                            XYZ dobLocation = TransformPoint(tmpDob.Location, et.Inverse);
                            Plane dobPlane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, dobLocation);

                            //得到切割后图形的集合
                            BoxParameter round = null;
                            Curve round1 = null;
                            if (tmpDob.BoxParameter.SectionType == SectionType.Arc)
                            {
                                // Radius is half of section Parameter1 in millimetres, converted
                                // to feet. The full circle is tessellated into points.
                                round = new BoxParameter(tmpDob.SectionParameter.Parameter1 / 2);

                                round1 = uiApp.ActiveUIDocument.Document.CreatHYArc(dobPlane, Assist.AssistFunc.mmToFeet(round.Parameter1), 0, 2 * Math.PI);
                                tmpList.AddRange(round1.Tessellate());
                            }
                            else
                            {
                                // Rectangle corners lie ±Parameter2/2 along local X and
                                // ±Parameter1/2 along local Y from the member's centre; the four
                                // edges are tessellated into points.
                                XYZ p1 = new XYZ(dobLocation.X - Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter2 / 2), dobLocation.Y + Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter1 / 2), dobLocation.Z);
                                XYZ p2 = new XYZ(dobLocation.X + Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter2 / 2), dobLocation.Y + Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter1 / 2), dobLocation.Z);
                                XYZ p3 = new XYZ(dobLocation.X + Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter2 / 2), dobLocation.Y - Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter1 / 2), dobLocation.Z);
                                XYZ p4 = new XYZ(dobLocation.X - Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter2 / 2), dobLocation.Y - Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter1 / 2), dobLocation.Z);

                                Line line1 = uiApp.ActiveUIDocument.Document.CreatObmeMex(p4, p1, true);
                                Line line2 = uiApp.ActiveUIDocument.Document.CreatObmeMex(p1, p2, true);
                                Line line3 = uiApp.ActiveUIDocument.Document.CreatObmeMex(p2, p3, true);
                                Line line4 = uiApp.ActiveUIDocument.Document.CreatObmeMex(p3, p4, true);

                                tmpList.AddRange(line1.Tessellate());
                                tmpList.AddRange(line2.Tessellate());
                                tmpList.AddRange(line3.Tessellate());
                                tmpList.AddRange(line4.Tessellate());
                            }
                        }

                        //最小的包围矩形
                        XYZ v1 = tmpList[0];
                        XYZ v2 = tmpList[0];

                        // Starting from the first point, the loop keeps the smallest and largest X
                        // and Y using the tolerance helpers. The result is the bounding rectangle
                        // from v1 (minimum) to v2 (maximum) in the local frame.
                        double vv1X = v1.X;
                        double vv1Y = v1.Y;
                        double vv2X = v2.X;
                        double vv2Y = v2.Y;

                        foreach (XYZ pt in tmpList)
                        {
                            if ((LessThan(pt.X, vv1X)))
                                vv1X = pt.X;
                            if ((LessThan(pt.Y, vv1Y)))
                                vv1Y = pt.Y;
                            if ((GreaterThan(pt.X, vv2X)))
                                vv2X = pt.X;
                            if ((GreaterThan(pt.Y, vv2Y)))
                                vv2Y = pt.Y;
                        }
                        v1 = new XYZ(vv1X, vv1Y, v1.Z);
                        v2 = new XYZ(vv2X, vv2Y, v2.Z);

                        // The rectangle's centre is mapped back to world coordinates through et
                        // and becomes the merged opening's location.
                        XYZ midPoint = TransformPoint(Midpoint(v1, v2), et);

                        BoxParameter boxP = null;
                        if (isBox)
                        {
                            // feetToMM's result is truncated to an int and halved by integer
                            // division: a 301.7 mm extent gives 301 / 2 = 150, then exLenght is
                            // added. lenthX comes from the Y extent (height along the wall) and
                            // fills Parameter1 and Parameter2. lenthY comes from the X extent and
                            // fills Parameter3 and Parameter4.
                            double lenthX = (int)Assist.AssistFunc.feetToMM((v2.Y - v1.Y)) / 2 + exLenght;
                            double lenthY = (int)Assist.AssistFunc.feetToMM((v2.X - v1.X)) / 2 + exLenght;
                            boxP = new BoxParameter(lenthX, lenthX, lenthY, lenthY);
                        }
                        else
                        {
                            // The rectangle's diagonal is taken as the diameter: extents of 300 by
                            // 400 mm give 500, so the value is 250 plus exLenght.
                            boxP = new BoxParameter((int)Assist.AssistFunc.feetToMM((v1.DistanceTo(v2))) / 2 + exLenght);
                        }

                        // The merged opening is eOther with an empty section, so a later Combine
                        // pass keeps it alone. Its pipe points lie on either side of the centre
                        // along the wall's orientation.
                        dob = new DbWallToBeOpened(uiApp.ActiveUIDocument.Document, oList[0].mProjectId, midPoint, wallId.IntegerValue,
                           -1, new SectionParameter(0, 0), boxP, CutType.eOther, HostType.eArchWall, oList[0].Level)
                        {
                            MEPFileName = oList[0].MEPFileName,
                            PipeEndPoint = midPoint - wall.Orientation,
                            PipeStartPoint = midPoint + wall.Orientation
                        };
                    }
                    else
                        throw new Exception("组合开口失败");
                }
                else
                {
                    // The floor is identified only by the first member's HostId.
                    ElementId floorId = new ElementId(((DbFloorToBeOpened)oList[0]).HostId);
                    Element floor = doc.GetElement(floorId);

                    Transform et = Transform.Identity;

                    List<XYZ> tmpList = new List<XYZ>();
                    //得到每个孔洞在新的坐标系下的形状
                    foreach (DbOpeningBase tmpDob in oList)
                    {
                        // et is the identity here, so TransformPoint leaves Location unchanged and
                        // the outlines are laid out in plan.
                        XYZ dobLocation = TransformPoint(tmpDob.Location, et);
                        Plane dobPlane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, dobLocation);

                        //得到切割后图形的集合
                        BoxParameter round = null;
                        Curve round1 = null;
                        if (tmpDob.BoxParameter.SectionType == SectionType.Arc)
                        {
                            round = new BoxParameter(tmpDob.SectionParameter.Parameter1 / 2);

                            round1 = uiApp.ActiveUIDocument.Document.CreatHYArc(dobPlane, Assist.AssistFunc.mmToFeet(round.Parameter1), 0, 2 * Math.PI);
                            tmpList.AddRange(round1.Tessellate());
                        }
                        else
                        {
                            XYZ p1 = new XYZ(dobLocation.X - Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter2 / 2), dobLocation.Y + Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter1 / 2), dobLocation.Z);
                            XYZ p2 = new XYZ(dobLocation.X + Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter2 / 2), dobLocation.Y + Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter1 / 2), dobLocation.Z);
                            XYZ p3 = new XYZ(dobLocation.X + Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter2 / 2), dobLocation.Y - Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter1 / 2), dobLocation.Z);
                            XYZ p4 = new XYZ(dobLocation.X - Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter2 / 2), dobLocation.Y - Assist.AssistFunc.mmToFeet(tmpDob.SectionParameter.Parameter1 / 2), dobLocation.Z);

                            Line line1 = uiApp.ActiveUIDocument.Document.CreatObmeMex(p4, p1, true);
                            Line line2 = uiApp.ActiveUIDocument.Document.CreatObmeMex(p1, p2, true);
                            Line line3 = uiApp.ActiveUIDocument.Document.CreatObmeMex(p2, p3, true);
                            Line line4 = uiApp.ActiveUIDocument.Document.CreatObmeMex(p3, p4, true);

                            tmpList.AddRange(line1.Tessellate());
                            tmpList.AddRange(line2.Tessellate());
                            tmpList.AddRange(line3.Tessellate());
                            tmpList.AddRange(line4.Tessellate());
                        }
                    }

                    //最小的包围矩形
                    XYZ v1 = tmpList[0];
                    XYZ v2 = tmpList[0];

                    double vv1X = v1.X;
                    double vv1Y = v1.Y;
                    double vv2X = v2.X;
                    double vv2Y = v2.Y;

                    foreach (XYZ pt in tmpList)
                    {
                        // Plain comparisons without the tolerance helpers; the result differs from
                        // the wall branch only for values within 1e-9 of each other.
                        if (pt.X < vv1X)
                            vv1X = pt.X;
                        if (pt.Y < vv1Y)
                            vv1Y = pt.Y;
                        if (pt.X > vv2X)
                            vv2X = pt.X;
                        if (pt.Y > vv2Y)
                            vv2Y = pt.Y;
                    }
                    v1 = new XYZ(vv1X, vv1Y, v1.Z);
                    v2 = new XYZ(vv2X, vv2Y, v2.Z);

                    XYZ midPoint = TransformPoint(Midpoint(v1, v2), et);

                    BoxParameter boxP = null;
                    if (isBox)
                    {
                        // Same integer truncation and halving as in the wall branch, with lenthX
                        // from the plan Y extent and lenthY from the plan X extent.
                        double lenthX = ((int)Assist.AssistFunc.feetToMM((v2.Y - v1.Y))) / 2 + exLenght;
                        double lenthY = ((int)Assist.AssistFunc.feetToMM((v2.X - v1.X))) / 2 + exLenght;
                        boxP = new BoxParameter(lenthX, lenthX, lenthY, lenthY);
                    }
                    else
                    {
                        boxP = new BoxParameter((int)Assist.AssistFunc.feetToMM((v1.DistanceTo(v2))) / 2 + exLenght);
                    }

                    // Pipe points are one internal unit above and below the centre along world Z.
                    dob = new DbFloorToBeOpened(oList[0].mProjectId, midPoint, floorId.IntegerValue,
                                                -1, new SectionParameter(0.0, 0.0), boxP, CutType.eOther, HostType.eFloor, oList[0].Level)
                    {
                        MEPFileName = oList[0].MEPFileName,
                        PipeEndPoint = midPoint - XYZ.BasisZ,
                        PipeStartPoint = midPoint + XYZ.BasisZ
                    };
                }
            }
            else
            {
                dob = oList[0];
            }

            return dob;
        }

        /// <summary>
        /// Returns the registered schema for m_schemaGuid, building it on first use. The
        /// SubTransaction needs an open Transaction on doc. If building fails, it is rolled back
        /// and null is returned.
        /// </summary>
        static Schema SynergySchema(Document doc)
        {
            // get the User Data schema if it exists.
            Schema schema = Schema.Lookup(m_schemaGuid);
            if (schema == null)
            {
                SubTransaction st = new SubTransaction(doc);
                try
                {
                    st.Start();
                    // build the schema.
                    SchemaBuilder schemaBuilder = new SchemaBuilder(m_schemaGuid);
                    // set the name and add the fields.
                    schemaBuilder.SetSchemaName("百络孔位自定义数据");
                    // The field names and types must match what WriteData sets and ReadData reads.
                    schemaBuilder.AddSimpleField("OpeningGuid", typeof(String));
                    schemaBuilder.AddSimpleField("IsNoteTag", typeof(bool));

                    schema = schemaBuilder.Finish();

                    st.Commit();
                }
                catch
                {
                    st.RollBack();
                }
            }
            return schema;
        }

        /// <summary>
        /// 写道Autodesk.Revit.DB.Opening　类的Autodesk.Revit.DB.ExtensibleStorage.Entity
        /// 中
        /// </summary>
        public static string WriteData(Element elem, Guid guid, bool isTag, Document doc)
        {
            // The returned string is always empty; success or failure is not reported.
            string strResult = "";

            // Runs as a SubTransaction, so the caller must already have a Transaction open on doc.
            // A failure rolls back only this sub-step, and the element keeps its previous entity.
            SubTransaction t = new SubTransaction(doc);
            try
            {
                t.Start();
                // fetch the user data schema
                Schema schema = SynergySchema(doc);
                Entity entity = new Entity(schema);

                // Get the fields from the schema.
                Field guidData = schema.GetField("OpeningGuid");
                Field isTagField = schema.GetField("IsNoteTag");

                entity.Set<String>(guidData, guid.ToString());

                entity.Set<bool>(isTagField, isTag);

                // set the User Data.
                elem.SetEntity(entity);
                t.Commit();
            }
            catch
            {
                t.RollBack();
            }
            return strResult;

        }

        public static void ReadData(Element elem, ref Guid guid, ref bool isTag)
        {
            try
            {
                // Any exception while looking up the schema or reading the fields is swallowed.
                // guid and isTag then keep whatever the caller passed in, which
                // ClearOpeningFromDoc relies on as its default.
                Entity entity = elem.GetEntity(Schema.Lookup(m_schemaGuid));
                // if we have valid entity, the fields will be valid.
                if (entity != null)
                {
                    guid = new Guid(entity.Get<string>(Schema.Lookup(m_schemaGuid).GetField("OpeningGuid")));
                    isTag = (bool)entity.Get<bool>(Schema.Lookup(m_schemaGuid).GetField("IsNoteTag"));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Schema id for the Guid and tag-flag entity; distinct from OpeningAppGuid, which SetDate
        /// uses.
        /// </summary>
        static readonly Guid m_schemaGuid = new Guid("bf11a9f3-e884-4708-8f34-b8f8cbed6c9a");
        public static Guid guidOpening3D = Guid.Empty;
        // The opening's shared parameter names, as 026's DbOpeningBase names them (the tag name is its number).
        public static string m_strSharedParaOpeningMajor = "开洞-专业";
        public static string m_strSharedParaOpeningElevTop = "开洞-顶标高";
        public static string m_strSharedParaOpeningElevCenter = "开洞-中心标高";
        public static string m_strSharedParaOpeningElevBottom = "开洞-底标高";
        public static string m_strSharedParaOpeningElev = "开洞-标高";
        public static string m_strSharedParaOpeningSize = "开洞-尺寸标注";
        public static string m_strSharedParaTagName = "开洞-序号";
        // Family-name starts of the rectangular and round wall openings (DbWallToBeOpened.GetOpeningTypeName).
        public static string m_strOpeningRectNameByMEP = Localization.StringTable.Get(10630);
        /// <summary>
        /// Both names come from the localization table by number, so their text follows the active
        /// language table.
        /// </summary>
        public static string m_strOpeningCircleNameByMEP = Localization.StringTable.Get(10642);
        #endregion

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 返回截面尺寸大小
        /// </summary> 
        protected virtual string GetSectionString()
        {
            // Round sections show Parameter1 only. Rectangular ones show Parameter2 first:
            // Parameter1 300 and Parameter2 500 give "500x300".
            if (mParameter.SectionType == SectionType.Arc)
                return mParameter.Parameter1.ToString();
            else
                return mParameter.Parameter2.ToString() + "x" + mParameter.Parameter1.ToString();
        }

        /// <summary>
        /// 通过名字获取平面视图 
        /// </summary>
        protected ViewPlan GetViewPlanByName(Document doc)
        {
            // Looks only at non-template plan views and returns the first whose name is
            // LevelString followed by the fixed suffix; returns null when none matches.
            FilteredElementCollector filt = new FilteredElementCollector(doc);
            List<ViewPlan> va = filt.OfClass(typeof(ViewPlan))
                .Cast<ViewPlan>()
                .Where(v => v.IsTemplate == false)
                .ToList();
            ViewPlan vp = null;

            foreach (ViewPlan v in va)
            {
                if (Assist.RevitVersionFuncs.GetViewName(v) == LevelString + "RM")
                {
                    vp = v;
                    break;
                }
            }
            return vp;
        }
        /// <summary>
        /// 返回两条曲线的交点
        /// </summary> 
        protected XYZ GetCurveInterPoint(Curve cv1, Curve cv2)
        {
            // Returns the first intersection point only when Intersect reports Overlap. Any other
            // comparison result, an empty result array, or an exception gives null.
            try
            {
                IntersectionResultArray arr = null;
                if (cv1.Intersect(cv2, out arr) == SetComparisonResult.Overlap)
                {
                    if (arr != null && arr.Size > 0)
                        return arr.get_Item(0).XYZPoint;
                }
            }
            catch
            {
            }

            return null;
        }

        #region　Create Opening Common function
        /// <summary>
        /// 添加开洞线
        /// </summary>
        protected List<ModelCurve> CreateRectOpeningCvs(Document doc, string strOpeningGUID, double dHalfW,
                                                           double dHalfH, SketchPlane sketchPlane)
        {
            // Runs in its own Transaction started before the try, so a failure to start reaches
            // the caller. Any later failure rolls back and returns null.
            Transaction t = new Transaction(doc, "添加开洞矩形线");
            t.Start();
            try
            {
                XYZ planeOrigin = sketchPlane.GetPlane().Origin;
                XYZ XVec = sketchPlane.GetPlane().XVec;
                XYZ YVec = sketchPlane.GetPlane().YVec;

                // Corners come from the sketch plane's origin and axes in the caller's units. With
                // dHalfW 2 and dHalfH 1 on a unit-axis plane at the origin, they are (-2,1),
                // (2,1), (2,-1) and (-2,-1).
                XYZ P_leftTop = planeOrigin - XVec * dHalfW;
                P_leftTop += YVec * dHalfH;

                XYZ P_rightTop = P_leftTop + XVec * dHalfW * 2;

                XYZ P_rightBottom = P_rightTop - YVec * dHalfH * 2;

                XYZ P_leftBottom = P_rightBottom - XVec * dHalfW * 2;

                List<ModelCurve> mcLists = new List<ModelCurve>();
                // The four lines run left-top, left-bottom, right-bottom, right-top and back to
                // left-top, forming one closed loop on the sketch plane.
                ModelCurve mc1 = doc.Create.
                    NewModelCurve(
                    Line.CreateBound(P_leftTop, P_leftBottom),
                    sketchPlane) as ModelCurve;
                ModelCurve mc2 = doc.Create.
                    NewModelCurve(
                    Line.CreateBound(P_leftBottom, P_rightBottom),
                    sketchPlane) as ModelCurve;

                ModelCurve mc3 = doc.Create.
                    NewModelCurve(
                    Line.CreateBound(P_rightBottom, P_rightTop),
                    sketchPlane) as ModelCurve;

                ModelCurve mc4 = doc.Create.
                    NewModelCurve(
                    Line.CreateBound(P_rightTop, P_leftTop),
                    sketchPlane) as ModelCurve;

                mcLists.Add(mc1);
                mcLists.Add(mc2);
                mcLists.Add(mc3);
                mcLists.Add(mc4);

                t.Commit();
                return mcLists;
            }
            catch
            {
                t.RollBack();
            }
            return null;
        }

        /// <summary>
        /// 添加圆形开口曲线
        /// </summary>
        protected List<ModelCurve> CreateCircleOpeningCvs(Document doc, string strOpeningGUID, double dR,
                                                             SketchPlane sketchPlane)
        {
            // Same transaction handling as CreateRectOpeningCvs, including the transaction name.
            Transaction t = new Transaction(doc, "添加开洞矩形线");
            t.Start();
            try
            {
                XYZ planeOrigin = sketchPlane.GetPlane().Origin;
                XYZ XVec = sketchPlane.GetPlane().XVec;
                XYZ YVec = sketchPlane.GetPlane().YVec;

                XYZ P_topPoint = planeOrigin + YVec * dR;
                XYZ P_bottomPoint = planeOrigin - YVec * dR;

                XYZ P_leftPoint = planeOrigin - XVec * dR;
                XYZ P_rightPoint = planeOrigin + XVec * dR;

                List<ModelCurve> mcLists = new List<ModelCurve>();
                // Two three-point arcs share the left and right points, one passing through the
                // top and one through the bottom, together making a full circle of radius dR
                // around the plane origin.
                Curve cv1 = Arc.Create(P_leftPoint, P_rightPoint, P_topPoint);
                Curve cv2 = Arc.Create(P_leftPoint, P_rightPoint, P_bottomPoint);

                ModelCurve mc1 = doc.Create.
                    NewModelCurve(
                    cv1,
                    sketchPlane) as ModelCurve;
                ModelCurve mc2 = doc.Create.
                    NewModelCurve(
                    cv2,
                    sketchPlane) as ModelCurve;


                mcLists.Add(mc1);
                mcLists.Add(mc2);

                t.Commit();
                return mcLists;
            }
            catch
            {
                t.RollBack();
            }
            return null;
        }

        public static FamilySymbol LoadOpeningFamily(Document doc, String strFamilyName)
        {
            // A symbol already in the document under this name is returned directly, without
            // loading anything.
            FamilySymbol fmlSymbol = BradaDor.GetFamilySymbol(strFamilyName, doc);
            if (fmlSymbol != null)
                return fmlSymbol;

            // The file is looked up under the default family library path, in a fixed subfolder,
            // then a folder named after RevitVersion.Version, then the family name with .rfa
            // added.
            String strFullName = System.IO.Path.Combine(FamilyLibDatabase.GetDefFamilyLibPath(), "开洞族\\" + RevitVersion.Version + "\\" + strFamilyName + ".rfa");
            Family fml = null;
            try
            {
                Transaction t = new Transaction(doc, "载入族");
                t.Start();
                doc.LoadFamily(strFullName, out fml);
                t.Commit();
            }
            catch (Exception e)
            {
                // Any load failure is shown to the user and gives null.
                BelbeTec.Show(e.Message);
                return null;
            }
            // LoadFamily can leave fml null without throwing; that case also returns null.
            if (fml == null)
                return null;
            // Returns the first symbol of the loaded family, or null if it has none.
            return fml.GetSymbols().FirstOrDefault();
        }
        #endregion
    }

}

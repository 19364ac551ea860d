/*
 * Represents a planned opening where a pipe passes through a floor: a position, the host floor id,
 * the pipe id, and section and margin ("box") sizes in millimetres. Records are saved to and read
 * from XML through XmlUtils, or rebuilt from database rows, where SectionType and BoxType codes
 * decide which of Par1–Par6 are read. Create first draws a filled mask region in a plan view, then
 * places a round or rectangular opening family instance hosted on the floor and sizes it. It then
 * marks the record Opened, links the mask to the instance and writes shared parameters onto it.
 * AddOpeningTag separately draws the opening outline as model curves and groups them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using DataBase;
using DBService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// 表示楼板开洞信息类
    /// </summary>
    public class DbFloorToBeOpened : DbOpeningBase, IDbObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="projectId"> 项目ID </param>
        /// <param name="basePt"> 开洞位置 </param>
        /// <param name="floorId"> 被管道所穿过的楼板ID </param>
        /// <param name="pipeId"> 开洞管道Id </param>
        public DbFloorToBeOpened(int projectId, XYZ basePt, int floorId, int pipeId, DBService.SectionParameter sp, BoxParameter bp, CutType cType, HostType hType, string level)
        {
            // Each new object gets a fresh Guid; both database loaders overwrite it afterwards
            // with the stored Guid.
            mGuid = Guid.NewGuid();
            mProjectId = projectId;
            mHostId = floorId;
            mPt = basePt;
            mParameter = sp;
            BoxParameter = bp;
            CutType = cType;
            HostType = hType;
            this.Level = level;
            // Date is stamped with the current time on every construction, including objects
            // rebuilt from the database.
            this.Date = DateTime.Now;
            this.IsCurrentProject = true;

            this.mPipeId = pipeId;
        }
        /// <summary>
        /// 重写Equals方法
        /// </summary >
        /// <param name="obj"> 比较阶段是 DbFloorToBeOpened 的开洞信息 </param>
        public override bool Equals(object obj)
        {
            // Two openings count as equal when their points coincide within Revit's tolerance and
            // they share a host floor; the pipe, sizes and Guid are ignored.
            if (obj is DbFloorToBeOpened)
            {
                DbFloorToBeOpened other = (DbFloorToBeOpened)obj;
                if (other.mPt.IsAlmostEqualTo(this.mPt)
                    && other.HostId == this.HostId)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 将开洞写进XMl数据环境中
        /// </summary>
        /// <param name="fileName">环境 </param>
        public override void WirteToXML(string fileName)
        {
            // Persistence is delegated to XmlUtils; fileName names the XML store.
            XmlUtils.AddFloorOpening(fileName, this);
        }
        /// <summary>
        /// 从XML数据环境中读取开洞
        /// </summary >
        /// <param name="fileName">数据环境 </param>
        public static List<DbFloorToBeOpened> ReadFromXML(string fileName)
        {
            // Returns every floor opening stored in the XML file.
            return XmlUtils.ReadFloorOpening(fileName);
        }

        /// <summary>
        /// 从XML数据环境中读取开洞
        /// </summary >
        /// <param name="id">开洞Id</param >
        /// <param name="fileName">数据环境 </param>
        public static DbFloorToBeOpened ReadFromXML(System.Guid id, string fileName)
        {
            // Looks up a single opening in the XML file by its Guid.
            return XmlUtils.ReadFloorOpening(id, fileName);
        }
        /// <summary>
        /// 将本阶段的开洞更新到XMl数据环境中
        /// </summary>
        /// <param name="fileName"> 数据环境 </param>
        public override void UpdateToXML(string fileName)
        {
            // Overwrites the stored XML entry for this opening with its current values.
            XmlUtils.UpdateFloorOpeningToXML(fileName, this);
        }
        /// <summary>
        /// 根据DbProject对象从DB中读取开洞集合
        /// </summary>
        /// <param name="project"> 项目对象 </param>
        public static List<DbFloorToBeOpened> GetByProject(DBService.DbProject project)
        {
            try
            {
                // The connection is opened only when closed and is closed again straight after the
                // query, so all row parsing below works on the detached DataTable.
                if (project.Database.Connection.State == ConnectionState.Closed)
                    project.Database.Connection.Open();

                List<DbFloorToBeOpened> list = new List<DbFloorToBeOpened>();

                // The project id is formatted into the SQL text instead of bound as a parameter.
                // This query reads PrivoNoFloorAssistForRevit, while GetFromDB reads
                // PrivoNoFloorAssist.
                string sql = string.Format("SELECT [HostId],[Guid],[PtX],[PtY],[PtZ],[SectionType],[Par1],[Par2],[BoxType],[Par3],[Par4],[Par5],[Par6],[CuttingType],[HostType],[Status],[Date],[Remark],[Level],[ProjectId],[PipeId] FROM PrivoNoFloorAssistForRevit WHERE  ProjectId={0}", project.Id);
                DataTable table = project.Database.ExecQuery(sql);

                if (project.Database.Connection.State == ConnectionState.Open)
                    project.Database.Connection.Close();

                // A null table gives null rather than an empty list, so callers must handle both
                // null and empty.
                if (table == null)
                    return null;

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    int projectId = Convert.ToInt32(table.Rows[i]["ProjectId"]);
                    // Guid.Parse throws on a malformed value; the catch below closes the
                    // connection and rethrows.
                    Guid id = Guid.Parse(table.Rows[i]["Guid"].ToString());
                    int hostId = Convert.ToInt32(table.Rows[i]["HostId"]);
                    int pipeId = Convert.ToInt32(table.Rows[i]["PipeId"]);

                    // Status is unboxed directly rather than converted, so the column's boxed
                    // value must be OpeningStatus's underlying integer type or the cast throws.
                    OpeningStatus status = (OpeningStatus)table.Rows[i]["Status"];

                    XYZ pt = new XYZ(Convert.ToDouble(table.Rows[i]["PtX"]),
                                     Convert.ToDouble(table.Rows[i]["PtY"]),
                                     Convert.ToDouble(table.Rows[i]["PtZ"]));
                    //开洞族参数
                    SectionType sType = (SectionType)(Convert.ToInt32(table.Rows[i]["SectionType"]));
                    // If the section code is neither Arc nor Rect, sp stays null.
                    SectionParameter sp = null;
                    if (sType == SectionType.Arc)
                    {
                        // An arc section keeps one value; elsewhere it is halved and used as a
                        // radius.
                        sp = new SectionParameter(Convert.ToDouble(table.Rows[i]["Par1"]));
                    }
                    else if (sType == SectionType.Rect)
                    {
                        double p1 = Convert.ToDouble(table.Rows[i]["Par1"]);
                        double p2 = Convert.ToDouble(table.Rows[i]["Par2"]);
                        sp = new SectionParameter(p1, p2);
                    }

                    //模型参数
                    SectionType bType = (SectionType)(Convert.ToInt32(table.Rows[i]["BoxType"]));
                    //开洞模型类型
                    BoxParameter bp = null;
                    // The box (margin) type reuses the SectionType codes: arc boxes read only
                    // Par3, rectangular boxes read Par3 to Par6.
                    if (bType == SectionType.Arc)
                    {
                        bp = new BoxParameter(Convert.ToDouble(table.Rows[i]["Par3"]));
                    }
                    else if (bType == SectionType.Rect)
                    {
                        double p1 = Convert.ToDouble(table.Rows[i]["Par3"]);
                        double p2 = Convert.ToDouble(table.Rows[i]["Par4"]);
                        double p3 = Convert.ToDouble(table.Rows[i]["Par5"]);
                        double p4 = Convert.ToDouble(table.Rows[i]["Par6"]);
                        bp = new BoxParameter(p1, p2, p3, p4);
                    }

                    CutType cType = (CutType)Convert.ToInt32(table.Rows[i]["CuttingType"]);
                    HostType hType = (HostType)Convert.ToInt32(table.Rows[i]["HostType"]);
                    string level = Convert.ToString(table.Rows[i]["Level"]);
                    string remark = Convert.ToString(table.Rows[i]["Remark"]);


                    // The constructor assigns a new Guid and the current date; the lines below
                    // restore the stored Guid, remark and status and attach the source database.
                    DbFloorToBeOpened floor = new DbFloorToBeOpened(projectId, pt, hostId, pipeId, sp, bp, cType, hType, level);
                    floor.Remark = remark;
                    floor.Guid = id;
                    // Keeps the database the row came from on the object.
                    floor.mDatabase = project.Database;
                    floor.Status = status;
                    list.Add(floor);
                }

                return list;
            }
            catch (Exception e)
            {
                // Any failure closes a still-open connection before the exception is rethrown to
                // the caller.
                if (project.Database.Connection.State == ConnectionState.Open)
                    project.Database.Connection.Close();

                throw e;
            }
        }


        /// <summary>
        /// 加载开洞的RFA族，开洞分为正圆和矩型，应先区分类型
        /// </summary>
        /// <param name="doc"> 文档对象 </param>
        /// <param name="upgrade"> 用户使用的Revit版本 </param>
        /// <returns> 返回开洞的FamilySymbol </returns>
        private FamilySymbol LoadOpeningFamily(Document doc, string upgrade)
        {
            //根据开洞类型加载不同的族文件 
            string name = "";
            // The family name depends on the section shape; if the type is neither Arc nor Rect
            // the name stays empty and is passed on as is.
            if (OpeningParameter.SectionType == SectionType.Arc)
            {
                name = "Model_RoundFloorOpening";
            }
            else if (OpeningParameter.SectionType == SectionType.Rect)
            {
                name = "Model_RectFloorOpening";
            }

            // The base class does the actual loading by family name.
            return DbOpeningBase.LoadOpeningFamily(doc, name);
        }

        /// <summary>
        /// Draws the opening outline as model curves on a horizontal sketch plane at Location and
        /// groups them under a type name tied to this opening's Guid.
        /// </summary>
        public override void AddOpeningTag(UIApplication uiApp, TagStyle ts)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            XYZ directionZ = XYZ.BasisZ;
            // BasisX rotated about Z by PipeConnAxisXOnSectionPlaneAng gives the opening's local
            // X; OfVector ignores the rotation origin, so only the angle matters.
            XYZ directionX = Assist.RevitVersionFuncs.CreateRotationAtPoint(directionZ, PipeConnAxisXOnSectionPlaneAng, directionZ).OfVector(XYZ.BasisX);
            // Z × X gives a horizontal local Y, making the plane's axes right-handed.
            XYZ directionY = directionZ.CrossProduct(directionX).Normalize();
            double offSet = Assist.AssistFunc.mmToFeet(50);
            // The outline plane passes through the opening point with the rotated axes.
            Plane pl = Assist.RevitVersionFuncs.CreatePlanByOriginAndBasis(Location, directionX, directionY);
            List<ModelCurve> mcs = new List<ModelCurve>();
            if (SectionParameter.SectionType == SectionType.Rect)
            {
                {
                    // Half-extents include the margin: for example Parameter2 100, Parameter1 200
                    // with a rectangular box of Parameter1 50 and Parameter3 30 gives width 50+30
                    // = 80 mm and height 100+50 = 150 mm, then converted to feet.
                    double width = Assist.AssistFunc.mmToFeet(SectionParameter.Parameter2 * 0.5 + (BoxParameter.SectionType == SectionType.Arc ? BoxParameter.Parameter1 : BoxParameter.Parameter3));
                    double height = Assist.AssistFunc.mmToFeet(SectionParameter.Parameter1 * 0.5 + BoxParameter.Parameter1);
                    Transaction ts2 = new Transaction(doc, "create");
                    // The transaction covers only the sketch plane; the curves are created after
                    // it commits. If anything throws, mcs stays the empty list and no group is
                    // created.
                    ts2.Start();
                    try
                    {
                        SketchPlane sp = Assist.RevitVersionFuncs.NewSketchPlane(doc, pl);
                        ts2.Commit();
                        mcs = CreateRectOpeningCvs(doc, Guid.ToString(), width, height, sp);
                    }
                    catch { ts2.RollBack(); }
                }
            }
            else
            {
                {
                    // Radius is half the section value plus the margin, e.g. 100 and 25 give 75
                    // mm.
                    double radius = Assist.AssistFunc.mmToFeet(SectionParameter.Parameter1 * 0.5 + BoxParameter.Parameter1);
                    Transaction ts2 = new Transaction(doc, "create");
                    ts2.Start();
                    try
                    {
                        SketchPlane sp = Assist.RevitVersionFuncs.NewSketchPlane(doc, pl);
                        ts2.Commit();
                        mcs = CreateCircleOpeningCvs(doc, Guid.ToString(), radius, sp);
                    }
                    catch { ts2.RollBack(); }

                }
            }



            // The curves are collected into an ElementSet, which the group creation call takes.
            ElementSet es = new ElementSet();
            foreach (var item in mcs)
            {
                es.Insert(item);
            }

            // Grouping is skipped when no curves were created.
            if (es.Size > 0)
            {
                Transaction ts2 = new Transaction(doc, "创建群组");
                ts2.Start();
                try
                {
                    Group g = Assist.RevitVersionFuncs.NewGroup(doc, es);
                    // Appending the Guid gives each opening's outline group its own type name, so
                    // it can be found again from the opening record.
                    g.GroupType.Name = "百络孔定位" + Guid.ToString();
                    ts2.Commit();
                }
                catch
                {
                    ts2.RollBack();
                }
            }
        }

        /// <summary>
        /// 创建开洞实体
        /// </summary>
        /// <returns></returns>
        public override Element Create(UIApplication uiApp)
        {
            // Returns the placed family instance, or null if any step throws.
            Document doc = uiApp.ActiveUIDocument.Document;

            //在平面图创建开洞蒙皮
            FilledRegion region = this.CreateOpeningFaceIn2D(doc);

            // The mask region has already been created in its own transaction and may be null.
            try
            {
                // The host is looked up by the stored integer id; the as-cast yields null if that
                // element is not a Floor.
                Floor floor = Assist.RevitVersionFuncs.GetElement(doc, new ElementId(this.mHostId)) as Floor;

                // Loads the round or rectangular base family chosen by section type.
                FamilySymbol fs = LoadOpeningFamily(doc, doc.Application.VersionNumber);

                // Reuses an existing family with the derived name; otherwise FirstSymbol derives a
                // symbol from the loaded base family.
                string foundName = GetFoundName();
                Family family = Assist.ElementFiltering.FindFamily(doc, foundName);

                FamilySymbol s = null;
                if (family == null)
                {
                    s = RevitOpeningTools.RevitOpeningUtils.FirstSymbol(fs.Family, foundName, this);
                }
                else
                {
                    s = family.GetSymbols().FirstOrDefault<FamilySymbol>();
                }

                FamilyInstance fi = null;
                // Without a symbol no instance is placed and fi stays null.
                if (s != null)
                {
                    Transaction ts = new Transaction(doc, "Create Opening");
                    ts.Start();
                    try
                    {
                        UnifiedModified.ActivateFamilySymbol(s);
                        // The symbol must be activated before placement; the instance is hosted on
                        // the floor at Location as non-structural.
                        fi = doc.Create.NewFamilyInstance(this.Location, s, floor, StructuralType.NonStructural);
                        ts.Commit();
                    }
                    catch
                    {
                        ts.RollBack();
                    }
                }

                if (fi != null)
                {
                    Transaction ts = new Transaction(doc, "Opening Instance Modify");
                    ts.Start();
                    {
                        try
                        {
                            // Circles set "Diameter" to Parameter1 plus the margin on each side,
                            // as the mask; rectangles set "LValue(V)" to Parameter1 plus one
                            // margin. The extra 0.01 mm is added to the stored value.
                            string offsetPName = SectionParameter.SectionType == SectionType.Arc ? "Diameter" : "LValue(V)";
                            // For example, a round section of 100 with a 25 margin gives 150 mm,
                            // and a rectangular Parameter1 of 200 with a 50 margin gives 250 mm.
                            double diameter = Assist.AssistFunc.mmToFeet(this.SectionParameter.Parameter1 + this.BoxParameter.Parameter1 * (SectionParameter.SectionType == SectionType.Arc ? 2 : 1));
                            fi.GetParameter(offsetPName).Set(diameter + Assist.AssistFunc.mmToFeet(0.01));
                            ts.Commit();
                        }
                        catch
                        {
                            ts.RollBack();
                        }
                    }
                }

                // When no instance was placed, the fi.Id access below throws, and the empty outer
                // catch makes the method return null.
                this.Status = OpeningStatus.Opened;
                this.SetDate(fi);

                // Links the plan mask region to the 3D opening instance so the two can be matched
                // later.
                RevitOpeningTools.RevitOpeningUtils.SetMaskExtrusionIds(region, guidOpening3D, fi.Id.IntegerValue);
                this.AddSharedParameter(fi);
                // Remembers the created element's id on the record.
                this.OpeningID = fi.Id;

                return fi;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// 创建平面开洞区域并返回控制对象
        /// </summary>
        /// <param name="doc"> 文档对象 </param>
        private FilledRegion CreateOpeningFaceIn2D(Document doc)
        {
            try
            {
                XYZ pzv = XYZ.BasisZ;
                // Same local axes as in AddOpeningTag: transformDirection is the rotated X and
                // normal the horizontal Y.
                XYZ transformDirection = Transform.CreateRotationAtPoint(pzv, PipeConnAxisXOnSectionPlaneAng, Location).OfVector(XYZ.BasisX).Normalize();
                XYZ normal = XYZ.BasisZ.CrossProduct(transformDirection).Normalize();



                List<CurveLoop> curveLoopList = new List<CurveLoop>();
                CurveLoop curveLoop = new CurveLoop();
                // A circle is closed from two half arcs. arc1 runs p1 to p2 through p3, and arc2
                // runs back p2 to p1 through p4, so the loop ends where it starts.
                if (SectionParameter.SectionType == SectionType.Arc)
                {
                    double r = Assist.AssistFunc.mmToFeet(SectionParameter.Parameter1 * 0.5 + BoxParameter.Parameter1);
                    XYZ p1 = Location - transformDirection * r;
                    XYZ p2 = Location + transformDirection * r;
                    XYZ p3 = Location + normal * r;
                    XYZ p4 = Location - normal * r;
                    Arc arc1 = Arc.Create(p1, p2, p3);
                    Arc arc2 = Arc.Create(p2, p1, p4);
                    curveLoop.Append(arc1);
                    curveLoop.Append(arc2);
                    curveLoopList.Add(curveLoop);
                }
                else
                {
                    // vLen runs along transformDirection and hLen along normal, using the same
                    // half-extent formulas as the tag outline.
                    double vLen = Assist.AssistFunc.mmToFeet(SectionParameter.Parameter2 * 0.5 + (BoxParameter.SectionType == SectionType.Arc ? BoxParameter.Parameter1 : BoxParameter.Parameter3));
                    double hLen = Assist.AssistFunc.mmToFeet(SectionParameter.Parameter1 * 0.5 + BoxParameter.Parameter1);

                    // The corners walk a rectangle centred on Location. p1 is offset by -vLen and
                    // +hLen, p2 steps -2·hLen, p3 steps +2·vLen, and p4 mirrors p1; with vLen 80
                    // and hLen 150 the mask is 160 × 300 mm.
                    XYZ p1 = Location - transformDirection * vLen;
                    p1 = p1 + normal * hLen;
                    XYZ p2 = p1 - normal * hLen * 2;
                    XYZ p3 = p2 + transformDirection * vLen * 2;
                    XYZ p4 = p1 + transformDirection * vLen * 2;

                    curveLoop.Append(Line.CreateBound(p1, p2));
                    curveLoop.Append(Line.CreateBound(p2, p3));
                    curveLoop.Append(Line.CreateBound(p3, p4));
                    curveLoop.Append(Line.CreateBound(p4, p1));

                    curveLoopList.Add(curveLoop);
                }

                
                // The region is created in its own transaction, separate from the 3D instance.
                Transaction ts = new Transaction(doc, Grx.String(155));
                ts.Start();
                try
                {
                    FilledRegion fr = null;
                    // If no matching plan view is found, the transaction commits with nothing
                    // created and null is returned.
                    ViewPlan viewPlan = GetViewPlanByName(doc);
                    if (viewPlan != null)
                    {
                        //创建填充区域
                        fr = FilledRegion.Create(doc, CmdCreateOpening.m_filledRegionType.Id, viewPlan.Id, curveLoopList);
                        //将创建的填充区域对象的线设置为开洞线样式
                        fr.SetLineStyleId(CmdCreateOpening.m_lineStyleOpening2D.Id);

                        // The line pattern override applies only to this region, in this plan
                        // view.
                        List<ElementId> ids = new List<ElementId>();
                        ids.Add(fr.Id);
                        viewPlan.SetHYProjLinePatternOverrideByElement(ids, CmdCreateOpening.m_linePattern);
                    }
                    ts.Commit();
                    return fr;
                }
                catch
                {
                    // On failure the changes are rolled back and the method falls through to
                    // return null.
                    ts.RollBack();
                }

            }
            catch { }
            return null;
        }

        /// <summary>
        /// Adds the major and size text shared parameters to the instance's category if they are
        /// missing, then fills them in, all in one transaction that is rolled back on any error.
        /// </summary>
        private void AddSharedParameter(Element elem)
        {
            Document doc = elem.Document;
            Transaction ts = new Transaction(doc, Grx.String(214));
            try
            {
                ts.Start();
                //检查和添加共享参数
                List<string> paraNames = new List<string>();
                paraNames.Add(DbOpeningBase.m_strSharedParaOpeningMajor);//专业类型 共享参数
                paraNames.Add(DbOpeningBase.m_strSharedParaOpeningSize);//开洞大小

                // The instance's category decides which category the shared parameters are bound
                // to.
                BuiltInCategory buildCat = (BuiltInCategory)(elem.Category.Id.IntegerValue);//获得剪切的目标构建类型
                Dictionary<string, ParameterType> paraInfoDic = new Dictionary<string, ParameterType>();
                foreach (string paraName in paraNames)
                {
                    Parameter p = elem.GetParameter(paraName);
                    // Only parameters not yet on the element are queued, all as Text, so repeated
                    // calls add nothing new.
                    if (p == null)
                    {
                        paraInfoDic.Add(paraName, ParameterType.Text);
                    }
                }
                if (paraInfoDic.Count > 0)
                {
                    Assist.SharedParameter.InsertSharedParameter(doc, buildCat, Grx.String(4362), paraInfoDic, false, true); //"机电开洞导出"
                }

                //赋值
                Parameter pt = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningMajor);
                // Each value is written only if the parameter exists after the insert.
                if (pt != null)
                {
                    pt.Set(this.MajorString);
                }
                pt = elem.GetParameter(DbOpeningBase.m_strSharedParaOpeningSize);
                if (pt != null)
                {
                    string str = "";
                    // A round opening gives "D" plus the full diameter, e.g. 100 + 2×25 → "D150".
                    // A rectangle gives height + "w×" + width with the margin on both sides:
                    // Parameter1 200, Parameter2 100, box Parameter1 50 and Parameter3 30 give
                    // "160w×300".
                    if (this.SectionParameter.SectionType == SectionType.Arc)
                    {
                        double diam = this.SectionParameter.Parameter1 + this.BoxParameter.Parameter1 * 2;
                        str = "D" + diam.ToString("F0");
                    }
                    else
                    {
                        double width = this.SectionParameter.Parameter1 + this.BoxParameter.Parameter1 * 2;
                        double height = this.SectionParameter.Parameter2 + (this.BoxParameter.SectionType == SectionType.Arc ? this.BoxParameter.Parameter1 : this.BoxParameter.Parameter3) * 2;
                        str = height.ToString("F0") + "w×" + width.ToString("F0");
                    }
                    pt.Set(str);
                }

                ts.Commit();
            }
            catch
            {
                ts.RollBack();
            }
        }

        /// <summary>
        /// Builds the family name used to look up an existing sized opening family; any exception
        /// yields an empty string.
        /// </summary>
        private string GetFoundName()
        {
            string s = "";
            try
            {
                // Round openings use this fixed name; only rectangles get a size-specific one.
                s = Grx.String(6);
                if (this.SectionParameter.SectionType == SectionType.Rect)
                {
                    double p0 = RevitOpeningTools.RevitOpeningUtils.ConvertAngle(this.PipeConnAxisXOnSectionPlaneAng);
                    double p1 = this.SectionParameter.Parameter2 + this.BoxParameter.Parameter1;
                    double p2 = this.SectionParameter.Parameter1 + this.BoxParameter.Parameter1;

                    // The name encodes the converted angle and two margin-inclusive sizes. With
                    // Parameter2 100, Parameter1 200 and a margin of 50, it becomes
                    // "OpenRect:<angle>,150,250".
                    s = ($"OpenRect:{p0},{p1},{p2}");
                }
                return s;
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Loads a single opening by Guid, or null if no row matches; errors close the connection
        /// and are rethrown.
        /// </summary>
        public static DbFloorToBeOpened GetFromDB(Guid id, BimServerDB db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                    db.Connection.Open();

                DbCommand comm = db.Connection.CreateCommand();
                comm.CommandText = "SELECT [HostId] ,[PtX] ,[PtY] ,[PtZ] ,[SectionType] ,[Par1] ,[Par2] ,[BoxType] ,[Par3] ,[Par4] ,[Par5] ,[Par6] ,[CuttingType] ,[HostType] ,[Status] ,[Date] ,[Remark] ,[Level] ,[ProjectId] ,[PipeId] FROM [PrivoNoFloorAssist] where ([Guid]=@Guid)";
                // A SqlParameter can only be added to a command from a SqlConnection, so this
                // requires the database connection to be SQL Server.
                SqlParameter PGuid = new SqlParameter("Guid", System.Data.SqlDbType.UniqueIdentifier);
                PGuid.Value = id;
                comm.Parameters.Add(PGuid);

                IDataReader dr = comm.ExecuteReader();

                // The reader is copied into a table and disposed, and the connection is closed
                // before any parsing.
                DataTable table = db.DataReaderToDataTable(dr);
                dr.Dispose();

                if (db.Connection.State == ConnectionState.Open)
                    db.Connection.Close();

                // An unknown Guid returns null instead of throwing.
                if (table == null || table.Rows.Count == 0)
                    return null;

                // Only the first row is used; the Guid is expected to match at most one row.
                int projectId = Convert.ToInt32(table.Rows[0]["ProjectId"]);
                int pipeId = Convert.ToInt32(table.Rows[0]["PipeId"]);
                int hostId = Convert.ToInt32(table.Rows[0]["HostId"]);
                OpeningStatus status = (OpeningStatus)table.Rows[0]["Status"];

                XYZ pt = new XYZ(Convert.ToDouble(table.Rows[0]["PtX"]),
                                    Convert.ToDouble(table.Rows[0]["PtY"]),
                                    Convert.ToDouble(table.Rows[0]["PtZ"]));

                SectionType sType = (SectionType)(Convert.ToInt32(table.Rows[0]["SectionType"]));
                SectionParameter sp = null;
                if (sType == SectionType.Arc)
                {
                    sp = new SectionParameter(Convert.ToDouble(table.Rows[0]["Par1"]));
                }
                else if (sType == SectionType.Rect)
                {
                    double p1 = Convert.ToDouble(table.Rows[0]["Par1"]);
                    double p2 = Convert.ToDouble(table.Rows[0]["Par2"]);
                    sp = new SectionParameter(p1, p2);
                }


                SectionType bType = (SectionType)(Convert.ToInt32(table.Rows[0]["BoxType"]));
                BoxParameter bp = null;
                if (bType == SectionType.Arc)
                {
                    bp = new BoxParameter(Convert.ToDouble(table.Rows[0]["Par3"]));
                }
                else if (bType == SectionType.Rect)
                {
                    double p1 = Convert.ToDouble(table.Rows[0]["Par3"]);
                    double p2 = Convert.ToDouble(table.Rows[0]["Par4"]);
                    double p3 = Convert.ToDouble(table.Rows[0]["Par5"]);
                    double p4 = Convert.ToDouble(table.Rows[0]["Par6"]);
                    bp = new BoxParameter(p1, p2, p3, p4);
                }

                CutType cType = (CutType)Convert.ToInt32(table.Rows[0]["CuttingType"]);
                HostType hType = (HostType)Convert.ToInt32(table.Rows[0]["HostType"]);
                string level = Convert.ToString(table.Rows[0]["Level"]);
                string remark = Convert.ToString(table.Rows[0]["Remark"]);

                // The initializer replaces the Guid the constructor generated with the requested
                // id.
                DbFloorToBeOpened floor = new DbFloorToBeOpened(projectId, pt, hostId, pipeId, sp, bp, cType, hType, level)
                {
                    Remark = remark,
                    mGuid = id,
                    mDatabase = db,
                    Status = status
                };

                return floor;
            }
            catch (Exception e)
            {
                // Closes a still-open connection before rethrowing.
                if (db.Connection.State == ConnectionState.Open)
                    db.Connection.Close();

                throw e;
            }
        }
    }
}

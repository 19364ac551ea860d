/*
 * Links a room-parameter database, several XML files in the install and user data folders, and the
 * MEP spaces and zones of a Revit model. Room usages and their load values are read from tbSpace,
 * tbRoomType and TbLoadPara into SpaceParameterInfo objects, whose Param list holds key/value
 * pairs. ToSpaceLoadParameter parses the same keys back when a row is inserted or updated, so the
 * key strings written in GetAllSpaceInfo must match those read elsewhere exactly. Keyword records
 * in the room-key XML map space names to room usages, and those usages then drive parameter writes
 * onto spaces and the creation of zones. ModifyGBXml rewrites an exported exchange XML file,
 * adding per-space parameters, the hourly profiles those parameters name, and zone set points.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.BIM;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.DataModel
{
    /// <summary>
    /// 房间数据操作
    /// </summary>
    public class SpaceParameterOperate
    {
        /// <summary>
        /// Room database file. Every database method passes it to DataAccessOperate.SetDataSource
        /// before it queries, so all queries below run against this one file.
        /// </summary>
        static string dataSource = Product.InstallLocation + @"/房间管理/WelviVioMEPData.accdb";

        /// <summary>
        /// Keyword XML file. Its root 房间设置 holds one 房间 element per keyword record, with the
        /// attributes 编号, 关键字, 房间名称, 房间ID and 操作. Every keyword method in this class reads or
        /// rewrites this file.
        /// </summary>
        static string dataSourcer = Product.InstallLocation + @"/房间管理/RoomToKey.xml";

        /// <summary>
        /// List of parameter names, one per child element's text. GetAllLoadParaName and
        /// GetParameterName read it, and those names decide which space parameters are created,
        /// read and written.
        /// </summary>
        static string paraPath = Product.InstallLocation + @"/Space_Parameter.xml";

        /// <summary>
        /// Definition file passed to BradaDor.SetInstanceParameter when the load-calculation
        /// parameters are created on spaces.
        /// </summary>
        static string loadParaPath = Product.InstallLocation + @"/Space_LoadPara.xml";

        /// <summary>
        /// Definition file passed to BradaDor.SetInstanceParameter when the room type and load room
        /// name parameters are created on spaces.
        /// </summary>
        static string rkConfig = Product.InstallLocation + @"/房间管理/ListHyPara.xml";

        /// <summary>
        /// Asks BradaDor.SetInstanceParameter to add the instance parameters 房间类型 and 负荷房间名 to MEP
        /// spaces under the group name 房间, using the definitions in rkConfig. 房间类型 is the exact key
        /// that SetSpaceParaemeter turns from a number into a text label.
        /// </summary>
        public static void CreatSpaceShareParam(UIApplication uiApp)
        {
            List<string> List = new List<string>();
            List.Add("房间类型");

            List.Add("负荷房间名");
            BradaDor.SetInstanceParameter(uiApp, rkConfig, "房间", List, BuiltInCategory.OST_MEPSpaces, false, BuiltInParameterGroup.INVALID);
        }

        /// <summary>
        /// Returns the text of each direct child of the Space_Parameter.xml root, in document
        /// order. A child with nested elements contributes their concatenated text, and a missing
        /// or malformed file makes XElement.Load throw.
        /// </summary>
        public static List<string> GetAllLoadParaName()
        {
            XElement xe = XElement.Load(paraPath);
            var list = new List<string>();
            foreach (var item in xe.Elements())
            {
                list.Add(item.Value);
            }
            return list;
        }

        /// <summary>
        /// Creates one load-calculation instance parameter on MEP spaces for each name listed in
        /// Space_Parameter.xml. They go under the group name 负荷计算, with definitions taken from
        /// Space_LoadPara.xml.
        /// </summary>
        public static void CreatLoadParaShareInfo(UIApplication uiApp)
        {
            var list = SpaceParameterOperate.GetAllLoadParaName();
            BradaDor.SetInstanceParameter(uiApp, loadParaPath, "负荷计算", list, BuiltInCategory.OST_MEPSpaces, true, BuiltInParameterGroup.INVALID);
        }
        /// <summary>
        /// 获取房间关键字XML数据文件
        /// </summary>
        /// <returns></returns>
        public static IList<RoomKeyToSpace> GetAllKeysToSpace()
        {
            // Builds one RoomKeyToSpace per child element of the keyword XML. Unlike
            // GetAllRoomKeyInfo, it does not look up the room usage in the database, so
            // RoomUseName comes straight from the 房间名称 attribute. A missing attribute makes .Value
            // throw NullReferenceException, and a non-numeric 房间ID makes Convert.ToInt32 throw
            // FormatException; the catch passes both on unchanged.
            IList<RoomKeyToSpace> List = new List<RoomKeyToSpace>();
            try
            {
                var xelement = XElement.Load(dataSourcer);

                foreach (var item in xelement.Elements())
                {
                    RoomKeyToSpace rkts = new RoomKeyToSpace();
                    rkts.KeyId = item.Attribute("编号").Value;
                    rkts.RoomKey = item.Attribute("关键字").Value;
                    rkts.RoomUseName = item.Attribute("房间名称").Value;
                    rkts.RoomUseId = Convert.ToInt32(item.Attribute("房间ID").Value);
                    rkts.Opetation = item.Attribute("操作").Value;
                    rkts.Opetation = "正常显示";

                    List.Add(rkts);

                }

            }
            catch (Exception)
            {

                throw;
            }

            return List;

        }

        /// <summary>
        /// 获取房间信息
        /// </summary>
        /// <returns></returns>
        public static IList<SpaceParameterInfo> GetAllSpaceInfo()
        {
            // Loads every tbSpace row first, then issues two more queries per room, so n rooms
            // cost 2n + 1 queries. DBNull columns become 0 or an empty string rather than failing.
            IList<SpaceParameterInfo> List = new List<SpaceParameterInfo>();
            DataAccessOperate.SetDataSource(dataSource);

            DataTable dt1 = DataAccessOperate.GetDataTable(string.Format("select * from tbSpace", new object[0]));
            foreach (DataRow dr in dt1.Rows)
            {
                SpaceParameterInfo spi = new SpaceParameterInfo();
                spi.RoomId = dr["编号"] is DBNull ? 0 : Convert.ToInt32(dr["编号"]);
                spi.RoomTypeId = dr["RoomType"] is DBNull ? 0 : Convert.ToInt32(dr["RoomType"]);
                spi.RoomName = dr["房间名称"] is DBNull ? "" : Convert.ToString(dr["房间名称"]);
                spi.Operation = "正常显示";
                List.Add(spi);
            }
            foreach (var item in List)
            {
                // Looks up the type name by RoomTypeId. If several rows match, the last one wins;
                // if none match, RoomTypeName is not set by this loop.
                DataTable dt2 = DataAccessOperate.GetDataTable(string.Format("select * from tbRoomType where 编号 = '{0}'", item.RoomTypeId));
                foreach (DataRow dr in dt2.Rows)
                {
                    item.RoomTypeName = dr["房间名称"] is DBNull ? "" : Convert.ToString(dr["房间名称"]);
                }
                // The load row is matched on 房间名, which holds the tbSpace 编号 rather than a name.
                // Rows[0] takes the first match, and a room without any TbLoadPara row makes the
                // indexer throw IndexOutOfRangeException, which ends the whole load.
                DataRow dt3 = DataAccessOperate.GetDataTable(string.Format("select * from TbLoadPara where 房间名 = '{0}'", item.RoomId)).Rows[0];
                // Each key below, including its unit suffix in parentheses, is looked up verbatim
                // by GetParaValue in ToSpaceLoadParameter, by SetSpaceParaValue and by
                // SetSpaceParaemeter. Changing a key string here without changing it there gives
                // an empty value or a skipped case.
                item.Param = new List<SpacePara>();
                SpacePara sp = new SpacePara();
                sp.Key = "动力功率(W/㎡)";
                sp.Value = dt3["动力功率"] is DBNull ? "" : Convert.ToString(dt3["动力功率"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "动力设计参数";
                sp.Value = dt3["动力设计参数"] is DBNull ? "" : Convert.ToString(dt3["动力设计参数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "动力同时使用系数";
                sp.Value = dt3["动力同时使用系数"] is DBNull ? "" : Convert.ToString(dt3["动力同时使用系数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "热功率(W/㎡)";
                sp.Value = dt3["热功率"] is DBNull ? "" : Convert.ToString(dt3["热功率"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "热设计参数";
                sp.Value = dt3["热设计参数"] is DBNull ? "" : Convert.ToString(dt3["热设计参数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "热同时使用系数";
                sp.Value = dt3["热同时使用系数"] is DBNull ? "" : Convert.ToString(dt3["热同时使用系数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "设备功率(W/㎡)";
                sp.Value = dt3["设备功率"] is DBNull ? "" : Convert.ToString(dt3["设备功率"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "设备设计参数";
                sp.Value = dt3["设备设计参数"] is DBNull ? "" : Convert.ToString(dt3["设备设计参数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "设备同时使用系数";
                sp.Value = dt3["设备同时使用系数"] is DBNull ? "" : Convert.ToString(dt3["设备同时使用系数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "冬季动机干球温度(℃)";
                sp.Value = dt3["冬季动机干球温度"] is DBNull ? "" : Convert.ToString(dt3["冬季动机干球温度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "冬季动机风量(m3/h)";
                sp.Value = dt3["冬季动机风量"] is DBNull ? "" : Convert.ToString(dt3["冬季动机风量"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "动机设计湿球温度(℃)";
                sp.Value = dt3["动机设计湿球温度"] is DBNull ? "" : Convert.ToString(dt3["动机设计湿球温度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "动机设计相对湿度(%)";
                sp.Value = dt3["动机设计相对湿度"] is DBNull ? "" : Convert.ToString(dt3["动机设计相对湿度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "劳动强度等级";
                sp.Value = dt3["劳动强度等级"] is DBNull ? "" : Convert.ToString(dt3["劳动强度等级"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "其他冷负荷指标(W/㎡)";
                sp.Value = dt3["其他冷负荷指标"] is DBNull ? "" : Convert.ToString(dt3["其他冷负荷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "其他热负荷指标(W/㎡)";
                sp.Value = dt3["其他热负荷指标"] is DBNull ? "" : Convert.ToString(dt3["其他热负荷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "人员密度(人/㎡)";
                sp.Value = dt3["人员密度"] is DBNull ? "" : Convert.ToString(dt3["人员密度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "人员指数";
                sp.Value = dt3["人员指数"] is DBNull ? "" : Convert.ToString(dt3["人员指数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "人员冷负荷指标(W/㎡)";
                sp.Value = dt3["人员冷负荷指标"] is DBNull ? "" : Convert.ToString(dt3["人员冷负荷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "人员热负荷指标(W/㎡)";
                sp.Value = dt3["人员热负荷指标"] is DBNull ? "" : Convert.ToString(dt3["人员热负荷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "人员设计参数";
                sp.Value = dt3["人员设计参数"] is DBNull ? "" : Convert.ToString(dt3["人员设计参数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "设备编制";
                sp.Value = dt3["设备编制"] is DBNull ? "" : Convert.ToString(dt3["设备编制"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "室内转速风速";
                sp.Value = dt3["室内转速风速"] is DBNull ? "" : Convert.ToString(dt3["室内转速风速"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "围护冷负荷指标(W/㎡)";
                sp.Value = dt3["围护冷负荷指标"] is DBNull ? "" : Convert.ToString(dt3["围护冷负荷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "围护热负荷指标(W/㎡)";
                sp.Value = dt3["围护热负荷指标"] is DBNull ? "" : Convert.ToString(dt3["围护热负荷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "小机设计湿球温度(℃)";
                sp.Value = dt3["小机设计湿球温度"] is DBNull ? "" : Convert.ToString(dt3["小机设计湿球温度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "小机设计相对湿度(%)";
                sp.Value = dt3["小机设计相对湿度"] is DBNull ? "" : Convert.ToString(dt3["小机设计相对湿度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "新风量";
                sp.Value = dt3["新风量"] is DBNull ? "" : Convert.ToString(dt3["新风量"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "新风冷负荷指标(W/㎡)";
                sp.Value = dt3["新风冷负荷指标"] is DBNull ? "" : Convert.ToString(dt3["新风冷负荷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "新风热负荷指标(W/㎡)";
                sp.Value = dt3["新风热负荷指标"] is DBNull ? "" : Convert.ToString(dt3["新风热负荷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "新风设计参数";
                sp.Value = dt3["新风设计参数"] is DBNull ? "" : Convert.ToString(dt3["新风设计参数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "用水标准";
                sp.Value = dt3["用水标准"] is DBNull ? "" : Convert.ToString(dt3["用水标准"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "运动电热负荷设计进风湿球温度(℃)";
                sp.Value = dt3["运动电热负荷设计进风湿球温度"] is DBNull ? "" : Convert.ToString(dt3["运动电热负荷设计进风湿球温度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "运动电热负荷设计进风相对湿度(%)";
                sp.Value = dt3["运动电热负荷设计进风相对湿度"] is DBNull ? "" : Convert.ToString(dt3["运动电热负荷设计进风相对湿度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                // This key has no unit suffix and is separate from 动机设计湿球温度(℃) above. It carries
                // the column 运动电热负荷设计逐时进风湿球温度; ToSpaceLoadParameter reads it back into
                // AllowedIndoorTempFluctuation, which the update and insert write to that same
                // column. The round trip holds only while the two strings agree.
                sp.Key = "动机设计湿球温度";
                sp.Value = dt3["运动电热负荷设计逐时进风湿球温度"] is DBNull ? "" : Convert.ToString(dt3["运动电热负荷设计逐时进风湿球温度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "运动电热负荷设计逐时进风相对湿度(%)";
                sp.Value = dt3["运动电热负荷设计逐时进风相对湿度"] is DBNull ? "" : Convert.ToString(dt3["运动电热负荷设计逐时进风相对湿度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "噪音";
                sp.Value = dt3["噪音"] is DBNull ? "" : Convert.ToString(dt3["噪音"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "照度";
                sp.Value = dt3["照度"] is DBNull ? "" : Convert.ToString(dt3["照度"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "照明编制";
                sp.Value = dt3["照明编制"] is DBNull ? "" : Convert.ToString(dt3["照明编制"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "照明设计参数";
                sp.Value = dt3["照明设计参数"] is DBNull ? "" : Convert.ToString(dt3["照明设计参数"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "总冷指标(W/㎡)";
                sp.Value = dt3["总冷指标"] is DBNull ? "" : Convert.ToString(dt3["总冷指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                sp.Key = "总热指标(W/㎡)";
                sp.Value = dt3["总热指标"] is DBNull ? "" : Convert.ToString(dt3["总热指标"]);
                item.Param.Add(sp);
                sp = new SpacePara();
                // The 是否计算 entry carries the TbLoadPara row's 编号. ToSpaceLoadParameter turns it
                // into SpaceLoadParameter.Id, and UpdateSpaceParameterInfo uses that Id in its
                // where clause to find the row to overwrite.
                sp.Key = "是否计算";
                sp.Value = dt3["编号"] is DBNull ? "" : Convert.ToString(dt3["编号"]);

                item.Param.Add(sp);
            }
            return List;
        }

        /// <summary>
        /// Deletes the load row first and the tbSpace row second, both keyed by the same room
        /// number. If the first delete reports false, the method returns false at once, so tbSpace
        /// is touched only after the load delete reports success.
        /// </summary>
        public static bool DeleteSpaceParameterByRoomUse(int roomUseId)
        {
            DataAccessOperate.SetDataSource(dataSource);
            if (!DataAccessOperate.Query(string.Format("delete from TbLoadPara where 房间名 = '{0}'", roomUseId)))
                return false;
            return DataAccessOperate.Query(string.Format("delete from tbSpace where  编号 = '{0}'", roomUseId));
        }

        /// <summary>
        /// Writes a room back in two steps: first tbSpace (type and name, keyed by RoomId), then
        /// TbLoadPara (every load column, keyed by the 编号 carried in the 是否计算 entry). A false from
        /// the first update stops before the second. The two are separate queries, so a failure in
        /// the second leaves the first in place.
        /// </summary>
        public static bool UpdateSpaceParameterInfo(SpaceParameterInfo spi)
        {
            DataAccessOperate.SetDataSource(dataSource);
            // Single quotes are doubled, then the name is wrapped in literal double quotes inside
            // the single-quoted SQL literal. The text stored for O'Lab is therefore "O'Lab" with
            // the double quotes included. AddSpaceParameterInfo searches with the same wrapping.
            if (!DataAccessOperate.Query(string.Format("update tbSpace set RoomType = '{0}',房间名称 = '{1}'  where 编号 = '{2}'", spi.RoomTypeId, "\"" + EscapeSqlText(spi.RoomName) + "\"", spi.RoomId)))
                return false;
            // Parsing happens here, after tbSpace has already been updated. Any non-numeric or
            // empty value under a numeric key throws at this point, leaving the first update in
            // effect.
            SpaceLoadParameter slp = ToSpaceLoadParameter(spi);
            // Placeholders {0} to {44} are filled in argument order, so each argument must stay at
            // the same index as its column in the format string; the trailing comments name each
            // target column. Design-parameter texts are escaped and wrapped in double quotes like
            // the room name. 是否计算 is written as 1, and {44} selects the row by slp.Id.
            return DataAccessOperate.Query(string.Format(
                "update TbLoadPara set 房间名 = '{0}',动机设计湿球温度 = '{1}',动机设计相对湿度 = '{2}',小机设计湿球温度 = '{3}',小机设计相对湿度 = '{4}',人员密度 = '{5}',"
                + "照明编制 = '{6}',设备编制 = '{7}',新风量 = '{8}',噪音 = '{9}',总冷指标 = '{10}',总热指标 = '{11}',围护冷负荷指标 = '{12}',人员冷负荷指标 = '{13}',新风冷负荷指标 = '{14}',其他冷负荷指标 = '{15}',"
                + "围护热负荷指标 = '{16}',人员热负荷指标 = '{17}',新风热负荷指标 = '{18}',劳动强度等级 = '{19}',室内转速风速 = '{20}',其他热负荷指标 = '{21}',新风设计参数 = '{22}',人员设计参数 = '{23}',照明设计参数 = '{24}'," +
                "动力设计参数 = '{25}',热设计参数 = '{26}',设备设计参数 = '{27}',动力功率 = '{28}',热功率 = '{29}',设备功率 = '{30}',人员指数 = '{31}',用水标准 = '{32}',照度 = '{33}',动力同时使用系数 = '{34}',热同时使用系数 = '{35}',设备同时使用系数 = '{36}'," +
                "运动电热负荷设计逐时进风湿球温度 = '{37}',运动电热负荷设计进风湿球温度 = '{38}',运动电热负荷设计逐时进风相对湿度 = '{39}',运动电热负荷设计进风相对湿度 = '{40}'," +
                "冬季动机风量 = '{41}',冬季动机干球温度 = '{42}',是否计算 = '{43}' where 编号 = '{44}'",
                    slp.RoomUseId,
                slp.DongJiSNSJWD,//动机设计湿球温度
                  slp.DongJiSNSJXDSD,//动机设计相对湿度
                   slp.SummerIndoorTemperature,//小机设计湿球温度
                  slp.SummerIndoorHumidity,//小机设计相对湿度
                  slp.RenYuanMD,//人员密度
                  slp.ZhaoMingBZ,//照明编制
                  slp.EquipmentDensity,//设备编制
                  slp.XinFengL,//新风量
                  slp.NoiseLevel,//噪音
                slp.ZongLengZB,//总冷指标
                slp.ZongReZB,//总热指标
                 slp.MaintenanceCoolingIndex,//围护冷负荷指标
                 slp.RenYuanLZB,//人员冷负荷指标
                slp.XinFengLZB,//新风冷负荷指标
                 slp.OtherCoolingIndex,//其他冷负荷指标
                  slp.MaintenanceHeatingIndex,//围护热负荷指标
                  slp.OccupantHeatingIndex,//人员热负荷指标
                  slp.XinFengRZB,//新风热负荷指标
                  slp.LaoDongQD,//劳动强度等级
                  slp.IndoorCoefficient,//室内转速风速
                 slp.OtherHeatingIndex,//其他热负荷指标
                  "\"" + EscapeSqlText(slp.XinFengSJB) + "\"",//新风设计参数
                 "\"" + EscapeSqlText(slp.RenYuanSJB) + "\"",//人员设计参数
                  "\"" + EscapeSqlText(slp.ZhaoMingSJB) + "\"",//照明设计参数
                  "\"" + EscapeSqlText(slp.DianDongSJB) + "\"",//动力设计参数
                 "\"" + EscapeSqlText(slp.DianReSJB) + "\"",//热设计参数
                 "\"" + EscapeSqlText(slp.DianZiSJB) + "\"",//设备设计参数
                slp.DianDongGL,//动力功率
                  slp.DianReGL,//热功率
                  slp.DianZiGL,//设备功率
                  slp.RenYuanZS,//人员指数
                slp.YongShuiBZ,//用水标准
                    slp.Illuminance,//照度
                slp.DianDongTSSYXS,//动力同时使用系数
                slp.DianReTSSYXS,//热同时使用系数
                    slp.DianZiTSSYXS,//设备同时使用系数
                    slp.AllowedIndoorTempFluctuation,//运动电热负荷设计逐时进风湿球温度
                slp.AllowedCoolingTempFluctuation,//运动电热负荷设计进风湿球温度
                    slp.AllowedIndoorHumidityFluctuation,//运动电热负荷设计逐时进风相对湿度
                slp.AllowedCoolingHumidityFluctuation,//运动电热负荷设计进风相对湿度
                    slp.DongJiCNSNSJWD,//冬季动机风量
                    slp.WinterSupplyHumidity,//冬季动机干球温度
                        1, slp.Id));
        }

        private static SpaceLoadParameter ToSpaceLoadParameter(SpaceParameterInfo o)
        {
            return new SpaceLoadParameter()
            {
                DianDongGL = Convert.ToDouble(GetParaValue(o, "动力功率(W/㎡)")),
                DianDongSJB = Convert.ToString(GetParaValue(o, "动力设计参数")),
                DianDongTSSYXS = Convert.ToDouble(GetParaValue(o, "动力同时使用系数")),
                DianReGL = Convert.ToDouble(GetParaValue(o, "热功率(W/㎡)")),
                DianReSJB = Convert.ToString(GetParaValue(o, "热设计参数")),
                DianReTSSYXS = Convert.ToDouble(GetParaValue(o, "热同时使用系数")),
                DianZiGL = Convert.ToDouble(GetParaValue(o, "设备功率(W/㎡)")),
                DianZiSJB = Convert.ToString(GetParaValue(o, "设备设计参数")),
                DianZiTSSYXS = Convert.ToDouble(GetParaValue(o, "设备同时使用系数")),
                WinterSupplyHumidity = Convert.ToDouble(GetParaValue(o, "冬季动机干球温度(℃)")),
                DongJiCNSNSJWD = Convert.ToDouble(GetParaValue(o, "冬季动机风量(m3/h)")),
                DongJiSNSJWD = Convert.ToDouble(GetParaValue(o, "动机设计湿球温度(℃)")),
                DongJiSNSJXDSD = Convert.ToDouble(GetParaValue(o, "动机设计相对湿度(%)")),
                LaoDongQD = Convert.ToInt32(GetParaValue(o, "劳动强度等级")),
                OtherCoolingIndex = Convert.ToDouble(GetParaValue(o, "其他冷负荷指标(W/㎡)")),
                OtherHeatingIndex = Convert.ToDouble(GetParaValue(o, "其他热负荷指标(W/㎡)")),
                RenYuanMD = Convert.ToDouble(GetParaValue(o, "人员密度(人/㎡)")),
                RenYuanZS = Convert.ToDouble(GetParaValue(o, "人员指数")),
                RenYuanLZB = Convert.ToDouble(GetParaValue(o, "人员冷负荷指标(W/㎡)")),
                OccupantHeatingIndex = Convert.ToDouble(GetParaValue(o, "人员热负荷指标(W/㎡)")),
                RenYuanSJB = Convert.ToString(GetParaValue(o, "人员设计参数")),
                EquipmentDensity = Convert.ToDouble(GetParaValue(o, "设备编制")),
                IndoorCoefficient = Convert.ToDouble(GetParaValue(o, "室内转速风速")),
                MaintenanceCoolingIndex = Convert.ToDouble(GetParaValue(o, "围护冷负荷指标(W/㎡)")),
                MaintenanceHeatingIndex = Convert.ToDouble(GetParaValue(o, "围护热负荷指标(W/㎡)")),
                SummerIndoorTemperature = Convert.ToDouble(GetParaValue(o, "小机设计湿球温度(℃)")),
                SummerIndoorHumidity = Convert.ToDouble(GetParaValue(o, "小机设计相对湿度(%)")),
                XinFengL = Convert.ToDouble(GetParaValue(o, "新风量")),
                XinFengLZB = Convert.ToDouble(GetParaValue(o, "新风冷负荷指标(W/㎡)")),
                XinFengRZB = Convert.ToDouble(GetParaValue(o, "新风热负荷指标(W/㎡)")),
                XinFengSJB = Convert.ToString(GetParaValue(o, "新风设计参数")),
                YongShuiBZ = Convert.ToDouble(GetParaValue(o, "用水标准")),
                AllowedCoolingTempFluctuation = Convert.ToDouble(GetParaValue(o, "运动电热负荷设计进风湿球温度(℃)")),
                AllowedCoolingHumidityFluctuation = Convert.ToDouble(GetParaValue(o, "运动电热负荷设计进风相对湿度(%)")),
                AllowedIndoorTempFluctuation = Convert.ToDouble(GetParaValue(o, "动机设计湿球温度")),
                AllowedIndoorHumidityFluctuation = Convert.ToDouble(GetParaValue(o, "运动电热负荷设计逐时进风相对湿度(%)")),
                NoiseLevel = Convert.ToDouble(GetParaValue(o, "噪音")),
                Illuminance = Convert.ToDouble(GetParaValue(o, "照度")),
                ZhaoMingBZ = Convert.ToDouble(GetParaValue(o, "照明编制")),
                ZhaoMingSJB = Convert.ToString(GetParaValue(o, "照明设计参数")),
                ZongLengZB = Convert.ToDouble(GetParaValue(o, "总冷指标(W/㎡)")),
                ZongReZB = Convert.ToDouble(GetParaValue(o, "总热指标(W/㎡)")),
                Id = Convert.ToInt32(GetParaValue(o, "是否计算")),
                RoomUseId = o.RoomId,
                RoomUseName = o.RoomName
            };
        }

        /// <summary>
        /// Inserts a new room in two steps: a tbSpace row, then a TbLoadPara row linked to it by
        /// the new room number. The insert does not return that number, so it is recovered by
        /// searching tbSpace for the name just written. With duplicate names, the last returned
        /// row's 编号 is used; if nothing matches, RoomId stays -1 and that value is written into
        /// 房间名.
        /// </summary>
        public static bool AddSpaceParameterInfo(SpaceParameterInfo spi)
        {
            DataAccessOperate.SetDataSource(dataSource);
            // belongFloor receives a text of two double-quote characters, and 是否显示 receives 1. The
            // room name goes through the same escaping and double-quote wrapping as in
            // UpdateSpaceParameterInfo.
            if (!DataAccessOperate.Query(string.Format("insert into tbSpace(RoomType,房间名称,belongFloor,是否显示) values('{0}','{1}','\"\"','{2}')",
                spi.RoomTypeId, "\"" + EscapeSqlText(spi.RoomName) + "\"", 1)))
                return false;

            spi.RoomId = -1;
            DataAccessOperate.SetDataSource(dataSource);
            // The search value must be wrapped exactly as in the insert above. The stored name
            // includes the double quotes, so an unwrapped value would not match.
            DataTable dt = DataAccessOperate.GetDataTable(string.Format("select * from tbSpace where 房间名称 = '{0}' ", "\"" + EscapeSqlText(spi.RoomName) + "\""));
            foreach (DataRow dr in dt.Rows)
            {
                spi.RoomId = Convert.ToInt32(dr["编号"]);
            }
            // spi.RoomId now holds the number that was found. That number becomes slp.RoomUseId
            // and is written into 房间名, which links the load row to the new tbSpace row.
            SpaceLoadParameter slp = ToSpaceLoadParameter(spi);

            // The column list and the values placeholders must line up with the argument order.
            // Unlike in the update, {43} for 是否计算 is unquoted and receives 1, and there is no
            // where clause.
            return DataAccessOperate.Query(string.Format(
                "Insert into TbLoadPara (房间名,动机设计湿球温度,动机设计相对湿度,小机设计湿球温度,小机设计相对湿度,人员密度," +
                "照明编制,设备编制,新风量,噪音,总冷指标,总热指标,围护冷负荷指标,人员冷负荷指标,新风冷负荷指标,其他冷负荷指标,"
                + "围护热负荷指标,人员热负荷指标,新风热负荷指标,劳动强度等级,室内转速风速,其他热负荷指标,新风设计参数,人员设计参数,照明设计参数," +
                "动力设计参数,热设计参数,设备设计参数,动力功率,热功率,设备功率,人员指数,用水标准,照度,动力同时使用系数,热同时使用系数,设备同时使用系数,运动电热负荷设计逐时进风湿球温度,运动电热负荷设计进风湿球温度,运动电热负荷设计逐时进风相对湿度,运动电热负荷设计进风相对湿度,冬季动机风量,冬季动机干球温度,是否计算) " +
                "values ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', " +
                "'{6}', '{7}', '{8}', '{9}', '{10}', '{11}', '{12}', '{13}', '{14}', '{15}', " +
                "'{16}', '{17}', '{18}', '{19}', '{20}', '{21}','{22}','{23}','{24}','{25}','{26}','{27}','{28}','{29}','{30}','{31}','{32}','{33}','{34}','{35}','{36}','{37}','{38}','{39}','{40}','{41}','{42}',{43})",
                  slp.RoomUseId,
                slp.DongJiSNSJWD,//动机设计湿球温度
                  slp.DongJiSNSJXDSD,//动机设计相对湿度
                   slp.SummerIndoorTemperature,//小机设计湿球温度
                  slp.SummerIndoorHumidity,//小机设计相对湿度
                  slp.RenYuanMD,//人员密度
                  slp.ZhaoMingBZ,//照明编制
                  slp.EquipmentDensity,//设备编制
                  slp.XinFengL,//新风量
                  slp.NoiseLevel,//噪音
                slp.ZongLengZB,//总冷指标
                slp.ZongReZB,//总热指标
                 slp.MaintenanceCoolingIndex,//围护冷负荷指标
                 slp.RenYuanLZB,//人员冷负荷指标
                slp.XinFengLZB,//新风冷负荷指标
                 slp.OtherCoolingIndex,//其他冷负荷指标
                  slp.MaintenanceHeatingIndex,//围护热负荷指标
                  slp.OccupantHeatingIndex,//人员热负荷指标
                  slp.XinFengRZB,//新风热负荷指标
                  slp.LaoDongQD,//劳动强度等级
                  slp.IndoorCoefficient,//室内转速风速
                 slp.OtherHeatingIndex,//其他热负荷指标
                  "\"" + EscapeSqlText(slp.XinFengSJB) + "\"",//新风设计参数
                 "\"" + EscapeSqlText(slp.RenYuanSJB) + "\"",//人员设计参数
                  "\"" + EscapeSqlText(slp.ZhaoMingSJB) + "\"",//照明设计参数
                  "\"" + EscapeSqlText(slp.DianDongSJB) + "\"",//动力设计参数
                 "\"" + EscapeSqlText(slp.DianReSJB) + "\"",//热设计参数
                 "\"" + EscapeSqlText(slp.DianZiSJB) + "\"",//设备设计参数
                slp.DianDongGL,//动力功率
                  slp.DianReGL,//热功率
                  slp.DianZiGL,//设备功率
                  slp.RenYuanZS,//人员指数
                slp.YongShuiBZ,//用水标准
                    slp.Illuminance,//照度
                slp.DianDongTSSYXS,//动力同时使用系数
                slp.DianReTSSYXS,//热同时使用系数
                    slp.DianZiTSSYXS,//设备同时使用系数
                    slp.AllowedIndoorTempFluctuation,//运动电热负荷设计逐时进风湿球温度
                slp.AllowedCoolingTempFluctuation,//运动电热负荷设计进风湿球温度
                    slp.AllowedIndoorHumidityFluctuation,//运动电热负荷设计逐时进风相对湿度
                slp.AllowedCoolingHumidityFluctuation,//运动电热负荷设计进风相对湿度
                    slp.DongJiCNSNSJWD,//冬季动机风量
                    slp.WinterSupplyHumidity,//冬季动机干球温度
                    1));
        }

        /// <summary>
        /// Doubles every single quote so text can sit inside a single-quoted SQL literal: O'Lab
        /// becomes O''Lab. Null is returned as null, and the callers' string concatenation then
        /// treats it as an empty string.
        /// </summary>
        private static string EscapeSqlText(string text)
        {
            return text == null ? text : text.Replace("'", "''");
        }

        /// <summary>
        /// Returns the value of the last Param entry whose key equals s exactly, case and unit
        /// suffix included. Returns an empty string when nothing matches; a null Param list throws
        /// NullReferenceException.
        /// </summary>
        private static string GetParaValue(SpaceParameterInfo o, string s)
        {
            string strKeyValue = "";
            foreach (var item in o.Param)
            {
                if (item.Key == s)
                {
                    strKeyValue = item.Value;
                }
            }
            return strKeyValue;
        }

        /// <summary>
        /// 设置房间参数
        /// </summary>
        /// <param name="spi"></param>
        /// <param name="space"></param>
        /// <param name="listPName"></param>
        /// <returns></returns>
        public static bool SetSpaceParaemeter(SpaceParameterInfo spi, Autodesk.Revit.DB.Mechanical.Space space, IList<string> listPName)
        {
            bool bb = false;
            // Writes only names that are listed in listPName and present on the space. For each
            // name, every Param entry with the same key is applied in order, so with duplicate
            // keys the last one wins. Set calls on Revit parameters need an open transaction,
            // which the caller must provide.
            foreach (var item in listPName)
            {
                // A null result means the space has no parameter of that name, and the name is
                // skipped.
                Autodesk.Revit.DB.Parameter element = space.GetParameter(item);
                if (element != null)
                {
                    foreach (var para in spi.Param)
                    {
                        if (para.Key == item)
                        {
                            // The checks run in this order. A key containing 人员指数 is written as
                            // text. 噪音 is divided by 100 before writing, so 45 becomes 0.45. Only
                            // the exact key 房间类型 reaches the number-to-label switch. Every other
                            // value is parsed as a double, which throws FormatException for
                            // non-numeric text.
                            if (para.Key.Contains("人员指数"))
                                element.Set(para.Value);
                            else if (para.Key.Contains("噪音"))
                                element.Set(Convert.ToDouble(para.Value) / 100);
                            else if (para.Key.Contains("冬季动机风量"))
                                element.Set(UnitConvert.CovertToAPI(Convert.ToDouble(para.Value), Autodesk.Revit.DB.DisplayUnitType.DUT_CELSIUS));
                            else if (para.Key.Equals("房间类型"))
                            {
                                // The stored value must be an integer, or Convert.ToInt32 throws
                                // before the switch. Numbers outside 0 to 4 leave typeStr empty,
                                // and the parameter is set to an empty label.
                                int type = Convert.ToInt32(para.Value);
                                string typeStr = "";
                                switch (type)
                                {
                                    case 0:
                                        typeStr = "高热";
                                        break;
                                    case 1:
                                        typeStr = "高散湿";
                                        break;
                                    case 2:
                                        typeStr = "高显热";
                                        break;
                                    case 3:
                                        typeStr = "高潜热";
                                        break;
                                    case 4:
                                        typeStr = "高湿度";
                                        break;
                                    default:
                                        break;
                                }
                                element.Set(typeStr);
                            }
                            else
                                element.Set(Convert.ToDouble(para.Value));
                        }
                    }
                }
            }
            return bb;
        }

        /// <summary>
        /// Reads the same Space_Parameter.xml as GetAllLoadParaName with the same logic and returns
        /// each root child's text in order. The path is rebuilt here from Product.InstallLocation
        /// instead of using paraPath.
        /// </summary>
        public static List<string> GetParameterName()
        {
            var path = Product.InstallLocation + @"/Space_Parameter.xml";
            XElement xe = XElement.Load(path);
            var list = new List<string>();
            foreach (var item in xe.Elements())
            {
                list.Add(item.Value);
            }
            return list;
        }
        /// <summary>
        /// Trace text appended by the GetSpaceTypeNameByKey overload that takes the list first.
        /// Nothing in this class clears it, so it grows with every call and every keyword checked.
        /// </summary>
        public static string info = "";
        /// <summary>
        /// Returns the RoomUseId of the first keyword, in list order, that occurs anywhere in
        /// spaceName, or -1 when none does. Matching is an ordinal substring test. With keys 会议室
        /// and 小会议室 listed in that order, the name 小会议室A resolves to 会议室's usage; the other
        /// overload picks the longer key instead.
        /// </summary>
        public static int GetSpaceTypeNameByKey(string spaceName, List<RoomKeyToSpace> listRKTS)
        {
            int roomId = -1;
            foreach (var item in listRKTS)
            {
                if (spaceName.Contains(item.RoomKey))
                {
                    roomId = item.RoomUseId;
                    break;
                }
            }
            return roomId;
        }

        /// <summary>
        /// 获取房间实际类型Id
        /// </summary>
        /// <param name="listRKTS"></param>
        /// <param name="spaceName"></param>
        /// <returns></returns>
        public static int GetSpaceTypeNameByKey(List<RoomKeyToSpace> listRKTS, string spaceName)
        {
            // Collects every keyword contained in spaceName, then keeps the one with the longest
            // RoomKey as measured by StringTools.GetStringByteLength. A later key replaces the
            // current one only when strictly longer, so ties keep the earlier key. With 会议室 and
            // 小会议室 both matching 小会议室A, 小会议室 wins in either order. No match returns -1; a null
            // spaceName or RoomKey throws.
            int roomId = -1;

            IList<RoomKeyToSpace> listKey = new List<RoomKeyToSpace>();
            foreach (var item in listRKTS)
            {
                info = info + "------------" + item.RoomKey + "---" + spaceName + "-------";
                if (spaceName.Contains(item.RoomKey))
                {
                    listKey.Add(item);
                }
            }
            if (listKey.Count > 0)
            {
                var keyTemp = listKey[0];

                foreach (var item in listKey)
                {
                    if (keyTemp != null && (WelviVio.LIB.StringTools.GetStringByteLength(keyTemp.RoomKey) < WelviVio.LIB.StringTools.GetStringByteLength(item.RoomKey)))
                    {
                        keyTemp = item;
                    }

                }
                roomId = keyTemp.RoomUseId;
            }
            return roomId;

        }

        /// <summary>
        /// 解析逗号分隔的关键字
        /// </summary>
        /// <param name="listRKTS"></param>
        /// <returns></returns>
        public static List<RoomKeyToSpace> GetCreatSpaceToKey(List<RoomKeyToSpace> listRKTS)
        {
            // Expands each record into one record per keyword, splitting RoomKey on both the
            // full-width comma and the ASCII comma. 会议室，会客室 yields two records sharing KeyId,
            // RoomUseId, RoomUseName and Opetation. Pieces are not trimmed, so 会议室, 会客室 gives a
            // key with a leading space. Empty pieces from doubled or trailing commas are kept, and
            // an empty key is contained in every string, so it matches any space name.
            var list = new List<RoomKeyToSpace>();
            foreach (var item in listRKTS)
            {
                string[] keys = item.RoomKey.Split(new char[] { '，', ',' });
                foreach (var key in keys)
                {
                    RoomKeyToSpace rkts = new RoomKeyToSpace();
                    rkts.KeyId = item.KeyId;
                    rkts.RoomUseId = item.RoomUseId;
                    rkts.RoomUseName = item.RoomUseName;
                    rkts.RoomKey = key;
                    rkts.Opetation = item.Opetation;
                    list.Add(rkts);
                }
            }
            list.Distinct();
            return list;
        }

        /// <summary>
        /// 修改绿建文件输出明细表
        /// </summary>
        /// <param name="path"></param>
        /// <param name="listHYSI"></param>
        public static void ModifyGBXml(string path, IList<JalveLia> listHYSI, IList<Autodesk.Revit.DB.Element> listZone)
        {
            // Edits the exported file in place. The root ExechangeFile gets a schemaversion
            // attribute, and each child of GreenBuildingData/Floor whose ViewSpaceId equals a
            // JalveLia Id gets a ViewSpaceParam element with one attribute per parameter. Time
            // profiles and zone data are then appended, and the file is saved over the same path.
            // Element names are looked up in the namespace below, so a file using another
            // namespace makes the chained Element calls throw NullReferenceException.
            var xd = XDocument.Load(path);
            XNamespace xn = "http://www.secoo.com";
            // XElement.Add throws for an attribute name the element already has. A file that
            // already carries schemaversion therefore cannot be processed a second time.
            XAttribute xatt = new XAttribute("schemaversion", "1.0");
            xd.Element(xn + "ExechangeFile").Add(xatt);
            IList<string> sList = new List<string>();
            IList<string> paramList = new List<string>();

            // Values under these keys are collected into sList. AddTimeAssignInfo later writes
            // only the profiles whose TsName equals one of those values. Keys are compared after
            // the unit suffix has been cut off.
            paramList.Add("房间类型");
            paramList.Add("访问者指标");
            paramList.Add("全年最小新风量");
            paramList.Add("房间新风量");
            paramList.Add("夏季排风量");
            paramList.Add("冬季排风量");
            // listTmAssign must be filled before AddTimeAssignInfo runs, because that method
            // iterates the static field directly.
            listTmAssign = LoadTimeAssign();
            var els = xd.Element(xn + "ExechangeFile").Element(xn + "GreenBuildingData").Element(xn + "Floor").Elements();
            foreach (var el in els)
            {
                var el1 = el.Element(xn + "ViewSpaceId");
                if (el1 != null)
                {
                    foreach (var item in listHYSI)
                    {
                        if (el1.Value == item.Id)
                        {
                            // A new ViewSpaceParam is appended, but Element returns the first
                            // child with that name. If the space element already had one, the
                            // attributes go there and the new one stays empty.
                            el.Add(new XElement(xn + "ViewSpaceParam"));

                            var child = el.Element(xn + "ViewSpaceParam");
                            foreach (var para in item.Param)
                            {
                                // The unit suffix is cut before the key becomes an attribute name,
                                // because characters such as ( and / are not allowed in XML names:
                                // 人员密度(人/㎡) becomes 人员密度. The cut is written back into para.Key,
                                // so the caller's JalveLia objects keep the shortened keys
                                // afterwards.
                                if (para.Key.Contains("("))
                                    para.Key = para.Key.Substring(0, para.Key.IndexOf("("));
                                // Two parameters whose keys are equal after trimming make
                                // child.Add throw for a duplicate attribute.
                                XAttribute att = new XAttribute(para.Key, para.Value);
                                child.Add(att);
                                if (paramList.Contains(para.Key))
                                {
                                    if (!sList.Contains(para.Value))
                                        sList.Add(para.Value);
                                }
                            }
                            // Stops at the first JalveLia with a matching Id, so any later entries
                            // with the same Id are not applied to this element.
                            break;
                        }
                    }
                }
            }

            // Profiles are appended before zone data, and the file is saved only after both. An
            // exception in either step leaves the file on disk as it was.
            AddTimeAssignInfo(xd, sList);

            AddZoneInfo(xd, listZone);
            xd.Save(path);
        }

        /// <summary>
        /// For each GreenBuildingData element whose direct ViewSpaceId child equals a zone's id
        /// text, appends two kinds of data. ZoneInfo holds outdoor air per person, converted from
        /// internal units as litres per second, and is added only when the element has none yet.
        /// HumidifySetPoint and DehumidifySetPoint hold the zone's humidity set points as
        /// percentages and are added on every call.
        /// </summary>
        static void AddZoneInfo(XDocument xd, IList<Element> listZone)
        {
            XNamespace xn = "http://www.secoo.com";
            foreach (var buildingData in xd.Element(xn + "ExechangeFile").Elements(xn + "GreenBuildingData"))
            {
                if (buildingData == null)
                {
                    continue;
                }
                var elel = buildingData.Element(xn + "ViewSpaceId");
                if (elel != null)
                {
                    foreach (var zoneElement in listZone)
                    {
                        var zone = zoneElement as Autodesk.Revit.DB.Mechanical.Zone;
                        if (zone.Id.ToString() == elel.Value)
                        {

                            System.Xml.Linq.XElement zinfo = buildingData.Element(xn + "ZoneInfo");
                            if (zinfo == null)
                            {
                                zinfo = new XElement(xn + "ZoneInfo");
                                zinfo.Value = UnitConvert.CovertFromAPI(Autodesk.Revit.DB.DisplayUnitType.DUT_LITERS_PER_SECOND, zone.GetHYOutDoorAirPerPerson()).ToString();
                                XAttribute att0 = new XAttribute("DUT", "DUT_CUBIC_METERS_PER_SECOND_PER_PERSON");
                                zinfo.Add(att0);
                                buildingData.Add(zinfo);
                            }
                            var humidity = StringTools.DoubleToString(UnitConvert.CovertFromAPI(Autodesk.Revit.DB.DisplayUnitType.DUT_PERCENTAGE, zone.HumidificationSetPoint), 0);
                            var dehumidity = StringTools.DoubleToString(UnitConvert.CovertFromAPI(Autodesk.Revit.DB.DisplayUnitType.DUT_PERCENTAGE, zone.DehumidificationSetPoint), 0);
                            System.Xml.Linq.XElement element = new XElement(xn + "HumidifySetPoint", humidity);
                            System.Xml.Linq.XElement element1 = new XElement(xn + "DehumidifySetPoint", dehumidity);
                            // One attribute object is added to both elements. LINQ to XML clones
                            // an attribute that already has a parent, so each element ends up with
                            // its own DUT attribute.
                            XAttribute att = new XAttribute("DUT", "DUT_PERCENTAGE");
                            element1.Add(att);
                            element.Add(att);
                            buildingData.Add(element, element1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hourly profiles loaded by ModifyGBXml through LoadTimeAssign and read by
        /// AddTimeAssignInfo. The field is null until ModifyGBXml has run once and is reloaded on
        /// each run.
        /// </summary>
        static IList<WelviVio.BIM.TimeAssign> listTmAssign = null;

        /// <summary>
        /// For each loaded profile whose TsName is among the collected values, appends a
        /// TimeAssignInfo element under the root. It gets a ProfileId attribute and 24 Value
        /// children, Period0 to Period23 in order. The new element is found again by scanning for a
        /// TimeAssignInfo without attributes, so any attribute-less TimeAssignInfo already in the
        /// file receives the same profile.
        /// </summary>
        static void AddTimeAssignInfo(XDocument xd, IList<string> sList)
        {

            XNamespace xn = "http://www.secoo.com";
            var root = xd.Element(xn + "ExechangeFile");
            foreach (var item in listTmAssign)
            {
                if (item != null && sList.Contains(item.TsName))
                {
                    root.Add(new XElement(xn + "TimeAssignInfo"));
                    System.Collections.Generic.IEnumerator<XElement> enumerator = root.Elements(xn + "TimeAssignInfo").GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        XElement timeAssignInfo = enumerator.Current;
                        if (!timeAssignInfo.HasAttributes)
                        {
                            XAttribute att = new XAttribute("ProfileId", item.TsName);
                            timeAssignInfo.Add(att);
                            XElement child1 = new XElement(xn + "Value");
                            timeAssignInfo.Add(new XElement(xn + "Value", item.Period0), new XElement(xn + "Value", item.Period1), new XElement(xn + "Value", item.Period2), new XElement(xn + "Value", item.Period3), new XElement(xn + "Value", item.Period4), new XElement(xn + "Value", item.Period5), new XElement(xn + "Value", item.Period6), new XElement(xn + "Value", item.Period7), new XElement(xn + "Value", item.Period8), new XElement(xn + "Value", item.Period9), new XElement(xn + "Value", item.Period10), new XElement(xn + "Value", item.Period11), new XElement(xn + "Value", item.Period12), new XElement(xn + "Value", item.Period13), new XElement(xn + "Value", item.Period14), new XElement(xn + "Value", item.Period15), new XElement(xn + "Value", item.Period16), new XElement(xn + "Value", item.Period17), new XElement(xn + "Value", item.Period18), new XElement(xn + "Value", item.Period19), new XElement(xn + "Value", item.Period20), new XElement(xn + "Value", item.Period21), new XElement(xn + "Value", item.Period22), new XElement(xn + "Value", item.Period23));

                        }
                    }
                }
            }
        }


        /// <summary>
        /// User-editable copy of the occupancy schedule. LoadTimeAssign seeds it from the install
        /// folder the first time and afterwards reads only this copy.
        /// </summary>
        static string fileUserPath = Product.UserDataLocation + @"/人员提取/人员作息时间安排.xml";
        static IList<WelviVio.BIM.TimeAssign> LoadTimeAssign()
        {
            XmlDocument doc = new XmlDocument();
            string path = Product.InstallLocation + @"/房间管理/人员作息时间安排.xml";
            if (!File.Exists(fileUserPath))
            {
                File.Copy(path, fileUserPath);
            }
            if (File.Exists(fileUserPath))
            {
                doc.Load(fileUserPath);
            }
            IList<WelviVio.BIM.TimeAssign> list = new List<WelviVio.BIM.TimeAssign>();
            try
            {
                //获取根节点
                XmlNode rootNode = doc.SelectSingleNode("schemaversion").SelectSingleNode("scheduleTable");

                List<XmlElement> listle = new List<XmlElement>();
                foreach (var item in rootNode.ChildNodes)
                {
                    // Non-element children such as comments become null here and throw when
                    // GetAttribute is called on them in the next loop.
                    listle.Add(item as XmlElement);
                }

                foreach (XmlElement item in listle)
                {
                    WelviVio.BIM.TimeAssign ta = new WelviVio.BIM.TimeAssign();
                    ta.Operation = "正常显示";
                    ta.TsName = string.IsNullOrEmpty(item.GetAttribute("房间名称")) ? "" : item.GetAttribute("房间名称");
                    ta.TsParent = string.IsNullOrEmpty(item.GetAttribute("RoomType")) ? "" : item.GetAttribute("RoomType");
                    ta.Id = string.IsNullOrEmpty(item.GetAttribute("编号")) ? 0 : Convert.ToInt32(item.GetAttribute("编号"));
                    ta.Version = 1;

                    ta.Period0 = string.IsNullOrEmpty(item.GetAttribute("T0")) ? 0 : Convert.ToDouble(item.GetAttribute("T0"));
                    ta.Period1 = string.IsNullOrEmpty(item.GetAttribute("T1")) ? 0 : Convert.ToDouble(item.GetAttribute("T1"));
                    ta.Period2 = string.IsNullOrEmpty(item.GetAttribute("T2")) ? 0 : Convert.ToDouble(item.GetAttribute("T2"));
                    ta.Period3 = string.IsNullOrEmpty(item.GetAttribute("T3")) ? 0 : Convert.ToDouble(item.GetAttribute("T3"));
                    ta.Period4 = string.IsNullOrEmpty(item.GetAttribute("T4")) ? 0 : Convert.ToDouble(item.GetAttribute("T4"));
                    ta.Period5 = string.IsNullOrEmpty(item.GetAttribute("T5")) ? 0 : Convert.ToDouble(item.GetAttribute("T5"));
                    ta.Period6 = string.IsNullOrEmpty(item.GetAttribute("T6")) ? 0 : Convert.ToDouble(item.GetAttribute("T6"));
                    ta.Period7 = string.IsNullOrEmpty(item.GetAttribute("T7")) ? 0 : Convert.ToDouble(item.GetAttribute("T7"));
                    ta.Period8 = string.IsNullOrEmpty(item.GetAttribute("T8")) ? 0 : Convert.ToDouble(item.GetAttribute("T8"));
                    ta.Period9 = string.IsNullOrEmpty(item.GetAttribute("T9")) ? 0 : Convert.ToDouble(item.GetAttribute("T9"));
                    ta.Period10 = string.IsNullOrEmpty(item.GetAttribute("T10")) ? 0 : Convert.ToDouble(item.GetAttribute("T10"));
                    ta.Period11 = string.IsNullOrEmpty(item.GetAttribute("T11")) ? 0 : Convert.ToDouble(item.GetAttribute("T11"));
                    ta.Period12 = string.IsNullOrEmpty(item.GetAttribute("T12")) ? 0 : Convert.ToDouble(item.GetAttribute("T12"));
                    ta.Period13 = string.IsNullOrEmpty(item.GetAttribute("T13")) ? 0 : Convert.ToDouble(item.GetAttribute("T13"));
                    ta.Period14 = string.IsNullOrEmpty(item.GetAttribute("T14")) ? 0 : Convert.ToDouble(item.GetAttribute("T14"));
                    ta.Period15 = string.IsNullOrEmpty(item.GetAttribute("T15")) ? 0 : Convert.ToDouble(item.GetAttribute("T15"));
                    ta.Period16 = string.IsNullOrEmpty(item.GetAttribute("T16")) ? 0 : Convert.ToDouble(item.GetAttribute("T16"));
                    ta.Period17 = string.IsNullOrEmpty(item.GetAttribute("T17")) ? 0 : Convert.ToDouble(item.GetAttribute("T17"));
                    ta.Period18 = string.IsNullOrEmpty(item.GetAttribute("T18")) ? 0 : Convert.ToDouble(item.GetAttribute("T18"));
                    ta.Period19 = string.IsNullOrEmpty(item.GetAttribute("T19")) ? 0 : Convert.ToDouble(item.GetAttribute("T19"));
                    ta.Period20 = string.IsNullOrEmpty(item.GetAttribute("T20")) ? 0 : Convert.ToDouble(item.GetAttribute("T20"));
                    ta.Period21 = string.IsNullOrEmpty(item.GetAttribute("T21")) ? 0 : Convert.ToDouble(item.GetAttribute("T21"));
                    ta.Period22 = string.IsNullOrEmpty(item.GetAttribute("T22")) ? 0 : Convert.ToDouble(item.GetAttribute("T22"));
                    ta.Period23 = string.IsNullOrEmpty(item.GetAttribute("T23")) ? 0 : Convert.ToDouble(item.GetAttribute("T23"));
                    list.Add(ta);
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }


            return list;
        }

        /// <summary>
        /// 获取所有房间信息
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static IList<JalveLia> GetAllJalveLia(Autodesk.Revit.DB.Document doc)
        {
            // Gathers every element in the MEP spaces category, casts each to Space, and reads
            // from each the parameters named in Space_Parameter.xml. The result can be null; see
            // GetSpaceInfo.
            IList<JalveLia> list = new List<JalveLia>();
            var listPN = SpaceParameterOperate.GetParameterName();
            var listElem = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_MEPSpaces);
            IList<Autodesk.Revit.DB.Mechanical.Space> listSpace = new List<Autodesk.Revit.DB.Mechanical.Space>();
            foreach (var item in listElem)
            {
                listSpace.Add(item as Autodesk.Revit.DB.Mechanical.Space);
            }
            return GetSpaceInfo(listPN, listSpace);
        }

        /// <summary>
        /// Builds one JalveLia per space, with Id as the element id text and one Param entry per
        /// listed name that has a value. 劳动强度等级 and names containing 人员指数 are read as text. Every
        /// other value is read with AsDouble in Revit internal units and turned into text with the
        /// current culture, without unit conversion. A name whose value is unset is skipped. A name
        /// missing as a shared parameter on any space makes the whole method return null,
        /// discarding spaces already read.
        /// </summary>
        static IList<JalveLia> GetSpaceInfo(IList<string> listPN, IList<Autodesk.Revit.DB.Mechanical.Space> listSpace)
        {
            IList<JalveLia> list = new List<JalveLia>();
            foreach (var item in listSpace)
            {
                var zone = item.Zone;

                JalveLia hysi = new JalveLia();
                hysi.Id = item.Id.ToString();
                hysi.Name = item.Name;
                hysi.Param = new List<SpacePara>();

                foreach (var paramName in listPN)
                {
                    if (BradaDor.ShareParaBeExist(item, paramName))

                    {
                        SpacePara sp = new SpacePara();
                        Autodesk.Revit.DB.Parameter param = item.GetParameter(paramName);
                        if (param.HasValue)
                        {
                            if (paramName == "劳动强度等级" || paramName.Contains("人员指数"))
                            {
                                sp.Value = param.AsString();
                            }
                            else
                            {
                                sp.Value = param.AsDouble().ToString();
                            }

                            sp.Key = paramName;
                            hysi.Param.Add(sp);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                list.Add(hysi);
            }

            return list;

        }

        /// <summary>
        /// 设置房间参数
        /// </summary>
        /// <param name="spi"></param>
        /// <param name="space"></param>
        public static void SetSpaceParaValue(SpaceParameterInfo spi, Autodesk.Revit.DB.Mechanical.Space space)
        {

            // Area is converted to square metres so it can be multiplied by the per-square-metre
            // values below. Only three keys are handled and the rest of the Param list is ignored.
            // The parameter and property writes need an open transaction.
            double dArea = UnitConvert.CovertFromAPI(Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS, space.Area);
            foreach (var item in spi.Param)
            {
                var key = item.Key;
                switch (key)
                {

                    // For both power keys, the per-area value times the area gives watts, and
                    // dividing by 1000 gives kilowatts, the unit CovertToAPI is told to convert
                    // from. For example, 20 W/㎡ on a 50 ㎡ space gives 20 × 50 / 1000 = 1 kW.
                    case "动力功率(W/㎡)":
                        Autodesk.Revit.DB.Parameter p1 = space.GetParameter((BuiltInParameter)(-1114256));
                        double dd = UnitConvert.CovertToAPI(Convert.ToDouble(item.Value), Autodesk.Revit.DB.DisplayUnitType.DUT_KILOWATTS);
                        p1.Set(dd * dArea / 1000);
                        break;
                    case "设备功率(W/㎡)":
                        Autodesk.Revit.DB.Parameter p2 = space.GetParameter((BuiltInParameter)(-1114254));
                        double dd1 = UnitConvert.CovertToAPI(Convert.ToDouble(item.Value), Autodesk.Revit.DB.DisplayUnitType.DUT_KILOWATTS);
                        p2.Set(dd1 * dArea / 1000);
                        break;
                    // The value is read as persons per square metre and inverted into area per
                    // person, so 0.1 gives 10 ㎡. OccupancyUnit is switched to area per person in
                    // any case. AreaperPerson is written only when the result lies strictly inside
                    // the checked range. A value of 0 gives positive infinity and is skipped, and
                    // a non-numeric value throws.
                    case "人员指数":
                        space.OccupancyUnit = Autodesk.Revit.DB.Mechanical.OccupancyUnit.AreaperPerson;
                        double dpp = 1 / Convert.ToDouble(item.Value);
                        if (dpp > 0.135 && dpp < 929.03)
                            space.AreaperPerson = UnitConvert.CovertToAPI(Convert.ToDouble(dpp), Autodesk.Revit.DB.DisplayUnitType.DUT_SQUARE_METERS);
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// 创建响应数量空调分区并赋值
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="listKey"></param>
        /// <param name="listSPI"></param>
        /// <returns></returns>
        public static Dictionary<Autodesk.Revit.DB.Mechanical.Zone, int> CreatZoneSetPara(Autodesk.Revit.DB.Document doc, List<RoomKeyToSpace> listKey, IList<SpaceParameterInfo> listSPI)
        {
            // Creates one zone per distinct RoomUseId among the keyword records, in
            // first-appearance order. When a SpaceParameterInfo with that RoomId exists, the zone
            // takes the first match's RoomName and set points. It is then recorded with the
            // RoomUseId as its value; each new zone is a separate dictionary key.
            Dictionary<Autodesk.Revit.DB.Mechanical.Zone, int> listZone = new Dictionary<Autodesk.Revit.DB.Mechanical.Zone, int>();
            foreach (var key in listKey.Select(o => o.RoomUseId).Distinct())
            {
                var zone = CreatHYZone(doc);
                var list = listSPI.Where(o => o.RoomId == key);
                if (list.Count() > 0)
                {
                    zone.Name = list.First().RoomName;
                    SetZonePara(doc, zone, list.First());
                    listZone.Add(zone, key);
                }
            }

            return listZone;
        }
        /// <summary>
        /// Creates one zone, names it, and applies the set points from spaceInfo. CreatHYZone and
        /// SetZonePara do the work, so their level, phase and transaction conditions apply here
        /// too.
        /// </summary>
        public static Autodesk.Revit.DB.Mechanical.Zone CreatZoneSetParaBySpace(Autodesk.Revit.DB.Document doc, string Zonename, SpaceParameterInfo spaceInfo)
        {
            var zone = CreatHYZone(doc);
            zone.Name = Zonename;
            SetZonePara(doc, zone, spaceInfo);
            return zone;
        }

        /// <summary>
        /// 创建空调分区
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Mechanical.Zone CreatHYZone(Autodesk.Revit.DB.Document doc)
        {
            // Places the zone on the first Level returned by the category filter, in the phase set
            // on the active view. If the document has no level, level stays null and is passed to
            // NewZone that way. Creating an element needs an open transaction; the catch only
            // rethrows.
            try
            {
                var list = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Levels);
                Autodesk.Revit.DB.Level level = null;
                foreach (Autodesk.Revit.DB.Element item in list)
                {
                    level = item as Autodesk.Revit.DB.Level;
                    if (level != null)
                        break;
                }
                var elementId = doc.ActiveView.GetParameter(BuiltInParameter.VIEW_PHASE).AsElementId();
                Autodesk.Revit.DB.Phase phase = doc.GetElement(elementId) as Autodesk.Revit.DB.Phase;
                var zone = doc.Create.NewZone(level, phase);

                return zone;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Applies only four keys. The summer and winter indoor dry-bulb temperatures become the
        /// cooling and heating set points, converted from Celsius to internal units. The summer and
        /// winter relative humidities become the dehumidification and humidification set points.
        /// Keys must match exactly, unit suffix included; other keys are ignored. A non-numeric
        /// value under a handled key throws FormatException.
        /// </summary>
        public static void SetZonePara(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Mechanical.Zone zone, SpaceParameterInfo spi)
        {
            foreach (var item in spi.Param)
            {
                var key = item.Key;
                switch (key)
                {
                    case "夏季室内干球温度(℃)":
                        zone.CoolingSetPoint = WelviVio.Revit.UnitConvert.CovertToAPI(Convert.ToDouble(item.Value), Autodesk.Revit.DB.DisplayUnitType.DUT_CELSIUS);
                        break;
                    case "冬季室内干球温度(℃)":
                        zone.HeatingSetPoint = WelviVio.Revit.UnitConvert.CovertToAPI(Convert.ToDouble(item.Value), Autodesk.Revit.DB.DisplayUnitType.DUT_CELSIUS);
                        break;
                    case "夏季室内相对湿度(%)":
                        zone.DehumidificationSetPoint = WelviVio.Revit.UnitConvert.CovertToAPI(Convert.ToDouble(item.Value), Autodesk.Revit.DB.DisplayUnitType.DUT_PERCENTAGE);
                        break;
                    case "冬季室内相对湿度(%)":
                        zone.HumidificationSetPoint = WelviVio.Revit.UnitConvert.CovertToAPI(Convert.ToDouble(item.Value), Autodesk.Revit.DB.DisplayUnitType.DUT_PERCENTAGE);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 获取所有房间类型
        /// </summary>
        /// <returns></returns>
        public static IList<RoomType> GetAllRoomType()
        {
            // Reads every tbRoomType row into a RoomType. Unlike GetAllSpaceInfo there is no
            // DBNull guard, so a null 编号 makes Convert.ToInt32 throw InvalidCastException.
            IList<RoomType> List = new List<RoomType>();
            DataAccessOperate.SetDataSource(dataSource);
            DataTable dt1 = DataAccessOperate.GetDataTable(string.Format("select * from tbRoomType", new object[0]));
            foreach (DataRow dr in dt1.Rows)
            {
                RoomType spi = new RoomType();
                spi.RoomTypeId = Convert.ToInt32(dr["编号"]);
                spi.RoomTypeName = Convert.ToString(dr["房间名称"]);
                List.Add(spi);
            }
            return List;
        }

        /// <summary>
        /// 获取所有房间名称
        /// </summary>
        /// <returns></returns>
        public static IList<RoomUse> GetAllRoomUse()
        {
            // Reads every tbSpace row into a RoomUse with its number, type number and name. A null
            // RoomType or 编号 throws, as in GetAllRoomType.
            IList<RoomUse> List = new List<RoomUse>();
            DataAccessOperate.SetDataSource(dataSource);
            DataTable dt1 = DataAccessOperate.GetDataTable(string.Format("select * from tbSpace", new object[0]));
            foreach (DataRow dr in dt1.Rows)
            {
                RoomUse spi = new RoomUse();
                spi.RoomTypeId = Convert.ToInt32(dr["RoomType"]);
                spi.RoomName = Convert.ToString(dr["房间名称"]);
                spi.RoomUseId = Convert.ToInt32(dr["编号"]);
                List.Add(spi);
            }
            return List;
        }

        /// <summary>
        /// 获取所有关键字信息
        /// </summary>
        /// <returns></returns>
        public static List<RoomKeyToSpace> GetAllRoomKeyInfo()
        {
            // Reads the keyword XML. For each record whose 房间ID matches a tbSpace room, the stored
            // name is replaced by type name, two hyphens and room name; for example, 办公 and 会议室
            // give 办公--会议室. When no room matches, the 房间名称 attribute is kept. All rooms are loaded
            // from the database first, so a database error stops the method before the XML is
            // read.
            var path = dataSourcer;
            List<RoomKeyToSpace> list = new List<RoomKeyToSpace>();
            var listRoom = GetAllRoomUse();
            try
            {
                var rootNode = XMLOperating.LoadXml(path).SelectSingleNode("房间设置");
                XmlNodeList nodeList = rootNode.ChildNodes;//得到节点集合

                foreach (XmlNode item in nodeList)
                {
                    RoomKeyToSpace rkts = new RoomKeyToSpace();
                    var child = item as XmlElement;

                    rkts.KeyId = child.GetAttribute("编号");
                    rkts.RoomKey = child.GetAttribute("关键字");
                    // GetAttribute returns an empty string for a missing attribute, which
                    // Convert.ToInt32 rejects with FormatException. A non-element child such as a
                    // comment makes child null and throws on the first GetAttribute.
                    rkts.RoomUseId = Convert.ToInt32(child.GetAttribute("房间ID"));
                    var roomUse = FindRoomUse(rkts.RoomUseId, listRoom);
                    if (roomUse == null)
                    {
                        rkts.RoomUseName = child.GetAttribute("房间名称");
                    }
                    else
                    {
                        rkts.RoomUseId = roomUse.RoomUseId;

                        rkts.RoomUseName = roomUse.RoomTypeName + "--" + roomUse.RoomName;
                    }

                    rkts.Opetation = child.GetAttribute("操作");
                    list.Add(rkts);

                }
            }
            catch (Exception)
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// 获取所有关键字信息
        /// </summary>
        /// <param name="listRoom"></param>
        /// <returns></returns>
        public static List<RoomKeyToSpace> GetAllRoomKeyInfo(IList<RoomUse> listRoom)
        {
            // Same mapping as the parameterless overload, but it uses the caller's room list. The
            // database is not read, and names reflect whatever RoomUse objects are passed in.
            var path = dataSourcer;
            List<RoomKeyToSpace> list = new List<RoomKeyToSpace>();
            try
            {
                var rootNode = XMLOperating.LoadXml(path).SelectSingleNode("房间设置");
                XmlNodeList nodeList = rootNode.ChildNodes;//得到节点集合

                foreach (XmlNode item in nodeList)
                {
                    RoomKeyToSpace rkts = new RoomKeyToSpace();
                    var child = item as XmlElement;

                    rkts.KeyId = child.GetAttribute("编号");
                    rkts.RoomKey = child.GetAttribute("关键字");
                    rkts.RoomUseId = Convert.ToInt32(child.GetAttribute("房间ID"));
                    var roomUse = FindRoomUse(rkts.RoomUseId, listRoom);
                    if (roomUse == null)
                    {
                        rkts.RoomUseName = child.GetAttribute("房间名称");
                    }
                    else
                    {
                        rkts.RoomUseId = roomUse.RoomUseId;

                        rkts.RoomUseName = roomUse.RoomTypeName + "--" + roomUse.RoomName;
                    }

                    rkts.Opetation = child.GetAttribute("操作");
                    list.Add(rkts);

                }
            }
            catch (Exception)
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Returns the matching element when the id is present in listRoom, and null when it is
        /// absent.
        /// </summary>
        static WelviVio.BIM.RoomUse FindRoomUse(int roomUseId, IList<WelviVio.BIM.RoomUse> listRoom)
        {
            bool bb = false;

            // Linear scan in list order; with duplicate ids, the first match is returned.
            foreach (var item in listRoom)
            {
                if (item.RoomUseId == roomUseId)
                {
                    bb = true;
                    return item;
                }
            }
            if (!bb)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// 删除房间关键字
        /// </summary>
        /// <param name="keyId"></param>
        /// <returns></returns>
        public static bool DeleteRoomKeyInfo(string keyId)
        {
            bool bb = false;
            try
            {
                // Removes every 房间 element whose 编号 equals keyId, then saves the file. When
                // nothing matches, the file is rewritten unchanged and true is still returned.
                // Load or save errors propagate as exceptions, so the method either returns true
                // or throws.
                XmlDocument doc = XMLOperating.LoadXml(dataSourcer);
                XmlNode node = doc.SelectSingleNode("房间设置");
                XmlNodeList childNodeList = node.ChildNodes;
                foreach (XmlNode n1 in childNodeList)
                {
                    XmlElement bookXe1 = n1 as XmlElement;
                    if (bookXe1.GetAttribute("编号") == keyId)
                    {
                        node.RemoveChild(n1);
                    }
                }
                //保存XML文件
                doc.Save(dataSourcer);
                bb = true;
            }
            catch (Exception)
            {
                throw;
            }
            return bb;
        }


        /// <summary>
        /// 添加房间关键字
        /// </summary>
        /// <returns></returns>
        public static bool AddRoomKeyInfo(RoomKeyToSpace rkts)
        {
            bool bb = false;
            try
            {
                // Appends a new 房间 element with the five attributes and saves the file. No check
                // is made for an existing 编号, so the same id can occur twice; UpdataRoomKeyInfo
                // and DeleteRoomKeyInfo then act on every element carrying it. Returns true or
                // throws.
                XmlDocument xmlDoc = XMLOperating.LoadXml(dataSourcer);
                XmlNode xmlnode = xmlDoc.SelectSingleNode("房间设置");
                //新建元素
                XmlElement bookEle = xmlDoc.CreateElement("房间");
                bookEle.SetAttribute("编号", rkts.KeyId);
                bookEle.SetAttribute("房间名称", rkts.RoomUseName);
                bookEle.SetAttribute("房间ID", rkts.RoomUseId.ToString());
                bookEle.SetAttribute("关键字", rkts.RoomKey);
                bookEle.SetAttribute("操作", rkts.Opetation);
                xmlnode.AppendChild(bookEle);
                xmlDoc.Save(dataSourcer);
                bb = true;
            }
            catch (Exception)
            {
                throw;
            }
            return bb;
        }


        /// <summary>
        /// 更新房间关键字
        /// </summary>
        /// <returns></returns>
        public static bool UpdataRoomKeyInfo(RoomKeyToSpace rkts)
        {
            bool bb = false;
            try
            {
                // Overwrites name, room id, keyword and operation on each element whose 编号 equals
                // rkts.KeyId, then saves. The 编号 itself is the lookup key and is not changed. If
                // nothing matches, the file keeps its content and true is still returned.
                XmlDocument doc = XMLOperating.LoadXml(dataSourcer);
                var rootNode = doc.SelectSingleNode("房间设置");
                foreach (XmlNode item in rootNode.ChildNodes)
                {
                    XmlElement child = item as XmlElement;
                    if (child.GetAttribute("编号") == rkts.KeyId)
                    {
                        child.SetAttribute("房间名称", rkts.RoomUseName);
                        child.SetAttribute("房间ID", rkts.RoomUseId.ToString());
                        child.SetAttribute("关键字", rkts.RoomKey);
                        child.SetAttribute("操作", rkts.Opetation);
                    }
                }

                doc.Save(dataSourcer);
                bb = true;
            }
            catch (Exception)
            {
                throw;
            }
            return bb;

        }

    }
}

/*
 * Loads stair design limits from an XML file into static tables and checks measured stair
 * dimensions against them. It can also write the per-building-type limits back to the same file.
 * The constructor fills two of these tables through LoadStairsRange: the range table keyed by the
 * Statndard attribute, and a single clear-height record. The tread, run, landing and clear-height
 * checks read from these. LoadFile fills a separate list with one record per building type, and
 * the rail, spacing and slope checks and WriteFile read that list. All tables are static, so every
 * instance shares whichever set was built last.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Reflection;
using TelviNix.CommonXMLUtil;


namespace NorbeBex
{
    /// <summary>
    /// 楼梯规范
    /// </summary>
    public partial class StairArchStd : IArchStdOperation
    {
        // 楼梯规范数据
        private static List<StairArchStdData> m_StairArchStdDataList;

        //楼梯平台规范数据
        private static Dictionary<string, BaseStairArchStdLandData> m_StairArchStdLandData;

        //楼梯梯跑规范数据
        private static Dictionary<string, BaseStairArchStdLadderDataNew> m_StairArchStdLadderNewData;

        //楼梯净高规范数据
        private static StairsClearHeightData StairsClearHeightData;

        /// <summary>
        /// 获取楼梯规范实例
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public StairArchStd GetInstance(string sNodeName, string sFilepath)
        {
            // A new instance is built on every call. Because the constructor replaces the static
            // tables, each call discards whatever any earlier instance loaded. Exceptions rethrown
            // by LoadStairsRange pass straight out of this method.
            return new StairArchStd(sNodeName, sFilepath);
        }

        /// <summary>
        /// 楼梯规范
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StairArchStd(string sNodeName, string sFilepath)
        {
            // The static collections are replaced rather than cleared, so any earlier instance
            // also sees the new, empty tables. The building-type list stays empty until LoadFile
            // is called.
            m_StairArchStdDataList = new List<StairArchStdData>();
            m_StairArchStdLandData = new Dictionary<string, BaseStairArchStdLandData>();
            m_StairArchStdLadderNewData = new Dictionary<string, BaseStairArchStdLadderDataNew>();
            StairsClearHeightData = new StairsClearHeightData();
            // Only the range and clear-height data are loaded here. If the file is missing, the
            // XML is malformed or a value is not an integer, construction fails, because
            // LoadStairsRange rethrows. LoadFile must still be called before the rail, spacing or
            // slope checks, or before WriteFile, have any building-type data to work with.
            this.LoadStairsRange(sNodeName, sFilepath);
        }

        /// <summary>
        /// 转换成整形数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ConvertToIntValue(string o)
        {
            // Convert.ToInt32 parses in the current culture. Empty or non-integer text such as
            // "12.5" throws FormatException. LoadFile catches that and returns false.
            return Convert.ToInt32(o);
        }

        /// <summary>
        /// 转换成Double类型
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ConvertToDoubleValue(string o)
        {
            // Parses in the current culture, which is the same culture the "#.#" formatting in the
            // converters writes with. A value written as ".5" therefore reads back as 0.5. Empty
            // text throws FormatException.
            return Convert.ToDouble(o);
        }

        /// <summary>
        /// 获取楼梯规范数据 - 住宅建筑
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StairArchStdData GetStairArchStdData_01(XmlNode o, StairArchStdBuildingType s)
        {
            // 建筑类型
            StairArchStdData StairArchStdData = new StairArchStdData()
            {
                m_StairArchStdBuildType = s,
                m_sArchStdName = "StairArchStd"
            };

            // 公共楼梯限制条件
            int index = 0;
            // The residence block is read strictly by position. Because index is pre-incremented,
            // child 0 (the readable type name written by CreateStairArchResStdNode) is skipped,
            // and child 1 supplies the numeric limit type. The integer is cast to the enum with no
            // range check, so any integer is accepted and only decides which converter branch
            // matches later.
            StairArchStdLimitConditionType LimitType_01 = (StairArchStdLimitConditionType)(ConvertToIntValue(o.ChildNodes[++index].InnerText));

            // 公共楼梯梯段宽度 - 七层及以上
            double dStairArchStdLadderSevenWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 公共楼梯梯段宽度 - 六层及以下
            double dStairArchStdLadderSixWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 公共楼梯踏步高度
            double dStairArchStdTreadHeight_01 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 公共楼梯踏步宽度
            double dStairArchStdTreadWidth_01 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            // Skips child 6, the readable name of the in-home condition (written from
            // sHousegy_Type). The next read therefore takes child 7, its numeric type. Removing
            // this step would shift every later value by one.
            ++index;

            // 户内楼梯限制条件
            int iLimitType_02 = ConvertToIntValue(o.ChildNodes[++index].InnerText);

            // 户内楼梯梯段宽度 - 一边临空
            double dStairArchStdLadderNearSpaceWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 户内楼梯梯段宽度 - 两侧有墙
            double dStairArchStdLadderTwoSideWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 户内楼梯踏步高度
            double dStairArchStdTreadHeight_02 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 户内楼梯踏步宽度
            double dStairArchStdTreadWidth_02 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            // Skips child 12, the readable name of the third condition (sGeneralgy_Type), so the
            // read below takes child 13.
            ++index;

            // 第三种限制条件
            int iLimitType_03 = ConvertToIntValue(o.ChildNodes[++index].InnerText);

            // 踏步高度
            double dStairArchStdTreadHeight_03 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 踏步宽度
            double dStairArchStdTreadWidth_03 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            // Skips child 16 (sGeneralqt_Type), so the fourth limit type comes from child 17. The
            // remaining reads take children 18 to 27 in order: two tread values, rail height, rail
            // spacing, landing width, horizontal rail length and height, run clear height, landing
            // clear height and remark.
            ++index;

            // 第四种限制条件
            int iLimitType_04 = ConvertToIntValue(o.ChildNodes[++index].InnerText);

            // 踏步高度
            double dStairArchStdTreadHeight_04 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 踏步宽度
            double dStairArchStdTreadWidth_04 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 栏杆高度
            double dStairArchStdRailHight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 竖向栏杆杆件净距离
            double dStairArchStdRailSpace = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 平台宽度
            double dStairArchStdLandWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 水平栏杆长度
            double dStairArchStdRailHorizontalLength = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 水平栏杆高度
            double dStairArchStdRailHorizontalHight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 梯段净高
            double dStairArchStdLadderHeight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 平台净高
            double dStairArchStdLandHeight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 说明
            string sStairArchStdReMark = o.ChildNodes[++index].InnerText;

            // 平台数据
            BaseStairArchStdLandData StairArchStdLandData = new BaseStairArchStdLandData()
            {
                m_dStairArchStdLandWidth = dStairArchStdLandWidth,
                m_dStairArchStdLandHeight = dStairArchStdLandHeight
            };

            // 楼梯栏杆数据
            ResidenceStairArchStdRailData StairArchStdRailData = new ResidenceStairArchStdRailData()
            {
                m_dStairArchStdRailHight = dStairArchStdRailHight,
                m_dStairArchStdRailSpace = dStairArchStdRailSpace,
                m_dStairArchStdRailHorizontalLength = dStairArchStdRailHorizontalLength,
                m_dStairArchStdRailHorizontalHight = dStairArchStdRailHorizontalHight,
            };

            // 楼梯规范限制条件数据 - 公共楼梯
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_01 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = LimitType_01,
                m_StairArchStdLadderData = new ResidencePubicStairArchStdLadderData()
                {
                    m_dStairArchStdLadderSevenWidth = dStairArchStdLadderSevenWidth,
                    m_dStairArchStdLadderSixWidth = dStairArchStdLadderSixWidth,
                    m_dStairArchStdTreadHeight = dStairArchStdTreadHeight_01,
                    m_dStairArchStdTreadWidth = dStairArchStdTreadWidth_01,
                    m_dStairArchStdLadderHeight = dStairArchStdLadderHeight,
                }
            };

            // 楼梯规范限制条件数据 - 户内楼梯
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_02 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = (StairArchStdLimitConditionType)iLimitType_02,
                m_StairArchStdLadderData = new ResidenceIndoorStairArchStdLadderData()
                {
                    m_dStairArchStdLadderNearSpaceWidth = dStairArchStdLadderNearSpaceWidth,
                    m_dStairArchStdLadderTwoSideWidth = dStairArchStdLadderTwoSideWidth,
                    m_dStairArchStdTreadHeight = dStairArchStdTreadHeight_02,
                    m_dStairArchStdTreadWidth = dStairArchStdTreadWidth_02,
                }
            };

            // 楼梯规范限制条件数据 - 第三种
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_03 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = (StairArchStdLimitConditionType)iLimitType_03,
                m_StairArchStdLadderData = new BaseStairArchStdLadderData()
                {
                    m_dStairArchStdTreadHeight = dStairArchStdTreadHeight_03,
                    m_dStairArchStdTreadWidth = dStairArchStdTreadWidth_03,
                }
            };

            // 楼梯规范限制条件数据 - 第四种
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_04 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = (StairArchStdLimitConditionType)iLimitType_04,
                m_StairArchStdLadderData = new BaseStairArchStdLadderData()
                {
                    m_dStairArchStdTreadHeight = dStairArchStdTreadHeight_04,
                    m_dStairArchStdTreadWidth = dStairArchStdTreadWidth_04,
                }
            };

            // Conditions are stored in file order: public, in-home, third, fourth.
            // _StairArchStdData_01Convertor picks them by limit type, not by list position. So it
            // is the integers read from children 1, 7, 13 and 17 that decide which output fields
            // are filled.
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_01);
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_02);
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_03);
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_04);
            // Landing data is always attached for residences. _StairArchStdData_01Convertor relies
            // on this, because it reads m_StairArchStdLandData with no null check. Landing clear
            // height lives here, while run clear height sits on the public condition's ladder
            // data.
            StairArchStdData.m_StairArchStdLandData = StairArchStdLandData;
            StairArchStdData.m_StairArchStdRailData = StairArchStdRailData;
            StairArchStdData.m_sStairArchStdReMark = sStairArchStdReMark;

            // A block with fewer than 28 children makes one of the reads index past the end.
            // XmlNodeList then yields null and the InnerText access throws, which LoadFile turns
            // into a false result.
            return StairArchStdData;
        }

        /// <summary>
        /// 获取楼梯规范数据 - 幼儿园
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StairArchStdData GetStairArchStdData_02(XmlNode o, StairArchStdBuildingType s)
        {
            // 建筑类型
            StairArchStdData StairArchStdData = new StairArchStdData()
            {
                m_StairArchStdBuildType = s,
                m_sArchStdName = "StairArchStd"
            };

            // 楼梯踏步高度 - 宽度
            int index = 0;
            // Kindergarten layout, 7 children: 0 name (skipped), 1 limit type, 2 tread height, 3
            // tread width, 4 rail height, 5 rail spacing, 6 remark. This is the same order
            // CreateStairArchKidsStdNode writes.
            StairArchStdLimitConditionType LimitType_01 = (StairArchStdLimitConditionType)(ConvertToIntValue(o.ChildNodes[++index].InnerText));

            // 幼儿园楼梯踏步数
            double dStairArchStdTreadHeight_01 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            // Tread width comes from the child right after tread height (child 3). No name child
            // sits between them in this layout.
            double dStairArchStdTreadWidth_01 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 楼梯扶手
            double dStairArchStdRailHight_01 = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 竖向栏杆杆件净距离
            double dStairArchStdRailSpace = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 说明
            string sStairArchStdReMark = o.ChildNodes[++index].InnerText;

            // 幼儿园楼梯
            BaseStairArchStdLadderData StairArchStdLadderData = new BaseStairArchStdLadderData()
            {
                m_dStairArchStdTreadHeight = dStairArchStdTreadHeight_01,
                m_dStairArchStdTreadWidth = dStairArchStdTreadWidth_01,
            };

            // 楼梯规范限制条件数据 - 儿童楼梯踏步
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_01 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = LimitType_01,
                m_StairArchStdLadderData = StairArchStdLadderData
            };

            // 儿童楼梯栏杆
            BaseStairArchStdRailData StairArchStdRailData = new BaseStairArchStdRailData()
            {
                m_dStairArchStdRailHight = dStairArchStdRailHight_01,
                m_dStairArchStdRailSpace = dStairArchStdRailSpace
            };

            // The landing is left null for kindergartens and nothing reads it for this type. Rail
            // data, however, is always set, which _StairArchStdData_02Convertor,
            // CheckStairRailHeight and CheckStairRailSpace all dereference without casting.
            StairArchStdData.m_sStairArchStdReMark = sStairArchStdReMark;
            StairArchStdData.m_StairArchStdLandData = null;
            StairArchStdData.m_StairArchStdRailData = StairArchStdRailData;
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_01);

            // The returned record holds exactly one condition. _StairArchStdData_02Convertor only
            // fills its tread fields if that condition's type read from child 1 equals
            // SASLCT_ChildStair.
            return StairArchStdData;
        }

        /// <summary>
        /// 获取楼梯规范数据 - 中小学
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StairArchStdData GetStairArchStdData_03(XmlNode o, StairArchStdBuildingType s)
        {
            // 建筑类型
            StairArchStdData StairArchStdData = new StairArchStdData()
            {
                m_StairArchStdBuildType = s,
                m_sArchStdName = "StairArchStd"
            };

            // 最小宽度限制
            int index = 0;
            // School layout, 10 children: 0 name (skipped), 1 limit type, 2 run width, 3 slope, 4
            // indoor rail height, 5 outdoor rail height, 6 rail spacing, 7 horizontal rail length,
            // 8 horizontal rail height, 9 remark.
            StairArchStdLimitConditionType LimitType_01 = (StairArchStdLimitConditionType)(ConvertToIntValue(o.ChildNodes[++index].InnerText));

            // 中小学楼梯梯段宽度及坡度
            double dStairArchStdLadderWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            // Slope is the upper bound used by CheckStairSlope. For example, with 30 stored, a
            // measured 31 fails and 30 passes.
            double dStairArchStdSlope = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 楼梯扶手
            double dStairArchStdIndoorRailHight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            // Indoor must precede outdoor: they are children 4 and 5, in the same order
            // CreateStairArchSchoolStdNode writes them.
            double dStairArchStdOutdoorRailHight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 竖向栏杆杆件净距离
            double dStairArchStdRailSpace = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 水平栏杆长度
            double dStairArchStdRailHorizontalLength = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 水平栏杆高度
            double dStairArchStdRailHorizontalHight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 说明
            string sStairArchStdReMark = o.ChildNodes[++index].InnerText;

            // 中小学楼梯
            SchoolStairArchStdLadderData StairArchStdLadderData = new SchoolStairArchStdLadderData()
            {
                m_dStairArchStdLadderWidth = dStairArchStdLadderWidth,
                m_dStairArchStdSlope = dStairArchStdSlope,
            };

            // 楼梯规范限制条件数据 - 中小学楼梯踏步
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_01 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = LimitType_01,
                m_StairArchStdLadderData = StairArchStdLadderData
            };

            // 中小学楼梯栏杆
            SchoolStairArchStdRailData StairArchStdRailData = new SchoolStairArchStdRailData()
            {
                m_dStairArchStdRailSpace = dStairArchStdRailSpace,
                m_dStairArchStdIndoorRailHight = dStairArchStdIndoorRailHight,
                m_dStairArchStdOutdoorRailHight = dStairArchStdOutdoorRailHight,
                m_dStairArchStdRailHorizontalLength = dStairArchStdRailHorizontalLength,
                m_dStairArchStdRailHorizontalHight = dStairArchStdRailHorizontalHight
            };

            // No landing is kept for schools.
            StairArchStdData.m_sStairArchStdReMark = sStairArchStdReMark;
            StairArchStdData.m_StairArchStdLandData = null;
            // The rail data must be SchoolStairArchStdRailData. CheckStairRailIndoorHeight and
            // CheckStairRailOutdoorHeight cast to this type and use the result without a null
            // check.
            StairArchStdData.m_StairArchStdRailData = StairArchStdRailData;
            // The ladder data is SchoolStairArchStdLadderData. CheckStairSlope finds it by an
            // as-cast, and _StairArchStdData_03Convertor dereferences it directly.
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_01);

            // Returns a record with one condition, a school rail and a remark.
            return StairArchStdData;
        }

        /// <summary>
        /// 获取楼梯规范数据 - 商业建筑
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StairArchStdData GetStairArchStdData_04(XmlNode o, StairArchStdBuildingType s)
        {
            // 建筑类型
            StairArchStdData StairArchStdData = new StairArchStdData()
            {
                m_StairArchStdBuildType = s,
                m_sArchStdName = "StairArchStd"
            };

            // 限制条件
            int index = 0;
            // Shop layout, 8 children: 0 name (skipped), 1 limit type, 2 run width, 3 tread
            // height, 4 tread width, 5 indoor rail height, 6 outdoor rail height, 7 remark.
            StairArchStdLimitConditionType LimitType_01 = (StairArchStdLimitConditionType)(ConvertToIntValue(o.ChildNodes[++index].InnerText));

            // 商业楼梯踏步数
            double dStairArchStdLadderWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            // Height then width, matching children 3 and 4 as written from m_dHousegy_Pro05_Height
            // and m_dHousegy_Pro06_Width.
            double dStairArchStdTreadHeight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            double dStairArchStdTreadWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // Both rail heights go into ShopStairArchStdRailData. The indoor and outdoor rail
            // checks cast to this type for shops.
            double dStairArchStdIndoorRailHight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            double dStairArchStdOutdoorRailHight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 说明
            string sStairArchStdReMark = o.ChildNodes[++index].InnerText;

            // 商业楼梯
            BaseStairArchStdLadderData StairArchStdLadderData = new BaseStairArchStdLadderData()
            {
                m_dStairArchStdLadderWidth = dStairArchStdLadderWidth,
                m_dStairArchStdTreadHeight = dStairArchStdTreadHeight,
                m_dStairArchStdTreadWidth = dStairArchStdTreadWidth
            };

            // 楼梯规范限制条件数据 - 商业楼梯
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_01 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = LimitType_01,
                m_StairArchStdLadderData = StairArchStdLadderData
            };

            // 商业楼梯栏杆
            ShopStairArchStdRailData StairArchStdRailData = new ShopStairArchStdRailData()
            {
                m_dStairArchStdIndoorRailHight = dStairArchStdIndoorRailHight,
                m_dStairArchStdOutdoorRailHight = dStairArchStdOutdoorRailHight
            };

            // Shops keep no rail spacing value; CheckStairRailSpace answers "1" for this type
            // without reading the rail.
            StairArchStdData.m_sStairArchStdReMark = sStairArchStdReMark;
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_01);
            // The landing is null for shops and nothing reads it for this type.
            StairArchStdData.m_StairArchStdLandData = null;
            StairArchStdData.m_StairArchStdRailData = StairArchStdRailData;

            return StairArchStdData;
        }

        /// <summary>
        /// 获取楼梯规范数据 - 病房
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StairArchStdData GetStairArchStdData_05(XmlNode o, StairArchStdBuildingType s)
        {
            // 建筑类型
            StairArchStdData StairArchStdData = new StairArchStdData()
            {
                m_StairArchStdBuildType = s,
                m_sArchStdName = "StairArchStd"
            };

            // 限制条件
            int index = 0;
            // Hospital layout, 7 children: 0 name (skipped), 1 limit type, 2 run width, 3 tread
            // height, 4 tread width, 5 landing width, 6 remark.
            StairArchStdLimitConditionType LimitType_01 = (StairArchStdLimitConditionType)(ConvertToIntValue(o.ChildNodes[++index].InnerText));

            // 病房楼梯踏步数
            double dStairArchStdLadderWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            double dStairArchStdTreadHeight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            double dStairArchStdTreadWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 平台宽度
            double dStairArchStdLandWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 说明
            string sStairArchStdReMark = o.ChildNodes[++index].InnerText;

            // 平台数据
            BaseStairArchStdLandData StairArchStdLandData = new BaseStairArchStdLandData()
            {
                m_dStairArchStdLandWidth = dStairArchStdLandWidth
            };

            // 病房楼梯踏步
            BaseStairArchStdLadderData StairArchStdLadderData = new BaseStairArchStdLadderData()
            {
                m_dStairArchStdLadderWidth = dStairArchStdLadderWidth,
                m_dStairArchStdTreadHeight = dStairArchStdTreadHeight,
                m_dStairArchStdTreadWidth = dStairArchStdTreadWidth
            };

            // 楼梯规范限制条件数据 - 病房楼梯踏步
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_01 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = LimitType_01,
                m_StairArchStdLadderData = StairArchStdLadderData
            };

            // The remark is copied verbatim from child 6 with no conversion, so any text is kept.
            StairArchStdData.m_sStairArchStdReMark = sStairArchStdReMark;
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_01);
            // Landing data carries only the width; landing height keeps its default.
            // _StairArchStdData_05Convertor reads this landing with no null check.
            StairArchStdData.m_StairArchStdLandData = StairArchStdLandData;
            // No rail record exists for hospitals. The rail-height and spacing checks answer "1"
            // for this type before reaching it.
            StairArchStdData.m_StairArchStdRailData = null;

            return StairArchStdData;
        }

        /// <summary>
        /// 获取楼梯规范数据 - 老年人建筑
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StairArchStdData GetStairArchStdData_06(XmlNode o, StairArchStdBuildingType s)
        {
            // 建筑类型
            StairArchStdData StairArchStdData = new StairArchStdData()
            {
                m_StairArchStdBuildType = s,
                m_sArchStdName = "StairArchStd"
            };

            // 限制条件
            int index = 0;
            // Elderly-building layout, 8 children: 0 name (skipped), 1 limit type, 2 run width, 3
            // and 4 home tread height and width, 5 and 6 public tread height and width, 7 remark.
            StairArchStdLimitConditionType LimitType_01 = (StairArchStdLimitConditionType)(ConvertToIntValue(o.ChildNodes[++index].InnerText));

            // 老年人建筑楼梯踏步数
            double dStairArchStdLadderWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            // The home pair comes before the public pair, matching the m_dHousegy_Pro02 to Pro05
            // order in CreateStairArchLnrgyStdNode.
            double dStairArchStdTreadHomeHeight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            double dStairArchStdTreadHomeWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            double dStairArchStdTreadPublicHeight = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);
            double dStairArchStdTreadPublicWidth = ConvertToDoubleValue(o.ChildNodes[++index].InnerText);

            // 说明
            string sStairArchStdReMark = o.ChildNodes[++index].InnerText;

            // 老年人建筑楼梯踏步
            OldStairArchStdLadderData StairArchStdLadderData = new OldStairArchStdLadderData()
            {
                m_dStairArchStdLadderWidth = dStairArchStdLadderWidth,
                m_dStairArchStdTreadHomeHeight = dStairArchStdTreadHomeHeight,
                m_dStairArchStdTreadHomeWidth = dStairArchStdTreadHomeWidth,
                m_dStairArchStdTreadPublicHeight = dStairArchStdTreadPublicHeight,
                m_dStairArchStdTreadPublicWidth = dStairArchStdTreadPublicWidth,
            };

            // 楼梯规范限制条件数据 - 老年人楼梯踏步
            BaseStairArchStdLimitCondition StairArchStdLimitCondition_01 = new BaseStairArchStdLimitCondition()
            {
                m_StairArchStdLimitType = LimitType_01,
                m_StairArchStdLadderData = StairArchStdLadderData
            };

            // Only the ladder data and remark carry values for this type.
            StairArchStdData.m_sStairArchStdReMark = sStairArchStdReMark;
            StairArchStdData.m_ListStairArchStdCondition.Add(StairArchStdLimitCondition_01);
            // Landing and rail are both null, and every rail check answers "1" for this type
            // without reading them.
            StairArchStdData.m_StairArchStdLandData = null;
            StairArchStdData.m_StairArchStdRailData = null;

            return StairArchStdData;
        }

        /// <summary>
        /// 按名称查找子节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlNode LookforChildByName(string sNodeName, XmlDocument doc)
        {
            // Scans only direct children of the document element and returns the first one whose
            // Name attribute matches exactly (case-sensitive). It returns null when none matches.
            XmlNode oFindeNode = null;
            foreach (XmlNode sonNode in doc.DocumentElement.ChildNodes)
            {
                // Every direct child must carry the Name attribute. A child without it, or a
                // comment node whose Attributes is null, throws NullReferenceException here.
                if (sonNode.Attributes[AttributesName.Name].Value.Equals(sNodeName))
                {
                    oFindeNode = sonNode;
                    break;
                }
            }
            return oFindeNode;
        }

        /// <summary>
        /// 加载楼梯范围 - 宽度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadStairsRange(string sNodeName, string sFilepath)
        {
            // The result is true whenever the method returns; failure is reported only by the
            // rethrown exception.
            bool bReadResult = true;

            try
            {
                XmlDocument doc = new XmlDocument();
                // Throws for a missing file or malformed XML, which reaches the caller through the
                // rethrow below.
                doc.Load(sFilepath);

                // 读取楼梯范围 - 规范
                XmlNode node = LookforChildByName(AttributesValue.S_STR_STANDARD, doc);
                // If no block carries the S_STR_STANDARD name, nothing is loaded and true is
                // returned. Later range lookups then throw KeyNotFoundException.
                if (node != null)
                {
                    if (node != null)
                    {
                        // Each child of the standard block is one entry. The cast below requires
                        // every child to be an element.
                        foreach (XmlNode subnode in node.ChildNodes)
                        {
                            // 楼梯 - 【范围】【正文】
                            BaseStairArchStdLadderDataNew StairArchStdLadderData = new BaseStairArchStdLadderDataNew();
                            XmlElement xeNewNode = (XmlElement)subnode;
                            string strNodeName = xeNewNode.GetAttribute(AttributesName.Name);
                            // XmlElement.GetAttribute returns an empty string for a missing
                            // attribute. So an entry with no Statndard attribute is treated as the
                            // clear-height entry. If several such entries exist, the last one
                            // overwrites the earlier values.
                            string strStatndard = xeNewNode.GetAttribute(AttributesName.Statndard);
                            // Values are positional in both branches. Clear height reads children
                            // 0 to 2 (run height, landing minimum, landing maximum). A range entry
                            // reads depth, height and run width from 0 to 2. Each value goes
                            // through int.Parse, so "2.5" throws FormatException.
                            XmlNodeList oChildNodeList = xeNewNode.ChildNodes;

                            // 净高
                            if (string.IsNullOrEmpty(strStatndard))
                            {
                                // 梯段净高
                                StairsClearHeightData.m_dStairArchStdLadderHeight = int.Parse(oChildNodeList[0].InnerText);

                                // 平台最小净高
                                StairsClearHeightData.m_dStairArchStdLandHeightMin = int.Parse(oChildNodeList[1].InnerText);

                                // 平台最大净高
                                StairsClearHeightData.m_dStairArchStdLandHeightMax = int.Parse(oChildNodeList[2].InnerText);
                            }
                            else
                            {
                                // 踏步深度
                                StairArchStdLadderData.m_dStairArchStdTreadDepth = int.Parse(oChildNodeList[0].InnerText);

                                // 踏步高度
                                StairArchStdLadderData.m_dStairArchStdTreadHeight = int.Parse(oChildNodeList[1].InnerText);

                                // 梯段宽度
                                StairArchStdLadderData.m_dStairArchStdLadderWidth = int.Parse(oChildNodeList[2].InnerText);

                                // 平台数据
                                BaseStairArchStdLandData StairArchStdLandData = new BaseStairArchStdLandData();

                                // Child 3, when present, is the landing width. For example, an
                                // entry with children 260, 175, 1100, 1200 stores landing width
                                // 1200.
                                if (oChildNodeList.Count == 4)
                                {
                                    // 平台宽度
                                    StairArchStdLandData.m_dStairArchStdLandWidth = int.Parse(oChildNodeList[3].InnerText);
                                }
                                else if (oChildNodeList.Count == 3)
                                {
                                    // A zero landing width means the standard gives no landing
                                    // minimum. CheckStairsLandWidth treats anything below 0.0001
                                    // this way and then compares only against the run width. With
                                    // a child count other than 3 or 4, the width keeps
                                    // BaseStairArchStdLandData's initial value.
                                    StairArchStdLandData.m_dStairArchStdLandWidth = 0;
                                }

                                // Dictionary.Add throws ArgumentException when a Statndard value
                                // repeats. The ladder add comes first, so that is where it throws,
                                // and the exception leaves the method and the constructor.
                                m_StairArchStdLadderNewData.Add(strStatndard, StairArchStdLadderData);
                                m_StairArchStdLandData.Add(strStatndard, StairArchStdLandData);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }
            // Always true; any failure has already propagated.
            return bReadResult;
        }
        
        /// <summary>
        /// 加载文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadFile(string sNodeName, string sFilepath)
        {
            // Unlike LoadStairsRange, any failure here is caught and reported by returning false.
            bool bReadResult = true;

            try
            {
                XmlDocument doc = new XmlDocument();
                // A missing file or malformed XML is caught below and yields false.
                doc.Load(sFilepath);

                // 读取楼梯规范
                XmlNode node = LookforChildByName(AttributesValue.S_STR_STANDARD, doc);
                // When the standard block is absent, the list stays as it was and true is
                // returned.
                if (node != null)
                {
                    // Walks every child node, not just elements. A non-element child has null
                    // Attributes and makes the type read throw, which ends the walk with false.
                    for (XmlNode subnode = node.FirstChild; subnode != null; subnode = subnode.NextSibling)
                    {
                        // 建筑类型
                        StairArchStdBuildingType s = (StairArchStdBuildingType)Convert.ToInt32(subnode.Attributes[AttributesName.Name].Value);
                        // The Name attribute must be an integer. A non-numeric value throws and
                        // yields false, while an integer that matches none of the six types falls
                        // through to default and is skipped.
                        switch (s)
                        {
                            // 住宅建筑的楼梯
                            case StairArchStdBuildingType.SASBT_Residence:
                                // Entries are appended, never replaced. Calling LoadFile twice
                                // duplicates records, and getStairArchStdData then always returns
                                // the first one loaded.
                                m_StairArchStdDataList.Add(this.GetStairArchStdData_01(subnode, s));
                                break;
                            // 幼儿园楼梯
                            case StairArchStdBuildingType.SASBT_Kindergarten:
                                m_StairArchStdDataList.Add(this.GetStairArchStdData_02(subnode, s));
                                break;
                            // 中小学楼梯
                            case StairArchStdBuildingType.SASBT_MidLittleSchool:
                                m_StairArchStdDataList.Add(this.GetStairArchStdData_03(subnode, s));
                                break;
                            // 商业楼
                            case StairArchStdBuildingType.SASBT_Shop:
                                m_StairArchStdDataList.Add(this.GetStairArchStdData_04(subnode, s));
                                break;
                            // 病房
                            case StairArchStdBuildingType.SASBT_Hospital:
                                m_StairArchStdDataList.Add(this.GetStairArchStdData_05(subnode, s));
                                break;
                            // 老年人建筑
                            case StairArchStdBuildingType.SASBT_OldPeopleBuilding:
                                m_StairArchStdDataList.Add(this.GetStairArchStdData_06(subnode, s));
                                break;
                            // Unknown building types produce no record, and WriteFile will not
                            // write them back.
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is discarded. Records appended before the failing child stay in
                // the list, so a false result can leave a partial load.
                ex.ToString();
                bReadResult = false;
            }

            // True means every child was read; false means at least one child was not.
            return bReadResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildingTypeConvertorToSt(StairArchStdBuildingType o)
        {
            // Returns the enum member's name as text for the six known types and null for anything
            // else. The result ends up in the Statndard attribute on write.
            string value = null;

            switch (o)
            {
                case StairArchStdBuildingType.SASBT_Residence:
                    {
                        value = "SASBT_Residence";
                        break;
                    }
                case StairArchStdBuildingType.SASBT_Kindergarten:
                    {
                        value = "SASBT_Kindergarten";
                        break;
                    }
                case StairArchStdBuildingType.SASBT_MidLittleSchool:
                    {
                        value = "SASBT_MidLittleSchool";
                        break;
                    }
                case StairArchStdBuildingType.SASBT_Shop:
                    {
                        value = "SASBT_Shop";
                        break;
                    }
                case StairArchStdBuildingType.SASBT_Hospital:
                    {
                        value = "SASBT_Hospital";
                        break;
                    }
                case StairArchStdBuildingType.SASBT_OldPeopleBuilding:
                    {
                        value = "SASBT_OldPeopleBuilding";
                        break;
                    }
            }

            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string LimitConditionConvertorToSt(StairArchStdLimitConditionType o)
        {
            // Covers the nine known limit types; any other value, including one cast from an
            // arbitrary integer in the file, yields null.
            string value = null;

            switch (o)
            {
                case StairArchStdLimitConditionType.SASLCT_PublicStair:
                    {
                        value = "SASLCT_PublicStair";
                        break;
                    }
                case StairArchStdLimitConditionType.SASLCT_IndoorStair:
                    {
                        value = "SASLCT_IndoorStair";
                        break;
                    }
                case StairArchStdLimitConditionType.SASLCT_SpecialEmergencyStair:
                    {
                        value = "SASLCT_SpecialEmergencyStair";
                        break;
                    }
                case StairArchStdLimitConditionType.SASLCT_OtherBuildStair:
                    {
                        value = "SASLCT_OtherBuildStair";
                        break;
                    }
                case StairArchStdLimitConditionType.SASLCT_ChildStair:
                    {
                        value = "SASLCT_ChildStair";
                        break;
                    }
                case StairArchStdLimitConditionType.SASLCT_SchoolStair:
                    {
                        value = "SASLCT_SchoolStair";
                        break;
                    }
                case StairArchStdLimitConditionType.SASLCT_BusinessPublicStair:
                    {
                        value = "SASLCT_BusinessPublicStair";
                        break;
                    }
                case StairArchStdLimitConditionType.SASLCT_SickroomStair:
                    {
                        value = "SASLCT_SickroomStair";
                        break;
                    }
                case StairArchStdLimitConditionType.SASLCT_BeadhouseStair:
                    {
                        value = "SASLCT_BeadhouseStair";
                        break;
                    }
            }

            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildingTypeConvertorToStNum(StairArchStdBuildingType o)
        {
            // Writes the enum's integer value in invariant digits. For example, a type whose value
            // is 3 becomes "3", which LoadFile parses back from the Name attribute.
            return ((int)o).ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string LimitConditionConvertorToStNum(StairArchStdLimitConditionType o)
        {
            // This numeric text becomes child 1 (or 7, 13, 17 for the residence block). LoadFile
            // reads it back as the limit type.
            return ((int)o).ToString();
        }

        /// <summary>
        /// 楼梯规范 - 类型转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private _StairArchStdBuildingType_01 _StairArchStdData_01Convertor(StairArchStdData o)
        {
            // All string fields start null. A null record returns this empty object, and any field
            // not matched below stays null.
            _StairArchStdBuildingType_01 StairArchStdBuildingType = new _StairArchStdBuildingType_01();

            if (o != null)
            {
                // 建筑的类型
                StairArchStdBuildingType.sType = BuildingTypeConvertorToSt(o.m_StairArchStdBuildType);
                // These two values become the block's Statndard and Name attributes, not child
                // elements.
                StairArchStdBuildingType.iTypeNum = BuildingTypeConvertorToStNum(o.m_StairArchStdBuildType);
                // There is no break, so every condition is visited. A later condition of the same
                // type overwrites earlier values, and conditions of other types are ignored.
                foreach (BaseStairArchStdLimitCondition StairArchStdCondition in o.m_ListStairArchStdCondition)
                {
                    // 一般来说都是户内楼梯或公共楼梯
                    if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_IndoorStair)
                    {
                        StairArchStdBuildingType.sHousegy_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iHousegy_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        // If the ladder data is not the in-home subtype, the type fields are still
                        // set but the four values stay null.
                        ResidenceIndoorStairArchStdLadderData StairArchStdLadderData = StairArchStdCondition.m_StairArchStdLadderData as ResidenceIndoorStairArchStdLadderData;
                        if (StairArchStdLadderData != null)
                        {
                            // "#.#" keeps at most one decimal and drops a leading zero. For
                            // example, 1100 gives "1100", 0.5 gives ".5", and 0 gives an empty
                            // string.
                            StairArchStdBuildingType.m_dHousegy_Pro01_Width = StairArchStdLadderData.m_dStairArchStdLadderNearSpaceWidth.ToString("#.#");
                            StairArchStdBuildingType.m_dHousegy_Pro02_Width = StairArchStdLadderData.m_dStairArchStdLadderTwoSideWidth.ToString("#.#");
                            StairArchStdBuildingType.m_dHousegy_Pro01_Height = StairArchStdLadderData.m_dStairArchStdTreadHeight.ToString("#.#");
                            // Tread width lands in a field named as a height. Only position
                            // matters: it is written as child 11, and LoadFile reads child 11 back
                            // as the in-home tread width.
                            StairArchStdBuildingType.m_dHousegy_Pro02_Height = StairArchStdLadderData.m_dStairArchStdTreadWidth.ToString("#.#");
                        }
                    }
                    else if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_PublicStair)
                    {
                        StairArchStdBuildingType.sPublicgy_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iPublicgy_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        ResidencePubicStairArchStdLadderData StairArchStdLadderData = StairArchStdCondition.m_StairArchStdLadderData as ResidencePubicStairArchStdLadderData;
                        if (StairArchStdLadderData != null)
                        {
                            StairArchStdBuildingType.m_dPublicgy_Pro01_Width = StairArchStdLadderData.m_dStairArchStdLadderSevenWidth.ToString("#.#");
                            StairArchStdBuildingType.m_dPublicgy_Pro02_Width = StairArchStdLadderData.m_dStairArchStdLadderSixWidth.ToString("#.#");
                            StairArchStdBuildingType.m_dPublicgy_Pro01_Height = StairArchStdLadderData.m_dStairArchStdTreadHeight.ToString("#.#");
                            StairArchStdBuildingType.m_dPublicgy_Pro02_Height = StairArchStdLadderData.m_dStairArchStdTreadWidth.ToString("#.#");
                            // Run clear height is taken from the public condition's ladder data
                            // and written as child 25.
                            StairArchStdBuildingType.m_dLimit_TDjg = StairArchStdLadderData.m_dStairArchStdLadderHeight.ToString("#.#");
                        }
                    }
                    else if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_SpecialEmergencyStair)
                    {
                        StairArchStdBuildingType.sGeneralgy_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iGeneralgy_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        // The third and fourth conditions use base ladder data, so only tread
                        // height and width are available.
                        BaseStairArchStdLadderData StairArchStdLadderData = StairArchStdCondition.m_StairArchStdLadderData;
                        if (StairArchStdLadderData != null)
                        {
                            StairArchStdBuildingType.m_dGeneralgy_Pro01_Height = StairArchStdLadderData.m_dStairArchStdTreadHeight.ToString("#.#");
                            StairArchStdBuildingType.m_dGeneralgy_Pro02_Height = StairArchStdLadderData.m_dStairArchStdTreadWidth.ToString("#.#");
                        }
                    }
                    else if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_OtherBuildStair)
                    {
                        StairArchStdBuildingType.sGeneralqt_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iGeneralqt_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        BaseStairArchStdLadderData StairArchStdLadderData = StairArchStdCondition.m_StairArchStdLadderData;
                        // Same pattern for the fourth condition, written as children 16 to 19.
                        if (StairArchStdLadderData != null)
                        {
                            StairArchStdBuildingType.m_dGeneralqt_Pro01_Height = StairArchStdLadderData.m_dStairArchStdTreadHeight.ToString("#.#");
                            StairArchStdBuildingType.m_dGeneralqt_Pro02_Height = StairArchStdLadderData.m_dStairArchStdTreadWidth.ToString("#.#");
                        }
                    }
                }

                // Only a ResidenceStairArchStdRailData fills the four rail fields; any other rail
                // type leaves them null.
                if (o.m_StairArchStdRailData as ResidenceStairArchStdRailData != null)
                {
                    ResidenceStairArchStdRailData StairArchStdLadderData = o.m_StairArchStdRailData as ResidenceStairArchStdRailData;

                    StairArchStdBuildingType.m_dLimit_Glhight = StairArchStdLadderData.m_dStairArchStdRailHight.ToString("#.#");
                    StairArchStdBuildingType.m_dLimit_Glspace = StairArchStdLadderData.m_dStairArchStdRailSpace.ToString("#.#");
                    StairArchStdBuildingType.m_dLimit_HLglhight = StairArchStdLadderData.m_dStairArchStdRailHorizontalLength.ToString("#.#");
                    StairArchStdBuildingType.m_dLimit_HLhight = StairArchStdLadderData.m_dStairArchStdRailHorizontalHight.ToString("#.#");
                }

                // 平台宽度
                StairArchStdBuildingType.m_dLimit_TJkd = o.m_StairArchStdLandData.m_dStairArchStdLandWidth.ToString("#.#");
                // Landing width and height are read with no null check on the landing, which
                // relies on GetStairArchStdData_01 always attaching it.
                StairArchStdBuildingType.m_dLimit_PTjg = o.m_StairArchStdLandData.m_dStairArchStdLandHeight.ToString("#.#");

                // The remark is passed through unformatted and becomes the last child.
                StairArchStdBuildingType.m_sLimit_Remark = o.m_sStairArchStdReMark;
            }

            // Returns the filled object, or the empty one for a null record.
            return StairArchStdBuildingType;
        }

        /// <summary>
        /// 楼梯规范 - 类型转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private _StairArchStdData_02 _StairArchStdData_02Convertor(StairArchStdData o)
        {
            // Only the first SASLCT_ChildStair condition is used, because the loop breaks on it.
            _StairArchStdData_02 StairArchStdBuildingType = new _StairArchStdData_02();

            if (o != null)
            {
                // 建筑的类型
                StairArchStdBuildingType.sType = BuildingTypeConvertorToSt(o.m_StairArchStdBuildType);
                StairArchStdBuildingType.iTypeNum = BuildingTypeConvertorToStNum(o.m_StairArchStdBuildType);
                foreach (BaseStairArchStdLimitCondition StairArchStdCondition in o.m_ListStairArchStdCondition)
                {
                    // 儿童楼梯踏步
                    if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_ChildStair)
                    {
                        StairArchStdBuildingType.sChildgy_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iChildgy_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        // The ladder data is dereferenced directly, so a matching condition must
                        // carry it, as GetStairArchStdData_02 guarantees.
                        StairArchStdBuildingType.m_dHousegy_Pro03_Height = StairArchStdCondition.m_StairArchStdLadderData.m_dStairArchStdTreadHeight.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro04_Width = StairArchStdCondition.m_StairArchStdLadderData.m_dStairArchStdTreadWidth.ToString("#.#");
                        break;
                    }
                }

                // 栏杆数据
                StairArchStdBuildingType.m_dLimit_Gl_Height = o.m_StairArchStdRailData.m_dStairArchStdRailHight.ToString("#.#");
                // Rail data is dereferenced without a check. GetStairArchStdData_02 always sets
                // it, but a record from another builder would throw here.
                StairArchStdBuildingType.m_dLimit_Gl_Space = o.m_StairArchStdRailData.m_dStairArchStdRailSpace.ToString("#.#");
                StairArchStdBuildingType.m_sLimit_Remark = o.m_sStairArchStdReMark;
            }

            return StairArchStdBuildingType;
        }

        /// <summary>
        /// 楼梯规范 - 类型转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private _StairArchStdData_03 _StairArchStdData_03Convertor(StairArchStdData o)
        {
            // Fills the school output from the first SASLCT_SchoolStair condition and the school
            // rail record.
            _StairArchStdData_03 StairArchStdBuildingType = new _StairArchStdData_03();

            if (o != null)
            {
                // 建筑的类型
                StairArchStdBuildingType.sType = BuildingTypeConvertorToSt(o.m_StairArchStdBuildType);
                StairArchStdBuildingType.iTypeNum = BuildingTypeConvertorToStNum(o.m_StairArchStdBuildType);
                foreach (BaseStairArchStdLimitCondition StairArchStdCondition in o.m_ListStairArchStdCondition)
                {
                    // 学校楼梯踏步
                    if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_SchoolStair)
                    {
                        StairArchStdBuildingType.sXxgy_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iXxgy_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        SchoolStairArchStdLadderData StairArchStdLadderData = StairArchStdCondition.m_StairArchStdLadderData as SchoolStairArchStdLadderData;
                        // The as-cast result is used unchecked. Ladder data of any other subtype
                        // gives null and a NullReferenceException; GetStairArchStdData_03 always
                        // supplies the school subtype.
                        StairArchStdBuildingType.m_dHousegy_Pro05_Width = StairArchStdLadderData.m_dStairArchStdLadderWidth.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro06_Height = StairArchStdLadderData.m_dStairArchStdSlope.ToString("#.#");
                        break;
                    }
                }

                // Rail values are filled only when the rail is the school subtype; otherwise those
                // five fields stay null.
                if (o.m_StairArchStdRailData as SchoolStairArchStdRailData != null)
                {
                    SchoolStairArchStdRailData StairArchStdLadderData = o.m_StairArchStdRailData as SchoolStairArchStdRailData;
                    StairArchStdBuildingType.m_dLimit_GlIndoorhight = StairArchStdLadderData.m_dStairArchStdIndoorRailHight.ToString("#.#");
                    StairArchStdBuildingType.m_dLimit_GlOutdoorhight = StairArchStdLadderData.m_dStairArchStdOutdoorRailHight.ToString("#.#");
                    StairArchStdBuildingType.m_dLimit_Glspace = StairArchStdLadderData.m_dStairArchStdRailSpace.ToString("#.#");
                    StairArchStdBuildingType.m_dLimit_HLglhight = StairArchStdLadderData.m_dStairArchStdRailHorizontalLength.ToString("#.#");
                    StairArchStdBuildingType.m_dLimit_HLhight = StairArchStdLadderData.m_dStairArchStdRailHorizontalHight.ToString("#.#");
                }

                StairArchStdBuildingType.m_sLimit_Remark = o.m_sStairArchStdReMark;
            }

            return StairArchStdBuildingType;
        }

        /// <summary>
        /// 楼梯规范 - 类型转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private _StairArchStdData_04 _StairArchStdData_04Convertor(StairArchStdData o)
        {
            // Fills the shop output from the first SASLCT_BusinessPublicStair condition and the
            // shop rail record.
            _StairArchStdData_04 StairArchStdBuildingType = new _StairArchStdData_04();

            if (o != null)
            {
                // 建筑的类型
                StairArchStdBuildingType.sType = BuildingTypeConvertorToSt(o.m_StairArchStdBuildType);
                StairArchStdBuildingType.iTypeNum = BuildingTypeConvertorToStNum(o.m_StairArchStdBuildType);
                foreach (BaseStairArchStdLimitCondition StairArchStdCondition in o.m_ListStairArchStdCondition)
                {
                    // 商业楼梯踏步
                    if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_BusinessPublicStair)
                    {
                        StairArchStdBuildingType.sSygy_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iSygy_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        BaseStairArchStdLadderData StairArchStdLadderData = StairArchStdCondition.m_StairArchStdLadderData;
                        // Base ladder data is enough here, because GetStairArchStdData_04 stores
                        // run width on it directly.
                        StairArchStdBuildingType.m_dHousegy_Pro04_Width = StairArchStdLadderData.m_dStairArchStdLadderWidth.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro05_Height = StairArchStdLadderData.m_dStairArchStdTreadHeight.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro06_Width = StairArchStdLadderData.m_dStairArchStdTreadWidth.ToString("#.#");
                        break;
                    }
                }

                // The two rail heights are filled only for a ShopStairArchStdRailData.
                if (o.m_StairArchStdRailData as ShopStairArchStdRailData != null)
                {
                    ShopStairArchStdRailData StairArchStdLadderData = o.m_StairArchStdRailData as ShopStairArchStdRailData;
                    StairArchStdBuildingType.m_dLimit_GlIndoorhight = StairArchStdLadderData.m_dStairArchStdIndoorRailHight.ToString("#.#");
                    StairArchStdBuildingType.m_dLimit_GlOutdoorhight = StairArchStdLadderData.m_dStairArchStdOutdoorRailHight.ToString("#.#");
                }

                StairArchStdBuildingType.m_sLimit_Remark = o.m_sStairArchStdReMark;
            }

            return StairArchStdBuildingType;
        }

        /// <summary>
        /// 楼梯规范 - 类型转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private _StairArchStdData_05 _StairArchStdData_05Convertor(StairArchStdData o)
        {
            // Fills the hospital output from the first SASLCT_SickroomStair condition and the
            // landing.
            _StairArchStdData_05 StairArchStdBuildingType = new _StairArchStdData_05();

            if (o != null)
            {
                // 建筑的类型
                StairArchStdBuildingType.sType = BuildingTypeConvertorToSt(o.m_StairArchStdBuildType);
                StairArchStdBuildingType.iTypeNum = BuildingTypeConvertorToStNum(o.m_StairArchStdBuildType);
                foreach (BaseStairArchStdLimitCondition StairArchStdCondition in o.m_ListStairArchStdCondition)
                {
                    // 病房楼梯踏步
                    if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_SickroomStair)
                    {
                        StairArchStdBuildingType.sBfgy_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iBfgy_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        BaseStairArchStdLadderData StairArchStdLadderData = StairArchStdCondition.m_StairArchStdLadderData;
                        // Run width, tread height and tread width become children 2, 3 and 4.
                        StairArchStdBuildingType.m_dHousegy_Pro07_Width = StairArchStdLadderData.m_dStairArchStdLadderWidth.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro08_Height = StairArchStdLadderData.m_dStairArchStdTreadHeight.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro09_Width = StairArchStdLadderData.m_dStairArchStdTreadWidth.ToString("#.#");
                        break;
                    }
                }

                // 平台宽度
                StairArchStdBuildingType.m_dLimit_TJkd = o.m_StairArchStdLandData.m_dStairArchStdLandWidth.ToString("#.#");

                // The landing width was read just before with no null check, which relies on
                // GetStairArchStdData_05 always setting the landing.
                StairArchStdBuildingType.m_sLimit_Remark = o.m_sStairArchStdReMark;
            }

            return StairArchStdBuildingType;
        }

        /// <summary>
        /// 楼梯规范 - 类型转换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private _StairArchStdData_06 _StairArchStdData_06Convertor(StairArchStdData o)
        {
            // Fills the elderly-building output from the first SASLCT_BeadhouseStair condition
            // only; there is no landing or rail for this type.
            _StairArchStdData_06 StairArchStdBuildingType = new _StairArchStdData_06();

            if (o != null)
            {
                // 建筑的类型
                StairArchStdBuildingType.sType = BuildingTypeConvertorToSt(o.m_StairArchStdBuildType);
                StairArchStdBuildingType.iTypeNum = BuildingTypeConvertorToStNum(o.m_StairArchStdBuildType);
                foreach (BaseStairArchStdLimitCondition StairArchStdCondition in o.m_ListStairArchStdCondition)
                {
                    // 老年人楼梯踏步
                    if (StairArchStdCondition.m_StairArchStdLimitType == StairArchStdLimitConditionType.SASLCT_BeadhouseStair)
                    {
                        StairArchStdBuildingType.sLnrgy_Type = LimitConditionConvertorToSt(StairArchStdCondition.m_StairArchStdLimitType);
                        StairArchStdBuildingType.iLnrgy_TypeNum = LimitConditionConvertorToStNum(StairArchStdCondition.m_StairArchStdLimitType);
                        // The as-cast result is used unchecked, so the ladder data must be
                        // OldStairArchStdLadderData, as GetStairArchStdData_06 supplies.
                        OldStairArchStdLadderData StairArchStdLadderData = StairArchStdCondition.m_StairArchStdLadderData as OldStairArchStdLadderData;
                        StairArchStdBuildingType.m_dHousegy_Pro01_Width = StairArchStdLadderData.m_dStairArchStdLadderWidth.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro02_Height = StairArchStdLadderData.m_dStairArchStdTreadHomeHeight.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro03_Width = StairArchStdLadderData.m_dStairArchStdTreadHomeWidth.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro04_Height = StairArchStdLadderData.m_dStairArchStdTreadPublicHeight.ToString("#.#");
                        StairArchStdBuildingType.m_dHousegy_Pro05_Width = StairArchStdLadderData.m_dStairArchStdTreadPublicWidth.ToString("#.#");
                        break;
                    }
                }

                // 说明
                StairArchStdBuildingType.m_sLimit_Remark = o.m_sStairArchStdReMark;
            }

            // Returns the filled object, or the empty one for a null record.
            return StairArchStdBuildingType;
        }

        /// <summary>
        /// 生成属性节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlNode CreatePropertyItem(string sValue, string sPropertyName, XmlDocument xmlDoc)
        {
            // The element name must be a valid XML name, otherwise CreateElement throws
            // XmlException. Field names always qualify.
            XmlElement xmlElement = xmlDoc.CreateElement(sPropertyName);
            xmlElement.InnerText = sValue;
            // The element is returned unattached; the caller appends it.
            return xmlElement;
        }

        /// <summary>
        /// 创建住宅节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateStairArchResStdNode(ref XmlNode node, StairArchStdData o, XmlDocument doc)
        {
            // Only this residence writer skips a null record. The other five writers rely on
            // WriteFile passing list entries.
            if (o != null)
            {
                // 住宅建筑的楼梯踏步
                _StairArchStdBuildingType_01 StairArchStdData01Convertor = this._StairArchStdData_01Convertor(o);
                // All six writers use the same element name. The blocks differ only in their
                // attributes: Statndard holds the type name and Name holds the number that
                // LoadFile parses.
                XmlNode nStairArchStdNode = doc.CreateElement(AttributesValue.S_STR_RESIDENCE);

                XmlAttribute xaType = doc.CreateAttribute(AttributesName.Statndard);
                xaType.Value = StairArchStdData01Convertor.sType;
                XmlAttribute xaArchStdTypeName = doc.CreateAttribute(AttributesName.Name);
                xaArchStdTypeName.Value = StairArchStdData01Convertor.iTypeNum;
                nStairArchStdNode.Attributes.SetNamedItem(xaType);
                nStairArchStdNode.Attributes.SetNamedItem(xaArchStdTypeName);

                // 添加节点,并获取
                XmlNode oStairArchStdLimitNode = node.AppendChild(nStairArchStdNode);

                // 按字段顺序生成属性节点并赋值
                if (oStairArchStdLimitNode != null)
                {
                    // iIndex moves one step per call, so the k-th child is named after the k-th
                    // field from GetFields(). The value, however, comes from the field named in
                    // the call. LoadFile ignores element names and reads by position, so this call
                    // order alone fixes what reads back.
                    int iIndex = 0;

                    // Child 0 holds the readable public type name. LoadFile skips it.
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.sPublicgy_Type, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    // Child 1 is the numeric public limit type, which LoadFile casts back to the
                    // enum.
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.iPublicgy_TypeNum, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dPublicgy_Pro01_Width, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dPublicgy_Pro02_Width, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dPublicgy_Pro01_Height, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dPublicgy_Pro02_Height, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    // Child 6 is skipped on load by the bare ++index after the public tread width.
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.sHousegy_Type, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.iHousegy_TypeNum, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dHousegy_Pro01_Width, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dHousegy_Pro02_Width, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dHousegy_Pro01_Height, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dHousegy_Pro02_Height, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    // Child 12 begins the third condition. Children 16 to 19 that follow describe
                    // the fourth.
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.sGeneralgy_Type, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.iGeneralgy_TypeNum, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dGeneralgy_Pro01_Height, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dGeneralgy_Pro02_Height, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.sGeneralqt_Type, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.iGeneralqt_TypeNum, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dGeneralqt_Pro01_Height, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dGeneralqt_Pro02_Height, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    // Children 20 to 27 hold the values shared by the whole building type, in the
                    // order LoadFile reads them.
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dLimit_Glhight, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dLimit_Glspace, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dLimit_TJkd, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dLimit_HLglhight, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dLimit_HLhight, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dLimit_TDjg, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_dLimit_PTjg, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                    // The 28th child (index 27) is the remark, which must stay last to match the
                    // reader.
                    oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData01Convertor.m_sLimit_Remark, StairArchStdData01Convertor.GetType().GetFields()[iIndex++].Name, doc));
                }
            }
        }

        /// <summary>
        /// 创建幼儿园节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateStairArchKidsStdNode(ref XmlNode node, StairArchStdData o, XmlDocument doc)
        {
            // 幼儿园儿童楼梯踏步
            _StairArchStdData_02 StairArchStdData02Convertor = this._StairArchStdData_02Convertor(o);
            // Builds the kindergarten block with the shared element name. Only its Name number
            // tells LoadFile to use the kindergarten reader.
            XmlNode nStairArchStdNode = doc.CreateElement(AttributesValue.S_STR_RESIDENCE);

            XmlAttribute xaType = doc.CreateAttribute(AttributesName.Statndard);
            xaType.Value = StairArchStdData02Convertor.sType;
            XmlAttribute xaArchStdTypeName = doc.CreateAttribute(AttributesName.Name);
            xaArchStdTypeName.Value = StairArchStdData02Convertor.iTypeNum;
            nStairArchStdNode.Attributes.SetNamedItem(xaType);
            nStairArchStdNode.Attributes.SetNamedItem(xaArchStdTypeName);

            // 添加节点,并获取
            XmlNode oStairArchStdLimitNode = node.AppendChild(nStairArchStdNode);
            if (oStairArchStdLimitNode != null)
            {
                // Seven children: name, limit number, tread height, tread width, rail height, rail
                // spacing, remark, matching GetStairArchStdData_02's reads.
                int iIndex = 0;
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData02Convertor.sChildgy_Type, StairArchStdData02Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData02Convertor.iChildgy_TypeNum, StairArchStdData02Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData02Convertor.m_dHousegy_Pro03_Height, StairArchStdData02Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData02Convertor.m_dHousegy_Pro04_Width, StairArchStdData02Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData02Convertor.m_dLimit_Gl_Height, StairArchStdData02Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData02Convertor.m_dLimit_Gl_Space, StairArchStdData02Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData02Convertor.m_sLimit_Remark, StairArchStdData02Convertor.GetType().GetFields()[iIndex++].Name, doc));
            }
        }

        /// <summary>
        /// 创建中小学节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateStairArchSchoolStdNode(ref XmlNode node, StairArchStdData o, XmlDocument doc)
        {
            // 中小学楼梯踏步数
            _StairArchStdData_03 StairArchStdData03Convertor = this._StairArchStdData_03Convertor(o);
            // Builds the school block; only the Name number distinguishes it on reload.
            XmlNode nStairArchStdNode = doc.CreateElement(AttributesValue.S_STR_RESIDENCE);

            XmlAttribute xaType = doc.CreateAttribute(AttributesName.Statndard);
            xaType.Value = StairArchStdData03Convertor.sType;
            XmlAttribute xaArchStdTypeName = doc.CreateAttribute(AttributesName.Name);
            xaArchStdTypeName.Value = StairArchStdData03Convertor.iTypeNum;
            nStairArchStdNode.Attributes.SetNamedItem(xaType);
            nStairArchStdNode.Attributes.SetNamedItem(xaArchStdTypeName);

            // 添加节点,并获取
            XmlNode oStairArchStdLimitNode = node.AppendChild(nStairArchStdNode);
            if (oStairArchStdLimitNode != null)
            {
                // Ten children, in the order GetStairArchStdData_03 reads them: name, number, run
                // width, slope, indoor rail, outdoor rail, spacing, horizontal length, horizontal
                // height, remark.
                int iIndex = 0;
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.sXxgy_Type, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.iXxgy_TypeNum, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.m_dHousegy_Pro05_Width, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.m_dHousegy_Pro06_Height, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.m_dLimit_GlIndoorhight, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.m_dLimit_GlOutdoorhight, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.m_dLimit_Glspace, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.m_dLimit_HLglhight, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.m_dLimit_HLhight, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData03Convertor.m_sLimit_Remark, StairArchStdData03Convertor.GetType().GetFields()[iIndex++].Name, doc));
            }
        }

        /// <summary>
        /// 创建商店节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateStairArchShopStdNode(ref XmlNode node, StairArchStdData o, XmlDocument doc)
        {
            // 商铺楼梯踏步数
            _StairArchStdData_04 StairArchStdData04Convertor = this._StairArchStdData_04Convertor(o);
            // Builds the shop block; only the Name number distinguishes it on reload.
            XmlNode nStairArchStdNode = doc.CreateElement(AttributesValue.S_STR_RESIDENCE);

            XmlAttribute xaType = doc.CreateAttribute(AttributesName.Statndard);
            xaType.Value = StairArchStdData04Convertor.sType;
            XmlAttribute xaArchStdTypeName = doc.CreateAttribute(AttributesName.Name);
            xaArchStdTypeName.Value = StairArchStdData04Convertor.iTypeNum;
            nStairArchStdNode.Attributes.SetNamedItem(xaType);
            nStairArchStdNode.Attributes.SetNamedItem(xaArchStdTypeName);

            // 添加节点,并获取
            XmlNode oStairArchStdLimitNode = node.AppendChild(nStairArchStdNode);
            if (oStairArchStdLimitNode != null)
            {
                // Eight children: name, number, run width, tread height, tread width, indoor rail,
                // outdoor rail, remark.
                int iIndex = 0;
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData04Convertor.sSygy_Type, StairArchStdData04Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData04Convertor.iSygy_TypeNum, StairArchStdData04Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData04Convertor.m_dHousegy_Pro04_Width, StairArchStdData04Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData04Convertor.m_dHousegy_Pro05_Height, StairArchStdData04Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData04Convertor.m_dHousegy_Pro06_Width, StairArchStdData04Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData04Convertor.m_dLimit_GlIndoorhight, StairArchStdData04Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData04Convertor.m_dLimit_GlOutdoorhight, StairArchStdData04Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData04Convertor.m_sLimit_Remark, StairArchStdData04Convertor.GetType().GetFields()[iIndex++].Name, doc));
            }
        }

        /// <summary>
        /// 创建病房节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateStairArchBfgyStdNode(ref XmlNode node, StairArchStdData o, XmlDocument doc)
        {
            // 病房楼梯踏步数
            _StairArchStdData_05 StairArchStdData05Convertor = this._StairArchStdData_05Convertor(o);
            // Builds the hospital block; only the Name number distinguishes it on reload.
            XmlNode nStairArchStdNode = doc.CreateElement(AttributesValue.S_STR_RESIDENCE);

            XmlAttribute xaType = doc.CreateAttribute(AttributesName.Statndard);
            xaType.Value = StairArchStdData05Convertor.sType;
            XmlAttribute xaArchStdTypeName = doc.CreateAttribute(AttributesName.Name);
            xaArchStdTypeName.Value = StairArchStdData05Convertor.iTypeNum;
            nStairArchStdNode.Attributes.SetNamedItem(xaType);
            nStairArchStdNode.Attributes.SetNamedItem(xaArchStdTypeName);

            // 添加节点,并获取
            XmlNode oStairArchStdLimitNode = node.AppendChild(nStairArchStdNode);
            if (oStairArchStdLimitNode != null)
            {
                // Seven children: name, number, run width, tread height, tread width, landing
                // width, remark.
                int iIndex = 0;
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData05Convertor.sBfgy_Type, StairArchStdData05Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData05Convertor.iBfgy_TypeNum, StairArchStdData05Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData05Convertor.m_dHousegy_Pro07_Width, StairArchStdData05Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData05Convertor.m_dHousegy_Pro08_Height, StairArchStdData05Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData05Convertor.m_dHousegy_Pro09_Width, StairArchStdData05Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData05Convertor.m_dLimit_TJkd, StairArchStdData05Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData05Convertor.m_sLimit_Remark, StairArchStdData05Convertor.GetType().GetFields()[iIndex++].Name, doc));
            }
        }

        /// <summary>
        /// 创建老年人建筑节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateStairArchLnrgyStdNode(ref XmlNode node, StairArchStdData o, XmlDocument doc)
        {
            // 老年人建筑楼梯踏步数
            _StairArchStdData_06 StairArchStdData06Convertor = this._StairArchStdData_06Convertor(o);
            // Builds the elderly-building block; only the Name number distinguishes it on reload.
            XmlNode nStairArchStdNode = doc.CreateElement(AttributesValue.S_STR_RESIDENCE);

            XmlAttribute xaType = doc.CreateAttribute(AttributesName.Statndard);
            xaType.Value = StairArchStdData06Convertor.sType;
            XmlAttribute xaArchStdTypeName = doc.CreateAttribute(AttributesName.Name);
            xaArchStdTypeName.Value = StairArchStdData06Convertor.iTypeNum;
            nStairArchStdNode.Attributes.SetNamedItem(xaType);
            nStairArchStdNode.Attributes.SetNamedItem(xaArchStdTypeName);

            // 添加节点,并获取
            XmlNode oStairArchStdLimitNode = node.AppendChild(nStairArchStdNode);
            if (oStairArchStdLimitNode != null)
            {
                // Eight children: name, number, run width, home tread height and width, public
                // tread height and width, remark.
                int iIndex = 0;
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData06Convertor.sLnrgy_Type, StairArchStdData06Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData06Convertor.iLnrgy_TypeNum, StairArchStdData06Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData06Convertor.m_dHousegy_Pro01_Width, StairArchStdData06Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData06Convertor.m_dHousegy_Pro02_Height, StairArchStdData06Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData06Convertor.m_dHousegy_Pro03_Width, StairArchStdData06Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData06Convertor.m_dHousegy_Pro04_Height, StairArchStdData06Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData06Convertor.m_dHousegy_Pro05_Width, StairArchStdData06Convertor.GetType().GetFields()[iIndex++].Name, doc));
                oStairArchStdLimitNode.AppendChild(CreatePropertyItem(StairArchStdData06Convertor.m_sLimit_Remark, StairArchStdData06Convertor.GetType().GetFields()[iIndex++].Name, doc));
            }
        }

        /// <summary>
        /// 写文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool WriteFile(string sNodeName, string sFilepath)
        {
            // The result stays false unless the file is actually saved.
            bool bWriteResult = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                // The file must already exist and parse. Failures are caught below and yield
                // false.
                doc.Load(sFilepath);
                // Writing happens only when no block with this name exists. If one exists, the
                // method returns false and leaves the file untouched. The new block is always
                // named S_STR_STANDARD, so when sNodeName is that value, a second call finds the
                // first block and writes nothing.
                XmlNode oFindeNode = this.LookforChildByName(sNodeName, doc);
                if (oFindeNode == null)
                {
                    // The new block's element name is S_STR_PROJECT, and its Name attribute is
                    // what LookforChildByName matches on later.
                    oFindeNode = doc.CreateElement(AttributesValue.S_STR_PROJECT);

                    if (oFindeNode != null)
                    {
                        XmlAttribute xaName = doc.CreateAttribute(AttributesName.Name);
                        xaName.Value = AttributesValue.S_STR_STANDARD;
                        oFindeNode.Attributes.SetNamedItem(xaName);

                        // Records are written in the order LoadFile appended them, one block each.
                        // An empty list writes an empty block.
                        foreach (StairArchStdData StairArchStdData in m_StairArchStdDataList)
                        {
                            switch (StairArchStdData.m_StairArchStdBuildType)
                            {
                                // 住宅建筑及楼梯踏步
                                case StairArchStdBuildingType.SASBT_Residence:
                                    {
                                        this.CreateStairArchResStdNode(ref oFindeNode, StairArchStdData, doc);
                                        break;
                                    }
                                // 幼儿园
                                case StairArchStdBuildingType.SASBT_Kindergarten:
                                    {
                                        this.CreateStairArchKidsStdNode(ref oFindeNode, StairArchStdData, doc);
                                        break;
                                    }
                                // 中小学楼梯
                                case StairArchStdBuildingType.SASBT_MidLittleSchool:
                                    {
                                        this.CreateStairArchSchoolStdNode(ref oFindeNode, StairArchStdData, doc);
                                        break;
                                    }
                                // 商铺楼梯
                                case StairArchStdBuildingType.SASBT_Shop:
                                    {
                                        this.CreateStairArchShopStdNode(ref oFindeNode, StairArchStdData, doc);
                                        break;
                                    }
                                // 病房楼梯
                                case StairArchStdBuildingType.SASBT_Hospital:
                                    {
                                        this.CreateStairArchBfgyStdNode(ref oFindeNode, StairArchStdData, doc);
                                        break;
                                    }
                                // 老年人楼梯
                                case StairArchStdBuildingType.SASBT_OldPeopleBuilding:
                                    {
                                        this.CreateStairArchLnrgyStdNode(ref oFindeNode, StairArchStdData, doc);
                                        break;
                                    }
                                default:
                                    {
                                        break;
                                    }
                            }
                        }

                        // The block is attached to the root only after all children are built. The
                        // save then overwrites the source file in place.
                        doc.DocumentElement.AppendChild(oFindeNode);
                        doc.Save(sFilepath);
                        bWriteResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is discarded, so any failure shows only as the false result.
                ex.ToString();
            }

            // True only after a successful save.
            return bWriteResult;
        }

        /// <summary>
        /// 写错误表达式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ErrorMessage_Remark(string sCondition, string sCondition01, string sMessage, string strMessage)
        {
            // The fourth argument goes right after S_MSG_REMARK_BEGIN, ahead of the other three.
            // For example, the tread-depth check passes S_MSG_REMARK_END fourth, giving begin, end
            // text, label, comparison, then value.
            return S_MSG_REMARK_BEGIN + strMessage + sCondition + sCondition01 + sMessage;
        }

        /// <summary>
        /// 写错误表达式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ErrorMessage_Flag(string sCondition, string sCondition01, string sMessage, string sCondition02, bool bLimitFlag = false, string strMessage = "")
        {
            // Builds the message for the clear-height, rail and slope checks.
            string strErrorMessage = "";
            if (bLimitFlag)
            {
                // In limit mode sCondition is dropped, and the text starts with S_MSG_LIMIT_BEGIN.
                strErrorMessage = S_MSG_LIMIT_BEGIN + sCondition01 + sMessage + sCondition02;
            }
            else
            {
                // In standard mode sCondition, either a range key or the record name
                // "StairArchStd", is wrapped between S_MSG_STANDARD_BEGIN and S_MSG_STANDARD_END.
                strErrorMessage = S_MSG_STANDARD_BEGIN + sCondition + S_MSG_STANDARD_END + sCondition01 + sMessage + sCondition02;
            }

            return strErrorMessage;
        }

        /// <summary>
        /// 获取楼梯规范数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StairArchStdData getStairArchStdData(StairArchStdBuildingType strBuildingType)
        {
            // Linear search of the loaded list. It returns the first record of the given building
            // type, or null when LoadFile has not supplied one.
            StairArchStdData StairArchStdData = null;

            foreach (StairArchStdData ResidenceStairArchStd in m_StairArchStdDataList)
            {
                if (ResidenceStairArchStd.m_StairArchStdBuildType == strBuildingType)
                {
                    StairArchStdData = ResidenceStairArchStd;
                    break;
                }
            }

            // A null result is handled by each caller; some check for it and some do not.
            return StairArchStdData;
        }

        /// <summary>
        /// 获取楼梯规范限制条件数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BaseStairArchStdLimitCondition getStairArchStdData(StairArchStdBuildingType strBuildingType, StairArchStdLimitConditionType strLimitType, ref string strProjectName)
        {
            // Finds a record's condition of one limit type and reports the record name through the
            // ref parameter.
            BaseStairArchStdLimitCondition StairArchStdLimitCondition = null;

            StairArchStdData StairArchStdData = getStairArchStdData(strBuildingType);

            // The record is dereferenced unchecked, so the building type must already be loaded,
            // or this throws NullReferenceException.
            strProjectName = StairArchStdData.m_sArchStdName;

            foreach (BaseStairArchStdLimitCondition ResidenceStairArchStd in StairArchStdData.m_ListStairArchStdCondition)
            {
                if (ResidenceStairArchStd.m_StairArchStdLimitType == strLimitType)
                {
                    StairArchStdLimitCondition = ResidenceStairArchStd;
                    break;
                }
            }

            // Returns the first condition of the requested type, or null if the record has none.
            return StairArchStdLimitCondition;
        }

        /// <summary>
        /// 检查楼梯踏步深度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairTreadDepth(string strUsingRange, double dTreadDepth, ref string sMsg)
        {
            // The range key must exist in the table loaded at construction, or the indexer throws
            // KeyNotFoundException.
            bool bTreadDepth = true;

            double dStairArchStdTreadDepth = m_StairArchStdLadderNewData[strUsingRange].m_dStairArchStdTreadDepth;
            // The stored depth is a minimum. For example, with 260 stored, 259 fails and 260
            // passes. On a pass, sMsg keeps whatever the caller passed in, unlike the clear-height
            // and rail checks, which set "1".
            if (dTreadDepth < dStairArchStdTreadDepth)
            {
                bTreadDepth = false;
                sMsg = ErrorMessage_Remark(S_MSG_TREAD_DEPTH, S_MSG_LestThan, dStairArchStdTreadDepth.ToString("#.#"), S_MSG_REMARK_END);
            }

            return bTreadDepth;
        }

        /// <summary>
        /// 检查楼梯踏步高度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairTreadHeight(string strUsingRange, double dTreadHeight, ref string sMsg)
        {
            bool bTreadHeight = true;

            // Reads the stored tread-height maximum for this range; a missing key throws
            // KeyNotFoundException.
            double dStairArchStdTreadHeight = m_StairArchStdLadderNewData[strUsingRange].m_dStairArchStdTreadHeight;
            // The stored height is a maximum. For example, with 175 stored, 176 fails and 175
            // passes.
            if (dTreadHeight > dStairArchStdTreadHeight)
            {
                bTreadHeight = false;
                sMsg = ErrorMessage_Remark(S_MSG_TREAD_HEIGHT, S_MSG_GreaterThan, dStairArchStdTreadHeight.ToString("#.#"), S_MSG_REMARK_END);
            }

            return bTreadHeight;
        }

        /// <summary>
        /// 检查梯段宽度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairsRunWidth(string strUsingRange, double runWidth, ref string sMsg)
        {
            bool bTreadWidth = true;

            // Compares the run width against the range's minimum ladder width. The local is named
            // as a tread width, but it holds the run width.
            double dStairArchStdTreadWidth = m_StairArchStdLadderNewData[strUsingRange].m_dStairArchStdLadderWidth;
            // The run width is a minimum. For example, with 1100 stored, 1099 fails.
            if (runWidth < dStairArchStdTreadWidth)
            {
                bTreadWidth = false;
                sMsg = ErrorMessage_Remark(S_MSG_STARIRDELSPACE_WIDTH, S_MSG_LestThan, dStairArchStdTreadWidth.ToString("#.#"), S_MSG_REMARK_END);
            }

            return bTreadWidth;
        }

        /// <summary>
        /// 检查楼梯平台宽度 ---- 不小于梯段宽度，且不小于规范值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairsLandWidth(string strUsingRange, double LandWidth, double runWidth, ref string sMsg)
        {
            bool bLandWidth = true;

            // Reads the landing minimum for this range; it is 0 for entries with only three
            // children.
            double dStairArchStdLandWidth = m_StairArchStdLandData[strUsingRange].m_dStairArchStdLandWidth;

            // 规范数据为0 判断规则
            if (dStairArchStdLandWidth < 0.0001)
            {
                // With no landing minimum in the standard, the landing only has to be at least as
                // wide as the run. For example, run 1100 and landing 1000 fails.
                if (LandWidth < runWidth)
                {
                    bLandWidth = false;
                    sMsg = S_MSG_LandWidth_Empty;
                }
            }
            else
            {
                // Both limits apply. For example, with 1200 stored, landing 1150 and run 1100 fail
                // on the standard, and landing 1250 with run 1300 fails on the run.
                if (LandWidth < dStairArchStdLandWidth || LandWidth < runWidth)
                {
                    bLandWidth = false;
                    // 梯段宽度为0时只按规范值提示
                    if (runWidth < 0.0001)
                    {
                        // With a zero run width, only the standard value is quoted, followed by
                        // the millimetre unit.
                        sMsg = ErrorMessage_Remark(S_MSG_LandWidth_Width, S_MSG_LestThan, dStairArchStdLandWidth.ToString("#.#"), S_MSG_EnUnit_mm);
                    }
                    else
                    {
                        // With a nonzero run width, the message cites both the run-width rule and
                        // the standard value.
                        sMsg = ErrorMessage_Remark(S_MSG_LandWidth_Width, S_MSG_LandWidth_TreadWidth, dStairArchStdLandWidth.ToString("#.#"), S_MSG_EnUnit_mm);
                    }

                }
            }

            return bLandWidth;
        }

        /// <summary>
        /// 检查梯跑的梯段踏步数 3到18之间
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairsSingleRunTreadNum(double TreadNum, ref string sMsg)
        {
            bool bTreadNum = true;

            // Both ends are inclusive: 3 and 18 pass, 2 and 19 fail. Fractional counts such as 2.5
            // also fail. The range is fixed in code, not read from the file.
            if (TreadNum < 3 || TreadNum > 18)
            {
                bTreadNum = false;
                sMsg = S_Msg_ErrestThanTHZS;
            }

            return bTreadNum;
        }

        /// <summary>
        /// 检查楼梯平台净高
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairLandHeight(string strUsingRange, double dLandHeight, ref string sMsg, int iflg = 0)
        {
            // Uses the single clear-height record. strUsingRange is used only as text in the
            // message, not for a lookup.
            bool bLandHeight = true;
            string Standardtxt = strUsingRange;

            // 楼梯净高
            double dStairArchStdLandHeight = StairsClearHeightData.m_dStairArchStdLandHeightMin;
            // iflg 1 selects the landing maximum as the bound; any other value keeps the minimum.
            // In both cases the measured height must not be below the chosen value.
            if (1 == iflg)
            {
                dStairArchStdLandHeight = StairsClearHeightData.m_dStairArchStdLandHeightMax;
            }
            if (dLandHeight < dStairArchStdLandHeight)
            {
                bLandHeight = false;
                // Standard-mode message naming the range and the landing clear-height rule.
                sMsg = ErrorMessage_Flag(Standardtxt, S_Msg_STARIRLXJG_PLATFORM, S_MSG_LestThan, dStairArchStdLandHeight.ToString("#.#"));
            }
            else
            {
                // "1" marks a pass for the clear-height and rail checks.
                sMsg = "1";
            }

            return bLandHeight;
        }

        /// <summary>
        /// 检查楼梯梯段垂直投影净高
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairLadderHeight(string strUsingRange, double dLadderHeight, ref string sMsg)
        {
            // Compares against the run clear height from the single clear-height record; the range
            // text only appears in the message.
            bool bLadderHeight = true;

            string Standardtxt = strUsingRange;

            // 楼梯净高
            if (dLadderHeight < StairsClearHeightData.m_dStairArchStdLadderHeight)
            {
                bLadderHeight = false;
                sMsg = ErrorMessage_Flag(Standardtxt, S_Msg_STARIRLXJG_CDJG_WTTY, S_MSG_LestThan, StairsClearHeightData.m_dStairArchStdLadderHeight.ToString("#.#"));
            }
            else
            {
                sMsg = "1";
            }

            return bLadderHeight;
        }

        /// <summary>
        /// 检查楼梯扶手高度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairRailHeight(StairArchStdBuildingType buildType, double dHeight, ref string sMsg)
        {
            // Rail height applies only to residences and kindergartens; the other four types
            // answer "1". An unlisted type, or a missing record, leaves sMsg unchanged and returns
            // true.
            bool bRailHeight = true;

            // 获取规范数据
            StairArchStdData StairArchStdData = getStairArchStdData(buildType);
            switch (buildType)
            {
                // 住宅建筑及楼梯踏步
                case StairArchStdBuildingType.SASBT_Residence:
                    {
                        if (StairArchStdData != null)
                        {
                            // For residences the stored height is a minimum. For example, with
                            // 1050 stored, 1000 fails.
                            if (dHeight < StairArchStdData.m_StairArchStdRailData.m_dStairArchStdRailHight)
                            {
                                bRailHeight = false;
                                sMsg = ErrorMessage_Flag(StairArchStdData.m_sArchStdName, S_MSG_STARIRLKGD_WWLGD, S_MSG_LestThan, StairArchStdData.m_StairArchStdRailData.m_dStairArchStdRailHight.ToString("#.#"));
                            }
                            else
                            {
                                sMsg = "1";
                            }
                        }

                        break;
                    }
                // 幼儿园
                case StairArchStdBuildingType.SASBT_Kindergarten:
                    {
                        if (StairArchStdData != null)
                        {
                            // For kindergartens the stored rail height is a maximum: a taller rail
                            // fails. For example, with 600 stored, 650 fails.
                            if (dHeight > StairArchStdData.m_StairArchStdRailData.m_dStairArchStdRailHight)
                            {
                                bRailHeight = false;
                                sMsg = ErrorMessage_Flag(StairArchStdData.m_sArchStdName, S_MSG_STARIRLKGD_WWLGD, S_MSG_GreaterThan, StairArchStdData.m_StairArchStdRailData.m_dStairArchStdRailHight.ToString("#.#"));
                            }
                            else
                            {
                                sMsg = "1";
                            }
                        }

                        break;
                    }
                // 中小学楼梯
                case StairArchStdBuildingType.SASBT_MidLittleSchool:
                // 商铺楼梯
                case StairArchStdBuildingType.SASBT_Shop:
                // 病房楼梯
                case StairArchStdBuildingType.SASBT_Hospital:
                // 老年人楼梯
                case StairArchStdBuildingType.SASBT_OldPeopleBuilding:
                    {
                        // These four types answer "1" without reading any rail data, which is why
                        // hospitals and elderly buildings can have no rail record.
                        sMsg = "1";
                        break;
                    }
                default:
                    break;
            }


            return bRailHeight;
        }

        /// <summary>
        /// 检查室内楼梯扶手高度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairRailIndoorHeight(StairArchStdBuildingType buildType, double dHeight, ref string sMsg)
        {
            // Indoor rail height applies only to schools and shops. There is no null check on the
            // record, so those types must be loaded first.
            bool bRailHeight = true;

            // 获取规范数据
            StairArchStdData StairArchStdData = getStairArchStdData(buildType);
            switch (buildType)
            {
                // 中小学楼梯
                case StairArchStdBuildingType.SASBT_MidLittleSchool:
                    {
                        // The cast result is used unchecked; GetStairArchStdData_03 always stores
                        // the school rail subtype.
                        SchoolStairArchStdRailData StairArchStdLadderData = StairArchStdData.m_StairArchStdRailData as SchoolStairArchStdRailData;
                        if (dHeight < StairArchStdLadderData.m_dStairArchStdIndoorRailHight)
                        {
                            bRailHeight = false;
                            sMsg = ErrorMessage_Flag(StairArchStdData.m_sArchStdName, S_MSG_STARIRLKGD_SNLTGD, S_MSG_LestThan, StairArchStdLadderData.m_dStairArchStdIndoorRailHight.ToString("#.#"));
                        }
                        else
                        {
                            sMsg = "1";
                        }

                        break;
                    }
                // 商铺楼梯
                case StairArchStdBuildingType.SASBT_Shop:
                    {
                        // Same minimum rule for shops, using the ShopStairArchStdRailData that
                        // GetStairArchStdData_04 stores.
                        ShopStairArchStdRailData StairArchStdLadderData = StairArchStdData.m_StairArchStdRailData as ShopStairArchStdRailData;
                        if (dHeight < StairArchStdLadderData.m_dStairArchStdIndoorRailHight)
                        {
                            bRailHeight = false;
                            sMsg = ErrorMessage_Flag(StairArchStdData.m_sArchStdName, S_MSG_STARIRLKGD_SNLTGD, S_MSG_LestThan, StairArchStdLadderData.m_dStairArchStdIndoorRailHight.ToString("#.#"));
                        }
                        else
                        {
                            sMsg = "1";
                        }

                        break;
                    }
                // 住宅建筑及楼梯踏步
                case StairArchStdBuildingType.SASBT_Residence:
                // 幼儿园
                case StairArchStdBuildingType.SASBT_Kindergarten:
                // 病房楼梯
                case StairArchStdBuildingType.SASBT_Hospital:
                // 老年人楼梯
                case StairArchStdBuildingType.SASBT_OldPeopleBuilding:
                    {
                        sMsg = "1";
                        break;
                    }
                default:
                    break;
            }

            return bRailHeight;
        }

        /// <summary>
        /// 检查室外楼梯扶手高度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairRailOutdoorHeight(StairArchStdBuildingType buildType, double dHeight, ref string sMsg)
        {
            // Outdoor counterpart of the indoor check, with the same preconditions: the school or
            // shop record must be loaded.
            bool bRailHeight = true;
            // 获取规范数据
            StairArchStdData StairArchStdData = getStairArchStdData(buildType);
            switch (buildType)
            {
                // 中小学楼梯
                case StairArchStdBuildingType.SASBT_MidLittleSchool:
                    {
                        SchoolStairArchStdRailData StairArchStdLadderData = StairArchStdData.m_StairArchStdRailData as SchoolStairArchStdRailData;
                        // The outdoor minimum is compared the same way. For example, with 1100
                        // stored, 1050 fails.
                        if (dHeight < StairArchStdLadderData.m_dStairArchStdOutdoorRailHight)
                        {
                            bRailHeight = false;
                            sMsg = ErrorMessage_Flag(StairArchStdData.m_sArchStdName, S_MSG_STARIRLKGD_SWLGD, S_MSG_LestThan, StairArchStdLadderData.m_dStairArchStdOutdoorRailHight.ToString("#.#"));
                        }
                        else
                        {
                            sMsg = "1";
                        }

                        break;
                    }
                // 商铺楼梯
                case StairArchStdBuildingType.SASBT_Shop:
                    {
                        // The shop outdoor minimum comes from the shop rail subtype.
                        ShopStairArchStdRailData StairArchStdLadderData = StairArchStdData.m_StairArchStdRailData as ShopStairArchStdRailData;
                        if (dHeight < StairArchStdLadderData.m_dStairArchStdOutdoorRailHight)
                        {
                            bRailHeight = false;
                            sMsg = ErrorMessage_Flag(StairArchStdData.m_sArchStdName, S_MSG_STARIRLKGD_SWLGD, S_MSG_LestThan, StairArchStdLadderData.m_dStairArchStdOutdoorRailHight.ToString("#.#"));
                        }
                        else
                        {
                            sMsg = "1";
                        }

                        break;
                    }
                // 住宅建筑及楼梯踏步
                case StairArchStdBuildingType.SASBT_Residence:
                // 幼儿园
                case StairArchStdBuildingType.SASBT_Kindergarten:
                // 病房楼梯
                case StairArchStdBuildingType.SASBT_Hospital:
                // 老年人楼梯
                case StairArchStdBuildingType.SASBT_OldPeopleBuilding:
                    {
                        sMsg = "1";
                        break;
                    }
                default:
                    break;
            }

            return bRailHeight;
        }

        /// <summary>
        /// 检查楼梯栏杆竖向杆件净距离
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairRailSpace(StairArchStdBuildingType buildType, double dSpace, ref string sMsg)
        {
            // Rail spacing applies to residences, kindergartens and schools, whose builders all
            // store a rail with a spacing value.
            bool bRailSpace = true;

            // 获取规范数据
            StairArchStdData StairArchStdData = getStairArchStdData(buildType);
            switch (buildType)
            {
                // 住宅建筑及楼梯踏步
                case StairArchStdBuildingType.SASBT_Residence:
                // 幼儿园
                case StairArchStdBuildingType.SASBT_Kindergarten:
                // 中小学楼梯
                case StairArchStdBuildingType.SASBT_MidLittleSchool:
                    {
                        if (StairArchStdData != null)
                        {
                            string Standardtxt = StairArchStdData.m_sArchStdName;
                            // Spacing is a maximum. For example, with 110 stored, 115 fails and
                            // 110 passes.
                            if (dSpace > StairArchStdData.m_StairArchStdRailData.m_dStairArchStdRailSpace)
                            {
                                bRailSpace = false;
                                sMsg = ErrorMessage_Flag(Standardtxt, S_MSG_STARIRLKGD_JJJ, S_MSG_GreaterThan, StairArchStdData.m_StairArchStdRailData.m_dStairArchStdRailSpace.ToString("#.#"));
                            }
                            else
                            {
                                sMsg = "1";
                            }
                        }
                        break;
                    }
                // 商铺楼梯
                case StairArchStdBuildingType.SASBT_Shop:
                // 病房楼梯
                case StairArchStdBuildingType.SASBT_Hospital:
                // 老年人楼梯
                case StairArchStdBuildingType.SASBT_OldPeopleBuilding:
                    {
                        // Shops, hospitals and elderly buildings store no spacing, so they answer
                        // "1".
                        sMsg = "1";
                        break;
                    }
                default:
                    break;
            }

            return bRailSpace;
        }

        /// <summary>
        /// 检查楼梯坡度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckStairSlope(StairArchStdBuildingType buildType, double dDeg, ref string sMsg)
        {
            // Slope applies only to schools. A missing record returns true and leaves sMsg
            // unchanged.
            bool bSlopeWidth = true;

            // 获取规范数据
            StairArchStdData StairArchStdData = getStairArchStdData(buildType);
            if (StairArchStdData != null)
            {
                string Standardtxt = StairArchStdData.m_sArchStdName;

                switch (buildType)
                {
                    // 中小学楼梯
                    case StairArchStdBuildingType.SASBT_MidLittleSchool:
                        {
                            SchoolStairArchStdLadderData StairArchStdLadderData = null;
                            // 获取中小学楼梯梯段数据
                            foreach (BaseStairArchStdLimitCondition scStairArchStdLimitCondition in StairArchStdData.m_ListStairArchStdCondition)
                            {
                                // Finds the first condition whose ladder data is the school
                                // subtype, whatever its limit type.
                                if (scStairArchStdLimitCondition.m_StairArchStdLadderData as SchoolStairArchStdLadderData != null)
                                {
                                    StairArchStdLadderData = scStairArchStdLimitCondition.m_StairArchStdLadderData as SchoolStairArchStdLadderData;
                                    break;
                                }
                            }

                            if (StairArchStdLadderData != null)
                            {
                                // 判定条件，当前楼梯坡度
                                if (dDeg > StairArchStdLadderData.m_dStairArchStdSlope)
                                {
                                    bSlopeWidth = false;
                                    sMsg = ErrorMessage_Flag(Standardtxt, S_MSG_STARIRLKGD_TD, S_MSG_GreaterThan, StairArchStdLadderData.m_dStairArchStdSlope.ToString("#.#"));
                                }
                            }
                            else
                            {
                                // "1" is set only when no school ladder data exists, not when the
                                // slope passes.
                                sMsg = "1";
                            }
                        }
                        break;
                    // 住宅建筑
                    case StairArchStdBuildingType.SASBT_Residence:
                    // 幼儿园
                    case StairArchStdBuildingType.SASBT_Kindergarten:
                    // 商铺楼梯
                    case StairArchStdBuildingType.SASBT_Shop:
                    // 病房楼梯
                    case StairArchStdBuildingType.SASBT_Hospital:
                    // 老年人楼梯
                    case StairArchStdBuildingType.SASBT_OldPeopleBuilding:
                        {
                            // The other five types have no slope limit.
                            sMsg = "1";
                            break;
                        }
                    default:
                        break;
                }
            }

            return bSlopeWidth;
        }

        /// <summary>
        /// 规范数据转换基类
        /// </summary>
        private class _StairArchStdDataBase
        {
            /// <summary>
            /// These two values are written as the block's Statndard and Name attributes by
            /// explicit access. They are never written through the positional child list.
            /// </summary>
            public string sType;
            public string iTypeNum;
        }

        /// <summary>
        /// 住宅建筑规范数据
        /// </summary>
        private class _StairArchStdBuildingType_01 : _StairArchStdDataBase
        {
            /// <summary>
            /// Field order matters: CreateStairArchResStdNode names each element by its position in
            /// GetFields(), so these 28 fields must stay in the order of its calls. Every field
            /// holds a formatted string, whatever its prefix suggests.
            /// </summary>
            public string sPublicgy_Type;
            public string iPublicgy_TypeNum;
            public string m_dPublicgy_Pro01_Width;
            public string m_dPublicgy_Pro02_Width;
            public string m_dPublicgy_Pro01_Height;
            public string m_dPublicgy_Pro02_Height;
            public string sHousegy_Type;
            public string iHousegy_TypeNum;
            public string m_dHousegy_Pro01_Width;
            public string m_dHousegy_Pro02_Width;
            public string m_dHousegy_Pro01_Height;
            public string m_dHousegy_Pro02_Height;
            public string sGeneralgy_Type;
            public string iGeneralgy_TypeNum;
            public string m_dGeneralgy_Pro01_Height;
            public string m_dGeneralgy_Pro02_Height;
            public string sGeneralqt_Type;
            public string iGeneralqt_TypeNum;
            public string m_dGeneralqt_Pro01_Height;
            public string m_dGeneralqt_Pro02_Height;
            public string m_dLimit_Glhight;
            public string m_dLimit_Glspace;
            public string m_dLimit_TJkd;
            public string m_dLimit_HLglhight;
            public string m_dLimit_HLhight;
            public string m_dLimit_TDjg;
            public string m_dLimit_PTjg;
            /// <summary>
            /// The remark must stay the last declared field, matching its position as the 28th
            /// child.
            /// </summary>
            public string m_sLimit_Remark;
        }

        /// <summary>
        /// 幼儿园规范数据
        /// </summary>
        private class _StairArchStdData_02 : _StairArchStdDataBase
        {
            /// <summary>
            /// These seven fields name the kindergarten children by position in GetFields(), so
            /// their order must match CreateStairArchKidsStdNode's calls.
            /// </summary>
            public string sChildgy_Type;
            public string iChildgy_TypeNum;
            public string m_dHousegy_Pro03_Height;
            public string m_dHousegy_Pro04_Width;
            public string m_dLimit_Gl_Height;
            public string m_dLimit_Gl_Space;
            public string m_sLimit_Remark;
        }

        /// <summary>
        /// 中小学规范数据
        /// </summary>
        private class _StairArchStdData_03 : _StairArchStdDataBase
        {
            /// <summary>
            /// These ten fields name the school children by position, in the same order as
            /// CreateStairArchSchoolStdNode's calls.
            /// </summary>
            public string sXxgy_Type;
            public string iXxgy_TypeNum;
            public string m_dHousegy_Pro05_Width;
            public string m_dHousegy_Pro06_Height;
            public string m_dLimit_GlIndoorhight;
            public string m_dLimit_GlOutdoorhight;
            public string m_dLimit_Glspace;
            public string m_dLimit_HLglhight;
            public string m_dLimit_HLhight;
            public string m_sLimit_Remark;
        }

        /// <summary>
        /// 商业建筑规范数据
        /// </summary>
        private class _StairArchStdData_04 : _StairArchStdDataBase
        {
            /// <summary>
            /// These eight fields name the shop children by position, in the same order as
            /// CreateStairArchShopStdNode's calls.
            /// </summary>
            public string sSygy_Type;
            public string iSygy_TypeNum;
            public string m_dHousegy_Pro04_Width;
            public string m_dHousegy_Pro05_Height;
            public string m_dHousegy_Pro06_Width;
            public string m_dLimit_GlIndoorhight;
            public string m_dLimit_GlOutdoorhight;
            public string m_sLimit_Remark;
        }

        /// <summary>
        /// 病房规范数据
        /// </summary>
        private class _StairArchStdData_05 : _StairArchStdDataBase
        {
            /// <summary>
            /// These seven fields name the hospital children by position, in the same order as
            /// CreateStairArchBfgyStdNode's calls.
            /// </summary>
            public string sBfgy_Type;
            public string iBfgy_TypeNum;
            public string m_dHousegy_Pro07_Width;
            public string m_dHousegy_Pro08_Height;
            public string m_dHousegy_Pro09_Width;
            public string m_dLimit_TJkd;
            public string m_sLimit_Remark;
        }

        /// <summary>
        /// 老年人建筑规范数据
        /// </summary>
        private class _StairArchStdData_06 : _StairArchStdDataBase
        {
            /// <summary>
            /// These eight fields name the elderly-building children by position, in the same order
            /// as CreateStairArchLnrgyStdNode's calls.
            /// </summary>
            public string sLnrgy_Type;
            public string iLnrgy_TypeNum;
            public string m_dHousegy_Pro01_Width;
            public string m_dHousegy_Pro02_Height;
            public string m_dHousegy_Pro03_Width;
            public string m_dHousegy_Pro04_Height;
            public string m_dHousegy_Pro05_Width;
            public string m_sLimit_Remark;
        }
    }
}

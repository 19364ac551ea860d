/*
 * Defines plain data holders for stair requirements from a building standard. StairArchStdData
 * groups a building type, a list of limit conditions, rail data, landing data and a remark. Each
 * limit condition pairs a condition type with one ladder-data object. The ladder and rail bases
 * have subclasses that add fields for residence, Old, school and shop cases. Fields typed as a
 * base class can hold any of its subclasses, so a reader must cast to reach the added fields. Only
 * StairArchStdData's constructor does any work.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace NorbeBex
{
    /// <summary>
    /// 和建筑规范数据数据文件有关的数据实体定义
    /// </summary>
    public class constData
    {
        /// <summary>
        /// Holds the same file path and OK string as constRampData but a stair standard name
        /// instead. The two classes are independent, so editing the path in one leaves the other
        /// unchanged.
        /// </summary>
        public const string FilePath = @"F:\建筑规范.xml";
        public const string StairStdName = "08BJ7-1";
        public const string sCheckOk = "OK";
    }

    /// <summary>
    /// 楼梯建筑规范顶部结构的数据实体定义
    /// </summary>
    public class StairArchStdData : ValueRangeArchStdData
    {
        /// <summary>
        /// //楼梯梯段建筑规范建筑类型
        /// </summary>
        public StairArchStdBuildingType m_StairArchStdBuildType;

        /// <summary>
        /// //不同的建筑类型,楼梯梯段建筑规范限制条件容器
        /// </summary>
        public List<BaseStairArchStdLimitCondition> m_ListStairArchStdCondition;

        /// <summary>
        /// /楼梯梯段建筑规范栏杆数据
        /// </summary>
        public BaseStairArchStdRailData m_StairArchStdRailData;

        /// <summary>
        /// //楼梯梯段建筑规范楼梯休息平台数据
        /// </summary>
        public BaseStairArchStdLandData m_StairArchStdLandData;

        //楼梯梯段建筑规范备注
        public string m_sStairArchStdReMark;

        /// <summary>
        /// NoInlining keeps this constructor as its own call. It fills only the condition list. The
        /// rail, landing and remark fields stay null, and the building type stays at its zero enum
        /// value, until a reader sets them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StairArchStdData()
        {
            // Creating the list here lets callers Add conditions at once and loop over it without
            // a null check. An instance with no conditions gives an empty loop, not an exception.
            m_ListStairArchStdCondition = new List<BaseStairArchStdLimitCondition>();

        }
    }

    /// <summary>
    /// 不同的建筑类型,楼梯梯段建筑规范限制条件
    /// </summary>
    public class BaseStairArchStdLimitCondition
    {
        /// <summary>
        /// 楼梯梯段建筑规范限制条件类型
        /// </summary>
        public StairArchStdLimitConditionType m_StairArchStdLimitType;

        /// <summary>
        ///  楼梯梯段建筑规范临界条件梯梯段建筑规范单梯段梯跑数据
        /// </summary>
        public BaseStairArchStdLadderData m_StairArchStdLadderData;

        /// <summary>
        /// A condition built here starts with its type at the zero enum value and
        /// m_StairArchStdLadderData null, so it carries no ladder limits until one is assigned. Any
        /// ladder subclass below may be stored in that field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseStairArchStdLimitCondition()
        {
        }
    }

    /// <summary>
    /// Four doubles that start at 0.0. The residence, Old and school ladder classes extend this
    /// one, so code holding the base type sees only these four values unless it casts.
    /// </summary>
    public class BaseStairArchStdLadderData
    {
        /// <summary>
        /// 楼梯梯段建筑规范单梯段梯段宽度
        /// </summary>
        public double m_dStairArchStdLadderWidth;

        /// <summary>
        /// ;;楼梯梯段建筑规范单梯段踏面宽度
        /// </summary>
        public double m_dStairArchStdTreadWidth;

        /// <summary>
        /// 楼梯梯段建筑规范单梯段踏面高度
        /// </summary>
        public double m_dStairArchStdTreadHeight;

        /// <summary>
        /// 楼梯梯段建筑规范单梯段楼梯梯跑高度
        /// </summary>
        public double m_dStairArchStdLadderHeight;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseStairArchStdLadderData()
        {
        }
    }
    /// <summary>
    /// Does not derive from BaseStairArchStdLadderData. It names its tread value a depth rather
    /// than a width and has no ladder-height field, so it cannot be stored in
    /// m_StairArchStdLadderData.
    /// </summary>
    public class BaseStairArchStdLadderDataNew
    {
        /// <summary>
        /// 楼梯梯段建筑规范单梯段梯段宽度
        /// </summary>
        public double m_dStairArchStdLadderWidth;

        /// <summary>
        /// ;;楼梯梯段建筑规范单梯段踏面宽度
        /// </summary>
        public double m_dStairArchStdTreadDepth;

        /// <summary>
        /// 楼梯梯段建筑规范单梯段踏面高度
        /// </summary>
        public double m_dStairArchStdTreadHeight;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseStairArchStdLadderDataNew()
        {
        }
    }

    /// <summary>
    /// Adds two width limits, one per storey range, next to the inherited
    /// m_dStairArchStdLadderWidth. The inherited width stays a separate value.
    /// </summary>
    public class ResidencePubicStairArchStdLadderData : BaseStairArchStdLadderData
    {
        /// <summary>
        /// 七层以上单梯段楼梯梯段宽度
        /// </summary>
        public double m_dStairArchStdLadderSevenWidth;

        /// <summary>
        /// 六层及以下单梯段楼梯梯段宽度
        /// </summary>
        public double m_dStairArchStdLadderSixWidth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ResidencePubicStairArchStdLadderData()
        {
        }
    }

    public class ResidenceIndoorStairArchStdLadderData : BaseStairArchStdLadderData
    {
        /// <summary>
        /// 邻空侧单梯段楼梯梯段宽度
        /// </summary>
        public double m_dStairArchStdLadderNearSpaceWidth;

        /// <summary>
        /// 临墙侧单梯段楼梯梯段宽度
        /// </summary>
        public double m_dStairArchStdLadderTwoSideWidth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ResidenceIndoorStairArchStdLadderData()
        {
        }
    }

    /// <summary>
    /// Adds public and home tread pairs to the inherited tread width and height, giving three
    /// width-height pairs on one object.
    /// </summary>
    public class OldStairArchStdLadderData : BaseStairArchStdLadderData
    {
        /// <summary>
        /// 楼梯踏面宽度
        /// 公共楼梯散步道踏面的宽度应大于270mm，旅馆客房敞开部分的台阶踏面宽度应大于290mm.
        /// </summary>
        public double m_dStairArchStdTreadPublicWidth;

        /// <summary>
        /// 楼梯踏面高度
        /// 公共楼梯散步道的踏步高度应小于160mm，旅馆客房敞开部分的台阶高度应小于150mm.
        /// </summary>
        public double m_dStairArchStdTreadPublicHeight;

        /// <summary>
        /// 起居室、卧室和公共内部楼梯台阶宽度
        /// </summary>
        public double m_dStairArchStdTreadHomeWidth;

        /// <summary>
        /// ;;起居室、卧室和公共内部楼梯台阶高度
        /// </summary>
        public double m_dStairArchStdTreadHomeHeight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OldStairArchStdLadderData()
        {
        }
    }

    public class SchoolStairArchStdLadderData : BaseStairArchStdLadderData
    {
        /// <summary>
        /// 楼梯坡度
        /// </summary>
        public double m_dStairArchStdSlope;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SchoolStairArchStdLadderData()
        {
        }
    }

    /// <summary>
    /// Base rail limits shared by every rail subclass below. Both doubles start at 0.0.
    /// </summary>
    public class BaseStairArchStdRailData
    {
        /// <summary>
        /// 楼梯建筑规范栏杆高度，(栏杆顶端到地面的高度)
        /// </summary>
        public double m_dStairArchStdRailHight;

        /// <summary>
        /// 楼梯建筑规范栏杆杆件之间净距
        /// </summary>
        public double m_dStairArchStdRailSpace;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseStairArchStdRailData()
        {
        }
    }

    public class ResidenceStairArchStdRailData : BaseStairArchStdRailData
    {
        /// <summary>
        /// 楼梯建筑规范水平扶手长度,水平扶手长度超过500mm时应以500mm计算
        /// </summary>
        public double m_dStairArchStdRailHorizontalLength;

        /// <summary>
        /// 楼梯建筑规范水平扶手加高的高度
        /// </summary>
        public double m_dStairArchStdRailHorizontalHight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ResidenceStairArchStdRailData()
        {
        }
    }


    /// <summary>
    /// Like the shop rail, this carries separate indoor and outdoor heights besides the inherited
    /// m_dStairArchStdRailHight, so a reader has to choose which of the three heights applies.
    /// </summary>
    public class SchoolStairArchStdRailData : BaseStairArchStdRailData
    {
        /// <summary>
        /// 楼梯建筑规范室内栏杆高度，(栏杆顶端到地面的高度)
        /// </summary>
        public double m_dStairArchStdIndoorRailHight;

        /// <summary>
        /// 楼梯建筑规范室外栏杆高度，(栏杆顶端到地面的高度)，当栏杆底部有侧台高度时应从侧台算
        /// </summary>
        public double m_dStairArchStdOutdoorRailHight;

        /// <summary>
        /// 楼梯建筑规范水平扶手长度（小学楼梯侧板长度不小于该值，侧台高度大于该值是不设）
        /// </summary>
        public double m_dStairArchStdRailHorizontalLength;

        /// <summary>
        /// 楼梯建筑规范水平扶手加高的高度
        /// </summary>
        public double m_dStairArchStdRailHorizontalHight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SchoolStairArchStdRailData()
        {
        }
    }

    public class ShopStairArchStdRailData : BaseStairArchStdRailData
    {
        /// <summary>
        /// 楼梯建筑规范室内栏杆高度，(栏杆顶端到地面的高度)
        /// </summary>
        public double m_dStairArchStdIndoorRailHight;

        /// <summary>
        /// 楼梯建筑规范室外栏杆高度，(栏杆顶端到地面的高度)，当栏杆底部有侧台高度时应从侧台算
        /// </summary>
        public double m_dStairArchStdOutdoorRailHight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ShopStairArchStdRailData()
        {
        }
    }

    /// <summary>
    /// Held once per StairArchStdData through m_StairArchStdLandData.
    /// </summary>
    public class BaseStairArchStdLandData
    {
        /// <summary>
        /// 楼梯建筑规范休息平台宽度
        /// </summary>
        public double m_dStairArchStdLandWidth;

        /// <summary>
        /// ;;楼梯建筑规范门高度,当休息平台深度小于楼梯梯段宽度的时候，休息平台的深度应按照楼梯梯段宽度计算。
        /// </summary>
        public double m_dStairArchStdLandHeight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BaseStairArchStdLandData()
        {
        }
    }

    /// <summary>
    /// StairArchStdData has no field of this type, so clear-height limits are kept as their own
    /// object. All three values start at 0.0.
    /// </summary>
    public class StairsClearHeightData
    {
        //楼梯建筑规范楼梯行走最小净高
        public double m_dStairArchStdLandHeightMin;

        //楼梯建筑规范楼梯搬运最小净高,当大列表元素为零时，即对搬运的最小净高限制，不做要求
        public double m_dStairArchStdLandHeightMax;

        //楼梯建筑规范楼梯梯段净高
        public double m_dStairArchStdLadderHeight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StairsClearHeightData()
        {
        }

    }

}

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit.Controls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管转换连接类型
    /// </summary>
    public enum ConnectDuctStyle
    {
        /// <summary>
        /// T型三通
        /// </summary>
        TShapeTee = 0,

        /// <summary>
        /// 直圆三通
        /// </summary>
        RoundAngleTee,

        /// <summary>
        /// 斜圆三通
        /// </summary>
        RReduceAngleTee,

        /// <summary>
        /// 直角三通
        /// </summary>
        RightAngleTee,

        /// <summary>
        /// 斜插三通
        /// </summary>
        IntubationTee,

        /// <summary>
        /// Y型三通
        /// </summary>
        YShapeTee,

        /// <summary>
        /// 常规三通
        /// </summary>
        CommonTee,

        /// <summary>
        /// 分流弯头
        /// </summary>
        DiversionElbow,

        /// <summary>
        /// 消声弯头
        /// </summary>
        SilencingElbow,

        /// <summary>
        /// 弧管弯头
        /// </summary>
        ArcElbow,

        /// <summary>
        /// 直圆四通
        /// </summary>
        RoundAngleCross,

        /// <summary>
        /// 斜圆四通
        /// </summary>
        RReduceAngleCross,

        /// <summary>
        /// 直角四通
        /// </summary>
        RightAngleCross,

        /// <summary>
        /// 斜插四通
        /// </summary>
        IntubationCross,

        /// <summary>
        /// 侧接三通
        /// </summary>
        Side,

        /// <summary>
        /// 变径管
        /// </summary>
        Variable,

        /// <summary>
        /// 来回弯
        /// </summary>
        BackForth,

        /// <summary>
        /// 矩圆连接
        /// </summary>
        CircleSquare,

        /// <summary>
        /// 直角三通-圆管
        /// </summary>
        RightAngleTeeRound,

        /// <summary>
        /// 斜插三通-圆管
        /// </summary>
        SlantingTeeRound,

        /// <summary>
        /// 常规三通-圆管
        /// </summary>
        CommonTeeRound,

        /// <summary>
        /// 弧管弯头-圆管
        /// </summary>
        ArcElbowRound,

        /// <summary>
        /// 虾节弯头-圆管
        /// </summary>
        ShrimpElbowRound,

        /// <summary>
        /// 直角四通-圆管
        /// </summary>
        RoundAngleCorssRound,

        /// <summary>
        /// 斜插四通-圆管
        /// </summary>
        IntubationCrossRound,

        /// <summary>
        /// 斜插四通-圆管
        /// </summary>
        SlantingCrossRound,

        /// <summary>
        /// 侧接三通-圆管
        /// </summary>
        SideRound,

        /// <summary>
        /// 变径管-圆管
        /// </summary>
        VariableRound,

        /// <summary>
        /// 来回弯-圆管
        /// </summary>
        BackForthRound,

        /// <summary>
        /// None
        /// </summary>
        Empty = 29
    }

    /// <summary>
    /// 管件类型
    /// </summary>
    public enum ConnSelectStyle
    {
        /// <summary>
        /// 弯头
        /// </summary>
        Elbow = 0,

        /// <summary>
        /// 侧接三通
        /// </summary>
        Lateral,

        /// <summary>
        /// 三通
        /// </summary>
        Tee,

        /// <summary>
        /// 四通
        /// </summary>
        Cross,

        /// <summary>
        /// 变径管
        /// </summary>
        Reduce,

        /// <summary>
        /// 圆矩连接
        /// </summary>
        Round,

        /// <summary>
        /// 来回弯
        /// </summary>
        Back,

        /// <summary>
        /// Empty takes the next implicit value, 7, so it sits after Back. Placing a new category
        /// before it shifts Empty's stored value. Any code that persists or compares these values
        /// as integers then needs a matching update, because ConnSelectStyle has no explicit value
        /// like ConnectDuctStyle's Empty = 29.
        /// </summary>
        Empty
    }
}

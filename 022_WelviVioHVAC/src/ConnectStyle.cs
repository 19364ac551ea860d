using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;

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
        Empty = 29,

        // The styles the duct-join commands (012, 040) name beside the ones above.
        RoundElbow,
        Elbow,
        Inlet,
        Wye,
        Tee,
        CrossRoundElbow,
        CrossElbow,
        CrossInlet,
        RectRectLHRHBack,
        RoundRectLHRHBack,
        RoundRectTeeFullRound,
        RoundRectTeeFullRect,
        RoundRectTeeMinRect,
        RoundRectTee,
        RoundRectTeeRectRectRect,
        RoundRectTeeYYY,
        RectRectTeeYYY,
        RectRectRectX,
        RoundRectTeeRectRect,
        RoundRectTeeXXX,
        BranchCone,
        TangentCross,
        RectRtCornerCross,
        RectRtOpenCross,
        RectConeCross,
        TangentCrossSingleY,
        RectTangentCrossX,
        Elbow45,
        Elbow90,
        Elbow3D,
        ElbowRoundDuctSide,
        ElbowRoundSide,
        FourW,
        FourWS,
        FourWW,
        Five,
        FiveRounded,
        SixW,
        VI,
        TwoW,
        TwoRounded,
        ThreeWW,
        ThreeWS,
        ThreeWRounded,
        FiveWW,
        FiveWS,
        Seven,
        FourThreeW,
        FourThreeS,
        FiveW,
        WallSleevesFive,
        WallSleevesSix,
        WallSleevesSeven,
        WallSleevesEight,
        Coaxial,
        CoaxialSleeveFive,
        CoaxialSleeveSix,
        CoaxialSleeveSeven,
        CoaxialSleeveEight,
        WallSleevesTenFlat,
        WallSleevesNineFlat,
        WallSleevesElevenFlat,
        CoaxialSleeveTenFlat,
        CoaxialSleeveNineFlat,
        CoaxialSleeveElevenFlat,
        Exterior,
        Inside,
        Cross,
        CrossAxisHeight,
        CrossWRoundedEqualDiameter,
        CrossWRounded,
        CrossDiameterWW,
        CrossDiameterWS,
        CrossDiameterWWHeightAxis,
        CrossWRoundedEqualDiameterAxisHeight,
        Cross2W,
        FourSW,
        圆弧风管,
        圆弧加长风管,
        圆弧加长风管_个数,
        圆锥帽钩,
        圆锥帽钩直角,
        圆三通,
        矩形三通,
        圆四通连接,
        拱肩板,
        拱肩板45度,
        矩形四通,
        圆形四通,
        直接连接四通,
        矩圆四通三矩形,
        矩圆四通矩形四通,
        圆矩四通Y形变径,
        圆Y形变径,
        带支管变径圆和圆带支管变径,
        带支管变径圆和矩带支管变径,
        带支管变径Y形,
        带支管变径圆矢和矩带支管变径,
        带支管变径矩形和圆带支管变径,
        圆变径,
        矩形变径,
        下三通连接接圆风管,
        下三通连接接矩形风管,
        cross,
        cross2,
        reducer,
        reducer2,
        H_RB,
        TEskOneLine,
        Ductlab_None,
        NONE,
        V13,
        自动,
        DuctLine,
        DuctCenter,
        DuctTop,
        DuctBottom,
        Y2DFittingDown,
        Cross水平方向Tee,
        Cross2DFittingLeft,
        Cross2DFittingRight,
        Cross垂直方向FillTee,
        T水平方向主管道TeeT,
        T水平方向主管道TeeY,
        Y2DFittingDown455,
        Y垂直圆方形下Angle,
        Y2DFittingHorizontal,
        Y垂直方向FillY,
        Y垂直方向ReturnTeeY,
        DuctVerticality,
        DuctLevel,
        RectRectRect,
        RectRectRect3,
        RectRectRect2,
        RectRect2Rect,
        Rect2RectRect,
        RoundRoundRound,
        RoundRoundRound2,
        RoundRoundRound3,
        RectRectRect4,
        RoundRoundRound4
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
        Empty,

        Horizontal,
        Leg,
        WallSleeves,
        Four,
        ReducingUnsymmetrical,
        ConcentricReducing,
        SoftConn,
        CLICK_ONE_DUCT,
        CLICK_TWO_DUCTS,
        CLICK_THREE_DUCTS,
        CLICK_THREE_SUB_DUCTS,
        CLICK_ONE_DUCT_VARIABLE,
        CLICK_TWO_SUB_DUCTS,
        CLICK_TAKEOFF
    }
}

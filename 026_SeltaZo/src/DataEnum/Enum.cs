/*
 * Defines the opening, casing-pipe, specialty and 2D-line enums, plus static string tables whose
 * entries line up by position with some of those enums. The 17 casing labels match the 17
 * ECasingPipeType members, and the five specialty labels match the five ESpecialityType members.
 * An enum value can therefore be cast to int and used as an index into its table.
 */
using WelviVio.Revit;
using SeltaZo.Public;

namespace SeltaZo.DataEnum
{
    public enum EOpeningType
    {
        eRectFloor,
        eRectWall,
        eRoundWall,
        eCustomWall,
        eRectCasingFloorRect,
        eRectCasingFloorRound,
        eCasingRectRect,
        eCasingRectRound,
        eCasingRect,
        eCasingRect2,
        eCasingRect3,
        eCasingRectFloor,
        eCasingRectWall,
        eEnd,
        /// <summary>
        /// eEnd evaluates to 13, and this member is pinned to 16, so it lies above eEnd rather than
        /// before it.
        /// </summary>
        ePipeCasingRect = 16,
    };

    public enum ECasingPipeType
    {
        eFloorCasingPipe,
        eWallCasingPipe,
        eCasingFloorPipe,
        ePipeCasingFloor,
        eCasingFloorPipe1,
        eFloorCasingPipe1,
        eWallCasingPipe1,
        eCasingPipeFloor,
        ePipeCasingWall,
        /// <summary>028's casing kinds (CasingPipeAddForm): none, then the seven casing families by material.</summary>
        None,
        HardRubber,
        Steel,
        PVC,
        PE,
        Concrete,
        PPR,
        FRPP
    };

    //洞口的所属专业类型
    public enum ESpecialityType
    {
        eAll,
        eArch,
        eEquip,
        eStruct,
        eEnd
    };
    //生成 2d线段的type
    public enum E2DLineType
    {
        eElev3D,
        eElev,
        eElevXYZ,
        eDraftLine,
        eBeamSystem,
        ePartition,
        eEnd,
    };
    //洞口的归属
    public class StrHostObj
    {
        public static string[] m_strHostObj = { "墙体", "楼板",  "结构柱", "结构梁", "结构墙", "结构板" };
    };
    public class StrCutObj
    {
        public static string[] m_strCutObj = { "墙体", "楼板饰面", "天花饰面", "门", "窗", "结构柱", "结构梁", "结构墙", "梁系统", "楼板结构", "结构板", "结构板", "全部" };
    };
    //专业类型
    public class StrSpecialityObj
    {
        /// <summary>
        /// Index 4 pairs with ESpecialityType.eEnd, so the table stays one-to-one with that enum.
        /// </summary>
        public static string[] m_strSpecialityObj = { "所有", "建筑", "暖通", "结构", "全部" };
    };
    public class StrEdimItemType
    {
        public static string[] m_strEdimItemType = { "底", "中", "顶", "全部" };
    };
    //管线、套管类型
    public class StrCasingPipeType
    {
        /// <summary>
        /// Index 9 holds the no-casing label, matching ECasingPipeType.None, whose value is 9. The
        /// last seven labels follow the material members in the same order.
        /// </summary>
        public static string[] m_strCasingPipeType = { "楼板-套管", "墙-套管", "套管-楼板", "管线-套管-楼板", "套管-楼板-1", "楼板-套管-1", "墙-套管-1", "套管-管线-楼板", "管线-套管-墙",
            "不加套管", "硬质橡胶止水套DE", "钢制刚性防水套管DN", "20型PVC防水套管DN", "带帽PE防水套管DN", "用于混凝土结构PE防水套管DN", "柔性聚丙烯防水套管DN", "刚性纤维增强聚丙烯防水套管" };
    };
}

namespace WelviVio.MEP
{
/// <summary>
/// 进排口添加类型
/// </summary>
public enum AddManner
{
    /// <summary>
    /// 手动添加
    /// </summary>
    ManualAdd = 0,

    /// <summary>
    /// 当前视图自动添加
    /// </summary>
    ActiveViewAutoAdd = 1,

    /// <summary>
    /// 全部模型自动添加
    /// </summary>
    AllModelAutoAdd = 2
}
/// <summary>
/// 支管分布
/// </summary>
public enum HYBranchPlace
{
    /// <summary>
    /// 两侧支管
    /// </summary>
    Main,

    /// <summary>
    /// 单侧支管-领边
    /// </summary>
    Side,

    /// <summary>
    /// 单侧支管-侧边
    /// </summary>
    SideSide
}



/// <summary>
/// 风管类型
/// </summary>
public enum HYTubeShape
{
    /// <summary>
    /// 无效
    /// </summary>
    [HYTubeShapeDescription("无效")]
    Invalid = -1,
    /// <summary>
    /// 圆形
    /// </summary>
    [HYTubeShapeDescription("圆形")]
    Round = 0,
    /// <summary>
    /// 矩形
    /// </summary>
    [HYTubeShapeDescription("矩形")]
    Rectangular = 1,
    /// <summary>
    /// 扁圆
    /// </summary>
    [HYTubeShapeDescription("扁圆")]
    Oval = 2
}

/// <summary>
/// 风量平衡对话框 范围值检查类型 主要风口
/// </summary>
public enum HyRangeCheckMajor
{
    /// <summary>
    /// 气流流动方向与水平面的夹角
    /// </summary>
    HyGPS = 0,

    /// <summary>
    /// 用户输入的电阻系数
    /// </summary>
    HyDQ = 1
}

/// <summary>
/// 风管扩展接口
/// </summary>
public interface IHasHostTube
{
    /// <summary>
    /// 获取宿主风管构件
    /// </summary>
    /// <returns></returns>
    HYTube GetHostTube();
}

/// <summary>
/// 随宿主更新接口
/// </summary>
public interface IUpdateByHost
{
    /// <summary>
    /// 更新尺寸
    /// </summary>
    void UpdateSize();
}
}

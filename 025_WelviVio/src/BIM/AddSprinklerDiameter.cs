using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.BIM
{
/// <summary>
/// 是否添加喷淋管径参数 ： 否息
/// </summary>
public enum AddSprinklerDiameter
{
   /// <summary>
   /// 默认为true
   /// </summary>
   YES = 0,
   /// <summary>
   /// 为false 通过出水口曲线计算主管管径
   /// </summary>
   NO = 1
}
/// <summary>
/// 劳动强度（操作者能量代谢水平）分级
/// </summary>
public enum LaborIntensity
{
    /// <summary>
    /// 静坐
    /// <para/>解释：手工操作为主，坐姿，安静，能量代谢为65-130瓦
    /// </summary>    
    静坐 = 0,
    /// <summary>
    /// 极轻劳动
    /// <para/>解释：如书写、企事业管理人员脑力劳动、医生、教师；每小时能量代谢在63-130瓦
    /// </summary>
    极轻劳动 = 1,
    /// <summary>
    /// 轻度劳动
    /// <para/>解释：坐立操作，每小时能量代谢在130-235瓦，比如木工、鱼管理室服务人员、酒店服务人员、连续低速打字等
    /// </summary>
    轻度劳动 = 2,
    /// <summary>
    /// 中度劳动
    /// <para/>解释：间断体力劳动，每小时能量代谢为235-415瓦，比如学生实验课、焊锡、一般体操等
    /// </summary>
    中度劳动 = 3,
    /// <summary>
    /// 重度劳动
    /// <para/>解释：以体力劳动为主，每小时能量代谢为450瓦以上，比如装配钻孔、轮机舱人员、船舶航行上、下水、搬动等
    /// </summary>
    重度劳动 = 4
}
}

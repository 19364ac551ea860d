namespace SeltaZo.DataEnum
{
    /// <summary>
    /// 开洞宿主对象枚举
    /// </summary>
    public enum EHostObject
    {
        eArchWall,              //建筑墙
        eStruWall,              //结构墙
        eBeam,                  //梁
        eArchFloor,             //建筑楼板
        eStruFloor,             //结构楼板
        /// <summary>
        /// eUnKnown is 5 and comes after every real host kind.
        /// </summary>
        eUnKnown,
    }
}

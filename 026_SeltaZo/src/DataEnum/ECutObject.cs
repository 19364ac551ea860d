namespace SeltaZo.DataEnum
{
    /// <summary>
    /// 创建开洞需要的构件类枚举
    /// </summary>
    public enum ECutObject
    {
        eCableTray,         //电气桥架
        eDuct,              //风管
        eRoundDuct,         //圆形风管
        eWaterPipe,         //给排水管道
        eHvPipe,            //高压电管
        eHydrant,           //消火栓 
        eDistributionBox,   //配电箱  
        eWaterCollector,    //集水坑 
        eSump,              //废水池
        eDrainageDitch,     //排水沟
        eMulti,             //合并风电桥架
        ePipeMulti,         //合并管道
        /// <summary>
        /// eUnKnow is last with value 12; eMulti and ePipeMulti sit before it, so new kinds added
        /// above it change its number.
        /// </summary>
        eUnKnow,
    }
}

namespace SeltaZo.DataEnum
{
    public enum ESpeciality
    {
        ePipe, //管道
        eHvac, //暖通
        eElec, //电气
        eMulti, //多
        /// <summary>
        /// eUnknown is 4 and differs from eMulti, which means more than one discipline.
        /// </summary>
        eUnknown
    }
}

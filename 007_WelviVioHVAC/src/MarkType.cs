namespace WelviVio.HVAC
{
    /// <summary>
    /// 标注类型
    /// </summary>
    public enum MarkType
    {
        /// <summary>
        /// The explicit numbers keep each mark kind's value fixed wherever it is stored or compared
        /// as a number.
        /// </summary>
        PipeDiameter = 0,
        PipeLevel = 1,
        PipeLine = 2,
        RiserPipe = 3,
        Slope = 4,
        Duct = 5,
        DuctTerminal = 6,
        Equipment = 7,
        Radiation = 8,
        FloorPipe = 9,
        PIPESYSTEMSYMBOL = 10,
        CommonMark = 11,
        EquipingMark = 12,
        FanKoubiaozhuDimension = 13,
        PositionTag = 14,
        SingleLineFan = 15,
        SlopeIndependent = 16,
        管道标注 = 17,
        // 040: tags its pipe split places and keeps numbered (18: 11 to 17 are 008's kinds).
        AutoMaintain = 18
    }
}

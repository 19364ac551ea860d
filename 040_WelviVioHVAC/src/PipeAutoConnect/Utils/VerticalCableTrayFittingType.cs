namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    /// <summary>
    /// Undefined is -1 and the kinds run 0 to 23 with no gaps, so a kind can index an array of 24
    /// entries.
    /// </summary>
    public enum VerticalCableTrayFittingType
    {
        /// <summary>
        /// µ£¬Õ«Üõ╣ē
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// ÕĘ”õĖŗõŠ¦Õ╝»Õż┤
        /// </summary>
        LeftDownSideElbow = 0,

        /// <summary>
        /// ÕÅ│õĖŗõŠ¦Õ╝»Õż┤
        /// </summary>
        RightDownSideElbow = 1,

        /// <summary>
        /// ÕĘ”õĖŖõŠ¦Õ╝»Õż┤
        /// </summary>
        LeftUpSideElbow = 2,

        /// <summary>
        /// ÕÅ│õĖŖõŠ¦Õ╝»Õż┤
        /// </summary>
        RightUpSideElbow = 3,

        /// <summary>
        /// ÕÉæõĖŖÕēæÕÉæõĖŗµ¢£
        /// </summary>
        VerticalUpTee = 4,

        /// <summary>
        /// ÕÉæõĖŗÕēæÕÉæõĖŗµ¢£
        /// </summary>
        VerticalDownTee = 5,

        /// <summary>
        /// ÕÉæõĖŖÕēæÕÉæõĖŖµ¢£
        /// </summary>
        VerticalUpSideTee = 6,

        /// <summary>
        /// ÕÉæõĖŗÕēæÕÉæõĖŖµ¢£
        /// </summary>
        VerticalDownSideTee = 7,

        /// <summary>
        /// ÕÉæõĖŖÕēæÕÉæĶĆ│µ¢£
        /// </summary>
        VerticalUpCornerTeeA = 8,

        /// <summary>
        /// ÕÉæõĖŗÕēæÕÉæĶĆ│µ¢£
        /// </summary>
        VerticalDownCornerTeeA = 9,

        /// <summary>
        /// ÕÉæõĖŖÕēæÕÉæÕĘ”µ¢£
        /// </summary>
        VerticalUpCornerTeeB = 10,

        /// <summary>
        /// ÕÉæõĖŗÕēæÕÉæÕĘ”µ¢£
        /// </summary>
        VerticalDownCornerTeeB = 11,

        /// <summary>
        /// ÕĘ”ÕēæÕÉæÕÅ│Õēæ
        /// </summary>
        VerticalLeftTee = 12,

        /// <summary>
        /// ÕÅ│ÕēæÕÉæÕĘ”Õēæ
        /// </summary>
        VerticalRightTee = 13,

        /// <summary>
        /// ÕĘ”ÕēæÕÉæÕÅ│ÕēæÕÉæõĖŖ
        /// </summary>
        VerticalLeftCross = 14,

        /// <summary>
        /// ÕÅ│ÕēæÕÉæÕĘ”ÕēæÕÉæõĖŖ
        /// </summary>
        VerticalRightCross = 15,

        /// <summary>
        /// ÕĘ”ÕēæÕÉæÕÅ│ÕēæÕÉæõĖŗ
        /// </summary>
        VerticalUpCrossA = 16,

        /// <summary>
        /// ÕÅ│ÕēæÕÉæÕĘ”ÕēæÕÉæõĖŗ
        /// </summary>
        VerticalUpCrossB = 17,

        /// <summary>
        /// µē╣µīéÕēæÕēæµ¢£ÕēæµŗēĶā░
        /// </summary>
        VerticalUpCrossC = 18,

        /// <summary>
        /// ÕĘ”ÕēæÕÉæÕÅ│ÕēæÕÉæõĖŗ
        /// </summary>
        VerticalDownCrossA = 19,

        /// <summary>
        /// ÕÅ│ÕēæÕÉæÕĘ”ÕēæÕÉæõĖŗ
        /// </summary>
        VerticalDownCrossB = 20,

        /// <summary>
        /// µē╣µīéĶéÜµŗēĶā░ĶĆ│µ¢£ĶĆ│µŗēĶā░
        /// </summary>
        VerticalDownCrossC = 21,

        /// <summary>
        /// ÕĘ”ÕēæĶ┐×ń╗ŁÕÅ│ÕēæÕēæõĖżõŠ¦
        /// </summary>
        VerticalCrossA = 22,

        /// <summary>
        /// ÕÅ│ÕēæĶ┐×ń╗ŁÕĘ”ÕēæÕēæõĖżõŠ¦
        /// </summary>
        VerticalCrossB = 23,
    }
}

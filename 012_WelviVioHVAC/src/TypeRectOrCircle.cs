namespace WelviVio.HVAC
{
    /// <summary>
    /// Codes the terminal joins compare: ConnectHelper.CheckPositionBetweenElement gives 0 (the
    /// terminal faces the duct), 1 (faces up), 2 (faces down), 3 (faces sideways);
    /// HYDuctConnect.CheckTerminalBeCovered gives 33 (below the duct facing up), 22 (beside it),
    /// 11 (at its end).
    /// </summary>
    public enum TypeRectOrCircle
    {
        Error = 1,
        ChangeToOffSet = 2,
        ChangeToElbow = 3,
        ChangeToTee_V_R = 11,
        ChangeToTee_V_L = 22,
        ChangeToTee_N = 33
    }
}

namespace PipeAutoConnect.Fitting
{
    /// <summary>
    /// The part a vertical cable tray fitting's connector plays when the fitting is joined: a run
    /// end, the tie to the vertical tray, a side branch, or the turned (angle) end.
    /// </summary>
    public enum ConnectorRole
    {
        IsEnd,
        IsTie,
        IsSide,
        IsAngle
    }
}

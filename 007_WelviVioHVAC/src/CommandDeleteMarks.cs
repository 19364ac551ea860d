namespace WelviVio.HVAC
{
    using WelviVio.LIB;

    /// <summary>
    /// What FormDeleteMarks reads of the delete-marks command: the host window it tells of each
    /// change. No part holds the command itself; while no command sets the handle it stays null,
    /// and the form only keeps its list.
    /// </summary>
    public static class CommandDeleteMarks
    {
        public static HYWindowHandle hWndRevit;
    }
}

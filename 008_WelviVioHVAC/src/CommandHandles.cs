namespace WelviVio.HVAC
{
    using ZalreNor.WinForm;

    // What the mark screens read of two commands no part holds: the host window they tell of a
    // change. While no command sets it, it stays null (FormPipeDiameterMark reaches it only when
    // UseForVrvLN is set; nothing shows FrmDuctTerminalTag).

    /// <summary>The VRV/LN pipe-diameter mark command's host window.</summary>
    public static class CmdDimLNPipeDN
    {
        public static WindowHandle wndRevit;
    }

    /// <summary>The duct-terminal tag command's host window.</summary>
    public static class DuctTerminalTagCommand
    {
        public static WindowHandle wndRevit;
    }
}

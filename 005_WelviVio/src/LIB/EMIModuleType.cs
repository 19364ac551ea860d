namespace WelviVio.LIB
{
    /// <summary>
    /// Module whose authorization EMIAutorizeCheck.IsEmiAuthorizeOk checks; the value is passed to
    /// HyAuthPro.dll as the product id.
    /// </summary>
    public enum EMIModuleType
    {
        Mep,
        HVAC,
        MEI,
        VHA,
        Pipe,
        Module_510,
        MEI_Plumbing,
        Duct,
        DuctConnect,
        MEI_22,
        DuctConnectOperation,
        WelviVio,
        EMIM_GGJ_OPENING_PRO,
        PrivoNo,
        Opening,
        InfoMEI,
        MEI基础版,
        OpeningCheck,
        MAIN_FENGFOXPRO_HYBRIDGE_CREATEOPENINGWALL,
        HYBRIDGE_CREATEOPENINGWALL,
        管道图层工具箱,
        Revit_HVAC_BEM,
        EMI_Module_PublicModule,
        aEmi_Load_RevitPipeConn,
        Revit,
        MOD_001,
        HVAC_Operate
    }
}

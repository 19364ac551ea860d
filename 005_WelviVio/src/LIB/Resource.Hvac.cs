/*
 * Groups the string constants the HVAC forms use: caption words, device and tab names, duct and
 * pipe size keys, family and layout names, and message keys. Each value equals its identifier, so
 * text or a settings key built from one shows that identifier.
 */
namespace WelviVio.LIB;

/// <summary>
/// The strings of the resource table the HVAC forms of 037 read (names, captions, messages and
/// settings keys); the table was not shipped, so each answers with its own key.
/// </summary>
public static partial class Resource
{
    /// <summary>
    /// These are const, so their values are compiled into every caller; changing a value takes
    /// effect only after the callers are rebuilt.
    /// </summary>
    public const string All = "All";
    public const string Bottom = "Bottom";
    public const string CoolPower = "CoolPower";
    public const string Cowm = "Cowm";
    public const string DataRenewalError = "DataRenewalError";
    public const string DevicesCoil = "DevicesCoil";
    public const string DevicesCoilTabPage = "DevicesCoilTabPage";
    /// <summary>
    /// The identifier keeps its spelling because the value is the same text.
    /// </summary>
    public const string DubleClikSetParameter = "DubleClikSetParameter";
    public const string Duct = "Duct";
    public const string DuctExhaustNotTrueProject = "DuctExhaustNotTrueProject";
    /// <summary>
    /// Four size keys that pair duct supply or return with height or width.
    /// </summary>
    public const string DuctReturnHigh = "DuctReturnHigh";
    public const string DuctReturnWidth = "DuctReturnWidth";
    public const string DuctSupplyHigh = "DuctSupplyHigh";
    public const string DuctSupplyWidth = "DuctSupplyWidth";
    /// <summary>
    /// The FC__ names pair Cowm or Duct with Horizontal or Vertical, with an optional Bottom or
    /// Right, matching the separate Horizontal, Vertical, Bottom and Top constants.
    /// </summary>
    public const string FC__COWM_Horizontal = "FC__COWM_Horizontal";
    public const string FC__COWM_Horizontal_Bottom = "FC__COWM_Horizontal_Bottom";
    public const string FC__COWM_Vertical = "FC__COWM_Vertical";
    public const string FC__COWM_Vertical_Right = "FC__COWM_Vertical_Right";
    public const string FC__Duct_Horizontal = "FC__Duct_Horizontal";
    public const string FC__Duct_Horizontal_Bottom = "FC__Duct_Horizontal_Bottom";
    public const string FC__Duct_Vertical = "FC__Duct_Vertical";
    public const string FC__Duct_Vertical_Right = "FC__Duct_Vertical_Right";
    public const string Family = "Family";
    public const string FamilyDirectoryNoSet = "FamilyDirectoryNoSet";
    public const string HVAC = "HVAC";
    public const string High = "High";
    public const string Horizontal = "Horizontal";
    public const string HotPower = "HotPower";
    public const string Image = "Image";
    public const string Length = "Length";
    public const string Name = "Name";
    public const string NoFamilyView = "NoFamilyView";
    public const string NotFindFamily = "NotFindFamily";
    public const string NotSelectedDevice = "NotSelectedDevice";
    public const string PictureNotDisplayed = "PictureNotDisplayed";
    public const string PipeCoolDim = "PipeCoolDim";
    public const string PipeInDim = "PipeInDim";
    public const string PipeOutDim = "PipeOutDim";
    public const string Prompt = "Prompt";
    public const string SelectNotFamily = "SelectNotFamily";
    public const string Top = "Top";
    public const string VersionNotSupportAssign = "VersionNotSupportAssign";
    public const string Vertical = "Vertical";
    public const string Water = "Water";
    public const string Width = "Width";
    public const string Wind = "Wind";
}

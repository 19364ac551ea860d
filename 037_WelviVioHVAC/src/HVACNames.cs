using WelviVio.DataModel;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Group and node names under which the sprinkler layout keeps its settings (UserSetting).
    /// </summary>
    public static class AppSetting
    {
        public const string JSON_LAYOUT_FAMILY_NUM = "JSON_LAYOUT_FAMILY_NUM";
        public const string CONFIGURATION_MEP_LASTSELF = "CONFIGURATION_MEP_LASTSELF";
        public const string JSON_FAMILY_CONFIGURE_RADIUS = "JSON_FAMILY_CONFIGURE_RADIUS";
        public const string JSON_FAMILY_CONFIGURE_DIALOGUY_OFFSET = "JSON_FAMILY_CONFIGURE_DIALOGUY_OFFSET";
        public const string JSON_FAMILY_CONFIGURE_TAG = "JSON_FAMILY_CONFIGURE_TAG";
        public const string JSON_FAMILY_CONFIGURE_RANGE = "JSON_FAMILY_CONFIGURE_RANGE";
    }

    /// <summary>Group and node names of the radiator layout's settings (UserSetting).</summary>
    public static class UserSettingName
    {
        public const string LayRadiator = "LayRadiator";
        public const string LayRadiator_BasedOnWindow = "LayRadiator_BasedOnWindow";
        public const string LayRadiator_DistanceToWall = "LayRadiator_DistanceToWall";
        public const string LayRadiator_OffSet = "LayRadiator_OffSet";
        public const string LayRadiator_RecentFamilyName = "LayRadiator_RecentFamilyName";
    }

    /// <summary>The settings nodes of the area layout form, one per kind of device.</summary>
    public static class MechanicalUserSetting
    {
        public const string AirTerminalAreaForm = "AirTerminalAreaForm";
        public const string FPAirTerminalAreaForm = "FPAirTerminalAreaForm";
        public const string SIAirTerminalAreaForm = "SIAirTerminalAreaForm";
    }

    /// <summary>
    /// The pipe fitting kinds the fitting layout form is opened for, and the settings groups it
    /// remembers each kind's last choice under.
    /// </summary>
    public static class MagicOperatorOperation
    {
        public const string TeeFitting = "TeeFitting";
        public const string ElbowFitting = "ElbowFitting";
        public const string HeadFitting = "HeadFitting";
        public const string CrossFitting = "CrossFitting";
        public const string HangTypeRemberFlagSpring = "HangTypeRemberFlagSpring";
        public const string HangTypeRemberFlagPipeShape = "HangTypeRemberFlagPipeShape";
        public const string HangTypeRemberFlagSpringHanger = "HangTypeRemberFlagSpringHanger";
        public const string HangTypeRemberFlagSpringEase = "HangTypeRemberFlagSpringEase";
        public const string HangTypeRemberFlagSpringLongTube = "HangTypeRemberFlagSpringLongTube";
    }

    /// <summary>
    /// Texts of the air terminal layout. The layout kinds are the connect types the array layout
    /// form (LayAreaFormNew) answers, as LayFamilyForm reads them; the others answer their name.
    /// </summary>
    public static class UserInterfaceTextCn
    {
        public const string Area = "区域布置管线";
        public const string Length = "布线设备";
        public const string Align = "区域布置设备";
        public const string Circle = "区域布置";
        public const string Blank = "中心线偏移布置";
        public const string Face = "Face";
        public const string OutFace = "OutFace";
        public const string Diffuser = "Diffuser";
        public const string TerminalType = "TerminalType";
    }

    /// <summary>The valve libraries: the duct and the pipe accessories (their family tables).</summary>
    public static class Ops
    {
        public const string ColDuct = "风管附件";
        public const string ColAccessory = "管道附件";
    }

    /// <summary>The duct fitting categories of the HVAC family library.</summary>
    public static class HVACFacName
    {
        public const string RectElbow = "RectElbow";
        public const string RectTee = "RectTee";
        public const string RectX = "RectX";
        public const string RectTransition = "RectTransition";
        public const string RectTakeoff = "RectTakeoff";
        public const string RectDuctTerminal = "RectDuctTerminal";
        public const string RoundElbow = "RoundElbow";
        public const string RoundTee = "RoundTee";
        public const string RoundX = "RoundX";
        public const string RoundTransition = "RoundTransition";
    }

    /// <summary>
    /// The two modes of the family layout form (LayFamilyForm): devices laid with their pipes
    /// (the fan coils) and terminal devices (the face terminals).
    /// </summary>
    public static class MEPModelUtils
    {
        public static string EquipName => Resource.DevicesCoil;
        public static string LayoutEquipName => FamilyTypeTextCn.FaceTerminal;
    }

    /// <summary>Text lookup for the part's string resources; each entry answers with its own key.</summary>
    public static class ExtiendResource
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}

namespace WelviVio.DataModel
{
    /// <summary>Names of the family tables and library categories of the air terminals.</summary>
    public static class FamilyTypeTextCn
    {
        public const string FaceTerminal = "FaceTerminal";
        public const string Air = "Air";
    }
}

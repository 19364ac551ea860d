/*
 * Gathers the string and integer constants that the duct join code compares against or looks up.
 * Folder, extension and image names are joined into library paths. PipingRelation codes are
 * matched against the result of a position check, and ConnectorName values are matched against
 * connector shape names. Every field here is a const, so callers compile the value into their own
 * code and must be rebuilt when a value changes. HYResConstMy.RootPath is the one value read at
 * run time. The lookup methods of StringResource and StringTable hand back their key, so any
 * message built from them reads as the key itself.
 */
using WelviVio.LIB;

// 022's names: fitting families, images, messages and the codes its joins compare. Names of families
// and images are the names themselves; messages, whose text is not shipped, answer with their key.
namespace WelviVio.HVAC
{
    /// <summary>The duct-join images (file names under the family image folder).</summary>
    public static class FamilyImageName
    {
        /// <summary>
        /// Each join appears twice, as a bare name and with a Point suffix. Each value spells out
        /// its own identifier, so a path built from ArcElbow uses the text "ArcElbow". Renaming the
        /// identifier changes nothing on disk unless the string changes too.
        /// </summary>
        public const string ArcElbow = "ArcElbow";
        public const string ArcElbowPoint = "ArcElbowPoint";
        public const string ArcElbowRound = "ArcElbowRound";
        public const string ArcElbowRoundPoint = "ArcElbowRoundPoint";
        public const string BackForth = "BackForth";
        public const string BackForthPoint = "BackForthPoint";
        public const string CircleSquare = "CircleSquare";
        public const string CircleSquarePoint = "CircleSquarePoint";
        public const string CommonTee = "CommonTee";
        public const string CommonTeePoint = "CommonTeePoint";
        public const string CommonTeeRound = "CommonTeeRound";
        public const string CommonTeeRoundPoint = "CommonTeeRoundPoint";
        public const string DiversionElbow = "DiversionElbow";
        public const string DiversionElbowPoint = "DiversionElbowPoint";
        public const string IntubationCross = "IntubationCross";
        public const string IntubationCrossPoint = "IntubationCrossPoint";
        public const string IntubationCrossRound = "IntubationCrossRound";
        public const string IntubationCrossRoundPoint = "IntubationCrossRoundPoint";
        public const string IntubationTee = "IntubationTee";
        public const string IntubationTeePoint = "IntubationTeePoint";
        public const string RightAngleCross = "RightAngleCross";
        public const string RightAngleCrossPoint = "RightAngleCrossPoint";
        public const string RightAngleTee = "RightAngleTee";
        public const string RightAngleTeePoint = "RightAngleTeePoint";
        public const string RightAngleTeeRound = "RightAngleTeeRound";
        public const string RightAngleTeeRoundPoint = "RightAngleTeeRoundPoint";
        public const string RoundAngleCross = "RoundAngleCross";
        public const string RoundAngleCrossPoint = "RoundAngleCrossPoint";
        public const string RoundAngleCrossRound = "RoundAngleCrossRound";
        public const string RoundAngleCrossRoundPoint = "RoundAngleCrossRoundPoint";
        public const string RoundAngleTee = "RoundAngleTee";
        public const string RoundAngleTeePoint = "RoundAngleTeePoint";
        public const string ShrimpElbowRound = "ShrimpElbowRound";
        public const string ShrimpElbowRoundPoint = "ShrimpElbowRoundPoint";
        public const string Side = "Side";
        public const string SidePoint = "SidePoint";
        public const string SilencingElbow = "SilencingElbow";
        public const string SilencingElbowPoint = "SilencingElbowPoint";
        public const string SlantingCrossRound = "SlantingCrossRound";
        public const string SlantingCrossRoundPoint = "SlantingCrossRoundPoint";
        public const string SlantingTeeRound = "SlantingTeeRound";
        public const string SlantingTeeRoundPoint = "SlantingTeeRoundPoint";
        public const string TShapeTee = "TShapeTee";
        public const string TShapeTeePoint = "TShapeTeePoint";
        public const string Variable = "Variable";
        public const string VariablePoint = "VariablePoint";
        public const string YShapeTee = "YShapeTee";
        public const string YShapeTeePoint = "YShapeTeePoint";
    }

    /// <summary>The duct folder of the family and image libraries.</summary>
    public static class FamilyTypeName
    {
        /// <summary>
        /// This is a plain folder name with no separator, meant to be joined with Path.Combine
        /// rather than concatenated.
        /// </summary>
        public const string Duct = "Duct";
    }

    public static class RevitFileExtension
    {
        /// <summary>
        /// The leading dot is part of the value, so it is appended straight to a bare name: "Duct"
        /// + rfa gives "Duct.rfa". Joining it after another dot would double the dot.
        /// </summary>
        public const string rfa = ".rfa";
    }

    /// <summary>
    /// The relations HYPiping.CheckPipingsPosition returns: 10 collinear, 11 parallel in one plane,
    /// 21 other parallel; axes meeting outside both runs, inside one, inside both: 12, 13, 14 (in one
    /// plane), 22, 23, 24 (in two planes). Intersect_Verticle is none of them.
    /// </summary>
    public static class PipingRelation
    {
        /// <summary>
        /// Callers compare the returned integer with these values, so the number decides the case,
        /// not the constant's name. For example, 10 is the collinear case in the summary above,
        /// even though the constant is called Parallel.
        /// </summary>
        public const int Parallel = 10;
        public const int Verticle = 11;
        public const int End_Intersect_Verticle = 21;
        public const int End_Verticle = 12;
        public const int End_Verticle_Intersect = 13;
        public const int End_Crossed_Intersect = 14;
        public const int End_Verticle_YZW = 22;
        public const int End_Intersect_YZW = 23;
        public const int End_Crossed_YZW = 24;
        /// <summary>
        /// Because 20 lies between the one-plane codes (10–14) and the two-plane codes (21–24), a
        /// range test on those blocks never matches it.
        /// </summary>
        public const int Intersect_Verticle = 20;
    }

    /// <summary>Connector shape names as BradaDor.GetConnectorSharpName gives them.</summary>
    public static class ConnectorName
    {
        /// <summary>
        /// The join code matches these exact strings, case included, against the shape name it
        /// reads from a connector, so "FL_Circul" must stay exactly as written.
        /// </summary>
        public const string RoundSharp = "FL_Circul";
        public const string RectSharp = "FL_Rect";
    }

    public static class ConstMin
    {
        /// <summary>
        /// These two are defined as ConnectorName's values rather than as copies of the text, so
        /// they always equal RoundSharp and RectSharp. A change there carries over here at the next
        /// build.
        /// </summary>
        public const string PLUMBINGFITUNGRIGHTANGLETEESAME = ConnectorName.RoundSharp;
        public const string PLUMBINGFITUNGRECTANGLESAME = ConnectorName.RectSharp;
        /// <summary>
        /// The remaining entries are message keys whose value is their own name.
        /// </summary>
        public const string DIRECTIONCONNECTERROR = "DIRECTIONCONNECTERROR";
        public const string HAVECONNECTEDCONN = "HAVECONNECTEDCONN";
        public const string PIPEFITUNG_HORIZONTAL_ANGLE = "PIPEFITUNG_HORIZONTAL_ANGLE";
        public const string PIPEFITUNG_VERTIAL_ANGLE = "PIPEFITUNG_VERTIAL_ANGLE";
        public const string PIPEFITUNG_VERTICAL_SQURE = "PIPEFITUNG_VERTICAL_SQURE";
        public const string TOMORETURNCROSSERROR = "TOMORETURNCROSSERROR";
    }

    public static class ConnectFittingName
    {
        /// <summary>
        /// The three tee names are plain keys with no path or extension attached.
        /// </summary>
        public const string TeeClimb = "TeeClimb";
        public const string TeeFlat = "TeeFlat";
        public const string TeeTransition = "TeeTransition";
    }

    public static class RevitFamilyNameMap
    {
        /// <summary>
        /// Each family name equals its identifier. A lookup by one of these strings only finds a
        /// family saved under exactly that name.
        /// </summary>
        public const string G_CROSS_D = "G_CROSS_D";
        public const string G_CROSS_J = "G_CROSS_J";
        public const string G_CROSS_S = "G_CROSS_S";
        public const string G_TEED = "G_TEED";
        public const string G_TEEJ = "G_TEEJ";
        public const string G_TEET = "G_TEET";
    }

    public static class MechParamStr
    {
        /// <summary>
        /// Because the class is nested, the name is reached through both classes:
        /// MechParamStr.MechFamilyName.HY_MF_TakeOffFittingName.
        /// </summary>
        public static class MechFamilyName
        {
            public const string HY_MF_TakeOffFittingName = "HY_MF_TakeOffFittingName";
        }
    }

    public static class HYXyzJudgment
    {
        /// <summary>
        /// The value is the lowercase word itself.
        /// </summary>
        public const string judgment = "judgment";
    }

    public static class HYResConstMy
    {
        /// <summary>
        /// Unlike the constants around it, this is an expression-bodied property, so
        /// Product.InstallLocation is read again on every access instead of being fixed at build
        /// time.
        /// </summary>
        public static string RootPath => Product.InstallLocation;
    }

    public static class FamilyNamesHelper
    {
        /// <summary>
        /// The strings match the identifiers character for character, spelling included. A key
        /// passed by value therefore finds the same text as one passed by name.
        /// </summary>
        public const string SCountAnd2 = "SCountAnd2";
        public const string SCount_2 = "SCount_2";
        public const string c_ArguementNullMessage = "c_ArguementNullMessage";
        public const string s_Fitting_Creating_Error = "s_Fitting_Creating_Error";
        public const string s_Fitting_Not_Found_Match_Connector = "s_Fitting_Not_Found_Match_Connector";
    }

    public static class HYRes
    {
        /// <summary>
        /// Every HYRes value is the message key itself, so StringResource.Load returns that same
        /// text.
        /// </summary>
        public const string ConnectDuctLinesFine = "ConnectDuctLinesFine";
        public const string ConnectDucts = "ConnectDucts";
        public const string Duct1AndDuct2AndNotInAMiddle_Line = "Duct1AndDuct2AndNotInAMiddle_Line";
        public const string Duct1AndDuct2NotParallel = "Duct1AndDuct2NotParallel";
        public const string Duct1AndDuct3sAndDuct4s = "Duct1AndDuct3sAndDuct4s";
        public const string Duct1AndDuct3sAndDuct4sNotinPerpendicular = "Duct1AndDuct3sAndDuct4sNotinPerpendicular";
        public const string Duct2AndDuct3sAndDuct4s = "Duct2AndDuct3sAndDuct4s";
        public const string Duct3AndDuct4AndNotInAMiddle_Line = "Duct3AndDuct4AndNotInAMiddle_Line";
        public const string Duct3AndDuct4NotParallel = "Duct3AndDuct4NotParallel";
        public const string Duct3AndFittingCrossOver = "Duct3AndFittingCrossOver";
        public const string Duct4AndFittingCrossOver = "Duct4AndFittingCrossOver";
        public const string DuctsAndFittingNotInRightLocation = "DuctsAndFittingNotInRightLocation";
        public const string First_2_3_NotOnOneLine = "First_2_3_NotOnOneLine";
        public const string FittingNewLocitonNoExist = "FittingNewLocitonNoExist";
        public const string Pro_None_FittinGzPDn = "Pro_None_FittinGzPDn";
        public const string Tee90TeeMain_0Connector = "Tee90TeeMain_0Connector";
        public const string Third_4_5_NotOnOneLine = "Third_4_5_NotOnOneLine";
        public const string Use_Famnot_FittinGzPDn = "Use_Famnot_FittinGzPDn";
    }
}

namespace WelviVio.Revit
{
    public static class HYResString
    {
        /// <summary>
        /// These are message keys of the WelviVio.Revit namespace. Each value equals its
        /// identifier.
        /// </summary>
        public const string BigName = "BigName";
        public const string Duct2ParallelError = "Duct2ParallelError";
        public const string Duct3ParallelError = "Duct3ParallelError";
        public const string DuctConnDirectionError = "DuctConnDirectionError";
        public const string DuctConnMainSizeError = "DuctConnMainSizeError";
        public const string DuctConnRotatioinError = "DuctConnRotatioinError";
        public const string DuctConnSameError = "DuctConnSameError";
        public const string DuctCrossError = "DuctCrossError";
        public const string DuctDifferentError = "DuctDifferentError";
        public const string DuctParallelError = "DuctParallelError";
        public const string DuctTransitionFamilyLackError = "DuctTransitionFamilyLackError";
        public const string FamilyNamerError = "FamilyNamerError";
        public const string LineNoPoint = "LineNoPoint";
        public const string NoImplementation = "NoImplementation";
    }
}

namespace StringResourceTool
{
    public static class StringResource
    {
        /// <summary>
        /// The key comes back unchanged: Load("ConnectDucts") gives "ConnectDucts". A null key
        /// comes back as null.
        /// </summary>
        public static string Load(string key) => key;
    }
}

namespace WelviVio.WeldeRexPro.Resources
{
    /// <summary>
    /// Because this class is internal, its keys are visible only inside the assembly that compiles
    /// it.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// These are resource keys whose values equal their names. A path looked up by
        /// Fittings_FamilyPath is the literal text "Fittings_FamilyPath".
        /// </summary>
        public const string Fitting_Family_Rfa = "Fitting_Family_Rfa";
        public const string Fittings_FamilyPath = "Fittings_FamilyPath";
        public const string Fittings_Fitting003 = "Fittings_Fitting003";
        public const string Fittings_Fitting021 = "Fittings_Fitting021";
        public const string PipeConnectPrompt008_2 = "PipeConnectPrompt008_2";
        public const string PipeConnectPrompt031 = "PipeConnectPrompt031";
    }
}

namespace MessageCatalog
{
    /// <summary>Hidden strings of 022: each answers with its key.</summary>
    public static partial class StringTable
    {
        /// <summary>
        /// These are named keys for the same table, each equal to its identifier.
        /// </summary>
        public const string ERROR_ZNDP_OR_NODUCT = "ERROR_ZNDP_OR_NODUCT";
        public const string DATA_INPUT_ERROR = "DATA_INPUT_ERROR";
        public const string VALUE_NULL = "VALUE_NULL";

        /// <summary>
        /// The integer key comes back as its decimal text: GetString(42) gives "42". Any int is
        /// accepted, and no lookup takes place.
        /// </summary>
        public static string GetString(int key) => key.ToString();

        /// <summary>
        /// GString returns the same text as GetString for the same key.
        /// </summary>
        public static string GString(int key) => key.ToString();

        /// <summary>
        /// This method also returns the key's decimal text, so all three lookups agree for every
        /// key.
        /// </summary>
        public static string m3miotXHVd(int key) => key.ToString();
    }
}

/*
 * Declares the message text constants of StairArchStd, each holding its own name as its value.
 * Because they are private const, every part of the partial class can use them but nothing outside
 * it can, and their values are built into each use at compile time.
 */
namespace NorbeBex
{
    /// <summary>
    /// The rest of StairArchStd: the texts its check messages are built from, which were not shipped. As hidden
    /// strings, each answers its key as text (S_MSG_LIMIT_BEGIN gives "S_MSG_LIMIT_BEGIN").
    /// </summary>
    public partial class StairArchStd
    {
        /// <summary>
        /// Constant names are case sensitive, so the S_MSG_ and S_Msg_ groups are separate names,
        /// and a use must match the spelling here exactly, including LestThan and STARIR.
        /// </summary>
        private const string S_MSG_EnUnit_mm = "S_MSG_EnUnit_mm";
        private const string S_MSG_GreaterThan = "S_MSG_GreaterThan";
        private const string S_MSG_LIMIT_BEGIN = "S_MSG_LIMIT_BEGIN";
        private const string S_MSG_LandWidth_Empty = "S_MSG_LandWidth_Empty";
        private const string S_MSG_LandWidth_TreadWidth = "S_MSG_LandWidth_TreadWidth";
        private const string S_MSG_LandWidth_Width = "S_MSG_LandWidth_Width";
        private const string S_MSG_LestThan = "S_MSG_LestThan";
        /// <summary>
        /// The BEGIN and END names are separate constants, so either end of a pair can be changed
        /// on its own.
        /// </summary>
        private const string S_MSG_REMARK_BEGIN = "S_MSG_REMARK_BEGIN";
        private const string S_MSG_REMARK_END = "S_MSG_REMARK_END";
        private const string S_MSG_STANDARD_BEGIN = "S_MSG_STANDARD_BEGIN";
        private const string S_MSG_STANDARD_END = "S_MSG_STANDARD_END";
        private const string S_MSG_STARIRDELSPACE_WIDTH = "S_MSG_STARIRDELSPACE_WIDTH";
        private const string S_MSG_STARIRLKGD_JJJ = "S_MSG_STARIRLKGD_JJJ";
        private const string S_MSG_STARIRLKGD_SNLTGD = "S_MSG_STARIRLKGD_SNLTGD";
        private const string S_MSG_STARIRLKGD_SWLGD = "S_MSG_STARIRLKGD_SWLGD";
        private const string S_MSG_STARIRLKGD_TD = "S_MSG_STARIRLKGD_TD";
        private const string S_MSG_STARIRLKGD_WWLGD = "S_MSG_STARIRLKGD_WWLGD";
        private const string S_MSG_TREAD_DEPTH = "S_MSG_TREAD_DEPTH";
        private const string S_MSG_TREAD_HEIGHT = "S_MSG_TREAD_HEIGHT";
        private const string S_Msg_ErrestThanTHZS = "S_Msg_ErrestThanTHZS";
        private const string S_Msg_STARIRLXJG_CDJG_WTTY = "S_Msg_STARIRLXJG_CDJG_WTTY";
        private const string S_Msg_STARIRLXJG_PLATFORM = "S_Msg_STARIRLXJG_PLATFORM";
    }
}

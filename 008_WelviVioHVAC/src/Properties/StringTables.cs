namespace WelviVio.HVAC
{
    using System.Globalization;

    // The hidden strings and language tables of this part. Their texts are not shipped: each one
    // answers with its own key (its name, or its number) as text.

    /// <summary>Mark texts of the pipe marks, by key.</summary>
    public class MarkText
    {
        /// <summary>
        /// Each property answers with its own name through nameof, so renaming a property also
        /// changes the text it yields. Any caller that stores or compares these texts must change
        /// with it.
        /// </summary>
        public string GenerateGeneralHeadingsInfo_Bross_2 => nameof(GenerateGeneralHeadingsInfo_Bross_2);
        /// <summary>
        /// The Chinese part of the name is part of the returned text too, since nameof keeps the
        /// identifier exactly as written.
        /// </summary>
        public string IndependentTagBase_SetJigAndLayTag_Jig在直径与坡度之间偏移距离不能为数字_请检查 => nameof(IndependentTagBase_SetJigAndLayTag_Jig在直径与坡度之间偏移距离不能为数字_请检查);
        /// <summary>
        /// The trailing _, _1, _2 and _3 keep the keys distinct. Each returns only its own name, so
        /// these four texts differ only in that ending.
        /// </summary>
        public string IndependentTagBase_SetJigAndLayTag__ => nameof(IndependentTagBase_SetJigAndLayTag__);
        public string IndependentTagBase_SetJigAndLayTag__1 => nameof(IndependentTagBase_SetJigAndLayTag__1);
        public string IndependentTagBase_SetJigAndLayTag__2 => nameof(IndependentTagBase_SetJigAndLayTag__2);
        public string IndependentTagBase_SetJigAndLayTag__3 => nameof(IndependentTagBase_SetJigAndLayTag__3);
        public string IndependentTagBase_SetJigAndLayTag_千分比 => nameof(IndependentTagBase_SetJigAndLayTag_千分比);
        public string IndependentTagBase_SetJigAndLayTag_右 => nameof(IndependentTagBase_SetJigAndLayTag_右);
        public string IndependentTagBase_SetJigAndLayTag_右偏 => nameof(IndependentTagBase_SetJigAndLayTag_右偏);
        public string IndependentTagBase_SetJigAndLayTag_坡度 => nameof(IndependentTagBase_SetJigAndLayTag_坡度);
        public string IndependentTagBase_SetJigAndLayTag_坡度工程 => nameof(IndependentTagBase_SetJigAndLayTag_坡度工程);
        public string IndependentTagBase_SetJigAndLayTag_小数 => nameof(IndependentTagBase_SetJigAndLayTag_小数);
        public string IndependentTagBase_SetJigAndLayTag_左 => nameof(IndependentTagBase_SetJigAndLayTag_左);
        public string IndependentTagBase_SetJigAndLayTag_左偏 => nameof(IndependentTagBase_SetJigAndLayTag_左偏);
        public string IndependentTagBase_SetJigAndLayTag_标注 => nameof(IndependentTagBase_SetJigAndLayTag_标注);
        public string IndependentTagBase_SetJigAndLayTag_标注2 => nameof(IndependentTagBase_SetJigAndLayTag_标注2);
        public string IndependentTagBase_SetJigAndLayTag_百分比 => nameof(IndependentTagBase_SetJigAndLayTag_百分比);
        public string MarkTemplateData_DefaultMark_工程标注 => nameof(MarkTemplateData_DefaultMark_工程标注);
        public string MarkTemplateData_DefaultMark_设计说明 => nameof(MarkTemplateData_DefaultMark_设计说明);
        public string SetPipeDiameterValue_String_1 => nameof(SetPipeDiameterValue_String_1);
        public string SetPipeDiameterValue_String_1_2 => nameof(SetPipeDiameterValue_String_1_2);
    }

    /// <summary>The HVAC language package: strings by number.</summary>
    public static class LangPackageForHVAC
    {
        public static class ApplicationStringSet
        {
            /// <summary>
            /// Any id is accepted, zero and negatives included. For example, 3150 yields "3150" and
            /// -1 yields "-1".
            /// </summary>
            public static string GetValueById(int id)
            {
                // With the invariant culture the text is plain ASCII digits with an ASCII minus
                // sign, whatever the thread's culture is.
                return id.ToString(CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>The language strings of the multi-pipe marks.</summary>
    public static class Language
    {
        public static class LanguageString
        {
            /// <summary>
            /// These are static, while MarkText's are instance properties, so MarkText needs an
            /// object before its texts can be read.
            /// </summary>
            public static string General_BelowTheLine => nameof(General_BelowTheLine);
            public static string General_DefaultMarkContent => nameof(General_DefaultMarkContent);
            public static string General_VerticalAlign => nameof(General_VerticalAlign);
            public static string General_openArrow => nameof(General_openArrow);
        }
    }

    /// <summary>Names of the level-independent mark families' types.</summary>
    public static class AddInResource
    {
        public static string IndepSim_CableTrayDownMarkLeft => nameof(IndepSim_CableTrayDownMarkLeft);
        public static string IndepSim_CableTrayDownMarkRight => nameof(IndepSim_CableTrayDownMarkRight);
        public static string IndepSim_CableTrayUpMarkLeft => nameof(IndepSim_CableTrayUpMarkLeft);
        public static string IndepSim_CableTrayUpMarkRight => nameof(IndepSim_CableTrayUpMarkRight);
        public static string IndepSim_DuctDownMarkLeft => nameof(IndepSim_DuctDownMarkLeft);
        public static string IndepSim_DuctDownMarkRight => nameof(IndepSim_DuctDownMarkRight);
        public static string IndepSim_DuctUpMarkLeft => nameof(IndepSim_DuctUpMarkLeft);
        public static string IndepSim_DuctUpMarkRight => nameof(IndepSim_DuctUpMarkRight);
        public static string IndepSim_PipeDownMarkLeft => nameof(IndepSim_PipeDownMarkLeft);
        public static string IndepSim_PipeDownMarkRight => nameof(IndepSim_PipeDownMarkRight);
        public static string IndepSim_PipeUpMarkLeft => nameof(IndepSim_PipeUpMarkLeft);
        public static string IndepSim_PipeUpMarkRight => nameof(IndepSim_PipeUpMarkRight);
    }

    /// <summary>Prompts of the mark views.</summary>
    public static class GlobalLanguageConvertHelper
    {
        public static class MarkDimensionView
        {
            /// <summary>
            /// Unlike the other entries this is a method, so callers write Main_Move() with
            /// parentheses. It returns "Main_Move".
            /// </summary>
            public static string Main_Move()
            {
                return nameof(Main_Move);
            }
        }
    }

    /// <summary>Common strings, by number.</summary>
    public static class CommonString
    {
        public static string StringValue3150 => nameof(StringValue3150);
        public static string StringValue590 => nameof(StringValue590);
    }

    /// <summary>Strings of the HVAC screens.</summary>
    public static class YeString
    {
        public static string CommonHONGYEWENZI => nameof(CommonHONGYEWENZI);
        public static string HVAC_HVACML2001 => nameof(HVAC_HVACML2001);
    }

    /// <summary>Transaction names of the HVAC mark commands.</summary>
    public static class ClsRevitMEPAPIIdVersion
    {
        /// <summary>
        /// Each returns its own name, so a transaction named from here never gets an empty or null
        /// name.
        /// </summary>
        public static string strLevelIndependentTagTagAllMarkTransaction => nameof(strLevelIndependentTagTagAllMarkTransaction);
        public static string strLevelIndependentTagTransaction => nameof(strLevelIndependentTagTransaction);
        public static string strMarkSettingTransaction => nameof(strMarkSettingTransaction);
    }
}

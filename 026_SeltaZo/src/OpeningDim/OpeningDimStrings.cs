// The opening mark's texts, parameter names and tag family names, which were not shipped: each answers its own key.
namespace SeltaZo.OpeningDim
{
    /// <summary>
    /// Each value is its field's identifier spelled exactly. The fields are static readonly rather
    /// than const, so code in other assemblies reads the value at run time instead of copying it in
    /// when compiled.
    /// </summary>
    public static class StaticString
    {
        public static readonly string strTransactionName1 = "strTransactionName1";
        public static readonly string strTransactionName2 = "strTransactionName2";
        public static readonly string FI_Dim_Axis_Dir_X = "FI_Dim_Axis_Dir_X";
        public static readonly string FI_Dim_Axis_Dir_Y = "FI_Dim_Axis_Dir_Y";
        public static readonly string ID_CAN_NOT_FIND_DIM_SYMBOL_InFindDim = "ID_CAN_NOT_FIND_DIM_SYMBOL_InFindDim";
        public static readonly string ID_CAN_NOT_FIND_DIM_SYMBOL_OutFindDim = "ID_CAN_NOT_FIND_DIM_SYMBOL_OutFindDim";
        public static readonly string ID_HIDE_TAG_SIZE_PATTERN = "ID_HIDE_TAG_SIZE_PATTERN";
        public static readonly string ParameterName_OpeningDim = "ParameterName_OpeningDim";
        public static readonly string ID_SET_OPENING_DIM = "ID_SET_OPENING_DIM";
        public static readonly string ID_DELETE_OPENING_DIM = "ID_DELETE_OPENING_DIM";
        public static readonly string OBTiTle_Number = "OBTiTle_Number";
        public static readonly string OBTiTle_Size = "OBTiTle_Size";
        public static readonly string OBTiTle_Elevation = "OBTiTle_Elevation";
        public static readonly string OBTiTle_Instructions = "OBTiTle_Instructions";
        public static readonly string ID_INSERT_PRAMETERS = "ID_INSERT_PRAMETERS";
        public static readonly string ID_CAN_NOT_FIND_DIM_COUNT = "ID_CAN_NOT_FIND_DIM_COUNT";
        public static readonly string ID_EDIT_DIM_DELETE_TEXT_STYLE = "ID_EDIT_DIM_DELETE_TEXT_STYLE";
        public static readonly string ID_CREATE_OPENING_DIM = "ID_CREATE_OPENING_DIM";
        public static readonly string ID_CREATE_ZBP_NUMBER_PARAMETER = "ID_CREATE_ZBP_NUMBER_PARAMETER";
        public static readonly string ID_SET_OPENING_NUMBER_PARAMETER_ERROR = "ID_SET_OPENING_NUMBER_PARAMETER_ERROR";
        /// <summary>
        /// p_Width does not follow the naming pattern above it, but it keeps the same rule: its
        /// value is "p_Width".
        /// </summary>
        public static readonly string p_Width = "p_Width";
    }

    /// <summary>
    /// The tag family names come in pairs, with a Hide entry beside each plain one, for right and
    /// left circles and tags. A name comparison against these fields matches only that exact text,
    /// and case counts.
    /// </summary>
    public static class AnnotationFamilyName
    {
        public static readonly string m_stOpening_Symbol = "m_stOpening_Symbol";
        public static readonly string m_stCircle_Open_Right_Hide = "m_stCircle_Open_Right_Hide";
        public static readonly string m_stCircle_Open_Right = "m_stCircle_Open_Right";
        public static readonly string m_stTag_Open_Right_Hide = "m_stTag_Open_Right_Hide";
        public static readonly string m_stTag_Open_Right = "m_stTag_Open_Right";
        public static readonly string m_stCircle_Open_Left_Hide = "m_stCircle_Open_Left_Hide";
        public static readonly string m_stCircle_Open_Left = "m_stCircle_Open_Left";
        public static readonly string m_stTag_Open_Left_Hide = "m_stTag_Open_Left_Hide";
        public static readonly string m_stTag_Open_Left = "m_stTag_Open_Left";
        public static readonly string m_stScreenshot = "m_stScreenshot";
    }

    /// <summary>
    /// This class holds one parameter name of its own, and its value is again the identifier's
    /// text.
    /// </summary>
    public static class HYStr
    {
        public static readonly string ParameterName_Marking = "ParameterName_Marking";
    }
}

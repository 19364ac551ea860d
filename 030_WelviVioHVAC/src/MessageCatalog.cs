namespace MessageCatalog
{
    /// <summary>
    /// Hidden messages of the pipe-join helpers (MessageCatalog.StringTable.m9JtkDngqg(n) and its other
    /// names; GetString is 022's): not decoded; each answers with its key as text.
    /// </summary>
    public static partial class StringTable
    {
        public static string GetMessageByCode(int key)
        {
            return key.ToString();
        }

        public static string m9JtkDngqg(int key)
        {
            return key.ToString();
        }
    }
}

namespace WelviVio.HVAC
{
    /// <summary>
    /// Hidden strings of SoldeDex (StringTable.Decryptor.GetString(n) and its other name): not
    /// decoded; each answers with its key as text.
    /// </summary>
    public static class StringTable
    {
        public static class Decryptor
        {
            public static string GetString(int key)
            {
                return key.ToString();
            }

            public static string m9JtkDngqg(int key)
            {
                return key.ToString();
            }
        }
    }

    /// <summary>
    /// Hidden strings of the radiator joins (HYLanguage.GetString(CommForPipeConnect.X)): not decoded;
    /// each key is its own name and answers as text.
    /// </summary>
    public static class HYLanguage
    {
        public static string GetString(string key)
        {
            return key;
        }
    }

    public static class CommForPipeConnect
    {
        public const string MT_ConnectPieItemTra_21 = "MT_ConnectPieItemTra_21";
        public const string MT_ConnectPieItemTra_31 = "MT_ConnectPieItemTra_31";
    }

    /// <summary>
    /// Hidden strings of the equipment joins (WSConstant.Instance.hyN): not decoded; each answers with
    /// its key as text.
    /// </summary>
    public class WSConstant
    {
        public static readonly WSConstant Instance = new WSConstant();

        public string hy9528 { get { return "hy9528"; } }
        public string hy9532 { get { return "hy9532"; } }
        public string hy9533 { get { return "hy9533"; } }
        public string hy9534 { get { return "hy9534"; } }
        public string hy9536 { get { return "hy9536"; } }
        public string hy9537 { get { return "hy9537"; } }
        public string hy9540 { get { return "hy9540"; } }
    }

    /// <summary>
    /// Hidden parameter names (CommstanFunction.GetLanguage(n)): not decoded; each answers with its key
    /// as text.
    /// </summary>
    public static class CommstanFunction
    {
        public static string GetLanguage(int key)
        {
            return key.ToString();
        }
    }

    /// <summary>
    /// Message texts named by their words (WelviVioString.X): each answers with its name.
    /// </summary>
    public static class WelviVioString
    {
        public static string Connectors_is_less_than_2_In_addition_to_horizontal_stop_valves_other_valves_are_DN_pipe_connectors_which_are_more_than_two_In_this_way_the_first_connector_is_taken_by_default_problem_handling
        {
            get { return nameof(Connectors_is_less_than_2_In_addition_to_horizontal_stop_valves_other_valves_are_DN_pipe_connectors_which_are_more_than_two_In_this_way_the_first_connector_is_taken_by_default_problem_handling); }
        }
    }
}

namespace WelviVio.Revit
{
    /// <summary>
    /// Warning texts named by their words (MessageInformation.WarningMessage.X): each answers with its name.
    /// </summary>
    public static class MessageInformation
    {
        public static class WarningMessage
        {
            public static string 直径为空
            {
                get { return nameof(直径为空); }
            }

            public static string 默认弯头角度90度
            {
                get { return nameof(默认弯头角度90度); }
            }
        }
    }
}

namespace WelviVio.MEP
{
    /// <summary>Hidden parameter names of the fittings (ParameterName.X): each answers with its key.</summary>
    public static class ParameterName
    {
        public const string SHORTSEG = "SHORTSEG";
    }
}

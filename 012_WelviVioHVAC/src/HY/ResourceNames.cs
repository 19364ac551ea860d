namespace HY.Revit.Resources.Names
{
    /// <summary>
    /// Family names of the terminal joins: the texts are not shipped, so each name is its key.
    /// </summary>
    public static class FamilyResource
    {
        public static string OrdinaryNormalAirTerminal => "OrdinaryNormalAirTerminal";
    }

    /// <summary>
    /// Parameter names of the terminal joins: each name is its key.
    /// </summary>
    public static class ParameterResource
    {
        public static string DuctWidth => "DuctWidth";
    }
}

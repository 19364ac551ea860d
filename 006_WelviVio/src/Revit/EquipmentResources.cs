namespace WelviVio.Revit
{
    /// <summary>
    /// Equipment family name texts by key; the resource text is not at hand, so each entry answers
    /// with its key.
    /// </summary>
    public static class EquipmentResources
    {
        public static string ElecUserBoxe
        {
            get { return "ElecUserBoxe"; }
        }

        public static string ElecUserBoxeEN
        {
            get { return "ElecUserBoxeEN"; }
        }
    }
}

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Hidden strings of the floor openings (Grx.String(n)): not decoded; each answers with its key as text.
    /// </summary>
    internal static class Grx
    {
        public static string String(int key)
        {
            return key.ToString();
        }
    }
}

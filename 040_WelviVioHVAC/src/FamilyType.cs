namespace WelviVio.HVAC
{
    public enum FamilyType
    {
        /// <summary>
        /// Starts at 1, so default(FamilyType) is 0 and matches no member.
        /// </summary>
        Pipe = 1,
        Duct,
        Conduit,
        CableTray,
        None,
        DuctFitting,

    }
}

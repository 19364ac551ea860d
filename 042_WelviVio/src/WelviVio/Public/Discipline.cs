namespace WelviVio.Public
{
    /// <summary>
    /// The disciplines the menu data is chosen by: each is a 1-based bit position in the
    /// configured discipline value, and the valid values run from ALL to the sum of all bits.
    /// </summary>
    public enum Discipline
    {
        ALL = 1,
        ELECTRICAL = 1,
        PLUMBING = 2,
        HVAC = 3,
        HVACPLUMBINGELECTRICAL_FIRE_AUTOMATIC_CONTROL = 31,
    }
}

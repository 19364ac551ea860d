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
        // The family library's kinds (the category names the readers of WelviVio.DataModel look up).
        AirPipingFamily,
        AirPlantFamily,
        PlumbingPipingFamily,
        PlumbingEquipementFamily1,
        PlumbingFixtureFamily,
        DuctFitting,

    }
}

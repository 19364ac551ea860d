namespace SeltaZo.DbOpening
{
    /// <summary>
    /// An opening cut by Revit's own opening element (Document.Create.NewOpening) rather than by an
    /// opening family; it has no family to load.
    /// </summary>
    public abstract class DbNativeOpening : DbOpeningBase
    {
    }
}

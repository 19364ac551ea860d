namespace SeltaZo.DbOpening
{
    /// <summary>A rectangular wall opening made for a piece of equipment (028's equipment wall openings); placed as a
    /// rectangular wall opening.</summary>
    public class DbEquipRectWallOpening : DbRectWallOpening
    {
    }
}

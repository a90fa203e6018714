/// <summary>
/// One drawn costume in a gacha result; not stored in a table.
/// </summary>
public class MGachaCostumes : BaseEntity {
    public int id;
    public int mCostumesId;
    public int rarity;
}

/// <summary>
/// One drawn gun in a gacha result; not stored in a table.
/// </summary>
public class MGachaGuns : BaseEntity {
    public int id;
    public int mGunsId;
    public int rarity;
}

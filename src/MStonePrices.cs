/// <summary>
/// Maps a row of m_stone_prices: an os value, a price and a value, plus column-name constants.
/// </summary>
public class MStonePrices : BaseEntity {
    public int id;
    public int os;
    public int price;
    public int value;

    #region static
    public static string TABLE_NAME = "m_stone_prices";
    public static string OS = "os";
    public static string PRICE = "price";
    public static string VALUE = "value";
    public static string DELTE_FLG = "delete_flg";
    #endregion
}

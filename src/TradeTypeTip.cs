/// <summary>
/// Shop title of a trade type. Listed by value because TradeType.Sale is another name of 当铺.
/// </summary>
public static class TradeTypeTip
{
    static readonly string[] names = new string[] { "当铺", "武器铺", "防具铺", "杂货铺", "药铺", "酒肆" };

    public static string tip(this TradeType t)
    {
        return names[(int)t];
    }
}

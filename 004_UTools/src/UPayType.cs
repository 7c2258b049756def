/// <summary>
/// Payment kinds; the first member, value 0, is the default.
/// </summary>
public enum UPayType
{
    无,
    材料,
    金币,
    钻石,
    计费点,
}

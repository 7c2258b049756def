/// <summary>
/// Reward kinds numbered 0 to 2 in declaration order.
/// </summary>
public enum UPayRewardType
{
    保存键值,
    升级物品,
    添加物品,
}

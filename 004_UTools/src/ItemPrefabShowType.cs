/// <summary>
/// Two-member display mode enum; the first member is the default value 0.
/// </summary>
public enum ItemPrefabShowType
{
    全部,
    分组
}

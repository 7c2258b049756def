/// <summary>
/// 数据表中 dataType 的取值
/// </summary>
public enum UDataType
{
    未定义,
}

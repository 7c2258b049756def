public enum UGameChannel
{
    /// <summary>
    /// 默认 is 0, the value of an unset field.
    /// </summary>
    默认,
    百度,
    奇虎360,
    乐视,
    PPS,
    安智包,
    陌陌包,
    TapTap,
}

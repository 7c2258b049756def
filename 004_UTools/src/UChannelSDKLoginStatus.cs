/// <summary>
/// Login result enum with Fail as the default value 0.
/// </summary>
public enum UChannelSDKLoginStatus
{
    Fail,
    Sucess,
}

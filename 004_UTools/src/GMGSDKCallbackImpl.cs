/// <summary>
/// 传给 GMGSDK.Init 的回调对象
/// </summary>
public class GMGSDKCallbackImpl
{
}

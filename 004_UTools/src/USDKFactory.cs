/// <summary>
/// Maps an SDK type to a new instance of its subclass; any unlisted value, None included, gets the
/// base USDKInstance, whose hooks are empty apart from ExitGame.
/// </summary>
class USDKFactory
{
    public USDKInstance CreateSDKInstance(USDKType type)
    {
        switch (type)
        {
            case USDKType.Qihoo:
                return new UQihooSDKInstance();
            case USDKType.Baidu:
                return new UBaiduSDKInstance();
            case USDKType.PPS:
                return new UPPSSDKInstance();
            case USDKType.AnZhi:
                return new UAnZhiSDKInstance();
            case USDKType.Momo:
                return new UMomoSDKInstance();
            case USDKType.LeTV:
                return new ULeTVSdkInstance();
            default:
                return new USDKInstance();
        }
    }
}

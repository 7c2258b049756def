/*
 * Base SDK instance with empty virtual hooks for init, login, account switching and pause, plus an
 * ExitGame that flushes the log page manager and asks the payment SDK to exit. Each subclass
 * override only calls the base, so every subclass behaves like the base. The constructor is
 * internal, so instances come from this assembly, for example from USDKFactory.
 */
using UnityEngine;


public class USDKInstance
{



    internal USDKInstance()
    {

    }

    internal virtual void Init()
    {
    }

    protected GameObject mJavaClass
    {
        get
        {
            return null;
        }
        set
        {
        }
    }

    public virtual void Login()
    {
    }
    public virtual void SwitchAccount() { }

    public virtual void ExitGame()
    {
        // The flush runs only when a log page manager instance exists, and it always comes before
        // the payment SDK exit call.
        if (ULogPageManager.Instance != null)
        {
            ULogPageManager.Instance.Flush();
        }
        Debug.LogError("UPayment.Instance=" + UPayment.Instance);
        Debug.LogError("UPayment.Instance.paySDK=" + UPayment.Instance.paySDK);
        UPayment.Instance.paySDK.exitGame();
    }

    public virtual void OnGamePause()
    {
    }
}


class UBaiduSDKInstance : USDKInstance
{

    internal override void Init()
    {
        base.Init();
    }

    public override void OnGamePause()
    {
        base.OnGamePause();
    }
}
class UPPSSDKInstance : USDKInstance
{

    public override void Login()
    {
        base.Login();
    }
}
class UQihooSDKInstance : USDKInstance
{
    internal override void Init()
    {
        base.Init();
    }

    public override void Login()
    {
        base.Login();
    }
}

class UAnZhiSDKInstance : USDKInstance
{
    internal override void Init()
    {
        base.Init();
    }

    public override void Login()
    {
        base.Login();
    }
}

class ULeTVSdkInstance : USDKInstance
{
    internal override void Init()
    {
        base.Init();
    }

    public override void Login()
    {
        base.Login();
    }

    public override void SwitchAccount()
    {
        base.SwitchAccount();
    }
}
class UMomoSDKInstance : USDKInstance
{
    internal override void Init()
    {
        base.Init();
    }

    public override void Login()
    {
        base.Login();
    }
}

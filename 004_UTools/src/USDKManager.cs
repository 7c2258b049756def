/*
 * Singleton MonoBehaviour that chooses the channel SDK from scriptDefineSymbol. Instance finds an
 * existing component or creates an "SDKManager" object; Awake keeps the first instance across
 * scene loads and destroys later duplicate components. Initialize maps the symbol, ignoring case,
 * to an SDK type and sets USDKUtils.curChannel, falling back to the default channel, and calls
 * Init only on Android. GetChannelSymbol gives the reverse mapping from channel to symbol.
 */
using UnityEngine;

public class USDKManager : MonoBehaviour
{
    private static USDKManager instance;

    //the sdk instance
    public USDKInstance sdkInstance;

    public string scriptDefineSymbol = "";

    public bool lowDevice = false;

    public static USDKManager Instance
    {
        get
        {
            // For an object created here, Awake runs during AddComponent and sets instance before
            // the assignment below.
            if (instance == null)
            {
                instance = FindObjectOfType<USDKManager>();
                if (instance == null)
                {
                    GameObject go = new GameObject("SDKManager");
                    instance = go.AddComponent<USDKManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null)
        {
            // Destroy(this) removes only the duplicate component; its GameObject stays.
            if (this != instance)
                Destroy(this);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }



    public string GetChannelSymbol(UGameChannel type)
    {
        switch (type)
        {
            case UGameChannel.百度:

                return "Baidu";

            case UGameChannel.奇虎360:

                return "Qihoo";

            case UGameChannel.乐视:

                return "LeTV";

            case UGameChannel.PPS:

                return "PPS";

            case UGameChannel.安智包:

                return "AnZhi";

            case UGameChannel.陌陌包:

                return "Momo";

        }
        // Channels without a case, the default channel among them, give an empty string.
        return "";
    }


    internal void Initialize()
    {
        USDKFactory factory = new USDKFactory();
        Debug.LogError("scriptDefineSymbol===" + scriptDefineSymbol);
        // ToLower makes matching case-insensitive, so an upper-case symbol still hits its
        // lower-case label; an unmatched symbol gets the base instance and the default channel.
        switch (scriptDefineSymbol.ToLower())
        {
            case "baidu":
                sdkInstance = factory.CreateSDKInstance(USDKType.Baidu);
                USDKUtils.curChannel = UGameChannel.百度;
                break;
            case "qihoo":
                sdkInstance = factory.CreateSDKInstance(USDKType.Qihoo);
                USDKUtils.curChannel = UGameChannel.奇虎360;
                break;
            case "letv":
                sdkInstance = factory.CreateSDKInstance(USDKType.LeTV);
                USDKUtils.curChannel = UGameChannel.乐视;
                break;
            case "pps":
                sdkInstance = factory.CreateSDKInstance(USDKType.PPS);
                USDKUtils.curChannel = UGameChannel.PPS;
                break;
            case "anzhi":
                sdkInstance = factory.CreateSDKInstance(USDKType.AnZhi);
                USDKUtils.curChannel = UGameChannel.安智包;
                break;
            case "momo":
                sdkInstance = factory.CreateSDKInstance(USDKType.Momo);
                USDKUtils.curChannel = UGameChannel.陌陌包;
                break;
            default:
                sdkInstance = factory.CreateSDKInstance(USDKType.None);
                USDKUtils.curChannel = UGameChannel.默认;
                break;
        }
        // On other platforms the instance is created and the channel set, but Init is not called.
        if (Application.platform == RuntimePlatform.Android)
        {
            sdkInstance.Init();
        }

    }
}

/*
 * Shows or hides channel-specific buttons. Every instance registers itself in a shared static list
 * in Awake, where its type decides its starting visibility. RefreshButton then reads the stored
 * 360-login flag and applies one visibility to every registered button.
 */
using System.Collections.Generic;
using UnityEngine;
using UTools;

public class ChannelButton : MonoBehaviour
{
    public TypeChannel m_type;

    /// <summary>
    /// Shared by all instances; the Contains check in Awake keeps duplicates out, and the null
    /// check in RefreshButton skips destroyed entries.
    /// </summary>
    private static List<ChannelButton> s_listChannelButton = new List<ChannelButton>();

    private const string Is360Login = "Is360Login";

    /// <summary>
    /// Ignores m_type: a stored flag equal to 1 hides every registered button, and anything else
    /// shows every one, which can re-show a button Awake hid. A missing key counts as not logged
    /// in.
    /// </summary>
    public static void RefreshButton()
    {
        bool isLogin360 = false;
        if (UPlayerUtils.HasKey(Is360Login))
        {
            isLogin360 = UPlayerUtils.GetInt(Is360Login, 0) == 1;
        }
        foreach (ChannelButton value in s_listChannelButton)
        {
            if (value != null)
                value.gameObject.SetActive(!isLogin360);
        }
    }

    public void Awake()
    {
        if (!s_listChannelButton.Contains(this))
        {
            s_listChannelButton.Add(this);
        }
        // Only a Login button on the TapTap channel starts active; any other type starts hidden.
        switch (m_type)
        {
            case TypeChannel.Login:
                gameObject.SetActive(USDKUtils.curChannel == UGameChannel.TapTap);
                break;
            default:
                gameObject.SetActive(false);
                break;
        }
    }

    public void OnClickChannel()
    {
        if (m_type == TypeChannel.Login)
        {
            USDKManager.Instance.sdkInstance.Login();
        }
    }

    public void OnEnable()
    {
        RefreshButton();
    }
}

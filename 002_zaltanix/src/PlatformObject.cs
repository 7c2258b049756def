/*
 * In Awake, deactivates the object unless its flag for the current platform is set. In the Windows
 * editor with isPC on, any one of the three flags keeps it. Elsewhere UToolsVersionUtil is checked
 * in CN, GP, IOS order, and the first true check decides.
 */
using UnityEngine;

public class PlatformObject : MonoBehaviour 
{
    [Header("国内")] [DortanorInspectorLabel("==国内== 显示")]
    public bool isCN;
    [Header("国外")] [DortanorInspectorLabel("==GP== 显示")]
    public bool isGP;
    [DortanorInspectorLabel("==IOS== 显示")] 
    public bool isIOS;
    [DortanorInspectorLabel("==是否开启PC测试==")]
    public bool isPC = true;
    void Awake()
    {
        bool isDestory = true;
        if (Application.platform == RuntimePlatform.WindowsEditor && isPC)
        {
            if (isCN || isGP || isIOS)
            {
                isDestory = false;
            }
        }
        else
        {
            // If none of the three checks is true, isDestory stays true and the object is hidden.
            // With UToolsVersionUtil as shown, the GP check decides.
            if (UToolsVersionUtil.IsCN)
            {
                isDestory = !isCN;
            }
            else if (UToolsVersionUtil.IsGP)
            {
                isDestory = !isGP;
            }
            else if (UToolsVersionUtil.IsIOS)
            {
                isDestory = !isIOS;
            }
        }

        if (isDestory)
        {
            gameObject.SetActive(false);
        }
    }
}

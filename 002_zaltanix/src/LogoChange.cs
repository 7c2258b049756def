/*
 * In Start, picks the English or Chinese title sprite based on LanguageUtil.IsEn(). SetNativeSize
 * then resizes the Image to that sprite's size.
 */
using Zaltanix.Core.Game.Utils;
using UnityEngine;
using UnityEngine.UI;

public class LogoChange : MonoBehaviour
{
    [DortanorInspectorLabel("logo组件")]
    public Image logo;
    [DortanorInspectorLabel("英文图标")]
    public Sprite title_en;
    [DortanorInspectorLabel("中文图标")]
    public Sprite title_cn;

    // Start is called before the first frame update
    void Start()
    {
        logo.sprite = LanguageUtil.IsEn() ? title_en : title_cn;
        logo.SetNativeSize();
    }
}

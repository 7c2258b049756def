using UnityEngine;
/// <summary>
/// 最高层UI
/// </summary>
public class TopUI : MonoBehaviour
{
    [DortanorInspectorLabel("IOS支付等待")] public GameObject payLoading;

    /// <summary>
    /// Global click-block flag. PayLoadingUI holds it true while its panel is active.
    /// </summary>
    public static bool _noClickMap = false;

    public static bool noClickMap
    {
        set
        {
            _noClickMap = value;
        }
        get { return _noClickMap; }
    }
    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

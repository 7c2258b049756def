using UnityEngine;


// 脚本唯一路径
//#BEGINPATH#Assets/Game/Scripts/Control/LogControl.cs

// 插入自定义文本码
//#BEGINCODE#
public class LogControl : MonoBehaviour
{

    [DortanorInspectorTag("正式打包一定要全部取消勾选")]
    [DortanorInspectorLabel("是否开启Log")]
    public bool isOpenLog;
    [DortanorInspectorLabel("是否开启金手指")]
    public bool isOpenGold;
    [DortanorInspectorLabel("是否关闭教程")]
    public bool isCloseTutorial;
    [DortanorInspectorLabel("是否跳过任务")]
    public bool isSkipTask;
    [DortanorInspectorLabel("是否视频版本")]
    public bool isVideoVersion = true;
    /// <summary>
    /// Set in Awake, so reads before this object wakes, or with none in the scene, see null.
    /// </summary>
    public static LogControl Instance;
    void Awake()
    {
        Instance = this;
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

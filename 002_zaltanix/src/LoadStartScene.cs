/*
 * Waits for the SDK's init event, then loads the "Market - Start" scene once. OnServer only moves
 * the state from None to Load. The next Update performs the load and marks the state Complete, so
 * repeated init events cannot load it again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadStartScene : MonoBehaviour
{
    enum LoadType
    {
        None,
        Load,
        Complete
    }

    LoadType lType;

    void Awake()
    {
        DortanorLog.Log("初始化 加载场景");
        USDKUtils.UListeners.OnInit += OnServer;
    }

    void OnServer()
    {
        DortanorLog.Log("加载场景 Start_IsCode = ", USDKUtils.UServerData.GetServerParamB("iscode", true));
        if (lType == LoadType.None)
        {
            lType = LoadType.Load;
        }
    }

    void Update()
    {
        if (lType != LoadType.Load)
            return;

        lType = LoadType.Complete;
        SceneManager.LoadScene("Market - Start", LoadSceneMode.Single);
    }
}

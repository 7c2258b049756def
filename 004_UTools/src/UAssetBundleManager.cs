/*
 * Keeps a local copy of asset bundles in step with a server and loads assets out of them.
 * DownAsset starts a run of coroutines: DownTime fetches a version number, DownInfo fetches the
 * bundle list and works out which files are missing or fail their checksum, and DownItem fetches
 * those files one at a time. InitWWW hands each step on to the next and resets the error flag and
 * progress counters. Downloaded files end in an 8-byte checksum trailer and their payload is
 * stored bit-inverted, so VerifyBytes and VerifyBytesAB check the bytes and restore them in place.
 * GetAsset maps a path to its bundle, loads that bundle and its dependencies from disk when
 * needed, and takes the asset out of it.
 */
using UTools;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Awake stores the single instance in mInstance, and every static entry point forwards to it, so
/// none may be called before this component has woken.
/// </summary>
public class UAssetBundleManager : MonoBehaviour
{
    const string INFO_NAME = "info";
    const string TIME_NAME = "time";

    /// <summary>
    /// Each download step tolerates this many failed attempts in a row, and AddError reports
    /// failure on the next one.
    /// </summary>
    const int ERROR_COUNT_MAX = 8;
    /// <summary>
    /// Length of the checksum trailer at the end of every verified file, read as a little-endian
    /// 64-bit value.
    /// </summary>
    const int CRC_COUNT = 8;

    /// <summary>
    /// Threshold for the summed size fields of pending bundles; at or above it the host is asked
    /// before downloading.
    /// </summary>
    const int NET_TIP_SIZE = 2;

    const string LOAD_LABEL_TIME = "正在连接服务器";
    const string LOAD_LABEL_INFO = "正在比较资源列表";
    const string LOAD_LABEL_ITEM = "正在下载";
    const string LOAD_ERROR_NO_NET = "没有网络";
    const string LOAD_ERROR_WWW_ERROR = "下载出错";

    static UAssetBundleManager mInstance = null;
    /// <summary>
    /// Scratch sum written by both verify methods; it only holds a meaningful value right after one
    /// of them returns.
    /// </summary>
    ulong verifyCrc = 0;
    ABConfig config = null;
    /// <summary>
    /// False from the start of a run until CompleteCallback, including while the run waits for the
    /// host to answer the size prompt.
    /// </summary>
    bool isComplete = true;
    /// <summary>
    /// In DownInfo and DownItem these are positions in onlineInfoData still to fetch, and DownItem
    /// takes them from the end.
    /// </summary>
    List<int> loadList = new List<int>();
    /// <summary>
    /// StartLoopList fills this with a bundle and all its transitive dependencies, each listed
    /// once.
    /// </summary>
    List<int> depList = new List<int>();
    string loadLabel = "";
    bool isError = false;
    int errorCount = 0;

    string serverPath = "";
    string rootPath = "";

    IAssetBundleEditorLoad editorLoad = null;

    System.Action mNetworkTipCallback;
    System.Action<bool> mCompleteCallback;
    System.Action<int, string> mProgressCallback;

    WWW www = null;
    /// <summary>
    /// loadCurr counts progress in hundredths of an item and loadTotal counts items, and
    /// GetProgress divides one by the other.
    /// </summary>
    int loadCurr = 0;
    int loadTotal = 0;

    ABInfoData LocalInfoData = null;
    ABInfoData onlineInfoData = null;

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);
        // Order matters: the config must be read before InitPath and GetFilePath use it, and paths
        // must be set before CreatInfo reads the local info file.
        InitABVersion();
        InitPath();
        CreatInfo();
        InitAB();
    }

    public static void SetCompleteCallback(System.Action<bool> completeCallback)
    {
        mInstance.mCompleteCallback = completeCallback;
    }

    public static void SetProgressCallback(System.Action<int, string> progressCallback)
    {
        mInstance.mProgressCallback = progressCallback;
    }

    public static void SetNetworkTipCallback(System.Action networkTipCallback)
    {
        mInstance.mNetworkTipCallback = networkTipCallback;
    }

    public static void DownAsset(bool down)
    {
        mInstance.DownAssetSelf(down);
    }

    public static T GetAsset<T>(string path) where T : Object
    {
        return mInstance.GetAssetSelf<T>(path);
    }

    public static void Unload()
    {
        mInstance.UnloadSelf();
    }

    void InitAB()
    {
        isComplete = true;
    }

    void InitABVersion()
    {
        TextAsset configText = Resources.Load<TextAsset>("AssetBundle/config");
        config = new ABConfig();
        // When the config text is missing, a fresh ABConfig is saved and used with its own
        // defaults.
        if (configText == null)
        {
            Debug.LogError("找不到版本文件！AssetBundle/config.txt");
            config.SaveConfig();
        }
        else
            config.ParseConfig(configText.text);
    }

    void InitPath()
    {
        // Only the Windows editor and Android set paths, so on other platforms serverPath and
        // rootPath stay empty. In edit mode assets come from the editor-load component and no
        // paths are needed.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (config.pathType == ABPath.编辑)
            {
                editorLoad = GetComponent<IAssetBundleEditorLoad>();
                if (editorLoad == null)
                {
                    Debug.LogError("ABManager 上需要添加 ABEditorLoad");
                }
            }
            else if (config.pathType == ABPath.测试)
            {
                // Test mode reads, as a file URL, from a Bundle/Release/<version> folder next to
                // the project.
                serverPath = "file://" + Path.GetDirectoryName(Application.dataPath) + "/Bundle/Release/" + config.version + "/";
                rootPath = Application.persistentDataPath + "/";
            }
            else if (config.pathType == ABPath.线上)
            {
                SetPath();
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            SetPath();
        }
    }

    void SetPath()
    {
        // App id falls back to 0 when there is no USDKLinker instance.
        int appId = 0;
        if (USDKLinker.Instance != null)
        {
            appId = USDKLinker.Instance.appId;
        }
        serverPath = "https://res.example/" + appId + "/";
        rootPath = Application.persistentDataPath + "/";
    }

    void Update()
    {
        if (mProgressCallback != null && !isComplete)
            mProgressCallback(GetProgress(), loadLabel);
    }

    void CompleteCallback()
    {
        // isComplete is set before the callback, so a callback that calls DownAsset again starts a
        // fresh run instead of being taken as a prompt answer.
        isComplete = true;
        if (mCompleteCallback != null)
            mCompleteCallback(!isError);
    }

    void NetworkTipCallback()
    {
        if (mNetworkTipCallback != null)
            mNetworkTipCallback(); // 激活的时候提示用户
    }

    int GetProgress()
    {
        if (loadTotal <= 0 || loadCurr <= 0) return 0;

        int value = mInstance.loadCurr;
        if (www != null)
        {
            value += Mathf.FloorToInt(www.progress * 100);
        }
        // Example: with three items, one done (loadCurr 100) and the second half downloaded, value
        // is 150 and 150 / 3 gives 50. While loadCurr is 0, which covers the version check and the
        // first item, this returns 0.
        return Mathf.Min(value / Mathf.Max(mInstance.loadTotal, 1), 100);
    }

    void CreatWWW(string fileName)
    {
        DelWWW();
        Debug.Log("WWW:" + serverPath + config.version + "_" + fileName);
        // Server file names follow the local scheme: version, underscore, then name.
        www = new WWW(serverPath + config.version + "_" + fileName);
    }

    void DelWWW()
    {
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    void InitWWW(int curr, int total, string lab, IEnumerator routine)
    {
        isError = false;
        loadCurr = curr;
        loadTotal = total;
        loadLabel = lab;
        StartCoroutine(routine);
    }

    void InitError()
    {
        isError = false;
        errorCount = ERROR_COUNT_MAX;
    }

    bool AddError()
    {
        // The check sees the value before the decrement. Starting from 8, eight failures return
        // false and bring the count to 0, and the ninth failure in a row sets isError.
        if (errorCount-- <= 0)
        {
            isError = true;
            loadLabel = loadLabel = LOAD_ERROR_WWW_ERROR;
        }
        return isError;
    }

    void DownAssetSelf(bool down)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In editor mode nothing is downloaded and the run reports success at once.
            if (config.pathType == ABPath.编辑)
            {
                CompleteCallback();
                return;
            }
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isError = true;
            loadLabel = LOAD_ERROR_NO_NET;
            CompleteCallback();
        }
        else if (!isComplete)
        {
            // A call while a run is open is taken as the host's answer to the size prompt that
            // DownInfo raised.
            NetTipDown(down);
        }
        else
        {
            isComplete = false;

            if (LocalInfoData == null)
            {
                CreatInfo();
            }

            InitWWW(0, 1, LOAD_LABEL_TIME, DownTime());
        }
    }

    void NetTipDown(bool down)
    {
        if (down)
        {
            // true goes on to download the pending list, and false ends the run as failed.
            StartDownItem();
        }
        else
        {
            isError = true;
            CompleteCallback();
        }
    }

    IEnumerator DownTime()
    {
        InitError();

        ulong online = 0;
        ulong local = 0;
        while (true)
        {
            CreatWWW(TIME_NAME);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                byte[] bytes = www.bytes;
                if (VerifyBytes(bytes))
                {
                    // VerifyBytes has already inverted the payload, so this is the decoded text. A
                    // value that cannot be parsed counts as 0, so the version alone then triggers
                    // no update.
                    string timeStr = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length - CRC_COUNT);
                    if (!ulong.TryParse(timeStr, out online))
                    {
                        online = 0;
                    }

                    local = 0;
                    if (LocalInfoData != null)
                    {
                        local = LocalInfoData.Version;
                    }
                    DelWWW();
                    break;
                }
                else
                {
                    Debug.Log("DownTime CRC Error:" + www.error);
                    if (AddError()) break;
                }
            }
            else
            {
                Debug.Log("DownTime bytes Error:" + www.error);
                if (AddError()) break;
            }
        }

        if (!isError)
        {
            Debug.Log("资源版本: online:" + online + " local:" + local);
            if (online > local)
            {
                InitWWW(50, 1, LOAD_LABEL_INFO, DownInfo());
            }
            else
            {
                loadList.Clear();
                // With an equal or older server version, the list is fetched again only if a file
                // named in the local list is missing. The loop stops at the first miss, because
                // one is enough.
                for (int i = 0; i < LocalInfoData.Count; i++)
                {
                    ABInfoVO vo = LocalInfoData[i];
                    if (!File.Exists(GetFilePath(vo.name)))
                    {
                        loadList.Add(vo.id);
                        break;
                    }
                }

                if (loadList.Count > 0)
                {
                    InitWWW(30, 1, LOAD_LABEL_INFO, DownInfo());
                }
                else
                {
                    CompleteCallback();
                }
            }
        }
        else
        {
            CompleteCallback();
        }
    }

    IEnumerator DownInfo()
    {
        string infoStr = "";

        InitError();
        while (true)
        {
            CreatWWW(INFO_NAME);
            yield return www;

            byte[] bytes = null;
            if (string.IsNullOrEmpty(www.error))
            {
                // CheckWWW decompresses the info file and saves it to disk, then returns the
                // decompressed bytes, which carry their own trailer checked here.
                bytes = CheckWWW(INFO_NAME);
                if (VerifyBytes(bytes))
                {
                    infoStr = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length - CRC_COUNT);
                    DelWWW();
                    break;
                }
                else
                {
                    if (AddError()) break;
                }
            }
            else
            {
                if (AddError()) break;
            }
        }

        if (isError)
        {
            CompleteCallback();
            yield break;
        }

        loadCurr = 80;
        onlineInfoData = new ABInfoData(infoStr);
        onlineInfoData.ReadAllVO();

        // Waits one frame before checking the local files.
        yield return 1;

        loadList.Clear();
        float progress = 0;
        float plus = onlineInfoData.Count;
        plus *= 0.2f;

        uint fileSize = 0;
        for (int i = 0; i < onlineInfoData.Count; i++)
        {
            ABInfoVO onlineVO = onlineInfoData[i];
            ABInfoVO localVO;
            // A bundle is skipped only when it is in the local list, its file exists, and the sum
            // of the whole file matches the server's crc. The bytes read for this check are then
            // dropped.
            if (LocalInfoData.TryGetValue(onlineVO.name, out localVO))
            {
                if (File.Exists(GetFilePath(localVO.name)))
                {
                    byte[] bytes = File.ReadAllBytes(GetFilePath(localVO.name));
                    if (VerifyBytesAB(bytes, onlineVO.crc))
                    {
                        continue;
                    }
                }
            }
            // These are positions in onlineInfoData, which becomes LocalInfoData in StartDownItem,
            // so DownItem can index it directly.
            loadList.Add(i);
            fileSize += onlineVO.size;
            progress += plus;
        }

        loadCurr = 100;

        if (loadList.Count > 0)
        {
            Debug.Log("Down Size :" + fileSize + " " + NET_TIP_SIZE);
            // When the prompt fires, this coroutine ends with the run still open, and the host
            // must call DownAsset(true) or DownAsset(false). With no prompt callback set, the
            // download starts whatever the size.
            if (fileSize >= NET_TIP_SIZE && mNetworkTipCallback != null)
            {
                // 激活的时候提示用户
                NetworkTipCallback();
            }
            else
            {
                StartDownItem();
            }
        }
        else
        {
            CompleteCallback();
        }
    }

    void StartDownItem()
    {
        // Old bundles are unloaded with false, so assets already taken from them stay in memory.
        // The online list then replaces the local one.
        for (int i = 0; i < LocalInfoData.Count; i++)
        {
            if (LocalInfoData[i].bundle != null)
            {
                LocalInfoData[i].bundle.Unload(false);
            }
        }

        LocalInfoData = onlineInfoData;

        InitWWW(0, loadList.Count, LOAD_LABEL_ITEM, DownItem());
    }

    IEnumerator DownItem()
    {
        InitError();
        while (loadList.Count > 0)
        {
            // Example: with loadTotal 5 and 3 entries left, the label reads 3/5.
            loadLabel = LOAD_LABEL_ITEM + (loadTotal - loadList.Count + 1) + "/" + loadTotal;
            ABInfoVO vo = LocalInfoData[loadList[loadList.Count - 1]];
            CreatWWW(vo.name);
            yield return www;

            if (CheckWWW(vo.name) != null)
            {
                // Each success resets the failure budget, so the limit applies to each file rather
                // than to the whole list.
                InitError();
                loadCurr += 100;
                loadList.RemoveAt(loadList.Count - 1);
                DelWWW();
            }
            else
            {
                if (AddError()) break;
            }
        }

        // Reached both when the list is empty and when the failure limit is hit, and in the second
        // case isError is set.
        CompleteCallback();
    }

    byte[] CheckWWW(string fileName)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("DownItem Error:" + fileName + " " + www.error);
            return null;
        }
        else
        {
            byte[] bytes = www.bytes;
            if (VerifyBytes(bytes))
            {
                // The trailer is cut off and the payload has already been inverted back, so LZMA
                // data goes into the decompressor.
                MemoryStream inStream = new MemoryStream(bytes, 0, bytes.Length - CRC_COUNT);
                MemoryStream outStream = new MemoryStream();

                LZMA.Decompress(inStream, outStream, null);

                Debug.Log("SAVE:" + GetFilePath(fileName));
                byte[] rBytes = outStream.ToArray();
                File.WriteAllBytes(GetFilePath(fileName), rBytes);

                return rBytes;
            }
            else
            {
                Debug.Log("CRC Error:" + fileName);
                return null;
            }
        }
    }

    string GetFilePath(string fileName)
    {
        return rootPath + config.version + "_" + fileName;
    }

    void CreatInfo()
    {
        // A missing local info file, or one that fails its check, leaves an empty list, so
        // DownInfo then treats every online bundle as missing.
        string fielPath = GetFilePath(INFO_NAME);
        if (!File.Exists(fielPath))
        {
            LocalInfoData = new ABInfoData();
        }
        else
        {
            byte[] bytes = File.ReadAllBytes(fielPath);
            if (VerifyBytes(bytes))
            {
                string infoStr = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length - CRC_COUNT);
                LocalInfoData = new ABInfoData(infoStr);
                LocalInfoData.ReadAllVO();
            }
            else
            {
                LocalInfoData = new ABInfoData();
            }
        }
    }

    bool VerifyBytesAB(byte[] bytes, ulong crc)
    {
        if (bytes == null) return false;

        // Sums every byte as the checksum and inverts each one in place, so afterwards the array
        // holds the decoded bundle that GetAssetSelf passes to AssetBundle.LoadFromMemory.
        verifyCrc = 0uL;
        byte val = 0;
        for (int i = 0; i < bytes.Length; i++)
        {
            val = bytes[i];
            verifyCrc += val;
            bytes[i] = (byte)~val;
        }

        return verifyCrc == crc;
    }

    bool VerifyBytes(byte[] bytes)
    {
        if (bytes == null) return false;

        int len = bytes.Length;
        // Arrays no longer than the trailer are rejected.
        if (len <= CRC_COUNT) return false;

        verifyCrc = 0uL;
        int rLen = len - CRC_COUNT;
        int i = 0;
        byte val = 0;
        // Payload bytes are inverted even when the check later fails.
        for (; i < rLen; i++)
        {
            val = bytes[i];
            verifyCrc += val;
            bytes[i] = (byte)~val;
        }
        ulong crc = 0uL;
        ulong byteVal = 0uL;
        // Byte k of the trailer is shifted left by 8k bits. Example: payload {1, 2} with trailer
        // {3, 0, 0, 0, 0, 0, 0, 0} sums to 3 and reads 3, so it passes, and the payload becomes
        // {254, 253}.
        for (; i < len; i++)
        {
            byteVal = bytes[i];
            crc |= byteVal << (i - rLen) * 8;
        }

        return verifyCrc == crc;
    }

    void UnloadSelf()
    {
        // Dropping the references makes the next GetAsset read these bundles from disk again.
        for (int i = 0; i < LocalInfoData.Count; i++)
        {
            ABInfoVO vo = LocalInfoData[i];
            if (vo.bundle != null)
            {
                vo.bundle.Unload(false);
                vo.bundle = null;
            }
        }
    }

    T GetAssetSelf<T>(string path) where T : Object
    {
        if (config.pathType == ABPath.编辑)
        {
            return editorLoad.LoadAsset<T>(path);
        }
        else
        {
            if (LocalInfoData == null)
            {
                // If no list is loaded yet, it is loaded now, but this call still returns null.
                CreatInfo();
                return null;
            }

            string fileName = "";
            string paths = path;

            int count = 0;
            // Walks up the path until it finds a segment whose name, without extension, begins
            // with '$'; that name is the bundle key. Example: UI/$login/btn.prefab tries btn, then
            // $login, and stops there. It gives up on an empty name or once the step count passes
            // the limit.
            while (true)
            {
                fileName = Path.GetFileNameWithoutExtension(paths);
                Debug.Log("GetAssetSelf Loop:" + fileName);
                if (fileName.Length > 0 && '$' == fileName[0])
                {
                    break;
                }
                else
                {
                    paths = Path.GetDirectoryName(paths);
                    if (string.IsNullOrEmpty(fileName) || count++ > ERROR_COUNT_MAX)
                    {
                        return null;
                    }
                }
            }

            ABInfoVO vo;
            if (LocalInfoData.TryGetValue(fileName, out vo))
            {
                // depList begins with the bundle itself and then holds its dependencies,
                // depth-first.
                StartLoopList(vo.id);

                for (int i = 0; i < depList.Count; i++)
                {
                    ABInfoVO tVO = LocalInfoData[depList[i]];
                    if (tVO.bundle == null)
                    {
                        byte[] tBytes = File.ReadAllBytes(GetFilePath(tVO.name));
                        // A file that fails its checksum makes the call return null, and bundles
                        // loaded earlier in the loop stay loaded.
                        if (VerifyBytesAB(tBytes, tVO.crc))
                        {
                            tVO.bundle = AssetBundle.LoadFromMemory(tBytes);
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                // The asset inside the bundle is looked up by its lowercased file name, without
                // extension.
                fileName = Path.GetFileNameWithoutExtension(path).ToLower();

                if (vo.bundle == null)
                {
                    return null;
                }
                return vo.bundle.LoadAsset<T>(fileName);
            }
            else
            {
                return null;
            }
        }
    }

    void StartLoopList(int ind)
    {
        depList.Clear();
        LoopQueue(ind);
    }

    void LoopQueue(int ind)
    {
        ABInfoVO vo = LocalInfoData[ind];
        // The membership check stops repeats and ends cycles in the dependency graph.
        if (depList.IndexOf(vo.id) == -1)
        {
            depList.Add(vo.id);
            for (int j = 0; j < vo.dep.Count; j++)
            {
                LoopQueue(vo.dep[j]);
            }
        }
    }
}

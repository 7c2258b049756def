// Stand-in for UnityEngine.Networking's UnityWebRequest (engine not available here): file:// addresses are read from disk; other addresses are not reached and end with a connection error.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_data = new byte[0];
        public byte[] data => m_data;
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        /// <summary>
        /// The url and crc are ignored, so no CRC check is made on the loaded bundle, unlike Unity.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        public AssetBundle assetBundle => m_data.Length > 0 ? AssetBundle.LoadFromMemory(m_data) : null;
    }
    public class UploadHandler : IDisposable { public void Dispose() { } }
    /// <summary>
    /// The given bytes are dropped, and no upload takes place.
    /// </summary>
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { } }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE";

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public long responseCode { get; private set; }
        public ulong downloadedBytes => (ulong)(downloadHandler?.data.Length ?? 0);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // The request completes synchronously before this returns, so the returned operation
            // is already done; in Unity it completes on a later frame.
            Run();
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Complete();
            return op;
        }
        [Obsolete] public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        public void Dispose() { }

        void Run()
        {
            // A second send returns at once and leaves the first result in place, whereas Unity
            // throws an InvalidOperationException when a request is sent more than once.
            if (isDone) return;
            isDone = true;
            downloadHandler ??= new DownloadHandlerBuffer();
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (path.StartsWith("/") && path.Length > 2 && path[2] == ':') path = path.Substring(1);
                try { downloadHandler.m_data = File.ReadAllBytes(path); responseCode = 200; result = Result.Success; }
                catch (Exception e) { error = e.Message; result = Result.ConnectionError; }
            }
            else { error = "Cannot connect to destination host"; result = Result.ConnectionError; }
            downloadHandler.isDone = true;
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint crc = 0) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        /// <summary>
        /// The hash is ignored, so no cache lookup keyed on it takes place, unlike Unity.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc = 0) => GetAssetBundle(uri, crc);
    }
}

namespace UnityEngine
{
    public struct Hash128 : IEquatable<Hash128>
    {
        readonly string m_hex;
        Hash128(string hex) { m_hex = hex ?? ""; }
        public static Hash128 Parse(string hashString) => new Hash128(hashString);
        public override string ToString() => m_hex ?? "";
        public bool Equals(Hash128 other) => ToString() == other.ToString();
        public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
        public override int GetHashCode() => ToString().GetHashCode();
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
    }
}

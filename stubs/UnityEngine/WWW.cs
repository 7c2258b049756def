// Stand-in for UnityEngine's WWW and WWWForm (engine not available here): file:// addresses read the local file; other addresses are not reached and report an error.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly Dictionary<string, string> m_fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => m_fields[fieldName] = value;
        public void AddField(string fieldName, int i) => m_fields[fieldName] = i.ToString();
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] m_bytes = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                try { m_bytes = File.ReadAllBytes(path); }
                catch (Exception e) { error = e.Message; }
            }
            else error = "Cannot connect to destination host";
        }
        /// <summary>
        /// The form is ignored in this stub, and the url is handled as by the other constructor;
        /// Unity posts the form's fields to the url.
        /// </summary>
        public WWW(string url, WWWForm form) : this(url) { }

        public string url { get; }
        public string error { get; private set; }
        public float progress => 1f;
        public byte[] bytes => m_bytes;
        public string text => System.Text.Encoding.UTF8.GetString(m_bytes);
        public override bool keepWaiting => false;
        public void Dispose() { }
    }
}

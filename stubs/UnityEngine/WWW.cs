// Stands in for UnityEngine.WWW and WWWForm: a GET or form POST over HttpClient, or a read of a file:// URL; a coroutine waits on it until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task<byte[]> task;
        private string failure;

        public string url { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Fetch(url, form);
        }

        private async Task<byte[]> Fetch(string address, WWWForm form)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(uri).ConfigureAwait(false)
                    : await client.PostAsync(uri, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) failure = ((int)response.StatusCode) + " " + response.ReasonPhrase;
                return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                failure = e.Message;
                return new byte[0];
            }
        }

        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !task.IsCompleted;
        public string error { get { task.Wait(); return failure; } }
        public byte[] bytes { get { task.Wait(); return task.Result; } }
        public string text => Encoding.UTF8.GetString(bytes);

        public void Dispose() { }
    }
}

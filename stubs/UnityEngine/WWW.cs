// Stands in for UnityEngine.WWW and WWWForm: file:// reads and http:// GET/POST through HttpClient, in the background.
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
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>Starts downloading at once; a coroutine that yields it resumes on a frame after it is done.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task task;
        byte[] data;
        string failure;

        public WWW(string url) : this(url, null) { }

        /// <summary>With a form the request is a POST of its fields (url-encoded).</summary>
        public WWW(string url, WWWForm form)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                    {
                        string path = url.StartsWith("file://") ? url.Substring(7) : url;
                        if (File.Exists(path)) data = File.ReadAllBytes(path);
                        else failure = "Couldn't open file " + path;
                        return;
                    }
                    HttpResponseMessage response = form == null ? await http.GetAsync(url)
                        : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
            });
        }

        public bool isDone { get { return task.IsCompleted; } }

        /// <summary>Null on success.</summary>
        public string error { get { task.Wait(); return failure; } }

        public byte[] bytes { get { task.Wait(); return data ?? new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        /// <summary>A blank placeholder, once the download is done.</summary>
        public Texture2D texture { get { task.Wait(); return new Texture2D(0, 0, TextureFormat.RGB24, false); } }

        /// <summary>Null when the body is not a bundle (a prefab file).</summary>
        public AssetBundle assetBundle { get { return AssetBundle.FromBytes(bytes); } }

        public void Dispose() { }
    }
}

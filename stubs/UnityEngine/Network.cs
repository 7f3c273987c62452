// Stand-in for the Unity engine's web requests and bundle cache (not the engine): real HTTP
// through HttpClient. The setting WWW_SERVER (e.g. http://127.0.0.1:8099) replaces scheme, host
// and port of every URL, so runs and tests reach the stand-in server on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private CancellationTokenSource cancel = new CancellationTokenSource();
        private Task<byte[]> request;
        private byte[] cachedBytes;

        public WWW(string url, WWWForm form)
        {
            request = send(new HttpRequestMessage(HttpMethod.Post, serverUrl(url)) { Content = new FormUrlEncodedContent(form.fields) });
        }

        private WWW()
        {
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW www = new WWW();
            string cached = Caching.file(url, version);
            if (File.Exists(cached))
            {
                www.cachedBytes = File.ReadAllBytes(cached);
                return www;
            }
            www.request = www.send(new HttpRequestMessage(HttpMethod.Get, serverUrl(url)), cached);
            return www;
        }

        private static string serverUrl(string url)
        {
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (string.IsNullOrEmpty(server)) return url;
            return server.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        private async Task<byte[]> send(HttpRequestMessage message, string cacheFile = null)
        {
            using (HttpResponseMessage response = await client.SendAsync(message, cancel.Token))
            {
                response.EnsureSuccessStatusCode();
                byte[] received = await response.Content.ReadAsByteArrayAsync();
                if (cacheFile != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
                    File.WriteAllBytes(cacheFile, received);
                }
                return received;
            }
        }

        public bool isDone { get { return cachedBytes != null || request.IsCompleted; } }
        /// <summary>
        /// Progress jumps straight from 0 to 1 in this stub, unlike Unity, which reports the
        /// fraction downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }

        public string error
        {
            get
            {
                if (cachedBytes != null || !request.IsCompleted || request.Status == TaskStatus.RanToCompletion) return null;
                return request.Exception == null ? "Canceled" : request.Exception.GetBaseException().Message;
            }
        }

        private byte[] bytes { get { return cachedBytes ?? (request.Status == TaskStatus.RanToCompletion ? request.Result : null); } }
        public string data { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Any successful download gives a new, empty AssetBundle in this stub, unlike Unity, which
        /// builds the bundle from the received bytes.
        /// </summary>
        public AssetBundle assetBundle { get { return bytes == null ? null : new AssetBundle(); } }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }

    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    /// <summary>Downloaded bundles, in a folder under persistentDataPath.</summary>
    public static class Caching
    {
        /// <summary>
        /// Always true in this stub, whereas Unity can report false while its cache is not yet
        /// ready.
        /// </summary>
        public static bool ready { get { return true; } }

        internal static string file(string url, int version)
        {
            return Path.Combine(Application.persistentDataPath, "Cache", Path.GetFileName(new Uri(url).AbsolutePath) + "_" + version);
        }

        public static bool IsVersionCached(string url, int version)
        {
            return File.Exists(file(url, version));
        }
    }
}

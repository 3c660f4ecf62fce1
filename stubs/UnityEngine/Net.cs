// Stand-in for Unity's WWW, WWWForm and AssetBundle. WWW makes real requests (http GET, POST of a
// form, file:// reads); it finishes when made, and a coroutine that yields it resumes next frame.
// Unity's bundle format can't be had, so a stand-in bundle is plain text: one asset name a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            files.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
        }

        internal HttpContent Content()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> f in fields) content.Add(new StringContent(f.Value), f.Key);
            foreach (KeyValuePair<string, byte[]> f in files) content.Add(new ByteArrayContent(f.Value), f.Key, f.Key + ".dat");
            return content;
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string url;
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone { get; private set; }
        public float progress { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    bytes = File.ReadAllBytes("/" + url.Substring(5).TrimStart('/'));
                else
                    Request(form);
            }
            catch (Exception e)
            {
                error = e is HttpRequestException || e is IOException || e is UnauthorizedAccessException || e is TaskCanceledException
                    ? e.Message
                    : e.GetType().Name + ": " + e.Message;
            }
            isDone = true;
            progress = 1f;
        }

        void Request(WWWForm form)
        {
            if (Engine.offline) throw new HttpRequestException("Cannot resolve destination host");
            HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null) request.Content = form.Content();
            using HttpResponseMessage response = client.Send(request);
            bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            if ((int)response.StatusCode >= 400) error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>A downloaded image; an undecodable one gives Unity's small placeholder.</summary>
        public Texture2D texture
        {
            get { return Texture2D.Decode(bytes) ?? new Texture2D(8, 8); }
        }

        public AssetBundle assetBundle
        {
            get { return error == null ? new AssetBundle(text) : null; }
        }

        /// <summary>
        /// Empty body, unlike Unity, where Dispose aborts a download still running; here the
        /// request already ended in the constructor, and bytes stay readable afterwards.
        /// </summary>
        public void Dispose() { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }

    public class AssetBundle : Object
    {
        readonly HashSet<string> names;
        readonly List<Object> loaded = new List<Object>();

        internal AssetBundle(string listing)
        {
            names = new HashSet<string>(listing.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        /// <summary>A listed name gives a placeholder model with an Animator and a BoxCollider.</summary>
        public Object LoadAsset(string name)
        {
            if (!names.Contains(name)) return null;
            GameObject model = Engine.MakePrefab(new GameObject(name));
            model.AddComponent<Animator>();
            model.AddComponent<BoxCollider>();
            loaded.Add(model);
            return model;
        }

        /// <summary>A listed name of type AudioClip gives a loaded clip of that name.</summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest { progress = 1f, isDone = true };
            // Only AudioClip loads this way: a listed name with any other type gives a finished
            // request with a null asset, where Unity would load that asset.
            if (names.Contains(name) && type == typeof(AudioClip))
            {
                request.asset = new AudioClip { name = name };
                loaded.Add(request.asset);
            }
            return request;
        }

        /// <summary>Unload(true) also destroys what was loaded from the bundle.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in loaded) Destroy(o);
            }
            // The bundle keeps its name list, so LoadAsset still works after Unload here, unlike
            // Unity, where an unloaded bundle can load nothing more.
            loaded.Clear();
        }
    }
}

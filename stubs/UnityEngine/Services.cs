// Stand-in for the Unity engine: logging, the application, JSON, scenes, web requests and the
// social platform hook.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Plain settable fields with fixed defaults; in Unity platform and persistentDataPath are
        /// read-only and come from the device.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.example.game";
        public static string persistentDataPath = ".";

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    // Public fields and [SerializeField] fields, through System.Text.Json.
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                {
                    yield return f;
                }
            }
        }

        public static string ToJson(object obj)
        {
            JsonObject json = new JsonObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                // System.Text.Json writes the public properties of nested objects and skips their
                // fields by default, while Unity's JsonUtility writes the fields of nested
                // serializable objects.
                json[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType);
            }
            return json.ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            JsonElement root;
            try
            {
                root = JsonDocument.Parse(json).RootElement;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            T result = (T)Activator.CreateInstance(typeof(T), true);
            foreach (FieldInfo f in Fields(typeof(T)))
            {
                if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty(f.Name, out JsonElement value))
                {
                    f.SetValue(result, value.Deserialize(f.FieldType));
                }
            }
            return result;
        }
    }

    public class AsyncOperation
    {
        internal Task task;

        public bool isDone
        {
            get { return task == null || task.IsCompleted; }
        }

        // The frame loop waits here for an operation that a coroutine yielded.
        internal void Complete()
        {
            task?.Wait(TimeSpan.FromSeconds(30));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Takes effect at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestLoad(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.ActiveSceneIndex };
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = string.Empty;
    }

    // Real HTTP requests through HttpClient, sent when SendWebRequest is called.
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        readonly string url;
        readonly WWWForm form;

        UnityWebRequest(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
        }

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, formData);
        }

        static Task last = Task.CompletedTask;

        // Requests go out one at a time, in the order the scripts send them.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            lock (client)
            {
                // Each request waits for the one before it; Unity runs web requests concurrently.
                last = last.ContinueWith(_ => Send()).Unwrap();
                return new UnityWebRequestAsyncOperation { task = last };
            }
        }

        async Task Send()
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                isNetworkError = true;
                error = "Malformed URL";
                return;
            }
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(uri)
                    : await client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
                responseCode = (long)response.StatusCode;
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (responseCode >= 400)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host";
            }
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    // Forwards to the active platform.
    public static class Social
    {
        /// <summary>
        /// Null until a platform activates itself, so Social calls before that throw; Unity starts
        /// with a default platform.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

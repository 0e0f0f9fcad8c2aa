// Stand-in for the game engine's services (UnityEngine): application and scenes, saved settings (in
// memory), resources, the log, screen and keys, the device (movie, activity indicator, URLs: printed),
// HTTP requests through HttpClient, the social sign-in (printed) and the physics layer settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android }
    public enum KeyCode { Escape }
    public enum FullScreenMovieControlMode { CancelOnInput }
    public enum AndroidActivityIndicatorStyle { Small }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class AsyncOperation { }

    public static class Application
    {
        /// <summary>
        /// A writable field here; Unity's Application.platform is read-only.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static int loadedLevel => Engine.SceneIndex;

        public static void LoadLevel(string name) => Engine.LoadLevel(name);

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.LoadLevel(name);
            return new AsyncOperation();
        }

        public static void OpenURL(string url) => Debug.Log("[open url] " + url);

        public static void Quit()
        {
            Debug.Log("[quit]");
            Engine.Quit = true;
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Resources
    {
        /// <summary>A text asset from Resources/ beside the program, else what the host registered under the path.</summary>
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return Engine.resources.TryGetValue(path, out Object obj) ? obj : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers here; Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode) => Debug.Log("[movie] " + path);
        /// <summary>
        /// The style is dropped here, while Unity keeps it for the next StartActivityIndicator on
        /// Android.
        /// </summary>
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() => Debug.Log("[activity indicator] on");
        public static void StopActivityIndicator() => Debug.Log("[activity indicator] off");
    }

    public static class Physics
    {
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) Engine.ignoredLayers.Add(pair);
            else Engine.ignoredLayers.Remove(pair);
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>A real HTTP POST; a coroutine that yields it waits until it is done.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;
        HttpResponseMessage response;

        public WWW(string url, WWWForm form)
        {
            request = Task.Run(async () =>
            {
                response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                return await response.Content.ReadAsStringAsync();
            });
        }

        public bool isDone => request.IsCompleted;
        public string text => request.IsCompletedSuccessfully ? request.Result : string.Empty;

        /// <summary>Releases the answer; text is not to be read after it.</summary>
        public void Dispose() => response?.Dispose();
    }

    public sealed class LocalUser
    {
        public bool authenticated;

        /// <summary>
        /// Signs in at once and always reports success here; in Unity the result depends on the
        /// platform's social service.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("[social] player signed in");
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        public static void ShowLeaderboardUI() => Debug.Log("[social] leaderboard shown");
    }
}

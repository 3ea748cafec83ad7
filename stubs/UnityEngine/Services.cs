// Stand-in for the Unity engine's services and the device: Time, Input, Screen, Application, Debug,
// PlayerPrefs, Resources, SystemInfo, WWW (real HTTP), Social, and the Android Java bridge (the device
// stand-in records the calls and logs what the activity is asked to start).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static Vector3 acceleration { get; internal set; }
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public class AsyncOperation
	{
		internal int level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame { }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static LogCallback logMessageReceived;
		internal static string dataPath = Path.Combine(Path.GetTempPath(), "DriftGame");
		public static RuntimePlatform platform { get; internal set; }
		public static string persistentDataPath => Directory.CreateDirectory(dataPath).FullName;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void LoadLevel(int index) => Host.pendingLevel = index;
		/// <summary>
		/// An unknown name gives index -1, which Step treats as no pending load, so nothing loads
		/// and nothing is logged, where Unity logs an error.
		/// </summary>
		public static void LoadLevel(string name) => LoadLevel(Host.IndexOf(name));
		public static AsyncOperation LoadLevelAsync(string name) => Host.loading = new AsyncOperation { level = Host.IndexOf(name) };

		/// <summary>Nothing is rendered: the file is a blank PNG of the screen's size.</summary>
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Texture2D.Png(Screen.width, Screen.height));
	}

	public static class Debug
	{
		public static void Log(object message) => Write(message, LogType.Log);
		public static void LogWarning(object message) => Write(message, LogType.Warning);
		public static void LogError(object message) => Write(message, LogType.Error);

		internal static void Write(object message, LogType type, string stackTrace = "")
		{
			Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
			// Plain Log, LogWarning and LogError calls pass an empty stack trace to the callback,
			// where Unity passes the caller's.
			Application.logMessageReceived?.Invoke(message + "", stackTrace, type);
		}
	}

	/// <summary>Integers kept in a file under the persistent data path.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> prefs;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, int> Prefs => prefs ??= File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		internal static void Forget() => prefs = null;
		public static int GetInt(string key) => Prefs.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance) => Host.resources.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The machine's name, not the per-device identifier Unity returns.
		/// </summary>
		public static string deviceUniqueIdentifier => Environment.MachineName;
	}

	/// <summary>A request started at once: http through HttpClient (through the proxy named by WWW_PROXY when
	/// set), file:// from disk. Each frame waits for the requests in flight before it resumes coroutines.</summary>
	public class WWW
	{
		static readonly List<Task> inFlight = new List<Task>();
		readonly Task task;
		string _error;
		byte[] _bytes = new byte[0];
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url)
		{
			task = Task.Run(() => Fetch(url));
			lock (inFlight)
				inFlight.Add(task);
		}

		internal static void WaitAll()
		{
			lock (inFlight)
			{
				Task.WaitAll(inFlight.ToArray());
				inFlight.Clear();
			}
		}

		void Fetch(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					_bytes = File.ReadAllBytes(url.Substring("file://".Length));
					return;
				}
				string proxy = Environment.GetEnvironmentVariable("WWW_PROXY");
				using HttpClientHandler handler = new HttpClientHandler();
				if (!string.IsNullOrEmpty(proxy))
					handler.Proxy = new WebProxy(proxy);
				using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
				using HttpResponseMessage response = client.GetAsync(url).Result;
				string status = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}";
				headers["STATUS"] = status;
				_bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode)
					_error = status;
			}
			catch (Exception e)
			{
				_error = e.GetBaseException().Message;
			}
		}

		public bool isDone => task.IsCompleted;
		public string error => isDone ? _error : null;
		public byte[] bytes => isDone ? _bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Dictionary<string, string> responseHeaders => isDone ? headers : new Dictionary<string, string>();
		/// <summary>
		/// Unlike Unity, which decodes the image, only the width and height are taken, from
		/// big-endian integers at offsets 16 and 20 where a PNG header keeps them; the pixels are
		/// never read.
		/// </summary>
		public Texture2D texture => bytes.Length >= 24 ? new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20))) : null;
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

		/// <summary>The device's own platform: its user never signs in.</summary>
		internal class Local : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) => callback(false);
			public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
		}
	}

	/// <summary>The device stand-in's Java objects: calls are recorded; a static field reads as Class.field;
	/// a call that returns nothing (as an activity's startActivity) is logged with its arguments.</summary>
	public class AndroidJavaObject
	{
		readonly string className;
		readonly List<string> calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args) => this.className = className;

		public T Call<T>(string methodName, params object[] args)
		{
			calls.Add(methodName + "(" + string.Join(", ", args) + ")");
			// Returns this object cast to T whatever the method, so a T such as string or int
			// throws InvalidCastException; Unity returns the Java method's result.
			return (T)(object)this;
		}

		public void Call(string methodName, params object[] args) => Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
		public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(className + "." + methodName + "(" + string.Join(", ", args) + ")");
		public T GetStatic<T>(string fieldName) => typeof(T) == typeof(string) ? (T)(object)(className + "." + fieldName) : (T)(object)new AndroidJavaObject(className + "." + fieldName);
		public override string ToString() => className + (calls.Count > 0 ? " [" + string.Join(", ", calls) + "]" : "");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, System.Action<bool> callback);
	}
}

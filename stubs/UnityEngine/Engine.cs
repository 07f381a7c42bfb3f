// Stand-in for the Unity engine: logging, platform, saved prefs, maths, assets, audio, downloads and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public enum RuntimePlatform { WindowsEditor, Android }

	public static class Application
	{
		/// <summary>
		/// Both values are fixed here, whereas Unity reports the platform and identifier of the
		/// running build.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string identifier { get { return "com.example.menu"; } }
		public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "unity-stub-data"); } }

		/// <summary>
		/// The address is only logged and recorded, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			Host.LastOpenedURL = url;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in this dictionary and are lost when the process ends, whereas Unity
		/// saves them.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static KeyCode down;
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == down; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Texture2D : Object
	{
		public int width, height;
		public byte[] bytes;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Reads the size from a PNG header; the pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			bytes = data;
			if (data.Length < 24 || data[1] != 'P') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Nothing is played, so isPlaying stays true once a clip has started, whereas Unity clears
		/// it when a clip that does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return Host.assets.TryGetValue(path, out Object asset) ? asset as T : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Host.assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
		}
	}

	/// <summary>A download: file:// addresses are read from disk, others fetched over HTTP.</summary>
	public class WWW : IDisposable
	{
		readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> task;
		public WWW(string url)
		{
			try
			{
				task = url.StartsWith("file://")
					? Task.FromResult(File.ReadAllBytes("/" + Uri.UnescapeDataString(url.Substring(7)).TrimStart('/')))
					: client.GetByteArrayAsync(url);
			}
			catch (Exception e) { task = Task.FromException<byte[]>(e); }
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : null; } }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				if (bytes != null) t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { client.Dispose(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>No scene content exists here: loading a scene only makes it the active one.</summary>
	public static class SceneManager
	{
		internal static Scene active;
		public static Scene GetActiveScene() { return active; }

		/// <summary>
		/// The operation is already done when it is returned and all earlier objects are kept,
		/// whereas Unity loads over later frames and a single-mode load destroys the objects of the
		/// scene it leaves.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Debug.Log("LoadScene " + sceneName);
			active = new Scene { name = sceneName };
			return new AsyncOperation { isDone = true };
		}
	}
}

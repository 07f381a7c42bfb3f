// Stand-in for the Unity engine, the host's part: the player loop, key presses, the screen and the
// assets that the engine would load, driven by the program that hosts the scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>>();
		static KeyCode pendingKey = KeyCode.None;
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The last address that Application.OpenURL was given.</summary>
		public static string LastOpenedURL;

		internal static void Later(float seconds, Action action)
		{
			later.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
		}

		/// <summary>Runs one frame of the given length: Start, Update, due invokes and coroutines.</summary>
		public static void RunFrame(float seconds)
		{
			Time.frameCount++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			Input.down = pendingKey;
			pendingKey = KeyCode.None;
			var behaviours = GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours.Where(b => b.live && !b.started)) { b.started = true; b.Send("Start"); }
			foreach (var b in behaviours.Where(b => b.live && b.started)) b.Send("Update");
			var due = later.Where(x => x.Key <= Time.time).ToList();
			later.RemoveAll(due.Contains);
			foreach (var x in due) x.Value();
			foreach (var b in behaviours)
				foreach (var c in b.coroutines.ToList())
					if (!c.done && c.Ready()) c.Step();
			Input.down = KeyCode.None;
		}

		/// <summary>Holds the key down for the next frame.</summary>
		public static void PressKey(KeyCode key) { pendingKey = key; }

		/// <summary>Makes an asset loadable with Resources.Load at the given path; it takes no part in the scene.</summary>
		public static void RegisterAsset(string path, Object asset)
		{
			asset.name = asset.name ?? path.Substring(path.LastIndexOf('/') + 1);
			(asset as GameObject)?.MarkAsset();
			assets[path] = asset;
		}

		/// <summary>Destroys every object and forgets time, invokes, assets, saved prefs and the scene.</summary>
		public static void Reset()
		{
			foreach (var go in GameObject.all.ToList()) if (go.transform.parent == null) go.DestroyTree();
			GameObject.all.Clear();
			later.Clear();
			assets.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0;
			Time.frameCount = 0;
			LastOpenedURL = null;
			SceneManagement.SceneManager.active = new SceneManagement.Scene();
		}
	}
}

// A plain stand-in for the Unity engine: the types, services and scenes (names without contents) the project calls.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public record struct Vector2(float x, float y) {
		public static Vector2 zero => default;
	}

	public record struct Vector3(float x, float y, float z);

	public record struct Rect(float x, float y, float width, float height);

	public class SerializeField : Attribute { }

	public class Tooltip : Attribute {
		public Tooltip(string tooltip) { }
	}

	public class UnityException : Exception {
		public UnityException(string message) : base(message) { }
	}

	public class Coroutine { }

	public class Camera : Behaviour { }

	public class Canvas : Behaviour {
		public Camera worldCamera;
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Texture2D : Object {
		public int width;
		public int height;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		// Takes the size from the PNG header; no pixels are kept.
		public bool LoadImage(byte[] data) {
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;

		/// <summary>
		/// The pivot is ignored here, while Unity keeps it as the sprite's pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };

		internal static Sprite FromPng(byte[] data, string name) {
			var texture = new Texture2D(1, 1);
			texture.LoadImage(data);
			return new Sprite { texture = texture, rect = new Rect(0, 0, texture.width, texture.height), name = name };
		}
	}

	public static class Application {
		public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayer")).FullName;
	}

	public static class Caching {
		public static bool ready => true;
	}

	public static class GUILayout {
		public static void Label(string text) => Console.WriteLine(text);
	}

	// Read once from PlayerPrefs.txt in persistentDataPath; SetInt keeps the value in memory.
	public static class PlayerPrefs {
		static readonly string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static readonly Dictionary<string, int> values = File.Exists(path) ? File.ReadLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class JsonUtility {
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}

	public static class Resources {
		static string Folder(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

		/// <summary>
		/// Only a TextAsset comes back here and any other type gives null, while Unity loads
		/// whatever asset type is asked for.
		/// </summary>
		public static T Load<T>(string path) where T : Object {
			string file = Directory.GetFiles(Path.GetDirectoryName(Folder(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { text = File.ReadAllText(file) } as T;
		}

		/// <summary>
		/// Only PNG files in the folder become Sprites here, while Unity returns every asset of the
		/// asked type at the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
			=> Directory.GetFiles(Folder(path), "*.png").Select(f => Sprite.FromPng(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f))).OfType<T>().ToArray();
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class LayoutElement : Behaviour {
		public float minHeight;
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		UnityAction calls;

		public void AddListener(UnityAction call) => calls += call;

		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public bool isLoaded;
	}

	public static class SceneManager {
		static readonly List<string> loaded = new List<string>();

		// Single destroys every object then in the scene, as leaving a scene does.
		public static void LoadScene(string sceneName, LoadSceneMode mode) {
			if (mode == LoadSceneMode.Single) {
				foreach (GameObject gameObject in GameObject.scene.ToArray())
					Object.Destroy(gameObject);
				loaded.Clear();
			}
			loaded.Add(sceneName);
		}

		public static Scene GetSceneByName(string name) => new Scene { isLoaded = loaded.Contains(name) };

		/// <summary>
		/// Only forgets the name here: objects stay and nothing is returned, while Unity unloads
		/// the scene's objects and returns an AsyncOperation.
		/// </summary>
		public static void UnloadSceneAsync(string sceneName) => loaded.Remove(sceneName);
	}
}

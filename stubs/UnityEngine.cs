// Stand-in for the Unity engine, with only what the scripts call; the host plays the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original, copy = new GameObject(source.name);
			// Components are copied here without Awake or Start being run, whereas Unity runs
			// Awake on the components of an instantiated active object.
			copy.components.AddRange(source.components.Select(c => c.CopyTo(copy)));
			return copy;
		}

		/// <summary>
		/// Position and rotation are ignored here; Unity places the copy at them.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original);

		public static void DontDestroyOnLoad(Object target) { }

		public static void Destroy(Object target)
		{
			((GameObject)target).transform.SetParent(null, false);
			// The object leaves the scene at once here, whereas Unity destroys it after the
			// current Update loop.
			GameObject.Scene.Remove((GameObject)target);
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> Scene = new();
		internal readonly List<Component> components = new();
		public readonly Transform transform = new();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			Scene.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

		// Runs Awake and Start at once, unless it is a prefab's.
		internal Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (Scene.Contains(this)) { component.Call("Awake"); component.Call("Start"); }
			return component;
		}

		public static GameObject Find(string name) => Scene.FirstOrDefault(g => g.name == name && g.activeSelf);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal Component CopyTo(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}

		internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public class Transform : Component
	{
		private readonly List<Transform> _children = new();
		private Transform _parent;
		public int childCount => _children.Count;

		public Transform GetChild(int index) => _children[index];

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			_parent?._children.Remove(this);
			_parent = parent;
			parent?._children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }
	public class Animator : Behaviour { }

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public record struct Color(float r, float g, float b, float a = 1f)
	{
		public static Color white => new Color(1f, 1f, 1f);
	}

	public record struct Vector3(float x, float y, float z);
	public struct Quaternion { }

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static string bundleIdentifier = "com.example.game";
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> _values = new();

		/// <summary>
		/// Values live only in memory here, whereas Unity saves PlayerPrefs across runs.
		/// </summary>
		public static int GetInt(string key, int defaultValue) => _values.GetValueOrDefault(key, defaultValue);

		public static void SetInt(string key, int value) => _values[key] = value;
	}

	// A prefab is a file Resources/PATH.prefab naming one component class a line.
	public static class Resources
	{
		/// <summary>
		/// A missing prefab file throws here, where Unity's Resources.Load returns null.
		/// </summary>
		public static Object Load(string path)
		{
			GameObject prefab = new GameObject(Path.GetFileName(path));
			GameObject.Scene.Remove(prefab);
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")))
				prefab.AddComponent(typeof(Resources).Assembly.GetType(line, true));
			return prefab;
		}
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public static class Social
	{
		public static ILocalUser localUser;
	}
}

namespace UnityEngine.UI { }

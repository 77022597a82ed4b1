// Stand-in for the Unity engine, which can't run here: only the part of its API that the game's
// scripts and the example call, with the engine behaviour the game rests on. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only a GameObject can be copied here. Unity also instantiates a component by copying its
		/// object, but passing a component makes this cast throw.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject copy = ((GameObject)(Object)original).Clone(null);
			copy.name += "(Clone)";
			Engine.Wake(copy);
			return (T)(Object)copy;
		}

		// Takes effect at the end of the frame, as in the engine.
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

		public static Object FindObjectOfType(Type type) =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b) => a?.destroyed != false ? b?.destroyed != false : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Deactivating stops no coroutine here, unlike Unity, which stops the object's coroutines.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Wake(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			Engine.Wake(this);
			return c;
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		/// <summary>
		/// With no receiver this does nothing, while Unity logs an error by default.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, value);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.position = transform.position;
			copy.transform.SetParent(parent);
			foreach (Component c in components.Skip(1))
				copy.components.Add(c.CloneFor(copy));
			foreach (Transform child in transform)
				child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component CloneFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			if (c is MonoBehaviour b)
				b.awoken = false;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		/// <summary>
		/// A plain world position: moving a parent leaves its children where they are, unlike in
		/// Unity.
		/// </summary>
		public Vector3 position;

		public void SetParent(Transform value)
		{
			parent?.children.Remove(this);
			parent = value;
			parent?.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;

		/// <summary>
		/// A coroutine started during an Update is stepped again in that same frame's coroutine
		/// pass, while in Unity a yield of null resumes only in the next frame.
		/// </summary>
		public void StartCoroutine(string methodName)
		{
			Routine r = new Routine { owner = this, name = methodName, body = (IEnumerator)Engine.Call(this, methodName, null) };
			Engine.routines.Add(r);
			r.Step();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Routine r in Engine.routines.Where(r => r.owner == this && r.name == methodName).ToList())
				r.Stop();
		}

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
	}

	class Routine
	{
		public MonoBehaviour owner;
		public string name;
		public IEnumerator body;
		public float due;
		public bool done;

		public void Step()
		{
			if (!body.MoveNext())
				Stop();
			else
				due = Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0f);
		}

		public void Stop()
		{
			done = true;
			Engine.routines.Remove(this);
		}
	}

	/// <summary>
	/// The stand-in's own frame loop: Update, then the coroutines and Invokes that are due, then
	/// the frame's Destroys. Awake runs the first time an object is active in the hierarchy.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<(MonoBehaviour owner, string name, float due)> invokes = new List<(MonoBehaviour, string, float)>();

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				Call(b, "Update", null);
			foreach (Routine r in routines.ToList())
				if (!r.done && r.owner && Time.time >= r.due)
					r.Step();
			foreach (var i in invokes.Where(i => Time.time >= i.due).ToList())
			{
				invokes.Remove(i);
				if (i.owner)
					Call(i.owner, i.name, null);
			}
			doomed.ForEach(Kill);
			doomed.Clear();
		}

		// Empties the scene, for the tests.
		public static void Clear()
		{
			objects.ToList().ForEach(Kill);
			routines.Clear();
			invokes.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
		}

		static void Kill(GameObject g)
		{
			foreach (Transform child in g.transform)
				Kill(child.gameObject);
			g.transform.SetParent(null);
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			objects.Remove(g);
		}

		/// <summary>
		/// Only Awake is sent. Unity also sends OnEnable, and Start before the first Update.
		/// </summary>
		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			foreach (Transform child in g.transform)
				Wake(child.gameObject);
		}

		internal static object Call(MonoBehaviour b, string methodName, object value)
		{
			MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// The first active camera; Unity takes the first camera tagged MainCamera.
		/// </summary>
		public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));
	}

	public class Collider : Component
	{
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound: play " + gameObject.name);
		}

		public void Stop()
		{
			isPlaying = false;
			Console.WriteLine("sound: stop " + gameObject.name);
		}
	}

	public record WaitForSeconds(float seconds);

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	/// <summary>
	/// Saved values, kept in a file beside the running program so they last from one start to the next.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> values = File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;

		/// <summary>
		/// The file is rewritten on every change, while Unity writes on quit or on Save.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	public record struct Color(float r, float g, float b, float a = 1f)
	{
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	public class HideInInspector : Attribute
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public float fillAmount = 1f;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.SocialPlatforms
{
}

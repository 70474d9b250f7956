// Stand-in for the Unity engine: objects, components and the frame loop, only what src/ and the start use.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public readonly List<Component> components = new List<Component>();
		public readonly GameObject parent;
		public readonly Transform transform;
		public bool activeSelf = true;

		/// <summary>
		/// The second argument is the parent here, unlike Unity, where this constructor takes
		/// component types and parenting goes through the transform.
		/// </summary>
		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			this.parent = parent;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

		/// <summary>
		/// Only the bare name is matched, in creation order. Unity's GameObject.Find also accepts a
		/// slash-separated path.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
				Engine.Wake();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector2 localPosition;

		public Transform Find(string childName)
		{
			return Engine.objects.FirstOrDefault(o => o.parent == gameObject && o.name == childName)?.transform;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((Engine.time + time, this, methodName));
		}

		/// <summary>
		/// Appends to Engine.log instead of writing to Unity's console.
		/// </summary>
		public static void print(object message)
		{
			Engine.log.Add(message.ToString());
		}

		internal void Call(string method)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	/// <summary>
	/// The host's frame loop, driven by the start and by the tests.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<(float time, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		public static readonly List<string> log = new List<string>();
		public static float time;

		static IEnumerable<MonoBehaviour> Active()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		internal static void Wake()
		{
			foreach (MonoBehaviour b in Active().Where(b => !b.awake))
			{
				b.awake = true;
				b.Call("Awake");
			}
		}

		/// <summary>
		/// Advances the clock by step with typed as this frame's key, fires the Invokes that are due,
		/// then runs Awake, Start and Update, and loads the scene asked for during the frame.
		/// </summary>
		public static void Frame(float step, string typed = "")
		{
			time += step;
			AudioSource.started.Clear();
			Input.Press(typed);
			while (true)
			{
				var due = invokes.Where(i => i.time <= time).OrderBy(i => i.time).FirstOrDefault();
				if (due.target == null)
					break;
				invokes.Remove(due);
				due.target.Call(due.method);
			}
			Wake();
			List<MonoBehaviour> behaviours = Active().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy && b.enabled))
				b.Call("Update");
			SceneManagement.SceneManager.Apply();
		}
	}
}

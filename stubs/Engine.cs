// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, coroutines) and its player loop. Unity is not rebuilt: this is just
// enough engine for the game's scripts to run in a console host and in tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int instanceId = ++lastId;
		internal bool destroyed;
		internal static bool cloning;

		public string name;

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			cloning = true;
			GameObject clone = CloneHierarchy(source, map);
			cloning = false;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopySerializedFields(pair.Key, pair.Value, map);
			}
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			clone.transform.localScale = source.transform.localScale;
			if (clone.activeInHierarchy)
				clone.Activate();
			return map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			// Every object in the copied hierarchy gets "(Clone)" added to its name, children
			// included, because this runs at each level of the recursion; Unity adds it only to
			// the root of the copy.
			GameObject clone = new GameObject(source.name + "(Clone)", source.transform is RectTransform);
			clone.activeSelf = source.activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform rect)
			{
				((RectTransform)clone.transform).sizeDelta = rect.sizeDelta;
				((RectTransform)clone.transform).anchoredPosition = rect.anchoredPosition;
			}
			foreach (Component component in source.components)
			{
				if (component is Transform)
					continue;
				map[component] = clone.AddComponentSilently(component.GetType());
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneHierarchy(child.gameObject, map);
				childClone.transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		// Copies what the engine serializes: public and [SerializeField] fields. References to
		// objects inside the cloned hierarchy are pointed at their counterparts.
		static void CopySerializedFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (!serialized || field.IsNotSerialized || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
						continue;
					field.SetValue(to, CopyValue(field.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object unityObject)
				return map.TryGetValue(unityObject, out Object inside) ? inside : value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// Any other reference, such as an instance of a plain serializable class, is shared
			// with the original, while Unity gives the clone its own copy of such a field.
			return value;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null)
				EngineHost.toDestroy.Add(obj);
		}

		/// <summary>
		/// Neither branch sends OnDestroy, which Unity sends to each behaviour as it is destroyed.
		/// </summary>
		internal void DestroyNow()
		{
			if (destroyed)
				return;
			if (this is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.children.ToList())
					child.gameObject.DestroyNow();
				if (gameObject.activeInHierarchy)
					gameObject.Deactivate();
				foreach (Component component in gameObject.components)
					component.destroyed = true;
				gameObject.transform.parent?.children.Remove(gameObject.transform);
				gameObject.transform.parentTransform = null;
				EngineHost.objects.Remove(gameObject);
			}
			else if (this is Component component)
			{
				if (component is Behaviour behaviour && behaviour.isActiveAndEnabled)
					behaviour.SendMessage("OnDisable");
				(component as MonoBehaviour)?.StopAllCoroutines();
				component.gameObject.components.Remove(component);
			}
			destroyed = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; private set; }

		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			transform.name = name;
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf)
				return;
			bool wasActive = activeInHierarchy;
			if (wasActive)
				Deactivate();
			activeSelf = value;
			if (!wasActive && activeInHierarchy)
				Activate();
		}

		// Runs Awake (first time) and OnEnable down the hierarchy, parents first.
		internal void Activate()
		{
			foreach (Component component in components.ToList())
				if (component is Behaviour behaviour)
					behaviour.Wake();
			foreach (Transform child in transform.children.ToList())
				if (child.gameObject.activeSelf)
					child.gameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (Component component in components.ToList())
				if (component is Behaviour behaviour)
				{
					if (behaviour.enabled)
						behaviour.SendMessage("OnDisable");
					(behaviour as MonoBehaviour)?.StopAllCoroutines();
				}
			foreach (Transform child in transform.children.ToList())
				if (child.gameObject.activeSelf)
					child.gameObject.Deactivate();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = AddComponentSilently(type);
			if (activeInHierarchy && component is Behaviour behaviour)
				behaviour.Wake();
			return component;
		}

		internal Component AddComponentSilently(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(transform is RectTransform))
				{
					RectTransform rect = new RectTransform();
					rect.CopyFrom(transform);
					components[0] = rect;
					transform = rect;
				}
				return transform;
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive) where T : class
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children)
				child.gameObject.CollectInChildren(found, includeInactive);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

		// Calls a message method of any visibility, the most derived one, as the engine does.
		internal bool SendMessage(string message, params object[] args)
		{
			var key = (GetType(), message, args.Length);
			if (!messages.TryGetValue(key, out MethodInfo method))
			{
				for (Type type = GetType(); method == null && type != null; type = type.BaseType)
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				messages[key] = method;
			}
			if (method == null)
				return false;
			object result = method.Invoke(this, args);
			if (result is IEnumerator routine && this is MonoBehaviour behaviour)
				behaviour.StartCoroutine(routine);
			return true;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled)
					return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy)
					SendMessage(value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled
		{
			get { return !destroyed && isEnabled && gameObject.activeInHierarchy; }
		}

		// As an object starts, Unity sends the resume notice, OnApplicationPause(false), after Awake.
		internal void Wake()
		{
			bool first = !awoken;
			if (first)
			{
				awoken = true;
				SendMessage("Awake");
			}
			if (isEnabled && !destroyed && gameObject.activeInHierarchy)
				SendMessage("OnEnable");
			if (first && !destroyed)
				SendMessage("OnApplicationPause", false);
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string methodName;
		internal float resumeAt;
		internal int yieldedFrame;
		internal bool done;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Begin(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = null;
			for (Type type = GetType(); method == null && type != null; type = type.BaseType)
				method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return Begin((IEnumerator)method.Invoke(this, null), methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine { methodName = methodName };
			coroutine.stack.Push(routine);
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine coroutine in coroutines.Where(c => c.methodName == methodName).ToList())
				Stop(coroutine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToList())
				Stop(coroutine);
		}

		void Stop(Coroutine coroutine)
		{
			coroutine.done = true;
			coroutines.Remove(coroutine);
		}

		// Runs the coroutine to its next yield; nested enumerators run inside it.
		internal void Advance(Coroutine coroutine)
		{
			while (!coroutine.done && coroutine.stack.Count > 0)
			{
				IEnumerator top = coroutine.stack.Peek();
				if (!top.MoveNext())
				{
					coroutine.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					coroutine.stack.Push(nested);
					continue;
				}
				coroutine.yieldedFrame = Time.frameCount;
				if (yielded is WaitForSeconds wait)
					coroutine.resumeAt = Time.time + wait.seconds;
				else if (yielded is Coroutine other)
					coroutine.stack.Push(WaitFor(other));
				return;
			}
			Stop(coroutine);
		}

		static IEnumerator WaitFor(Coroutine other)
		{
			while (!other.done)
				yield return null;
		}

		internal void StepCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToList())
			{
				if (!coroutine.done && coroutine.yieldedFrame < Time.frameCount && coroutine.resumeAt <= Time.time + 0.0001f)
					Advance(coroutine);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	/// <summary>
	/// The stand-in's own host surface: what Unity's player does for a scene. A host or a test
	/// resets it, steps frames and delivers pause, resume and quit.
	/// </summary>
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();

		public static IEnumerable<GameObject> Objects
		{
			get { return objects.ToList(); }
		}

		public static void Reset(int seed)
		{
			foreach (GameObject gameObject in objects.ToList())
				gameObject.DestroyNow();
			objects.Clear();
			toDestroy.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Application.targetFrameRate = -1;
			Random.seed = seed;
			PlayerPrefs.Forget();
			GUI.drawn.Clear();
			Graphics.blits.Clear();
			Input.Clear();
			Prime31.GoogleIAB.Clear();
		}

		static IEnumerable<Behaviour> Live()
		{
			return objects.ToList().Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.ToList().OfType<Behaviour>());
		}

		static void Send(string message, params object[] args)
		{
			foreach (Behaviour behaviour in Live())
				if (behaviour.isActiveAndEnabled)
					behaviour.SendMessage(message, args);
		}

		// Messages of the frame go only to behaviours whose Start has run.
		static void SendStarted(string message)
		{
			foreach (Behaviour behaviour in Live())
				if (behaviour.started && behaviour.isActiveAndEnabled)
					behaviour.SendMessage(message);
		}

		public static void Step()
		{
			// Time advances by a fixed step, not by measured time: 1/targetFrameRate seconds, or
			// 1/30 when no rate is set. At a target of 60, each Step adds 1/60 s to Time.time and
			// one to frameCount, whereas Unity measures how long each frame really took.
			Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.time += Time.deltaTime;
			Time.frameCount++;
			bool startedAny = true;
			while (startedAny)
			{
				startedAny = false;
				foreach (Behaviour behaviour in Live())
				{
					if (behaviour.started || !behaviour.isActiveAndEnabled)
						continue;
					behaviour.started = true;
					startedAny = true;
					behaviour.SendMessage("Start");
				}
			}
			SendStarted("Update");
			foreach (Behaviour behaviour in Live())
				if (behaviour is MonoBehaviour mono && mono.isActiveAndEnabled)
					mono.StepCoroutines();
			SendStarted("LateUpdate");
			GUI.drawn.Clear();
			SendStarted("OnGUI");
			Graphics.blits.Clear();
			foreach (Camera camera in Live().OfType<Camera>().Where(c => c.isActiveAndEnabled))
			{
				// No scene is drawn, so each camera's image effects get a new, empty texture as
				// their source, where Unity passes the frame that the camera rendered.
				RenderTexture image = new RenderTexture(Screen.width, Screen.height, 24);
				foreach (Behaviour behaviour in camera.gameObject.components.ToList().OfType<Behaviour>())
					if (behaviour.isActiveAndEnabled)
						behaviour.SendMessage("OnRenderImage", image, null);
			}
			foreach (Object obj in toDestroy.ToList())
				obj.DestroyNow();
			toDestroy.Clear();
			Input.EndFrame();
		}

		public static void Pause(bool paused)
		{
			Send("OnApplicationPause", paused);
		}

		public static void Quit()
		{
			Send("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void SetMouse(float x, float y, bool down, bool up)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.buttonDown = down;
			Input.buttonUp = up;
		}
	}
}

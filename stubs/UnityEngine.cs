// Stand-in for the Unity engine's scripting API: objects, components, the frame loop, coroutines,
// scene loads, PlayerPrefs and Resources. There is no renderer, physics or audio device here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Destroys at once and takes only a GameObject, since the cast throws for a component.
		/// Unity accepts any Object and destroys it after the current update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			var go = (GameObject)obj;
			go.transform.parent?.children.Remove(go.transform);
			go.Tear();
		}

		/// <summary>
		/// Keeps any GameObject, whether it is a root or not. Unity keeps only root objects, with a
		/// warning otherwise, and it also accepts a component.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

		/// <summary>
		/// Results follow the roots' creation order, each tree depth first, which Program.Find
		/// relies on to get the newest. Unity promises no order.
		/// </summary>
		public static T[] FindObjectsOfType<T>()
		{
			return GameObject.all.Where(g => g.transform.parent == null).ToList().SelectMany(g => g.ActiveTree()).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		// Copies the original's object hierarchy, as Unity instantiates a prefab: the public fields of each
		// component, with every reference into the hierarchy pointed at its copy.
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			var map = new Dictionary<object, object>();
			var source = ((Component)(object)original).gameObject;
			var copy = source.Copy(map);
			foreach (var pair in map.Where(p => p.Key is Component).ToList())
			{
				// Only public fields are copied, delegates included. Unity also copies private
				// [SerializeField] fields, skips delegates, and gives each copy its own
				// [Serializable] class values, which stay shared here.
				foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
			}
			copy.name = source.name + "(Clone)";
			copy.transform.Attach(parent);
			if (copy.activeInHierarchy) copy.Activated(true);
			return (T)map[original];
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null:
					return null;
				case Array array:
					var copy = (Array)array.Clone();
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
					return copy;
				case Delegate call:
					return call.Target != null && map.TryGetValue(call.Target, out var target) ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call;
				case Events.IListenerCopy listeners:
					return listeners.Copy(v => Remap(v, map));
				default:
					return map.TryGetValue(value, out var mapped) ? mapped : value;
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			Add(new Transform());
			all.Add(this);
		}

		void Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is Transform t) transform = t;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Activated(!was);
		}

		internal void Activated(bool on)
		{
			foreach (var b in components.OfType<Behaviour>().ToList()) b.Turn(on);
			foreach (var child in transform.children.ToList())
			{
				if (child.gameObject.activeSelf) child.gameObject.Activated(on);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		Component AddComponent(Type type)
		{
			foreach (var required in type.GetCustomAttributes<RequireComponent>(true))
			{
				if (GetComponent<Component>(required.type) == null) AddComponent(required.type);
			}
			if (typeof(UI.Graphic).IsAssignableFrom(type)) UseRectTransform();
			var component = (Component)Activator.CreateInstance(type);
			// As Unity's serializer does, empty arrays and [Serializable] classes take the place of nulls.
			foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(component) == null))
			{
				var t = field.FieldType;
				if (t.IsArray) field.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsSubclassOf(typeof(Object)))
					field.SetValue(component, Activator.CreateInstance(t));
			}
			Add(component);
			if (activeInHierarchy && component is Behaviour b) b.Turn(true);
			return component;
		}

		void UseRectTransform()
		{
			if (transform is RectTransform) return;
			var old = transform;
			var rect = new RectTransform { localPosition = old.localPosition, rotation = old.rotation, localScale = old.localScale, children = old.children };
			rect.children.ForEach(c => c.parentTransform = rect);
			rect.parentTransform = old.parent;
			if (old.parent != null) old.parent.children[old.parent.children.IndexOf(old)] = rect;
			components.Remove(old);
			Add(rect);
		}

		public T GetComponent<T>() => GetComponent<T>(typeof(T));

		T GetComponent<T>(Type type) => (T)(object)components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponentsInChildren<T>() => ActiveTree().SelectMany(g => g.components.OfType<T>()).ToArray();

		internal IEnumerable<GameObject> ActiveTree()
		{
			return activeSelf ? transform.children.ToList().SelectMany(c => c.gameObject.ActiveTree()).Prepend(this) : Enumerable.Empty<GameObject>();
		}

		/// <summary>
		/// A message that no component handles is ignored here. Unity's SendMessage logs an error
		/// by default when no receiver has the method.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var b in components.OfType<Behaviour>().ToList()) b.Call(methodName, value);
		}

		internal GameObject Copy(Dictionary<object, object> map)
		{
			var copy = new GameObject(name) { activeSelf = activeSelf };
			map[this] = copy;
			foreach (var component in components)
			{
				if (component is RectTransform) copy.UseRectTransform();
				var target = component is Transform ? copy.transform : (Component)Activator.CreateInstance(component.GetType());
				if (target != copy.transform) copy.Add(target);
				if (component is Behaviour b) ((Behaviour)target).enabled = b.enabled;
				map[component] = target;
			}
			foreach (var child in transform.children) child.gameObject.Copy(map).transform.Attach(copy.transform);
			return copy;
		}

		internal void Tear()
		{
			destroyed = true;
			all.Remove(this);
			components.ForEach(c => c.destroyed = true);
			transform.children.ToList().ForEach(c => c.gameObject.Tear());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		internal object Call(string method, params object[] args)
		{
			return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Behaviour : Component
	{
		internal bool awoken, started;
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;

		// Awake on the first activation, then OnEnable or OnDisable as it turns on or off in the hierarchy.
		internal void Turn(bool on)
		{
			if (on && !awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (enabled) Call(on ? "OnEnable" : "OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) routines.Add((this, routine));
		}

		internal static void StepCoroutines()
		{
			foreach (var r in routines.ToList())
			{
				if (!r.owner.gameObject.activeInHierarchy || !(r.routine.Current is YieldInstruction wait && wait.KeepWaiting()) && !r.routine.MoveNext())
					routines.Remove(r);
			}
		}

		internal static void StopCoroutines() => routines.Clear();
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => parentTransform;
			set => SetParent(value);
		}

		public Vector3 position
		{
			// The world position is the sum of local positions, so unlike in Unity, a parent's
			// rotation and scale play no part. Rotation is kept per transform and is not combined
			// with the parent's.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void SetParent(Transform parent)
		{
			var world = position;
			Attach(parent);
			position = world;
		}

		internal void Attach(Transform parent)
		{
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
		}

		public void SetAsLastSibling() => Attach(parent);

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}

	public class Collider2D : Behaviour
	{
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Vector2 relativeVelocity;
	}

	public class ScriptableObject : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	// No audio device: a source keeps its state and writes what would be heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, spatialBlend;
		public bool loop;
		/// <summary>
		/// Stays true until Stop, even after a one-shot or unlooped clip would end. Unity clears it
		/// when playback ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Debug.Log("audio: play " + clip.name + " at " + volume + (loop ? ", looped" : ""));
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			isPlaying = true;
			Debug.Log("audio: one shot " + clip.name + " at " + volumeScale);
		}

		public void Stop()
		{
			isPlaying = false;
			Debug.Log("audio: stop " + clip?.name);
		}
	}

	public abstract class YieldInstruction
	{
		internal abstract bool KeepWaiting();
	}

	public class WaitForSeconds : YieldInstruction
	{
		float left;

		public WaitForSeconds(float seconds)
		{
			left = seconds;
		}

		internal override bool KeepWaiting() => (left -= Time.deltaTime) > 0;
	}

	public class WaitUntil : YieldInstruction
	{
		Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		internal override bool KeepWaiting() => !predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int sceneBuildIndex;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		/// <summary>
		/// False by default here, so a load holds at 0.9 progress until a caller sets it. Unity
		/// defaults it to true.
		/// </summary>
		public bool allowSceneActivation;

		internal override bool KeepWaiting() => !isDone;
	}

	// The host's frame loop, which Unity runs itself.
	public static class Engine
	{
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach (var b in Live().Where(b => !b.started))
			{
				b.started = true;
				if (b.Call("Start") is IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
			}
			foreach (var b in Live()) b.Call("Update");
			MonoBehaviour.StepCoroutines();
			DOTween.Step(deltaTime);
			foreach (var b in Live()) b.Call("LateUpdate");
			SceneManager.Step();
		}

		static IEnumerable<Behaviour> Live() => Object.FindObjectsOfType<Behaviour>().Where(b => b.isActiveAndEnabled);

		// Empties the world, kept objects too, and PlayerPrefs: a new start, for tests.
		public static void Clear()
		{
			GameObject.all.ToList().ForEach(g => g.Tear());
			MonoBehaviour.StopCoroutines();
			DOTween.running.Clear();
			SceneManager.Clear();
			PlayerPrefs.values.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		// The accelerometer's stand-in: set it to tilt the device.
		public static Vector3 acceleration;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float value => (float)random.NextDouble();

		/// <summary>
		/// NextDouble stays below 1, so maxInclusive itself never comes back, unlike Unity's float
		/// Range.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory only and lost when the program exits. Unity saves PlayerPrefs to disk.
		/// </summary>
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;

		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class Resources
	{
		// Reads Resources/<path>.json beside the program into a new T by field name.
		public static T Load<T>(string path) where T : Object
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true }) : null;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class CreateAssetMenuAttribute : Attribute
	{
		public string menuName, fileName;
	}

	public class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static AsyncOperation loading;

		// Raised with the build index once a scene is active, so the host can lay it out.
		public static event Events.UnityAction<int> sceneLoaded;

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => loading = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };

		internal static void Step()
		{
			if (loading == null) return;
			// Progress climbs a fixed 0.3 per frame, through 0.3, 0.6 and 0.9, rather than
			// tracking real loading as Unity does.
			if (loading.progress < 0.9f) loading.progress = Math.Min(loading.progress + 0.3f, 0.9f);
			else if (loading.allowSceneActivation)
			{
				var done = loading;
				loading = null;
				GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(Object.Destroy);
				done.progress = 1;
				done.isDone = true;
				sceneLoaded?.Invoke(done.sceneBuildIndex);
			}
		}

		internal static void Clear()
		{
			loading = null;
			sceneLoaded = null;
		}
	}
}

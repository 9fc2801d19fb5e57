// Stand-in for the Unity engine, written from the game scripts' calls: the scene, the frame loop
// and the messages it sends (Awake, Start, FixedUpdate, Update, OnGUI and the physics messages).
// Engine is not an engine class; it is what the host (example/) drives the stand-in with.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Every frame lasts this long before the time scale.</summary>
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> startQueue = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;
		static int pendingLevel = -1;
		static float fixedAccumulator;

		/// <summary>Builds the objects of a level; the host sets it.</summary>
		public static Action<int> LevelBuilder;

		/// <summary>Where Debug.Log and the console's error lines go.</summary>
		public static Action<string> Output = Console.WriteLine;

		/// <summary>Every exception a script threw from a message, as printed.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static bool QuitRequested { get; internal set; }
		public static int LoadedLevel { get; private set; } = -1;

		/// <summary>Drops every object and puts time, input and the GUI back to their start.</summary>
		public static void Reset()
		{
			ClearScene();
			Errors.Clear();
			QuitRequested = false;
			LoadedLevel = -1;
			pendingLevel = -1;
			fixedAccumulator = 0f;
			Time.Reset();
			Input.Reset();
			AudioListener.pause = false;
			Random.seed = 0;
		}

		/// <summary>
		/// Removes every object and has LevelBuilder build the level, as loading a scene does;
		/// Awake runs once the level is built, so the inspector values are in place.
		/// </summary>
		public static void Load(int level)
		{
			ClearScene();
			LoadedLevel = level;
			loading = true;
			try
			{
				if (LevelBuilder != null)
					LevelBuilder(level);
			}
			finally
			{
				loading = false;
			}
			foreach (GameObject go in objects.ToArray())
				AwakeActive(go, false);
		}

		/// <summary>Keeps an object and its children out of the scene: they get no messages and are
		/// only used through Instantiate.</summary>
		public static GameObject Prefab(GameObject root)
		{
			root.isPrefab = true;
			foreach (Transform child in root.transform.children)
				Prefab(child.gameObject);
			return root;
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				RunStarts();
				SendToAll("FixedUpdate");
				RunStarts();
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			RunStarts();
			SendToAll("Update");
			foreach (Component c in ActiveComponents())
			{
				Animator animator = c as Animator;
				if (animator && animator.enabled)
					animator.Step(Time.deltaTime);
				AudioSource source = c as AudioSource;
				if (source && !AudioListener.pause)
					source.Advance(Time.deltaTime);
			}
			GUI.BeginFrame();
			SendToAll("OnGUI");
			GUI.EndFrame();
			ProcessDestroys();
			Input.EndFrame();
			if (pendingLevel >= 0)
				Load(pendingLevel);
		}

		/// <summary>Host and tests: the first active scene object with the name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && !go.isPrefab && go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal static void RequestLoad(int level)
		{
			pendingLevel = level;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Added(Component c)
		{
			if (!loading && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy)
				Awake(c);
		}

		internal static void Activated(GameObject go)
		{
			if (!loading && !go.isPrefab)
				AwakeActive(go, true);
		}

		/// <summary>Awake for every component of the object and its children that is active and has
		/// not had it yet.</summary>
		internal static void AwakeActive(GameObject go, bool withChildren)
		{
			if (go.destroyed || go.isPrefab || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (!c.awoken && !c.destroyed)
					Awake(c);
			if (withChildren)
				foreach (Transform child in go.transform.children.ToArray())
					AwakeActive(child.gameObject, true);
		}

		static void Awake(Component c)
		{
			c.awoken = true;
			if (c is MonoBehaviour)
			{
				startQueue.Add(c);
				Send(c, "Awake");
			}
		}

		static void RunStarts()
		{
			bool progress = true;
			while (progress && startQueue.Count > 0)
			{
				progress = false;
				foreach (Component c in startQueue.ToArray())
				{
					MonoBehaviour mb = (MonoBehaviour)c;
					if (mb.destroyed)
					{
						startQueue.Remove(c);
					}
					else if (mb.enabled && mb.gameObject.activeInHierarchy)
					{
						startQueue.Remove(c);
						mb.started = true;
						Send(mb, "Start");
						progress = true;
					}
				}
			}
		}

		static IEnumerable<Component> ActiveComponents()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.isPrefab || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed)
						yield return c;
			}
		}

		static void SendToAll(string message)
		{
			foreach (Component c in ActiveComponents())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.enabled && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy)
					Send(mb, message);
			}
		}

		/// <summary>Sends a message to every script on an active object, as SendMessage does.</summary>
		internal static void SendToObject(GameObject go, string message, object argument)
		{
			if (go.destroyed || go.isPrefab || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Send(c, message, argument);
		}

		/// <summary>Finds the method by name, of any visibility, and prints what it throws, as the
		/// engine's console does.</summary>
		static void Send(Component c, string message, params object[] arguments)
		{
			Type type = c.GetType();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == message && m.GetParameters().Length == arguments.Length)
							method = m;
				methods[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(c, arguments);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				string where = type.Name + "." + message;
				string line = inner.GetType().Name + ": " + inner.Message + " (in " + where + ")";
				Errors.Add(line);
				Output(line);
			}
		}

		internal static void ScheduleDestroy(Object obj, float due)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, due));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> entry in destroys.ToArray())
			{
				if (entry.Value > Time.time)
					continue;
				destroys.Remove(entry);
				DestroyNow(entry.Key);
			}
			objects.RemoveAll(go => go.destroyed);
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (!(obj is Transform))
			{
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}

		static void ClearScene()
		{
			foreach (GameObject go in objects)
				MarkDestroyed(go);
			objects.Clear();
			startQueue.Clear();
			destroys.Clear();
			pendingLevel = -1;
			Physics.ResetState();
			GUI.ResetState();
		}
	}

	/// <summary>
	/// Instantiate: clones a whole hierarchy with its components. Scripts keep their public and
	/// [SerializeField] values, engine components all of theirs, and a reference that pointed
	/// inside the source hierarchy points to the clone's part.
	/// </summary>
	static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position ?? source.transform.position;
			clone.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			Engine.Activated(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelfFlag = source.activeSelfFlag;
			clone.transform.localPositionValue = source.transform.localPositionValue;
			clone.transform.localRotationValue = source.transform.localRotationValue;
			clone.transform.localScaleValue = source.transform.localScaleValue;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				clone.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.parent = clone.transform;
				childClone.transform.localPositionValue = child.localPositionValue;
				childClone.transform.localRotationValue = child.localRotationValue;
				childClone.transform.localScaleValue = child.localScaleValue;
			}
			return clone;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
						continue;
					if (!engineType && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
						continue;
					f.SetValue(target, CloneValue(f.GetValue(source), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly)
				return t.IsValueType;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (object item in (System.Collections.IList)value)
					list.Add(CloneValue(item, map));
				return list;
			}
			if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				object copy = Activator.CreateInstance(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(copy, CloneValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}

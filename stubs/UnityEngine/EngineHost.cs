// Stand-in for the Unity engine: the host side of the engine. It keeps the scene's objects, sends the
// script messages by name, runs coroutines, loads scenes from the host's build list and steps frames of
// a fixed 1/60 s. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Engine components that do work each frame (animations, particles, audio) implement this.
	internal interface IEngineTick
	{
		void Tick(float deltaTime);
	}

	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<string> buildList = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool buildingAsset;
		static bool buildingScene;
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		static float fixedAccumulator;

		public static int FrameCount { get; private set; }
		public static string LoadedScene { get; private set; } = string.Empty;

		// Everything the engine reports (logs, opened addresses, scene loads, quit) goes here.
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested { get; internal set; }

		public static void Print(string line) { Output?.Invoke(line); }

		// Clears every object, scene and setting, as a fresh start of the program would.
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			sceneObjects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			sceneBuilders.Clear();
			buildList.Clear();
			pendingLevel = null;
			pendingOperation = null;
			fixedAccumulator = 0f;
			FrameCount = 0;
			LoadedScene = string.Empty;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Resources.Clear();
			AudioListener.volume = 1f;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			GUI.BeginFrame();
			GUI.EndFrame();
		}

		public static void AddScene(string name, Action build)
		{
			sceneBuilders[name] = build;
			buildList.Add(name);
		}

		public static IList<string> BuildList { get { return buildList; } }

		internal static int SceneIndex(string name) { return buildList.IndexOf(name); }

		internal static string SceneName(int index) { return index >= 0 && index < buildList.Count ? buildList[index] : null; }

		// Builds a GameObject hierarchy that lives outside every scene, like a prefab asset.
		public static GameObject Asset(Func<GameObject> build)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try
			{
				return build();
			}
			finally
			{
				buildingAsset = was;
			}
		}

		internal static void Register(GameObject go)
		{
			if (!go.isAsset)
				sceneObjects.Add(go);
		}

		public static IEnumerable<GameObject> SceneObjects() { return sceneObjects.Where(g => !g.destroyed); }

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		#region Messages

		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null)
					break;
			}
			methods[(type, name)] = found;
			return found;
		}

		public static bool HasMessage(Component c, string name) { return FindMethod(c.GetType(), name) != null; }

		// Calls a message by name on a script, starting a coroutine where the method returns one.
		public static object Call(Component c, string name, object arg = null)
		{
			if (!(c is MonoBehaviour mb) || c.destroyed)
				return null;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null)
				return null;
			object result;
			try
			{
				object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
				result = m.Invoke(c, args);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException, c);
				return null;
			}
			if (result is IEnumerator routine)
				return StartCoroutine(mb, routine);
			return result;
		}

		static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed)
				return;
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy && !b.enableNotified)
			{
				b.enableNotified = true;
				Call(c, "OnEnable");
			}
		}

		static void AwakenAll(IEnumerable<GameObject> objects)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (go.activeInHierarchy)
							Awaken(c);
		}

		internal static void OnComponentAdded(Component c)
		{
			if (c.gameObject.isAsset || buildingScene || !c.gameObject.activeInHierarchy)
				return;
			Awaken(c);
		}

		internal static void OnEnabledChanged(Behaviour b, bool value)
		{
			if (!b.awoken || b.destroyed || !b.gameObject.activeInHierarchy || b.enableNotified == value)
				return;
			b.enableNotified = value;
			Call(b, value ? "OnEnable" : "OnDisable");
		}

		static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Hierarchy(child.gameObject))
					yield return g;
		}

		internal static void OnActivated(GameObject go)
		{
			if (go.isAsset || buildingScene || !go.activeInHierarchy)
				return;
			foreach (GameObject g in Hierarchy(go).ToArray())
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!c.awoken)
						Awaken(c);
					else if (c is Behaviour b && b.enabled && !b.enableNotified)
					{
						b.enableNotified = true;
						Call(b, "OnEnable");
					}
				}
			}
		}

		internal static void OnDeactivating(GameObject go)
		{
			if (go.isAsset || !go.activeInHierarchy)
				return;
			foreach (GameObject g in Hierarchy(go).ToArray())
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					if (c is Behaviour b && b.enableNotified)
					{
						b.enableNotified = false;
						Call(b, "OnDisable");
					}
					if (c is MonoBehaviour mb)
						mb.StopAllCoroutines();
				}
			}
		}

		static bool Live(Component c)
		{
			return !c.destroyed && c.awoken && c is MonoBehaviour mb && mb.enabled && c.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> LiveScripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (Live(c))
							list.Add((MonoBehaviour)c);
			return list;
		}

		// Sends a message to every live script, as the engine does for Update and OnApplicationPause.
		public static void Broadcast(string name, object arg = null)
		{
			foreach (MonoBehaviour mb in LiveScripts())
				if (Live(mb))
					Call(mb, name, arg);
		}

		// Sends a message to the live scripts of one object.
		public static void Send(GameObject go, string name, object arg = null)
		{
			foreach (Component c in go.components.ToArray())
				if (Live(c))
					Call(c, name, arg);
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner, routine);
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.finished = true;
				return co;
			}
			owner.coroutines.Add(co);
			coroutines.Add(co);
			co.lastFrame = FrameCount;
			if (!co.Advance())
				Finish(co);
			return co;
		}

		static void Finish(Coroutine co)
		{
			co.finished = true;
			co.owner.coroutines.Remove(co);
			coroutines.Remove(co);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.stopped || co.owner.destroyed || co.finished)
				{
					Finish(co);
					continue;
				}
				if (endOfFrame != co.WaitsForEndOfFrame || (!endOfFrame && co.lastFrame == FrameCount))
					continue;
				co.lastFrame = FrameCount;
				if (!co.Advance())
					Finish(co);
			}
		}

		#endregion

		#region Destroy and Instantiate

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				DestroyHierarchy(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
					return;
				}
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyHierarchy(GameObject go)
		{
			bool wasActive = go.activeInHierarchy;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyHierarchy(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (!wasActive && c is Behaviour b)
					b.enableNotified = false;
				DestroyComponent(c);
			}
			go.destroyed = true;
			sceneObjects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.enableNotified)
			{
				b.enableNotified = false;
				Call(c, "OnDisable");
			}
			if (c.awoken)
				Call(c, "OnDestroy");
			if (c is MonoBehaviour mb)
				mb.StopAllCoroutines();
			c.destroyed = true;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
				return CloneAsset(original);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool was = buildingAsset;
			buildingAsset = false;
			GameObject copy;
			try
			{
				copy = CopyHierarchy(source, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform))
						CopyFields(from, pair.Value, from.GetType(), map);
			}
			finally
			{
				buildingAsset = was;
			}
			copy.name = source.name + "(Clone)";
			if (parent != null)
				copy.transform.SetParent(parent, false);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			if (!buildingScene)
				AwakenAll(Hierarchy(copy));
			return original is GameObject ? copy : (Object)map[original];
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name);
			copy.activeSelf = source.activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				Component to;
				if (c is Transform t)
				{
					if (t is RectTransform)
						copy.AttachComponent(typeof(RectTransform));
					to = copy.transform;
					to.transform.localPosition = t.localPosition;
					to.transform.localRotation = t.localRotation;
					to.transform.localScale = t.localScale;
				}
				else
					to = copy.AttachComponent(c.GetType());
				map[c] = to;
			}
			foreach (Transform child in source.transform.children)
			{
				if (child.destroyed)
					continue;
				GameObject childCopy = CopyHierarchy(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly && !(to is Object))
						continue;
					// Every instance field is copied here, private and non-serialized ones
					// included, and readonly fields of scripts too; Unity's Instantiate copies
					// only the fields its serializer keeps, such as public ones and those marked
					// SerializeField, leaving the rest at their initial values.
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			if (map.TryGetValue(value, out object mapped))
				return mapped;
			if (value is Object)
				return value;
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map));
				return list;
			}
			if (type.IsValueType)
			{
				if (type.Namespace == "UnityEngine" || type.IsPrimitive)
					return value;
				object boxed = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, boxed, type, map);
				return boxed;
			}
			if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}

		#endregion

		#region Scenes

		internal static void RequestLoad(string name)
		{
			if (!sceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
		}

		internal static AsyncOperation RequestLoadAsync(string name)
		{
			var op = new AsyncOperation();
			if (!sceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				op.isDone = true;
				return op;
			}
			op.sceneName = name;
			pendingOperation = op;
			return op;
		}

		// Loads a scene at once, replacing the objects of the current one.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			foreach (var pending in pendingDestroys.ToArray())
				if (pending.Key.destroyed)
					pendingDestroys.Remove(pending);
			LoadedScene = name;
			Time.OnLevelLoaded();
			Print("[scene] " + name);
			buildingScene = true;
			try
			{
				sceneBuilders[name]();
			}
			finally
			{
				buildingScene = false;
			}
			AwakenAll(sceneObjects);
			DestroyDue();
		}

		#endregion

		#region Frames

		// One frame of 1/60 s.
		public static void Step()
		{
			FrameCount++;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= FrameTime - 1e-6f && Time.timeScale > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Broadcast("Update");
			// Scripts added during Update start in the same frame, before a scene load at its end.
			RunStarts();
			RunCoroutines(false);
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is IEngineTick tick && !(c is Behaviour b && !b.enabled))
							tick.Tick(Time.deltaTime);
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			// Each script's OnGUI runs once a frame here, with a single event; Unity calls OnGUI
			// several times a frame, once for layout and once for each event such as repaint and
			// mouse input.
			foreach (MonoBehaviour mb in LiveScripts())
				if (Live(mb) && HasMessage(mb, "OnGUI"))
				{
					GUI.BeginScript();
					Call(mb, "OnGUI");
				}
			GUI.EndFrame();
			Camera.RenderFrame();
			RunCoroutines(true);
			// Objects due for destruction go only here, after OnGUI, camera rendering and
			// end-of-frame coroutines, so they still get this frame's OnGUI; Unity destroys them
			// after the current update loop but before rendering.
			DestroyDue();
			if (pendingOperation != null)
			{
				AsyncOperation op = pendingOperation;
				// Progress rises by a fixed 0.3 a step, so it reaches 0.9 on the third step (0.3,
				// 0.6, 0.9) and the scene loads then if activation is allowed; Unity's progress
				// follows the actual loading and holds at 0.9 while allowSceneActivation is false.
				op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					pendingOperation = null;
					LoadScene(op.sceneName);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			if (pendingLevel != null)
			{
				RunStarts();
				string name = pendingLevel;
				pendingLevel = null;
				LoadScene(name);
			}
		}

		static void DestroyDue()
		{
			foreach (var pending in pendingDestroys.ToArray())
				if (pending.Value <= Time.time)
				{
					pendingDestroys.Remove(pending);
					DestroyNow(pending.Key);
				}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in LiveScripts())
					if (!mb.started && Live(mb))
					{
						mb.started = true;
						any = true;
						Call(mb, "Start");
					}
				if (!any)
					break;
			}
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++)
				Step();
		}

		public static void SetPause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		#endregion
	}
}

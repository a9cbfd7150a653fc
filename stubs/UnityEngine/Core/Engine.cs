// Part of the stand-in for the Unity engine: the player loop and object lifecycle that Unity's
// native side runs (messages by name, Start queue, coroutines, Invoke timers, deferred Destroy),
// the editor's wiring of serialized references, and cloning for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		const int MaxPlainDepth = 10, ArrayLength = 4;
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		sealed class InvokeEntry
		{
			public MonoBehaviour Target;
			public string Method;
			public double Time;
			public float Rate;
		}

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
		static readonly List<KeyValuePair<int, Action>> s_NextFrame = new List<KeyValuePair<int, Action>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();

		internal static double s_Time, s_LastReal;
		internal static float s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f;
		internal static int s_FrameCount;
		static bool s_EndOfFrame;

		internal static double RealTime => s_Clock.Elapsed.TotalSeconds;

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			go.m_Scene = SceneManagement.SceneManager.GetActiveScene().name;
			s_Objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.m_IsAsset)
					yield return go;
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in SceneObjects())
					if (go.transform.parent == null && go.name == rootName && go.activeInHierarchy)
					{
						Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in SceneObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		static bool ActiveChain(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (!t.gameObject.m_ActiveSelf)
					return false;
			return true;
		}

		internal static IEnumerable<T> Components<T>(GameObject go, bool children, bool includeInactive)
		{
			if (children && !includeInactive && !ActiveChain(go))
				yield break;
			foreach (Component c in go.m_Components.ToArray())
				if (c is T t && !c.m_Destroyed)
					yield return t;
			if (!children)
				yield break;
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (includeInactive || child.gameObject.m_ActiveSelf)
					foreach (T t in Components<T>(child.gameObject, true, includeInactive))
						yield return t;
		}

		static Component FindComponent(GameObject go, Type type)
		{
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type, bool wired)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return go.transform;
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
			{
				Debug.LogError("AddComponent: " + type + " is not a component that can be added");
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && FindComponent(go, t) == null)
						AddComponent(go, t, wired);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			go.m_Components.Add(c);
			if (!wired)
			{
				if (go.activeInHierarchy)
					AwakeAndEnable(c);
				return c;
			}
			bool building = go.m_Building;
			go.m_Building = true;
			s_Chain.Add(c);
			Wire(c, go, 0);
			s_Chain.RemoveAt(s_Chain.Count - 1);
			go.m_Building = building;
			if (go.activeInHierarchy)
				Activate(go);
			return c;
		}

		// a component that a placeholder (a blank prefab or scene object) is asked for and lacks: the
		// scene's own if it is of a kind the scene holds once, else added (for an interface or abstract
		// class, its one concrete type)
		internal static Component AddPlaceholderComponent(GameObject go, Type type)
		{
			if (!go.m_Placeholder || go.m_Destroyed || !(type.IsInterface || typeof(Component).IsAssignableFrom(type)))
				return null;
			type = Concrete(type);
			if (type == null || type == typeof(Component) || type.ContainsGenericParameters)
				return null;
			return SharedInstance(type, go) ?? AddComponent(go, type, true);
		}

		// ---- lifecycle ----

		static void AwakeAndEnable(Component c)
		{
			if (!(c is Behaviour b) || b.m_Destroyed)
				return;
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				s_Behaviours.Add(b);
				Send(b, "Awake");
			}
			if (b.enabled && !b.m_IsEnabledLive && !b.m_Destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_IsEnabledLive = true;
				Send(b, "OnEnable");
				if (!b.m_Started && !s_PendingStart.Contains(b))
					s_PendingStart.Add(b);
			}
		}

		static void Disable(Behaviour b)
		{
			if (!b.m_IsEnabledLive)
				return;
			b.m_IsEnabledLive = false;
			Send(b, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (nowActive)
				Activate(go);
			else
				Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				AwakeAndEnable(c);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.activeInHierarchy)
					Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is Behaviour b)
				{
					Disable(b);
					if (b is MonoBehaviour mb)
						StopCoroutines(mb, r => true);
				}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf)
					Deactivate(child.gameObject);
		}

		internal static void DimensionsChanged(GameObject go)
		{
			if (go == null || !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is Behaviour b && b.m_IsEnabledLive)
					Send(b, "OnRectTransformDimensionsChange");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.m_Awoken || b.m_Destroyed || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled)
				AwakeAndEnable(b);
			else
				Disable(b);
		}

		internal static void ScheduleDestroy(Object obj, float delay) =>
			s_Destroys.Add(new KeyValuePair<Object, double>(obj, s_Time + Math.Max(0f, delay)));

		internal static void DestroyNow(Object obj)
		{
			switch (obj)
			{
				case GameObject go:
					if (go.activeInHierarchy)
						Deactivate(go);
					DestroyTree(go);
					go.transform.DetachRaw();
					break;
				case Transform _:
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					break;
				case Component c:
					if (c is Behaviour b)
						Retire(b);
					c.m_Destroyed = true;
					c.gameObject.m_Components.Remove(c);
					break;
				default:
					obj.m_Destroyed = true;
					break;
			}
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed)
				return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is Behaviour b)
					Retire(b);
			foreach (Transform child in go.transform.m_Children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.m_Components)
				c.m_Destroyed = true;
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		static void Retire(Behaviour b)
		{
			if (b.m_Destroyed)
				return;
			Disable(b);
			if (b.m_Awoken)
				Send(b, "OnDestroy");
			s_PendingStart.Remove(b);
			if (b is MonoBehaviour mb)
			{
				StopCoroutines(mb, r => true);
				CancelInvoke(mb, null);
			}
			b.m_Destroyed = true;
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (s_Methods.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args)
					{
						found = m;
						break;
					}
			s_Methods[key] = found;
			return found;
		}

		internal static object Send(Component target, string message) => Call(target, FindMethod(target.GetType(), message, 0), null);

		static object Call(Component target, MethodInfo m, object[] args)
		{
			if (m == null)
				return null;
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
				return null;
			}
		}

		// a message with one argument, or none (OnApplicationPause(bool) may be written either way)
		internal static bool SendMessage(MonoBehaviour target, string message, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), message, 1);
			if (m != null)
			{
				Call(target, m, new[] { arg });
				return true;
			}
			m = FindMethod(target.GetType(), message, 0);
			Call(target, m, null);
			return m != null;
		}

		internal static IEnumerator CallRoutine(MonoBehaviour target, string methodName, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), methodName, value == null ? 0 : 1) ?? FindMethod(target.GetType(), methodName, 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Call(target, m, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy || owner.m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.m_Owner == owner && !c.m_Done && which(c))
					Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Coroutines.Remove(c);
		}

		// runs the routine until it yields something to wait for
		static void Step(Coroutine c)
		{
			while (!c.m_Done)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, c.m_Owner);
					Finish(c);
					return;
				}
				if (c.m_Done)
					return;
				if (!moved)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.m_Stack.Push(nested);
					continue;
				}
				c.m_Wait = y;
				c.m_WaitFrame = s_FrameCount;
				c.m_WaitEndOfFrame = s_EndOfFrame;
				c.m_ResumeAt = y is WaitForSeconds w ? s_Time + w.m_Seconds : 0;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			switch (c.m_Wait)
			{
				case WaitForEndOfFrame _:
					return endOfFrame && (c.m_WaitFrame < s_FrameCount || !c.m_WaitEndOfFrame);
			}
			if (endOfFrame || c.m_WaitFrame >= s_FrameCount)
				return false;
			switch (c.m_Wait)
			{
				case WaitForSeconds _:
					return s_Time >= c.m_ResumeAt;
				case CustomYieldInstruction custom:
					return !custom.keepWaiting;
				case AsyncOperation op:
					return op.isDone;
				case Coroutine other:
					return other.m_Done;
				default:
					return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && Ready(c, endOfFrame))
					Step(c);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate) =>
			s_Invokes.Add(new InvokeEntry { Target = target, Method = method, Time = s_Time + Math.Max(0f, time), Rate = rate });

		internal static void CancelInvoke(MonoBehaviour target, string method) =>
			s_Invokes.RemoveAll(e => e.Target == target && (method == null || e.Method == method));

		internal static bool IsInvoking(MonoBehaviour target, string method) =>
			s_Invokes.Exists(e => e.Target == target && (method == null || e.Method == method));

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Time > s_Time || !s_Invokes.Contains(e))
					continue;
				if (e.Rate > 0f)
					e.Time = Math.Max(e.Time + e.Rate, s_Time);
				else
					s_Invokes.Remove(e);
				MethodInfo m = FindMethod(e.Target.GetType(), e.Method, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
				else
					Call(e.Target, m, null);
			}
		}

		// work that an engine part leaves for the next frame (the video player's events)
		internal static void NextFrame(Action action) => s_NextFrame.Add(new KeyValuePair<int, Action>(s_FrameCount, action));

		// ---- async operations that finish off the main thread raise completed here ----

		internal static void Watch(AsyncOperation op) => s_Operations.Add(op);

		static void RunOperations()
		{
			foreach (AsyncOperation op in s_Operations.ToArray())
				if (op.isDone)
				{
					s_Operations.Remove(op);
					op.RaiseCompleted();
				}
		}

		// ---- the frame ----

		internal static void Frame()
		{
			double now = RealTime;
			double delta = s_FrameCount == 0 ? 0 : now - s_LastReal;
			s_LastReal = now;
			s_FrameCount++;
			s_UnscaledDeltaTime = (float)delta;
			s_DeltaTime = (float)(delta * s_TimeScale);
			s_Time += delta * s_TimeScale;

			SceneManagement.SceneManager.RunPendingLoads();

			foreach (Behaviour b in s_PendingStart.ToArray())
			{
				if (b.m_Started || b.m_Destroyed)
				{
					s_PendingStart.Remove(b);
					continue;
				}
				if (!b.isActiveAndEnabled)
					continue;
				s_PendingStart.Remove(b);
				b.m_Started = true;
				if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mb)
					StartCoroutine(mb, routine, "Start");
			}

			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			Behaviour[] live = s_Behaviours.ToArray();
			foreach (Behaviour b in live)
				if (b.m_Started && b.isActiveAndEnabled)
					Send(b, "Update");
			RunInvokes();
			foreach (KeyValuePair<int, Action> next in s_NextFrame.ToArray())
				if (next.Key < s_FrameCount)
				{
					s_NextFrame.Remove(next);
					next.Value();
				}
			RunOperations();
			RunCoroutines(false);
			foreach (Behaviour b in live)
				if (b.m_Started && b.isActiveAndEnabled)
					Send(b, "LateUpdate");

			s_EndOfFrame = true;
			RunCoroutines(true);
			s_EndOfFrame = false;

			foreach (KeyValuePair<Object, double> d in s_Destroys.ToArray())
				if (d.Value <= s_Time)
				{
					s_Destroys.Remove(d);
					if (d.Key)
						DestroyNow(d.Key);
				}
		}

		internal static void Quit()
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b is MonoBehaviour mb)
					SendMessage(mb, "OnApplicationQuit", null);
			// the active scene is unloaded first, then the objects kept across scenes
			foreach (bool kept in new[] { false, true })
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.transform.parent == null && go.m_DontDestroyOnLoad == kept)
						DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingStart.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Operations.Clear();
			s_NextFrame.Clear();
			s_Time = 0;
			s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_TimeScale = 1f;
			s_FrameCount = 0;
		}

		// ---- editor wiring ----
		// A scene or prefab file holds every reference the editor set; the stand-in has no files, so it
		// sets each unset serialized field (public or [SerializeField]) of a component that it makes
		// (host scene objects, scene roots, components a placeholder is asked for, clones of placeholder
		// prefabs) as the scene would have it, in Unity's field order (base class first):
		// - a game component field whose type a component up the wiring chain has refers to that one (a
		//   part's reference back to the screen or system it belongs to); a type already on the chain is
		//   not made again, which bounds the wiring;
		// - in a scene (not in a prefab, which can't refer to scene objects) a field of a kind the scene
		//   holds once takes the scene's instance of that exact type, made the first time at the top of
		//   the scene (a child of its root), not inside the object that first names it: a window (a game
		//   component that opens and closes itself: public Open(bool) and Close(bool)), a component the
		//   game reaches through a static accessor of its own type (Get(), instance), or a scene system
		//   (a game component that holds nothing shown on screen: no UI element, RectTransform, Canvas or
		//   CanvasGroup, itself or through the game components it holds; a controller, builder, manager);
		//   a class with several fields of one type gets a part of its own for each;
		// - else a new child holding the component (a part of the holder); a window's object starts
		//   closed (inactive), as a scene keeps its windows until they are opened;
		// - a GameObject field gets a blank child, art (sprites, materials, clips...) a blank asset, a
		//   string ""; an array of an engine type (components, GameObjects, art, colours, vectors) gets
		//   ArrayLength elements, made so or default values (a prefab lists a few, and the code indexes
		//   them); lists, and arrays of the game's own or of plain types, stay empty (the game fills them);
		//   plain serializable classes are filled the same way, down to Unity's serialization depth limit.

		static readonly List<Component> s_Chain = new List<Component>();
		static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> s_OnScreen = new Dictionary<Type, bool>(), s_Once = new Dictionary<Type, bool>();
		static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters)
				return false;
			if (t.Assembly == typeof(Engine).Assembly && t.IsValueType)
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

		static bool IsEngineBase(Type t) =>
			t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					yield return f;
		}

		// the fields the inspector shows, base class first
		static FieldInfo[] SerializedFields(Type type)
		{
			if (s_Serialized.TryGetValue(type, out FieldInfo[] found))
				return found;
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				fields.InsertRange(0, Array.FindAll(t.GetFields(Declared), f => IsSerialized(f) && !f.IsDefined(typeof(HideInInspector), true)));
			return s_Serialized[type] = fields.ToArray();
		}

		static bool IsGameComponent(Type t) => t.Assembly != typeof(Engine).Assembly && typeof(MonoBehaviour).IsAssignableFrom(t);

		static bool IsWindow(Type t) =>
			IsGameComponent(t) && t.GetMethod("Open", new[] { typeof(bool) }) != null && t.GetMethod("Close", new[] { typeof(bool) }) != null;

		static Type ElementType(Type t) =>
			t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;

		// shows something on screen: a UI element, or a component that holds one
		static bool OnScreen(Type t)
		{
			if (s_OnScreen.TryGetValue(t, out bool found))
				return found;
			s_OnScreen[t] = false;
			bool screen = false;
			for (Type b = t; b != null && !screen; b = b.BaseType)
				screen = b.Assembly == typeof(Engine).Assembly && (b.Namespace == "UnityEngine.UI" || b.Namespace == "UnityEngine.EventSystems"
					|| b == typeof(RectTransform) || b == typeof(Canvas) || b == typeof(CanvasGroup));
			foreach (FieldInfo f in IsGameComponent(t) ? SerializedFields(t) : new FieldInfo[0])
				screen = screen || (typeof(Component).IsAssignableFrom(ElementType(f.FieldType)) && OnScreen(ElementType(f.FieldType)));
			return s_OnScreen[t] = screen;
		}

		// a kind of which a scene holds one
		static bool Once(Type t)
		{
			if (s_Once.TryGetValue(t, out bool found))
				return found;
			bool accessor = Array.Exists(t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
				m => m.ReturnType == t && m.GetParameters().Length == 0)
				|| Array.Exists(t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), f => f.FieldType == t);
			return s_Once[t] = IsGameComponent(t) && (IsWindow(t) || accessor || !OnScreen(t));
		}

		// the type itself, or for an interface or abstract class its one concrete component type, if one
		internal static Type Concrete(Type type)
		{
			if (!type.IsAbstract && !type.IsInterface)
				return type;
			if (s_Concrete.TryGetValue(type, out Type found))
				return found;
			Type[] types;
			try { types = type.Assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
			Type[] concrete = Array.FindAll(types, t => type.IsAssignableFrom(t) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
			return s_Concrete[type] = concrete.Length == 1 ? concrete[0] : null;
		}

		static bool InPrefab(GameObject go) => go.m_IsAsset || go.m_Clone;

		static string SceneOf(GameObject go)
		{
			GameObject root = go.transform.root.gameObject;
			return root.m_DontDestroyOnLoad ? null : root.m_Scene;
		}

		// the scene's instance of a kind that a scene holds once, if the holder is in a scene and one is there
		static Component SharedInstance(Type type, GameObject holder)
		{
			if (InPrefab(holder) || !Once(type))
				return null;
			string scene = SceneOf(holder);
			foreach (GameObject go in s_Objects)
				if (!go.m_Destroyed && !InPrefab(go) && SceneOf(go) == scene)
					foreach (Component c in go.m_Components)
						if (c.GetType() == type && !c.m_Destroyed)
							return c;
			return null;
		}

		static void Wire(object target, GameObject holder, int plainDepth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				object value = f.GetValue(target);
				if (value is Object o ? (bool)o : value != null)
				{
					if (!(value is Object) && !f.FieldType.IsValueType && !(value is IEnumerable) && plainDepth < MaxPlainDepth)
						Wire(value, holder, plainDepth + 1);
					continue;
				}
				object made = Make(f.FieldType, f.Name, target.GetType(), holder, plainDepth);
				if (made != null)
					f.SetValue(target, made);
			}
		}

		static object Make(Type type, string name, Type holderType, GameObject holder, int plainDepth)
		{
			if (type == typeof(string))
				return "";
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, element.Assembly == typeof(Engine).Assembly ? ArrayLength : 0);
				for (int i = 0; i < array.Length && !element.IsValueType; i++)
				{
					object item = Make(element, name + " " + i, holderType, holder, plainDepth);
					if (item == null)
						return Array.CreateInstance(element, 0);
					array.SetValue(item, i);
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type == typeof(Component))
					return null;
				bool once = false;
				if (type != typeof(GameObject))
				{
					for (int i = s_Chain.Count - 1; i >= 0; i--)
						if (s_Chain[i].GetType() == type || IsGameComponent(type) && i < s_Chain.Count - 1 && type.IsInstanceOfType(s_Chain[i]))
							return s_Chain[i].GetType() == type && i == s_Chain.Count - 1 ? null : s_Chain[i];
					once = !InPrefab(holder) && Once(type) && Array.FindAll(SerializedFields(holderType), f => f.FieldType == type).Length < 2;
					if (once && SharedInstance(type, holder) is Component shared)
						return shared;
				}
				GameObject child = NewBuilding(name);
				child.m_Placeholder = true;
				child.m_IsAsset = holder.m_IsAsset;
				child.m_Clone = holder.m_Clone;
				child.m_ActiveSelf = !IsWindow(type);
				(once ? holder.transform.root : holder.transform).AttachChildRaw(child.transform);
				object made = type == typeof(GameObject) ? child : AddComponent(child, type, true);
				child.m_Building = false;
				return made;
			}
			if (typeof(Object).IsAssignableFrom(type) || !type.IsValueType)
			{
				if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
					return null;
				object made = Activator.CreateInstance(type, true);
				if (made is Object asset)
					asset.name = name;
				else if (plainDepth < MaxPlainDepth)
					Wire(made, holder, plainDepth + 1);
				return made;
			}
			return null;
		}

		static GameObject NewBuilding(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Building = true;
			return go;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.CloneAsset();
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(source, map, pairs);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyFields(p.Key, p.Value, map);
			bool placeholder = source.m_Placeholder || source.m_IsAsset;
			Transform t = clone.transform;
			if (parent != null)
				parent.AttachChildRaw(t);
			if (position != null || parent == null || worldSpace)
			{
				t.position = position ?? source.transform.position;
				t.rotation = rotation ?? source.transform.rotation;
			}
			if (placeholder)
				foreach (KeyValuePair<Component, Component> p in pairs)
				{
					p.Value.gameObject.m_Placeholder = true;
					s_Chain.Add(p.Value);
					Wire(p.Value, p.Value.gameObject, 0);
					s_Chain.RemoveAt(s_Chain.Count - 1);
				}
			FinishBuilding(clone);
			if (clone.activeInHierarchy)
				Activate(clone);
			return original is GameObject ? clone : map[original];
		}

		static void FinishBuilding(GameObject go)
		{
			go.m_Building = false;
			go.m_IsAsset = go.transform.parent != null && go.transform.parent.gameObject.m_IsAsset;
			foreach (Transform child in go.transform.m_Children)
				FinishBuilding(child.gameObject);
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = NewBuilding(source.name);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.m_Placeholder = source.m_Placeholder || source.m_IsAsset;
			go.m_Clone = go.m_Placeholder || source.m_Clone;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			RectTransform st = (RectTransform)source.transform, dt = (RectTransform)go.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			dt.anchorMin = st.anchorMin;
			dt.anchorMax = st.anchorMax;
			dt.pivot = st.pivot;
			dt.sizeDelta = st.sizeDelta;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.Attach(go);
				go.m_Components.Add(d);
				if (c is Behaviour cb)
					((Behaviour)d).enabled = cb.enabled;
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in source.transform.m_Children)
				go.transform.AttachChildRaw(CloneTree(child.gameObject, map, pairs).transform);
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.IsStatic || f.IsLiteral)
					continue;
				Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				bool engineState = f.DeclaringType.Assembly == typeof(Engine).Assembly && !f.IsInitOnly
					&& (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft));
				if (engineState || IsSerialized(f))
					f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case string _:
					return value;
				case Array a:
					Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
						arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
					return arr;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
						copy.Add(CopyValue(item, map, depth));
					return copy;
			}
			Type t = value.GetType();
			if (t.IsValueType || depth > 8 || !IsSerializableType(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return value;
			object made = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t))
				if (IsSerialized(f))
					f.SetValue(made, CopyValue(f.GetValue(value), map, depth + 1));
			return made;
		}

		// ---- host-made objects ----

		// the objects of a scene being loaded: all are built before any wakes, as Unity loads a scene
		static List<GameObject> s_Loading;

		internal static GameObject CreateSceneObject(string name, Type[] components)
		{
			GameObject go = NewBuilding(name);
			go.m_Placeholder = true;
			foreach (Type t in components)
				AddComponent(go, t, true);
			if (s_Loading != null)
				s_Loading.Add(go);
			else
				Wake(go);
			return go;
		}

		// the root's own scripts wake first, then each part made for a field after the parts it holds,
		// so that an Awake finds the scene registered and its own parts awake; the root's scripts start
		// last, so that what its Start announces finds its parts started (the order that the scene file
		// and the project's script execution order give in Unity)
		static void Wake(GameObject go)
		{
			FinishBuilding(go);
			foreach (Component c in go.m_Components.ToArray())
				if (go.activeInHierarchy)
					AwakeAndEnable(c);
			foreach (Transform child in go.transform.m_Children.ToArray())
				WakeParts(child.gameObject);
			StartLast(go);
		}

		static void StartLast(GameObject go)
		{
			foreach (Component c in go.m_Components)
				if (c is Behaviour b && s_PendingStart.Remove(b))
					s_PendingStart.Add(b);
		}

		static void WakeParts(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Transform child in go.transform.m_Children.ToArray())
				WakeParts(child.gameObject);
			foreach (Component c in go.m_Components.ToArray())
				if (go.activeInHierarchy)
					AwakeAndEnable(c);
		}

		// a scene's root behaviours, each on its own root object; the host's scene data runs on each root
		// once all are built and wired, before any of the scene's objects wakes; the first root, the
		// scene's own behaviour, starts after all the scene's other objects
		internal static void LoadScene(Type[] roots, Action<GameObject> sceneData)
		{
			s_Loading = new List<GameObject>();
			try
			{
				foreach (Type t in roots)
					CreateSceneObject(t.Name, new[] { t });
				foreach (GameObject root in s_Loading.ToArray())
					try { sceneData?.Invoke(root); }
					catch (Exception e) { Debug.LogException(e); }
			}
			finally
			{
				List<GameObject> loaded = s_Loading;
				s_Loading = null;
				foreach (GameObject go in loaded)
					Wake(go);
				if (loaded.Count > 0)
					StartLast(loaded[0]);
			}
		}

		// OnApplicationPause / OnApplicationFocus to the behaviours of active objects
		internal static void Broadcast(string message, bool value)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b is MonoBehaviour mb && !b.m_Destroyed && b.gameObject.activeInHierarchy)
					SendMessage(mb, message, value);
		}

		// a blank prefab asset (Resources, asset bundles): outside the scene until instantiated
		internal static GameObject CreateAsset(string name, Type component)
		{
			GameObject go = NewBuilding(name);
			go.m_Placeholder = true;
			go.m_IsAsset = true;
			if (component != null && component != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(component))
				AddComponent(go, component, false);
			go.m_Building = false;
			return go;
		}
	}
}

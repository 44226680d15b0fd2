// The engine stand-in's runner (Unity's player loop, in plain form): scenes registered by the host and loaded by index,
// the life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, destruction at the end
// of the frame, Instantiate's cloning, and the scene references Unity would deserialize (blank objects for empty fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// How many blank entries a null array or list of objects gets when a scene is built.
		public const int BlankCount = 8;

		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
		static readonly List<Object> _destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static List<GameObject> _sceneObjects = new List<GameObject>();
		static bool _loading;
		static readonly List<Component> _filling = new List<Component>();
		static int _suspend;
		static int _pendingScene = -1;
		static AsyncOperation _pendingOperation;

		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		public static int LoadedScene { get; private set; } = -1;
		internal static int EndOfFramePass;

		public static void RegisterScene(int index, Action build) { _scenes[index] = build; }

		/// Loads a scene at once (the host's first load, between frames).
		public static void LoadScene(int index) { DoLoad(index); }

		internal static void RequestLoad(int index, AsyncOperation operation)
		{
			_pendingScene = index;
			_pendingOperation = operation;
		}

		/// Destroys every object and puts time, input and the frame count back to the start, keeping the registered scenes.
		public static void Reset()
		{
			GameObject[] all = _objects.ToArray();
			for (int i = all.Length - 1; i >= 0; i--) if (all[i].transform.parent == null) DestroyNow(all[i]);   // the scene before the persistent managers
			_objects.Clear();
			_destroyQueue.Clear();
			_pendingScene = -1;
			_pendingOperation = null;
			QuitRequested = false;
			LoadedScene = -1;
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
		}

		public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }

		public static void Frame()
		{
			Time.Advance();
			Input.NextFrame();
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (b._destroyed || b._started || !b.isActiveAndEnabled) continue;
				b._started = true;
				IEnumerator e = Send(b, "Start") as IEnumerator;
				if (e != null) b.StartCoroutine(e, "Start");
			}
			foreach (MonoBehaviour b in behaviours)
				if (!b._destroyed && b._started && b.isActiveAndEnabled) Send(b, "Update");
			RunCoroutines(false);
			foreach (MonoBehaviour b in Behaviours())
				if (!b._destroyed && b._started && b.isActiveAndEnabled) Send(b, "LateUpdate");
			EndOfFramePass++;
			RunCoroutines(true);
			foreach (Object o in _destroyQueue.ToArray()) DestroyNow(o);
			_destroyQueue.Clear();
			if (_pendingScene >= 0)
			{
				int index = _pendingScene;
				AsyncOperation op = _pendingOperation;
				_pendingScene = -1;
				_pendingOperation = null;
				DoLoad(index);
				if (op != null) { op.progress = 1f; op.isDone = true; }
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			List<Coroutine> list = new List<Coroutine>();
			foreach (MonoBehaviour b in Behaviours()) list.AddRange(b._coroutines);
			foreach (Coroutine c in list)
				if (!c._owner._destroyed && c._owner.gameObject.activeInHierarchy && c.Ready(endOfFrame)) c.Step();
		}

		/// Calls OnApplicationPause(paused) on every active behaviour, as the engine does when the app goes to and comes back from the background.
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b._destroyed && b.isActiveAndEnabled) Send(b, "OnApplicationPause", paused);
		}

		internal static IEnumerable<GameObject> AllGameObjects() { return _objects.ToArray(); }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in _objects.ToArray())
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		// ---- life cycle ----

		internal static void Register(GameObject go)
		{
			_objects.Add(go);
			if (_loading) _sceneObjects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			// In Unity, AddComponent on an active object calls Awake and OnEnable before it
			// returns. In this stub, a component added while a scene is built, or while a clone or
			// blank is made, waits here instead. DoLoad, Clone or AddBlankComponent wakes it
			// afterwards.
			if (_loading || _suspend > 0 || !c.gameObject.activeInHierarchy) return;
			Awaken(c);
			if (c is Behaviour) Enable((Behaviour)c);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (_loading || _suspend > 0) return;
			if (active) Activate(go);
			else Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				Awaken(c);
				if (c is Behaviour && go.activeInHierarchy) Enable((Behaviour)c);
			}
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._activeSelf && go.activeInHierarchy) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (c is Behaviour) Disable((Behaviour)c);
				if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			}
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._activeSelf) Deactivate(child.gameObject);
		}

		static void Awaken(Component c)
		{
			if (c._awoken || c._destroyed) return;
			c._awoken = true;
			if (c is MonoBehaviour) Send(c, "Awake");
		}

		static void Enable(Behaviour b)
		{
			if (!b._enabled || b._onEnableCalled || b._destroyed || !b.gameObject.activeInHierarchy) return;
			b._onEnableCalled = true;
			if (b is MonoBehaviour) Send(b, "OnEnable");
		}

		static void Disable(Behaviour b)
		{
			if (!b._onEnableCalled) return;
			b._onEnableCalled = false;
			if (b is MonoBehaviour) Send(b, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (_loading || _suspend > 0 || b._gameObject == null || !b._gameObject.activeInHierarchy) return;
			if (b._enabled) Enable(b);
			else Disable(b);
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			// Unity defers the destruction of every object to the end of the frame. This stub
			// destroys objects that are neither GameObjects nor components at once, and queues
			// only GameObjects and components for the end of Frame.
			if (!(obj is GameObject || obj is Component)) DestroyNow(obj);
			else if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parent != null) go.transform.parent._children.Remove(go.transform);
			}
			else if (comp != null && !(comp is Transform))
			{
				if (comp is Behaviour) Disable((Behaviour)comp);
				DestroyComponent(comp);
				comp.gameObject._components.Remove(comp);
			}
			else obj._destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform._children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go._components.ToArray()) DestroyComponent(c);
			go._destroyed = true;
			_objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			if (c._awoken && c is MonoBehaviour) Send(c, "OnDestroy");
			c._destroyed = true;
		}

		// ---- scenes ----

		static bool Survives(GameObject go)
		{
			GameObject root = go.transform.root.gameObject;
			if (root._dontDestroyOnLoad) return true;
			return root._blankOwner != null && !root._blankOwner._destroyed && Survives(root._blankOwner);
		}

		static void DoLoad(int index)
		{
			foreach (GameObject go in _objects.ToArray())
				if (!go._destroyed && go.transform.parent == null && !Survives(go)) DestroyNow(go);
			Time.LevelLoaded();
			LoadedScene = index;
			_sceneObjects = new List<GameObject>();
			_loading = true;
			try
			{
				Action build;
				if (_scenes.TryGetValue(index, out build)) build();
				foreach (GameObject go in _sceneObjects.ToArray())
					foreach (Component c in go._components.ToArray()) FillReferences(c);
			}
			finally { _loading = false; }
			foreach (GameObject go in _sceneObjects.ToArray())
			{
				if (go._destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go._components.ToArray())
				{
					if (!go.activeInHierarchy) break;
					Awaken(c);
					if (c is Behaviour) Enable((Behaviour)c);
				}
			}
		}

		static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }
		static bool IsGameType(Type t) { return t.Assembly != typeof(Engine).Assembly; }

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
			if (f.IsDefined(typeof(SerializeField), true)) return true;
			return f.IsPublic && !f.IsNotSerialized;
		}

		static IEnumerable<FieldInfo> GameFields(Type type)
		{
			for (Type t = type; t != null && IsGameType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
		}

		/// Fills the empty serialized fields of a game component as Unity's scene would hold them.
		static void FillReferences(Component c)
		{
			if (!IsGameType(c.GetType())) return;
			foreach (FieldInfo f in GameFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (f.GetValue(c) != null) continue;
				// Unity leaves an unassigned object reference null. This stub fills it: with the
				// scene's only live component of that game type when there is exactly one,
				// otherwise with a new blank object or component, or with null for an abstract
				// type.
				if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Resolve(ft, c.gameObject, f.Name, true));
				else if (ft.IsArray)
				{
					Type e = ft.GetElementType();
					// Unity deserializes an unassigned serialized array as empty. This stub gives
					// an array of objects BlankCount blank entries, and an array of other elements
					// zero.
					Array a = Array.CreateInstance(e, typeof(Object).IsAssignableFrom(e) ? BlankCount : 0);
					for (int i = 0; i < a.Length; i++) a.SetValue(Resolve(e, c.gameObject, f.Name + i, false), i);
					f.SetValue(c, a);
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					Type e = ft.GetGenericArguments()[0];
					IList l = (IList)Activator.CreateInstance(ft);
					// A null list of objects likewise gets BlankCount blanks here, where Unity
					// would give an empty list.
					if (typeof(Object).IsAssignableFrom(e))
						for (int i = 0; i < BlankCount; i++) l.Add(Resolve(e, c.gameObject, f.Name + i, false));
					f.SetValue(c, l);
				}
				else if (ft == typeof(string)) f.SetValue(c, "");
				else if (ft.IsClass && IsGameType(ft) && ft.IsSerializable && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(ft));
			}
		}

		static Object Resolve(Type type, GameObject owner, string name, bool sceneLookup)
		{
			if (type == typeof(GameObject)) return Blank(owner, name, true);
			if (typeof(Transform).IsAssignableFrom(type)) return Blank(owner, name, true).transform;
			if (typeof(Component).IsAssignableFrom(type))
			{
				foreach (Component c in _filling)
					if (type.IsInstanceOfType(c)) return c;   // a blank that refers back to one being filled
				if (sceneLookup && !IsEngineType(type))
				{
					Component found = null;
					int count = 0;
					foreach (GameObject go in _objects)
						foreach (Component c in go._components)
							if (type.IsInstanceOfType(c) && !c._destroyed) { found = c; count++; }
					if (count == 1) return found;
				}
				if (type.IsAbstract) return null;
				// A lone game component that the scene lacks stays inactive (its Awake could take over a singleton);
				// the entries of a list are active, as a panel's items would be.
				return AddBlankComponent(Blank(owner, name, IsEngineType(type) || !sceneLookup), type);
			}
			if (type.IsAbstract) return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset._name = name;
			return asset;
		}

		static GameObject Blank(GameObject owner, string name, bool active)
		{
			GameObject go = new GameObject(name);
			go._blank = true;
			go._blankOwner = owner;
			go._activeSelf = active;
			return go;
		}

		internal static Component AddBlankComponent(GameObject go, Type type)
		{
			_suspend++;
			Component c;
			try
			{
				c = go.AddComponent(type);
				_filling.Add(c);
				FillReferences(c);
			}
			finally { _suspend--; _filling.Remove(go.GetComponent(type)); }
			ComponentAdded(c);
			return c;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool place = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy._name = original._name + "(Clone)";
				return copy;
			}
			GameObject source = go != null ? go : comp.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(new IdentityComparer());
			List<Component> sources = new List<Component>();
			GameObject root;
			_suspend++;
			try
			{
				root = CopyTree(source, map, sources, true);
				foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
				root.transform.SetParent(parent, false);
				if (place) { root.transform.position = position; root.transform.rotation = rotation; }
			}
			finally { _suspend--; }
			if (!_loading && root.activeInHierarchy) Activate(root);
			return go != null ? (Object)root : (Object)map[comp];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> sources, bool top)
		{
			GameObject go = new GameObject(src._name + (top ? "(Clone)" : ""));
			go._activeSelf = src._activeSelf;
			go._blank = src._blank;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			sources.Add(src.transform);
			foreach (Component c in src._components)
			{
				if (c is Transform || c._destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._gameObject = go;
				if (c is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
				go._components.Add(n);
				map[c] = n;
				sources.Add(c);
			}
			foreach (Transform child in src.transform._children)
				CopyTree(child.gameObject, map, sources, false).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Transform)
			{
				Transform s = (Transform)src, d = (Transform)dst;
				d.localPosition = s.localPosition;
				d.localRotation = s.localRotation;
				d.localScale = s.localScale;
				RectTransform rs = src as RectTransform, rd = dst as RectTransform;
				if (rs != null && rd != null) { rd.sizeDelta = rs.sizeDelta; rd.pivot = rs.pivot; rd.anchorMin = rs.anchorMin; rd.anchorMax = rs.anchorMax; }
				return;
			}
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (IsGameType(t) && !IsSerialized(f))) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) n.Add(Remap(o, map));
				return n;
			}
			if (v is ICloneable && !(v is Object)) return ((ICloneable)v).Clone();
			return v;
		}

		class IdentityComparer : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
			_methods[key] = m;
			return m;
		}

		internal static object[] Arguments(MethodInfo m, object[] given)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				object v = i < given.Length ? given[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
				Type pt = ps[i].ParameterType;
				if (v != null && !pt.IsInstanceOfType(v))
					v = pt.IsEnum ? Enum.Parse(pt, v.ToString()) : Convert.ChangeType(v, pt, System.Globalization.CultureInfo.InvariantCulture);
				args[i] = v;
			}
			return args;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(m.IsStatic ? null : target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		static object Send(Component c, string name, params object[] args)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			return m == null ? null : Invoke(c, m, Arguments(m, args));
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- for the host and tests: what a button, an animation event or a person does ----

		/// Whether a person would see the object: active, and, for a blank made for an empty reference, its owner seen too.
		public static bool Visible(GameObject go)
		{
			if (!go.activeInHierarchy) return false;
			GameObject owner = go.transform.root.gameObject._blankOwner;
			return owner == null || Visible(owner);
		}

		/// The scene's component of the named class (an active one first); given an object's name, one on that object or under it.
		public static Component FindComponent(string typeName, string objectName = null)
		{
			Component inactive = null;
			foreach (GameObject go in _objects.ToArray())
				foreach (Component c in go._components)
					if (c.GetType().Name == typeName && !c._destroyed && (objectName == null || Under(go.transform, objectName)))
					{
						if (go.activeInHierarchy) return c;
						if (inactive == null) inactive = c;
					}
			return inactive;
		}

		static bool Under(Transform t, string objectName)
		{
			for (; t != null; t = t.parent) if (t.gameObject.name == objectName) return true;
			return false;
		}

		/// Calls a public method by name on a component, with an argument given as text (a button's onClick or a clip's event).
		public static object Call(Component target, string method, string arg)
		{
			MethodInfo found = null;
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
				if (m.Name == method && Fits(m.GetParameters(), arg == null ? 0 : 1)) { found = m; break; }
			if (found == null) throw new MissingMethodException(target.GetType().Name, method);
			return Invoke(target, found, Arguments(found, arg == null ? new object[0] : new object[] { arg }));
		}

		/// Whether a method takes this many arguments, the rest having defaults (an event clip may leave them out).
		static bool Fits(ParameterInfo[] ps, int given)
		{
			for (int i = given; i < ps.Length; i++) if (!ps[i].IsOptional) return false;
			return ps.Length >= given;
		}
	}
}

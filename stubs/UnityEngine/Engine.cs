// Stand-in for the Unity engine: the player loop that the host drives (frames, touches, screen, scenes, resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		internal static int s_Loading;
		static readonly HashSet<GameObject> s_Pending = new HashSet<GameObject>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<string> s_Loaded = new List<string>();
		static readonly List<KeyValuePair<string, bool>> s_LoadQueue = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static string s_BuildScene;
		static bool s_InStep;

		public static readonly List<Exception> errors = new List<Exception>();

		public static void RegisterScene(string name, Action builder) { s_Scenes[name] = builder; }

		public static void RegisterResource(string path, Object asset)
		{
			GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
			if (go != null)
			{
				go.m_Asset = true;
				Forget(go);
			}
			s_Resources[path] = asset;
		}

		public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches; }
		public static void SetScreen(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }

		// the shown root objects of the loaded scenes, as the host prints them
		public static List<GameObject> Roots() { return s_Objects.FindAll(go => go.transform.parent == null && go.activeInHierarchy); }

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null) DestroyTree(go);
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Resources.Clear();
			s_Scenes.Clear();
			s_Loaded.Clear();
			s_LoadQueue.Clear();
			s_Pending.Clear();
			errors.Clear();
			s_Loading = 0;
			Time.Reset();
			Input.s_Touches = new Touch[0];
		}

		public static void Step(float deltaTime)
		{
			s_InStep = true;
			try
			{
				Time.Advance(deltaTime);
				foreach (GameObject go in s_Objects.ToArray())
				{
					foreach (Component c in go.m_Components.ToArray())
					{
						MonoBehaviour m = c as MonoBehaviour;
						if (m == null || !m.m_Live) continue;
						if (!m.m_Started)
						{
							m.m_Started = true;
							Send(m, "Start", null);
						}
						if (m.m_Live) Send(m, "Update", null);
					}
				}
				foreach (Coroutine co in s_Coroutines.ToArray())
				{
					if (co.m_Done) continue;
					bool ready = co.m_WaitFor != null ? co.m_WaitFor.m_Done : Time.frameCount >= co.m_Frame && Time.time + 1e-4f >= co.m_Until;
					if (ready) Advance(co);
				}
				s_Coroutines.RemoveAll(co => co.m_Done);
			}
			finally
			{
				s_InStep = false;
			}
			while (s_LoadQueue.Count > 0)
			{
				KeyValuePair<string, bool> load = s_LoadQueue[0];
				s_LoadQueue.RemoveAt(0);
				Load(load.Key, load.Value);
			}
		}

		public static int CoroutineCount<T>() where T : MonoBehaviour
		{
			return s_Coroutines.FindAll(co => !co.m_Done && co.m_Owner is T).Count;
		}

		internal static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || co.m_Done)
			{
				co.m_Done = true;
				return;
			}
			object y = co.m_Routine.Current;
			co.m_Frame = Time.frameCount + 1;
			co.m_WaitFor = y as Coroutine;
			WaitForSeconds w = y as WaitForSeconds;
			co.m_Until = w == null ? 0 : Time.time + w.m_Seconds;
		}

		internal static void Send(MonoBehaviour m, string method, object arg)
		{
			MethodInfo mi = FindMethod(m.GetType(), method, arg != null);
			if (mi == null) return;
			try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		static MethodInfo FindMethod(Type type, string method, bool hasArg)
		{
			string key = type.FullName + ":" + method + hasArg;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = mi.GetParameters().Length;
					if (mi.Name == method && (n == 0 || (hasArg && n == 1)) && (found == null || n == 1)) found = mi;
				}
			}
			s_Methods[key] = found;
			return found;
		}

		internal static void LogException(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
			go.m_Scene = s_BuildScene ?? (s_Loaded.Count > 0 ? s_Loaded[0] : null);
			if (s_Loading > 0) s_Pending.Add(go);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (s_Loading > 0 || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) c.UpdateState();
			foreach (Transform child in go.transform.m_Children.ToArray()) RefreshTree(child.gameObject);
		}

		static void EndLoad()
		{
			if (--s_Loading > 0) return;
			GameObject[] pending = new GameObject[s_Pending.Count];
			s_Pending.CopyTo(pending);
			s_Pending.Clear();
			foreach (GameObject go in pending)
				if (go.transform.parent == null || !Array.Exists(pending, p => p == go.transform.parent.gameObject)) RefreshTree(go);
		}

		static void Forget(GameObject go)
		{
			s_Objects.Remove(go);
			s_Pending.Remove(go);
			foreach (Transform child in go.transform.m_Children) Forget(child.gameObject);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null) continue;
				if (m.m_Live)
				{
					m.m_Live = false;
					// A destroyed behaviour gets only OnDisable here; Unity sends OnDestroy as
					// well.
					Send(m, "OnDisable", null);
				}
				m.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
			Transform p = go.transform.m_Parent;
			if (p != null) p.m_Children.Remove(go.transform);
			go.transform.m_Parent = null;
			s_Objects.Remove(go);
		}

		internal static void QueueLoad(string name, bool additive)
		{
			// Outside a Step the scene is built at once, before this returns, while Unity's
			// SceneManager.LoadScene completes only in the next frame.
			if (s_InStep) s_LoadQueue.Add(new KeyValuePair<string, bool>(name, additive));
			else Load(name, additive);
		}

		static void Load(string name, bool additive)
		{
			if (!additive)
			{
				// A non-additive load destroys every root object and drops every coroutine, unlike
				// Unity, which keeps objects marked with DontDestroyOnLoad, and their coroutines,
				// across the load.
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.transform.parent == null) DestroyTree(go);
				s_Coroutines.Clear();
				s_Loaded.Clear();
			}
			s_Loaded.Add(name);
			s_BuildScene = name;
			s_Loading++;
			try { s_Scenes[name](); }
			finally
			{
				s_BuildScene = null;
				EndLoad();
			}
		}

		internal static bool Unload(string name)
		{
			if (!s_Loaded.Remove(name)) return false;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null && go.m_Scene == name) DestroyTree(go);
			return true;
		}

		internal static Object Clone(Object original, Transform parent, bool hasParent)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			s_Loading++;
			try
			{
				GameObject root = CloneTree(src, map);
				foreach (KeyValuePair<object, object> kv in map)
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
				root.name = src.name + "(Clone)";
				if (hasParent) root.transform.SetParent(parent, false);
				else
				{
					root.transform.localPosition = src.transform.position;
					root.transform.localRotation = src.transform.rotation;
				}
			}
			finally
			{
				EndLoad();
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.m_GameObject = go;
				go.m_Components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A field declared outside the engine's assembly is copied only when it is
					// public and not NonSerialized, unlike Unity, which also copies private fields
					// marked SerializeField.
					if (t.Assembly != engine && (!f.IsPublic || f.IsNotSerialized)) continue;
					f.SetValue(dst, MapValue(f.GetValue(src), map));
				}
			}
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}

		static object MapValue(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v is Object && map.TryGetValue(v, out mapped)) return mapped;
			// a serialized NGUI delegate is copied with its target pointed at the clone
			EventDelegate d = v as EventDelegate;
			if (d != null) return new EventDelegate(MapValue(d.target, map) as MonoBehaviour, d.methodName);
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in list) copy.Add(MapValue(o, map));
				return copy;
			}
			// A value of any other type, such as a Dictionary, comes back as the same reference,
			// so the clone shares it with the original; Unity does not serialize a Dictionary, so
			// its clone keeps what the field initializer gives.
			return v;
		}
	}
}

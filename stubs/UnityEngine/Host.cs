// Stand-in for the Unity player loop: registered scenes, prefabs, messages found by name,
// coroutines, Invoke, Instantiate, end-of-frame Destroy and the input of one frame.
// The example program drives it with Frame(); it is not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine();
			public float resumeAt;
			public int frame;
			public YieldInstruction waitFor;
		}

		class Scheduled { public MonoBehaviour owner; public string method; public float at; }

		internal static List<GameObject> Live = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		static List<Scheduled> invokes = new List<Scheduled>();
		static List<Object> toDestroy = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int suspended, frame;
		public static bool quit;

		public static IEnumerable<GameObject> Objects => Live;

		/// <summary>Forgets every object, scene and pending call, for a new start in the same process.</summary>
		public static void Reset()
		{
			Live.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); scenes.Clear();
			suspended = 0; quit = false;
			Time.time = 0; Time.deltaTime = 0;
			Input.Clear();
			DG.Tweening.DOTween.Clear();
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>Builds a scene: its objects get Awake once all of them exist, as after a scene load.</summary>
		public static void LoadScene(string name)
		{
			int first = Live.Count;
			suspended++;
			// An unregistered name throws KeyNotFoundException here, while Unity logs an error
			// that the scene cannot be loaded.
			try { scenes[name](); } finally { suspended--; }
			foreach(GameObject g in Live.Skip(first).ToList()) if(g.transform.parent == null) Awaken(g);
		}

		/// <summary>Keeps an object and its children out of the running scene, as a prefab asset.</summary>
		public static T MakePrefab<T>(T obj) where T : Object
		{
			GameObject root = obj as GameObject ?? ((Component)(Object)obj).gameObject;
			foreach(GameObject g in root.Tree(true).ToList())
			{
				g.prefab = true;
				Live.Remove(g);
				behaviours.RemoveAll(b => b.gameObject == g);
			}
			return obj;
		}

		internal static void Register(Component c)
		{
			if(c is Transform) Live.Add(c.gameObject);
			if(c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				Awaken(c.gameObject);
			}
		}

		static bool IsPrefab(GameObject g) => g.prefab || (g.transform.parent != null && IsPrefab(g.transform.parent.gameObject));

		internal static void Awaken(GameObject go)
		{
			if(suspended > 0 || IsPrefab(go) || !go.activeInHierarchy) return;
			foreach(MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if(mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			// Only Awake is sent; Unity follows it with OnEnable for each enabled behaviour, and
			// this host never sends OnEnable.
			Send(mb, "Awake");
		}

		static object Send(MonoBehaviour mb, string message)
		{
			Type type = mb.GetType();
			if(!messages.TryGetValue((type, message), out MethodInfo method))
			{
				// The most derived declaration wins, private or public, as Unity finds messages.
				for(Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, message)] = method;
			}
			if(method == null) return null;
			try { return method.Invoke(mb, null); }
			catch(TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

		/// <summary>One frame: Start, Update, mouse messages, coroutines and invokes, tweens, destroys.</summary>
		public static void Frame(float deltaTime)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach(MonoBehaviour mb in behaviours.ToList())
			{
				if(mb.awoken && !mb.started && Runs(mb))
				{
					mb.started = true;
					if(Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
				}
			}
			foreach(MonoBehaviour mb in behaviours.ToList())
				if(mb.started && Runs(mb)) Send(mb, "Update");
			// OnMouseDown comes after Update here, while Unity sends mouse events before Update in
			// the same frame.
			if(Input.GetMouseButtonDown(0) && Camera.main != null
				&& Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
				foreach(MonoBehaviour mb in hit.collider.gameObject.components.OfType<MonoBehaviour>().ToList())
					if(Runs(mb)) Send(mb, "OnMouseDown");
			foreach(Routine r in routines.ToList()) Step(r);
			foreach(Scheduled s in invokes.Where(s => s.at <= Time.time).ToList())
			{
				invokes.Remove(s);
				// A name with no matching method is skipped silently, while Unity logs an error
				// that the method couldn't be called.
				if(!s.owner.destroyed) s.owner.GetType().GetMethod(s.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(s.owner, null);
			}
			DG.Tweening.DOTween.Update(deltaTime);
			foreach(Object o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if(!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Step(Routine r)
		{
			if(r.handle.done) return;
			if(r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { End(r); return; }
			if(frame == r.frame || Time.time < r.resumeAt || (r.waitFor != null && r.waitFor.keepWaiting)) return;
			Advance(r);
		}

		static void Advance(Routine r)
		{
			r.waitFor = null;
			r.frame = frame;
			while(r.stack.Count > 0)
			{
				bool more;
				try { more = r.stack.Peek().MoveNext(); }
				catch(Exception e) { Debug.LogException(e); End(r); return; }
				if(!more) { r.stack.Pop(); continue; }
				object current = r.stack.Peek().Current;
				if(current is IEnumerator nested) { r.stack.Push(nested); continue; }
				if(current is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
				else r.waitFor = current as YieldInstruction;
				return;
			}
			End(r);
		}

		static void End(Routine r)
		{
			r.handle.done = true;
			routines.Remove(r);
		}

		internal static void StopCoroutines()
		{
			foreach(Routine r in routines.ToList())
				if(!r.owner.gameObject.activeInHierarchy) End(r);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) =>
			invokes.Add(new Scheduled { owner = owner, method = method, at = Time.time + time });

		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			invokes.RemoveAll(s => s.owner == owner && s.method == method);

		internal static void Destroy(Object obj)
		{
			if(obj is not null) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			// No OnDestroy message is sent to destroyed behaviours, unlike Unity, which calls
			// OnDestroy on each one that had awoken.
			if(obj.destroyed) return;
			if(obj is GameObject go)
			{
				go.transform.parent?.children.Remove(go.transform);
				foreach(GameObject g in go.Tree(true).ToList())
				{
					g.destroyed = true;
					foreach(Component c in g.components) c.destroyed = true;
					Live.Remove(g);
				}
				behaviours.RemoveAll(b => b.destroyed);
			}
			else if(obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if(c is MonoBehaviour mb) behaviours.Remove(mb);
			}
			else obj.destroyed = true;
		}

		/// <summary>
		/// Copies the whole hierarchy. Public fields are copied, arrays and lists as new copies, and
		/// references into the hierarchy point at the copies; private fields start fresh.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			suspended++;
			GameObject copy;
			try
			{
				copy = CopyTree(source, null, map);
				foreach(var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
			}
			finally { suspended--; }
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			Awaken(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach(Component c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
			if(parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach(Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for(Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unity also copies private fields marked SerializeField; here any private
					// field declared by a game type is skipped.
					if(f.IsNotSerialized || f.IsInitOnly || (!engine && !f.IsPublic)) continue;
					object value = f.GetValue(from);
					if(Copy(value, f.FieldType, map, out object copied)) f.SetValue(to, copied);
				}
			}
		}

		static bool Copy(object value, Type type, Dictionary<Object, Object> map, out object copied)
		{
			copied = value;
			if(value is Object o) { if(map.TryGetValue(o, out Object m)) copied = m; return true; }
			if(value is Array a && type.GetElementType() is Type e && Serialized(e))
			{
				Array arr = Array.CreateInstance(e, a.Length);
				for(int i = 0; i < a.Length; i++) { Copy(a.GetValue(i), e, map, out object v); arr.SetValue(v, i); }
				copied = arr;
				return true;
			}
			if(value is IList list && type.IsGenericType && Serialized(type.GetGenericArguments()[0]))
			{
				IList l = (IList)Activator.CreateInstance(type);
				foreach(object item in list) { Copy(item, type.GetGenericArguments()[0], map, out object v); l.Add(v); }
				copied = l;
				return true;
			}
			// A field whose type is one of the game's own classes or structs gets false and keeps
			// its fresh value, whereas Unity copies serializable ones by value.
			return Serialized(type);
		}

		// What Unity's serializer keeps: values, strings, curves and references to objects.
		static bool Serialized(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(AnimationCurve)
			|| typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine");

		/// <summary>Public string, array and list fields read as "" or empty, as Unity's serializer leaves them.</summary>
		internal static void FillDefaults(Component c)
		{
			foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if(f.GetValue(c) != null || f.IsInitOnly) continue;
				if(f.FieldType == typeof(string)) f.SetValue(c, "");
				else if(f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if(f.FieldType.IsGenericType && typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}
	}
}

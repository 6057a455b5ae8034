// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, ScriptableObject): plain C#, only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name { get => objectName; set => objectName = value; }

		// Unity's null: a destroyed object equals null and converts to false.
		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Instantiate(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Host.Instantiate(original, null, null);
		public static void Destroy(Object obj) => Host.Destroy(obj);
		/// <summary>
		/// Does nothing here; in Unity it keeps the object through later scene loads, and this host
		/// never unloads objects on a load anyway.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }
		public override string ToString() => name;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefab;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if(activeSelf == value) return;
			activeSelf = value;
			if(value) Host.Awaken(this);
			else Host.StopCoroutines();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Host.FillDefaults(c);
			Host.Register(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.components.OfType<T>()).ToArray();

		// This object and its descendants, depth first; inactive ones only when asked.
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if(!includeInactive && !activeSelf) yield break;
			yield return this;
			foreach(Transform child in transform.children.ToList())
				foreach(GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Host.Live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get => owner; internal set => owner = value; }
		public Transform transform => owner.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		public override string name { get => owner.name; set => owner.name = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				// The world position is kept, as in Unity.
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// World position is the parent's position plus localPosition, ignoring the parents'
			// rotation and scale, unlike Unity, which applies both.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		/// <summary>
		/// World rotation is just localRotation, ignoring any parent rotation, where Unity combines
		/// it with the parents' rotations.
		/// </summary>
		public Quaternion rotation { get => localRotation; set => localRotation = value; }
		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		// Only coroutines started by name stop here, as in Unity; the game starts none by name.
		public void StopCoroutine(string methodName) { }
		public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
	}
}

// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform): no engine is available here. Objects follow the engine's null rules,
// components are found by type, and Moteur runs their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string nomObjet = string.Empty;
		internal volatile bool detruit;

		public virtual string name { get { return nomObjet; } set { nomObjet = value; } }

		public override string ToString() { return name; }

		static bool estNul(Object o) { return ReferenceEquals(o, null) || o.detruit; }

		// A destroyed object compares equal to null and is false, as in the engine.
		public static implicit operator bool(Object o) { return !estNul(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (estNul(a) || estNul(b)) return estNul(a) && estNul(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Moteur.Copier(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Moteur.Copier(original, position, rotation); }

		// Destruction happens at the end of the frame; OnDestroy is called then.
		public static void Destroy(Object obj) { Moteur.Detruire(obj); }
		public static void DestroyObject(Object obj) { Moteur.Detruire(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.persistant = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> composants = new List<Component>();
		internal bool actif = true;
		internal bool persistant;
		internal bool prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject() : this("GameObject") { }

		// A RectTransform among the types makes it a UI object, as in the engine.
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			composants.Add(transform);
			Moteur.Ajouter(this);
			foreach (Type t in components)
			{
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
			}
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return actif; } }
		public bool activeInHierarchy
		{
			get { return actif && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			actif = value;
			if (value) Moteur.Eveiller(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			composants.Add(c);
			Moteur.Eveiller(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in composants)
			{
				if (type.IsInstanceOfType(c) && !c.detruit) return c;
			}
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public T[] GetComponents<T>() where T : class { return composants.FindAll(c => c is T && !c.detruit).ConvertAll(c => c as T).ToArray(); }

		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		// Searches active scene objects only, in the order of their creation.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Moteur.ObjetsScene())
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			GameObject[] tous = FindGameObjectsWithTag(tag);
			return tous.Length > 0 ? tous[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> liste = new List<GameObject>();
			foreach (GameObject go in Moteur.ObjetsScene())
			{
				if (go.tag == tag && go.activeInHierarchy) liste.Add(go);
			}
			return liste.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() where T : class { return gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool eveille;
		internal bool demarre;

		public Coroutine StartCoroutine(IEnumerator routine) { return Moteur.LancerCoroutine(this, routine); }

		// By name, as the engine does: the method may be private and take one argument.
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)m.Invoke(this, args));
		}
	}

	public class Transform : Component
	{
		Transform parentT;
		internal readonly List<Transform> enfants = new List<Transform>();

		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (parentT != null) parentT.enfants.Remove(this);
				parentT = value;
				if (value != null) value.enfants.Add(this);
			}
		}
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// A child follows its parent's position; rotation and scale are not composed.
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent(Transform p)
		{
			Vector3 monde = position;
			parent = p;
			position = monde;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour proprietaire;
		internal IEnumerator routine;
		internal object attente;
		internal float reveil;
		internal bool finie;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float secondes;
		public WaitForSeconds(float seconds) { secondes = seconds; }
	}
}

// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours.
// Only the members that the scripts call; the player loop that drives them is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		public static Object Instantiate (Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
					copy.AddComponent(c.GetType());
			return copy;
		}

		public static void Destroy (Object obj)
		{
			if (obj is GameObject go)
				go.DestroyNow();
			else if (obj is Component c && c.gameObject != null)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (GameObject o in Player.objects)
				if (o.activeInHierarchy)
					foreach (Component c in o.components)
						if (type.IsInstanceOfType(c))
							return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject (string name) : this(name, true) { }

		internal GameObject (string name, bool inScene)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene)
				Player.objects.Add(this);
		}

		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Player.Send(c, "Awake");
			if (c is Behaviour && activeInHierarchy)
				Player.Send(c, "OnEnable");
			return c;
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent (Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));

		public T GetComponent<T> () where T : Component => (T)GetComponent(typeof(T));

		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T> (List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found, includeInactive);
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
				foreach (Behaviour b in components.OfType<Behaviour>().ToList())
					if (b.enabled)
						Player.Send(b, "OnEnable");
		}

		public void SendMessage (string methodName) => SendMessage(methodName, null);

		public void SendMessage (string methodName, object value)
		{
			foreach (Component c in components.ToList())
				Player.Send(c, methodName, value);
		}

		public static GameObject Find (string name) => Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public static GameObject FindGameObjectWithTag (string tag) => Player.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

		internal void DestroyNow ()
		{
			foreach (Transform child in transform.children.ToList())
				child.gameObject.DestroyNow();
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			transform.parent = null;
			Player.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Camera camera => gameObject.camera;
		public Renderer renderer => gameObject.renderer;
		public Animation animation => gameObject.animation;

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();

		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				bool was = isEnabled;
				isEnabled = value;
				if (!was && value && gameObject.activeInHierarchy)
					Player.Send(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) => Player.StartCoroutine(this, routine);

		public static void print (object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Quaternion localRotation { get => rotation; set => rotation = value; }

		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Transform FindChild (string name) => children.FirstOrDefault(c => c.name == name);

		public void Rotate (Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(eulerAngles);
			rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
		}
	}

	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class Coroutine
	{
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

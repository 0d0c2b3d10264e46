// Stand-in for the Unity 4 engine (namespace UnityEngine). It is no engine and draws nothing: it keeps
// a scene of GameObjects and their components, and the host program runs its frames (Engine.cs).
// Only the members that src/ and host/ use are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		public string name;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a._destroyed;
			bool bNull = (object)b == null || b._destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null)
			{
				Object copy = original.Copy();
				copy.name += "(Clone)";
				return copy;
			}
			GameObject clone = go.Clone(null);
			clone.name += "(Clone)";
			clone.Awake();
			return clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		/// <summary>
		/// Casts to GameObject, so passing a component throws InvalidCastException here, while
		/// Unity destroys just that component.
		/// </summary>
		public static void Destroy(Object obj, float t) { Engine.Destroy((GameObject)obj, t); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _inScene;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			_components.Add(transform);
			Engine.Add(this);
		}

		/// <summary>
		/// Matches the whole name only; Unity also takes a path such as "parent/child" and skips
		/// inactive objects.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Objects.Find(o => o.name == name); }

		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Objects.Find(o => o.tag == tag); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return _components.Find(type.IsInstanceOfType); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(list);
			return list.ToArray();
		}

		void Collect<T>(List<T> list) where T : Component
		{
			list.AddRange(_components.OfType<T>());
			foreach (Transform child in transform)
			{
				child.gameObject.Collect(list);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.RequiredType) == null)
				{
					AddComponent(r.RequiredType);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			_components.Add(c);
			if (_inScene)
			{
				Engine.Awake(c);
			}
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		internal GameObject Clone(Transform parent)
		{
			GameObject go = new GameObject(name) { tag = tag };
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			foreach (Component c in _components.Where(c => !(c is Transform)))
			{
				// MemberwiseClone is shallow: fields that point at objects inside the original
				// still point at them, whereas Unity's Instantiate redirects such references to
				// the matching clones.
				Component copy = (Component)c.Copy();
				copy.gameObject = go;
				copy._started = false;
				go._components.Add(copy);
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Clone(go.transform);
			}
			return go;
		}

		internal void Awake()
		{
			foreach (Component c in GetComponentsInChildren<Component>())
			{
				Engine.Awake(c);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool _started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	/// <summary>
	/// A child's position is its parent's position plus its localPosition.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform parent
		{
			get { return _parent; }
			// Keeps localPosition, so the world position moves with the new parent; Unity's parent
			// setter keeps the world position.
			set
			{
				_parent?._children.Remove(this);
				_parent = value;
				_parent?._children.Add(this);
			}
		}

		public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type RequiredType;

		public RequireComponent(Type type) { RequiredType = type; }
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}
}

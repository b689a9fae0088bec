// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): a plain version that lets the project's scripts run outside the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Copies the object with its children and components. Fields of the copies that point into the
		/// original's hierarchy point into the copy's.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool loading = Engine.loading;
			Engine.loading = true;
			GameObject copy = Copy((GameObject)original, map);
			copy.name += "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Object o in map.Values)
			{
				if (!(o is Component) || o is Transform)
					continue;
				for (Type t = o.GetType(); t != null; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.GetValue(o) is Object value && map.TryGetValue(value, out Object mapped))
							f.SetValue(o, mapped);
					}
				}
			}
			Engine.loading = loading;
			Engine.Refresh(copy);
			return copy;
		}

		/// <summary>
		/// Frees the object, so it equals null from then on. Only textures are passed to it here.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// Unity delays destruction until after the current Update loop, so the object still
			// compares unequal to null until then; here the flag is set at once, so it equals null
			// straight away, and no OnDestroy or removal from the hierarchy follows.
			obj.destroyed = true;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = original.active;
			copy.layer = original.layer;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)c.MemberwiseClone();
				if (cc is Behaviour b)
					b.on = b.started = false;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
			{
				T found = go.GetComponent<T>();
				if (go.activeInHierarchy && found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// As in the engine, a destroyed object equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public int layer;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found)
					return found;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
					found.Add(t);
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b)
				b.Check();
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool on;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; Check(); }
		}

		/// <summary>
		/// Sends OnEnable or OnDisable when the component becomes active and enabled, or stops being so.
		/// </summary>
		internal void Check()
		{
			bool now = isEnabled && gameObject.activeInHierarchy && !Engine.loading && !destroyed;
			if (!gameObject.activeInHierarchy)
				Engine.StopCoroutines(this);
			if (now != on)
			{
				on = now;
				Engine.Send(this, now ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				// Unity's parent setter keeps the world position; here localPosition is left as it
				// was, so the world position becomes the new parent's plus the old local offset.
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				Engine.Refresh(gameObject);
			}
		}

		/// <summary>
		/// A child's position is its parent's plus its own; rotation and scale are not composed.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Translate(Vector3 translation)
		{
			localPosition += translation;
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			// relativeTo is ignored: Unity moves along the transform's own rotated axes for
			// Space.Self, while here the vector is always added as given.
			localPosition += translation;
		}
	}
}

// Stand-in for the Unity engine's GameObject (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf;
		internal bool m_destroying;

		public GameObject(string name) : this(name, typeof(Transform), true, null)
		{
		}

		internal GameObject(string name, Type transformType, bool activeSelf, Transform parent)
		{
			this.name = name;
			m_activeSelf = activeSelf;
			Transform transform = (Transform)Activator.CreateInstance(transformType, true);
			transform.m_gameObject = this;
			m_transform = transform;
			m_components.Add(transform);
			Lifecycle.Register(transform);
			if (parent != null)
			{
				transform.m_parent = parent;
				parent.m_children.Add(transform);
			}
			else
			{
				Lifecycle.Roots.Add(this);
			}
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				// A destroyed object reports false here, where Unity throws a
				// MissingReferenceException when a destroyed GameObject is accessed.
				if (m_destroyed)
				{
					return false;
				}
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			// SetActive on a destroyed object is silently ignored here; Unity throws a
			// MissingReferenceException instead.
			if (m_activeSelf == value || m_destroyed)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			if (activeInHierarchy != wasActive)
			{
				Lifecycle.Refresh(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Lifecycle.AddComponent(this, typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Lifecycle.AddComponent(this, componentType);
		}

		/// <summary>
		/// T may be a base class or an interface.
		/// </summary>
		public T GetComponent<T>()
		{
			// A T that is neither a Component type nor an interface just gives default here, while
			// Unity throws an ArgumentException for such a type.
			for (int i = 0; i < m_components.Count; i++)
			{
				Component component = m_components[i];
				if (!component.m_destroyed && component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < m_components.Count; i++)
			{
				Component component = m_components[i];
				if (!component.m_destroyed && type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		/// <summary>
		/// This object first, then its descendants depth first; inactive objects only when asked.
		/// </summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return default(T);
			}
			return FindInChildren<T>(this, includeInactive);
		}

		private static T FindInChildren<T>(GameObject gameObject, bool includeInactive)
		{
			T found = gameObject.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
			List<Transform> children = gameObject.m_transform.m_children;
			for (int i = 0; i < children.Count; i++)
			{
				GameObject child = children[i].m_gameObject;
				if (includeInactive || child.m_activeSelf)
				{
					found = FindInChildren<T>(child, includeInactive);
					if (found != null)
					{
						return found;
					}
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				CollectInChildren(this, includeInactive, found);
			}
			return found.ToArray();
		}

		private static void CollectInChildren<T>(GameObject gameObject, bool includeInactive, List<T> found)
		{
			for (int i = 0; i < gameObject.m_components.Count; i++)
			{
				Component component = gameObject.m_components[i];
				if (!component.m_destroyed && component is T match)
				{
					found.Add(match);
				}
			}
			List<Transform> children = gameObject.m_transform.m_children;
			for (int i = 0; i < children.Count; i++)
			{
				GameObject child = children[i].m_gameObject;
				if (includeInactive || child.m_activeSelf)
				{
					CollectInChildren(child, includeInactive, found);
				}
			}
		}

		/// <summary>
		/// This object first, then its ancestors; only active objects, as in Unity.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				GameObject gameObject = t.m_gameObject;
				if (gameObject.activeInHierarchy)
				{
					T found = gameObject.GetComponent<T>();
					if (found != null)
					{
						return found;
					}
				}
			}
			return default(T);
		}
	}
}

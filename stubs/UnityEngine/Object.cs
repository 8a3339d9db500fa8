// Stand-in for the Unity engine's Object (Unity is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's fake null: a destroyed object compares equal to null, yet its members stay readable.
	/// </summary>
	public class Object
	{
		private string m_name = string.Empty;

		internal bool m_destroyed;

		public string name
		{
			get
			{
				Component component = this as Component;
				return component != null && !ReferenceEquals(component.m_gameObject, null) ? component.m_gameObject.name : m_name;
			}
			set
			{
				Component component = this as Component;
				if (component != null && !ReferenceEquals(component.m_gameObject, null))
				{
					component.m_gameObject.name = value;
				}
				else
				{
					m_name = value;
				}
			}
		}

		private static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && m_destroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// A GameObject, or a component's GameObject, is copied with its whole hierarchy (see
		/// Cloner); the copy stands at the scene root.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original);
		}

		/// <summary>
		/// Immediate here (Unity waits for the end of the frame): a GameObject gets OnDisable and
		/// OnDestroy on its whole hierarchy and leaves its parent and the scene.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				Lifecycle.DestroyGameObject(gameObject);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying a Transform is not allowed: destroy its GameObject.");
					return;
				}
				Lifecycle.DestroyComponent(component);
				return;
			}
			obj.m_destroyed = true;
		}

		/// <summary>
		/// The first component of type T on an active object, in the order the components were
		/// created.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			List<Component> components = Lifecycle.Components;
			for (int i = 0; i < components.Count; i++)
			{
				Component component = components[i];
				if (!component.m_destroyed && component is T && component.gameObject.activeInHierarchy)
				{
					return (T)(Object)component;
				}
			}
			return null;
		}
	}
}

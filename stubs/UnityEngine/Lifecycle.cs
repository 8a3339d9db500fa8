// Part of the stand-in for the Unity engine (Unity is not on this machine): the scene's objects,
// components in creation order, and the Awake / OnEnable / OnDisable / OnDestroy rules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal static readonly List<GameObject> Roots = new List<GameObject>();
		/// <summary>
		/// Every component in creation order (FindObjectOfType looks here).
		/// </summary>
		internal static readonly List<Component> Components = new List<Component>();

		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<ITickable> s_tickables = new List<ITickable>();
		private static List<MonoBehaviour> s_unstarted = new List<MonoBehaviour>();
		private static MonoBehaviour[] s_snapshot = new MonoBehaviour[0];
		private static bool s_snapshotDirty;
		private static bool s_hasDestroyed;
		private static readonly Dictionary<Type, Type[]> s_required = new Dictionary<Type, Type[]>();

		internal static void Register(Component component)
		{
			Components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				behaviour.m_messages = Messages.For(behaviour.GetType());
				s_behaviours.Add(behaviour);
				s_unstarted.Add(behaviour);
				s_snapshotDirty = true;
			}
			ITickable tickable = component as ITickable;
			if (tickable != null)
			{
				s_tickables.Add(tickable);
			}
		}

		internal static Component AddComponent(GameObject gameObject, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(gameObject.m_transform is RectTransform))
				{
					ReplaceTransform(gameObject, (RectTransform)Activator.CreateInstance(type, true));
				}
				return gameObject.m_transform;
			}
			Type[] required = RequiredBy(type);
			for (int i = 0; i < required.Length; i++)
			{
				if (gameObject.GetComponent(required[i]) == null)
				{
					AddComponent(gameObject, required[i]);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(gameObject, component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				UpdateState(behaviour);
			}
			return component;
		}

		internal static void Attach(GameObject gameObject, Component component)
		{
			component.m_gameObject = gameObject;
			gameObject.m_components.Add(component);
			Register(component);
		}

		private static Type[] RequiredBy(Type type)
		{
			Type[] required;
			if (!s_required.TryGetValue(type, out required))
			{
				List<Type> list = new List<Type>();
				// Only the first type of each RequireComponent attribute is read here, while Unity
				// adds every type an attribute names, up to three.
				object[] attributes = type.GetCustomAttributes(typeof(RequireComponent), true);
				for (int i = 0; i < attributes.Length; i++)
				{
					Type requiredType = ((RequireComponent)attributes[i]).m_Type0;
					if (!requiredType.IsAbstract && !list.Contains(requiredType))
					{
						list.Add(requiredType);
					}
				}
				required = list.ToArray();
				s_required.Add(type, required);
			}
			return required;
		}

		/// <summary>
		/// The RectTransform takes the plain Transform's place, values, parent and children.
		/// </summary>
		private static void ReplaceTransform(GameObject gameObject, RectTransform rectTransform)
		{
			Transform old = gameObject.m_transform;
			rectTransform.m_gameObject = gameObject;
			rectTransform.localPosition = old.localPosition;
			rectTransform.localScale = old.localScale;
			rectTransform.m_parent = old.m_parent;
			if (old.m_parent != null)
			{
				List<Transform> siblings = old.m_parent.m_children;
				siblings[siblings.IndexOf(old)] = rectTransform;
			}
			for (int i = 0; i < old.m_children.Count; i++)
			{
				old.m_children[i].m_parent = rectTransform;
				rectTransform.m_children.Add(old.m_children[i]);
			}
			old.m_children.Clear();
			gameObject.m_components[gameObject.m_components.IndexOf(old)] = rectTransform;
			gameObject.m_transform = rectTransform;
			old.m_destroyed = true;
			s_hasDestroyed = true;
			Register(rectTransform);
		}

		internal static void SetParent(Transform transform, Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(transform.m_parent, parent))
			{
				return;
			}
			for (Transform t = parent; t != null; t = t.m_parent)
			{
				if (ReferenceEquals(t, transform))
				{
					Debug.LogError("A transform cannot become a child of its own hierarchy.");
					return;
				}
			}
			GameObject gameObject = transform.m_gameObject;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 worldPosition = transform.position;
			if (transform.m_parent != null)
			{
				transform.m_parent.m_children.Remove(transform);
			}
			else
			{
				Roots.Remove(gameObject);
			}
			transform.m_parent = parent;
			if (parent != null)
			{
				parent.m_children.Add(transform);
			}
			else
			{
				Roots.Add(gameObject);
			}
			if (worldPositionStays)
			{
				// Only the world position is kept here; Unity with worldPositionStays also keeps
				// the world rotation and, as far as it can, the scale.
				transform.position = worldPosition;
			}
			transform.hasChanged = true;
			if (gameObject.activeInHierarchy != wasActive)
			{
				Refresh(gameObject);
			}
		}

		/// <summary>
		/// Brings every MonoBehaviour of the hierarchy in line with its object's activity and its
		/// enabled flag: Awake the first time it is active, then OnEnable / OnDisable on changes.
		/// </summary>
		internal static void Refresh(GameObject gameObject)
		{
			if (gameObject.m_destroyed)
			{
				return;
			}
			Component[] components = gameObject.m_components.ToArray();
			for (int i = 0; i < components.Length; i++)
			{
				MonoBehaviour behaviour = components[i] as MonoBehaviour;
				if (behaviour != null)
				{
					UpdateState(behaviour);
				}
			}
			Transform[] children = gameObject.m_transform.m_children.ToArray();
			for (int i = 0; i < children.Length; i++)
			{
				Refresh(children[i].m_gameObject);
			}
		}

		internal static void UpdateState(MonoBehaviour behaviour)
		{
			if (behaviour.m_destroyed)
			{
				return;
			}
			bool active = behaviour.m_gameObject.activeInHierarchy;
			if (!active)
			{
				Coroutine.StopAll(behaviour);
			}
			if (active && !behaviour.m_awake)
			{
				behaviour.m_awake = true;
				Messages.Send(behaviour, Messages.Kind.Awake);
				if (behaviour.m_destroyed)
				{
					return;
				}
				active = behaviour.m_gameObject.activeInHierarchy;
			}
			bool live = active && behaviour.enabled;
			if (live && !behaviour.m_live)
			{
				behaviour.m_live = true;
				Messages.Send(behaviour, Messages.Kind.OnEnable);
			}
			else if (!live && behaviour.m_live)
			{
				behaviour.m_live = false;
				Messages.Send(behaviour, Messages.Kind.OnDisable);
			}
		}

		internal static void DestroyGameObject(GameObject gameObject)
		{
			if (gameObject.m_destroying)
			{
				return;
			}
			MarkDestroying(gameObject);
			Disable(gameObject);
			SendOnDestroy(gameObject);
			Transform transform = gameObject.m_transform;
			if (transform.m_parent != null)
			{
				transform.m_parent.m_children.Remove(transform);
			}
			else
			{
				Roots.Remove(gameObject);
			}
			MarkDestroyed(gameObject);
		}

		internal static void DestroyComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Coroutine.StopAll(behaviour);
				if (behaviour.m_live)
				{
					behaviour.m_live = false;
					Messages.Send(behaviour, Messages.Kind.OnDisable);
				}
				if (behaviour.m_awake && !behaviour.m_destroyCalled)
				{
					behaviour.m_destroyCalled = true;
					Messages.Send(behaviour, Messages.Kind.OnDestroy);
				}
			}
			component.m_gameObject.m_components.Remove(component);
			component.m_destroyed = true;
			s_hasDestroyed = true;
		}

		private static void MarkDestroying(GameObject gameObject)
		{
			gameObject.m_destroying = true;
			List<Transform> children = gameObject.m_transform.m_children;
			for (int i = 0; i < children.Count; i++)
			{
				MarkDestroying(children[i].m_gameObject);
			}
		}

		private static void Disable(GameObject gameObject)
		{
			Component[] components = gameObject.m_components.ToArray();
			for (int i = 0; i < components.Length; i++)
			{
				MonoBehaviour behaviour = components[i] as MonoBehaviour;
				if (behaviour != null)
				{
					Coroutine.StopAll(behaviour);
					if (behaviour.m_live)
					{
						behaviour.m_live = false;
						Messages.Send(behaviour, Messages.Kind.OnDisable);
					}
				}
			}
			Transform[] children = gameObject.m_transform.m_children.ToArray();
			for (int i = 0; i < children.Length; i++)
			{
				Disable(children[i].m_gameObject);
			}
		}

		private static void SendOnDestroy(GameObject gameObject)
		{
			Component[] components = gameObject.m_components.ToArray();
			for (int i = 0; i < components.Length; i++)
			{
				MonoBehaviour behaviour = components[i] as MonoBehaviour;
				if (behaviour != null && behaviour.m_awake && !behaviour.m_destroyCalled)
				{
					behaviour.m_destroyCalled = true;
					Messages.Send(behaviour, Messages.Kind.OnDestroy);
				}
			}
			Transform[] children = gameObject.m_transform.m_children.ToArray();
			for (int i = 0; i < children.Length; i++)
			{
				SendOnDestroy(children[i].m_gameObject);
			}
		}

		private static void MarkDestroyed(GameObject gameObject)
		{
			gameObject.m_destroyed = true;
			for (int i = 0; i < gameObject.m_components.Count; i++)
			{
				gameObject.m_components[i].m_destroyed = true;
			}
			List<Transform> children = gameObject.m_transform.m_children;
			for (int i = 0; i < children.Count; i++)
			{
				MarkDestroyed(children[i].m_gameObject);
			}
			s_hasDestroyed = true;
		}

		/// <summary>
		/// Drops destroyed components from the registries.
		/// </summary>
		internal static void Compact()
		{
			if (!s_hasDestroyed)
			{
				return;
			}
			s_hasDestroyed = false;
			Components.RemoveAll(c => c.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_tickables.RemoveAll(t => ((Component)t).m_destroyed);
			s_snapshotDirty = true;
		}

		internal static MonoBehaviour[] Snapshot()
		{
			if (s_snapshotDirty)
			{
				s_snapshot = s_behaviours.ToArray();
				s_snapshotDirty = false;
			}
			return s_snapshot;
		}

		/// <summary>
		/// Start, in creation order, for live components not started yet; the others wait.
		/// </summary>
		internal static void RunStarts()
		{
			List<MonoBehaviour> pending = s_unstarted;
			s_unstarted = new List<MonoBehaviour>();
			List<MonoBehaviour> kept = new List<MonoBehaviour>();
			for (int i = 0; i < pending.Count; i++)
			{
				MonoBehaviour behaviour = pending[i];
				if (behaviour.m_destroyed || behaviour.m_started)
				{
					continue;
				}
				if (behaviour.m_live)
				{
					behaviour.m_started = true;
					Messages.Send(behaviour, Messages.Kind.Start);
				}
				else
				{
					kept.Add(behaviour);
				}
			}
			kept.AddRange(s_unstarted);
			s_unstarted = kept;
		}

		/// <summary>
		/// One message to every live, started component, in creation order.
		/// </summary>
		internal static void SendToAll(Messages.Kind kind)
		{
			MonoBehaviour[] behaviours = Snapshot();
			for (int i = 0; i < behaviours.Length; i++)
			{
				MonoBehaviour behaviour = behaviours[i];
				if (behaviour.m_live && behaviour.m_started && !behaviour.m_destroyed && behaviour.m_messages.Has(kind))
				{
					Messages.Send(behaviour, kind);
				}
			}
		}

		internal static void Tick(float deltaTime)
		{
			for (int i = 0; i < s_tickables.Count; i++)
			{
				s_tickables[i].Tick(deltaTime);
			}
		}

		/// <summary>
		/// Destroys every object: first OnDisable everywhere, then OnDestroy, then the registries
		/// are emptied. Errors in the messages are printed, not thrown.
		/// </summary>
		internal static void DestroyAll()
		{
			Messages.s_tearingDown = true;
			try
			{
				GameObject[] roots = Roots.ToArray();
				for (int i = 0; i < roots.Length; i++)
				{
					MarkDestroying(roots[i]);
				}
				for (int i = 0; i < roots.Length; i++)
				{
					Disable(roots[i]);
				}
				for (int i = 0; i < roots.Length; i++)
				{
					SendOnDestroy(roots[i]);
				}
				for (int i = 0; i < roots.Length; i++)
				{
					MarkDestroyed(roots[i]);
				}
			}
			finally
			{
				Messages.s_tearingDown = false;
			}
			for (int i = 0; i < Components.Count; i++)
			{
				Components[i].m_destroyed = true;
				Components[i].m_gameObject.m_destroyed = true;
			}
			Roots.Clear();
			Components.Clear();
			s_behaviours.Clear();
			s_tickables.Clear();
			s_unstarted.Clear();
			s_snapshot = new MonoBehaviour[0];
			s_snapshotDirty = false;
			s_hasDestroyed = false;
		}
	}
}

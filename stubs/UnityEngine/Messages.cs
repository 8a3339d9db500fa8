// Part of the stand-in for the Unity engine (Unity is not on this machine): the messages the
// player sends a MonoBehaviour, found by name once per type, and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class Messages
	{
		internal enum Kind
		{
			Awake,
			OnEnable,
			Start,
			FixedUpdate,
			Update,
			OnGUI,
			OnDisable,
			OnDestroy
		}

		private static readonly Dictionary<Type, Messages> s_cache = new Dictionary<Type, Messages>();

		/// <summary>
		/// Set while the player tears the scene down: errors are then printed, not thrown, so that
		/// every object still goes.
		/// </summary>
		internal static bool s_tearingDown;

		private readonly MethodInfo[] m_methods;

		private Messages(Type type)
		{
			string[] names = Enum.GetNames(typeof(Kind));
			m_methods = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				m_methods[i] = Find(type, names[i]);
			}
		}

		internal static Messages For(Type type)
		{
			Messages messages;
			if (!s_cache.TryGetValue(type, out messages))
			{
				messages = new Messages(type);
				s_cache.Add(type, messages);
			}
			return messages;
		}

		/// <summary>
		/// The most derived declaration without parameters, whatever its access.
		/// </summary>
		private static MethodInfo Find(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
				if (method != null && !method.IsGenericMethodDefinition && !method.IsAbstract)
				{
					return method;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls the method of that name, without parameters and whatever its access, on every
		/// MonoBehaviour of the object, as Unity's SendMessage does; an error when none has it.
		/// </summary>
		internal static void SendMessage(GameObject target, string methodName)
		{
			bool received = false;
			Component[] components = target.m_components.ToArray();
			for (int i = 0; i < components.Length; i++)
			{
				MonoBehaviour behaviour = components[i] as MonoBehaviour;
				MethodInfo method = behaviour != null && !behaviour.m_destroyed ? Find(behaviour.GetType(), methodName) : null;
				if (method != null)
				{
					received = true;
					method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + target.name + "!");
			}
		}

		internal bool Has(Kind kind)
		{
			return m_methods[(int)kind] != null;
		}

		internal static void Send(MonoBehaviour behaviour, Kind kind)
		{
			MethodInfo method = behaviour.m_messages.m_methods[(int)kind];
			if (method == null)
			{
				return;
			}
			if (s_tearingDown)
			{
				try
				{
					method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					return;
				}
			}
			else
			{
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}
}

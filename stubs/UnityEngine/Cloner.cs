// Part of the stand-in for the Unity engine (Unity is not on this machine): Instantiate's copy
// of an object or of a whole GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies what Unity serializes: public and [SerializeField] fields (not readonly, not
	/// [NonSerialized]) of primitive, enum, string, struct, Object, [Serializable] class, and
	/// one-level array or List types. References to objects of the copied hierarchy point to the
	/// copies; other Object references are kept. The copies are constructed fresh, so every other
	/// field holds its initializer's value.
	/// </summary>
	internal static class Cloner
	{
		private const int MaxDepth = 10;

		private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		private static readonly Dictionary<Type, bool> s_serializable = new Dictionary<Type, bool>();

		internal static Object Clone(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Component sourceComponent = original as Component;
			GameObject source = sourceComponent != null ? sourceComponent.m_gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = (Object)Create(original.GetType());
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			List<Component> sources = new List<Component>();
			GameObject root = CloneTree(source, null, false, map, sources);
			root.name = source.name + "(Clone)";
			for (int i = 0; i < sources.Count; i++)
			{
				CopyFields(sources[i], map[sources[i]], map, 0);
			}
			root.m_transform.localPosition = source.m_transform.position;

			root.m_activeSelf = source.m_activeSelf;
			if (root.activeInHierarchy)
			{
				Lifecycle.Refresh(root);
			}
			return sourceComponent != null ? map[sourceComponent] : root;
		}

		/// <summary>
		/// Builds the objects and empty components first, so that every reference can be mapped
		/// when the fields are copied.
		/// </summary>
		private static GameObject CloneTree(GameObject source, Transform parent, bool activeSelf, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(source.name, source.m_transform.GetType(), activeSelf, parent);
			map[source] = copy;
			for (int i = 0; i < source.m_components.Count; i++)
			{
				Component component = source.m_components[i];
				sources.Add(component);
				if (component is Transform)
				{
					map[component] = copy.m_transform;
					continue;
				}
				Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
				Lifecycle.Attach(copy, clone);
				map[component] = clone;
			}
			List<Transform> children = source.m_transform.m_children;
			for (int i = 0; i < children.Count; i++)
			{
				GameObject child = children[i].m_gameObject;
				CloneTree(child, copy.m_transform, child.m_activeSelf, map, sources);
			}
			return copy;
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			FieldInfo[] fields = SerializedFields(source.GetType());
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i].SetValue(target, CloneValue(fields[i].GetValue(source), map, depth));
			}
		}

		private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null value stays null in the copy, while Unity's serializer never keeps null in a
			// field of a [Serializable] custom class type and gives the copy a new default
			// instance instead.
			if (value == null)
			{
				return null;
			}
			Object unityObject = value as Object;
			if (unityObject != null)
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
			}
			// The copy uses the value's runtime type, so a derived object in a base-typed field
			// keeps its derived type and fields; Unity serializes by the declared field type and
			// loses the derived part.
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
				}
				return arrayCopy;
			}
			if (IsList(type))
			{
				IList list = (IList)value;
				IList listCopy = (IList)Activator.CreateInstance(type);
				for (int i = 0; i < list.Count; i++)
				{
					listCopy.Add(CloneValue(list[i], map, depth + 1));
				}
				return listCopy;
			}
			if (IsCustom(type))
			{
				if (depth >= MaxDepth)
				{
					return type.IsValueType ? value : null;
				}
				object copy = type.IsValueType ? value : Create(type);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}

		private static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (!s_fields.TryGetValue(type, out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(flags))
					{
						if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
						{
							continue;
						}
						if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType))
						{
							list.Add(field);
						}
					}
				}
				fields = list.ToArray();
				s_fields.Add(type, fields);
			}
			return fields;
		}

		private static bool IsSerializable(Type type)
		{
			bool serializable;
			if (!s_serializable.TryGetValue(type, out serializable))
			{
				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				{
					serializable = true;
				}
				else if (typeof(Delegate).IsAssignableFrom(type))
				{
					serializable = false;
				}
				else if (type.IsArray)
				{
					serializable = type.GetArrayRank() == 1 && IsElement(type.GetElementType());
				}
				else if (IsList(type))
				{
					serializable = IsElement(type.GetGenericArguments()[0]);
				}
				else
				{
					// Any struct counts as serializable here, with or without [Serializable], and
					// is copied whole; Unity serializes only its own built-in structs and
					// [Serializable] ones.
					serializable = type.IsValueType || IsCustom(type);
				}
				s_serializable[type] = serializable;
			}
			return serializable;
		}

		private static bool IsElement(Type type)
		{
			return !type.IsArray && !IsList(type) && IsSerializable(type);
		}

		private static bool IsList(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		/// <summary>
		/// The game's own [Serializable] classes and structs (not the framework's).
		/// </summary>
		private static bool IsCustom(Type type)
		{
			if (type.IsAbstract || type.IsInterface || !type.IsDefined(typeof(SerializableAttribute), false))
			{
				return false;
			}
			string assembly = type.Assembly.GetName().Name;
			return type.Assembly != typeof(object).Assembly && !assembly.StartsWith("System", StringComparison.Ordinal) && !assembly.StartsWith("Microsoft", StringComparison.Ordinal) && assembly != "netstandard" && assembly != "mscorlib";
		}

		private static object Create(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}
	}
}

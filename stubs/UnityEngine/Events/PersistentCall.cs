// Stand-in for a listener that the Unity engine's inspector saves with a UnityEvent (Unity is not
// on this machine).
using System;
using System.Reflection;

namespace UnityEngine.Events
{
	/// <summary>
	/// A parameterless method called by name on a target object; Instantiate copies it and points
	/// it at the copy of its target.
	/// </summary>
	[Serializable]
	internal class PersistentCall
	{
		[SerializeField]
		internal Object m_target;
		[SerializeField]
		internal string m_methodName;

		internal void Invoke()
		{
			MethodInfo method = m_target.GetType().GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			method.Invoke(m_target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

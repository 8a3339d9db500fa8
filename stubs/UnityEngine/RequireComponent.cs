// Stand-in for the Unity engine's RequireComponent (Unity is not on this machine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// AddComponent first adds the listed types that the object lacks.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}

// Stand-in for the Unity engine's SerializeField (Unity is not on this machine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate copies such a field as it copies public ones.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}

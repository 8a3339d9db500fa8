// Stand-in for the Unity engine's ExecuteInEditMode (Unity is not on this machine); there is no
// editor here, so it changes nothing.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}

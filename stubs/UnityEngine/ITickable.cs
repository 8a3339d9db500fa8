// Part of the stand-in for the Unity engine (Unity is not on this machine): a component that the
// player advances once a frame (animations, audio).
namespace UnityEngine
{
	internal interface ITickable
	{
		void Tick(float deltaTime);
	}
}

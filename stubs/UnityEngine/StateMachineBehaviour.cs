// Stand-in for the Unity engine's StateMachineBehaviour (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// No state machine runs here: the host calls OnStateEnter / OnStateExit where a state would
	/// start or end.
	/// </summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}
}

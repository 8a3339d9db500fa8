// Stand-in for the Unity engine's StateMachineBehaviour (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// Sits on an animator state (AnimatorState.behaviours); the Animator calls it when the state is
	/// entered and left.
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

using UnityEngine;

/// <summary>
/// Placed on animator states to restore the input blocked by the second button press, either on
/// entering or on leaving the state, depending on the flags.
/// </summary>
public class DoomsdaySequenceBehaviour : StateMachineBehaviour {
	public bool UnblockInputOnExit;
	public bool UnblockInputOnEnter;
	
	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(UnblockInputOnEnter) {
			ClickerGameController.Instance._clickerUIController.UnblockInput();
			ClickerGameController.Instance.GetComponent<CanvasGroup>().interactable = true;
		}
	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(UnblockInputOnExit) {
			ClickerGameController.Instance._clickerUIController.UnblockInput();
			ClickerGameController.Instance.GetComponent<CanvasGroup>().interactable = true;
		}
	}
}

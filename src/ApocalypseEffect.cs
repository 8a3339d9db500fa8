using UnityEngine;

/// <summary>
/// Sits on each apocalypse template; its animation's last event calls OnAnimationComplete.
/// </summary>
public class ApocalypseEffect : MonoBehaviour
{
	public DoomsdayScreenController Controller { get; set; }

	public void OnAnimationComplete()
	{
		Controller.OnDoomsdayAnimationComplete();
		Destroy(gameObject);
	}
}

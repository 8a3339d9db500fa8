/*
 * Plays the sound type, loop flag and volume set on this component through the shared SoundManager
 * instance whenever PlaySound is called.
 */
using UnityEngine;

public class AnimSoundEvent : MonoBehaviour {
	public ClickerSound Sound;
	public bool Looped = false;
	public float Volume = 0.3f;

	public void PlaySound() {
		SoundManager.Instance.PlaySoundType(Sound, Looped, Volume, false, false);
	}
}

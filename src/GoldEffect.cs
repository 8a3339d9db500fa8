/*
 * Replays its Animation from the start whenever the gold total falls below last frame's value.
 * When disabled, it stops the animation and hides the particle objects.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class GoldEffect : MonoBehaviour {
	public GameObject[] ParticleObjects;

	private double m_previousGold;
	private Animation m_animation;

	private void Start() {
		m_previousGold = ClickerGameController.Instance.CurrentGoldTotal;
		m_animation = GetComponent<Animation>();
	}

	private void OnDisable() {
		if(m_animation != null) {
			m_animation.Stop();
		}

		for(int i = 0; i < ParticleObjects.Length; ++i) {
			ParticleObjects[i].SetActive(false);
		}
	}

	private void Update() {
		// Only decreases trigger the effect: spending 500 of 2000 gold plays it, while earning
		// gold does not.
		if(ClickerGameController.Instance.CurrentGoldTotal < m_previousGold) {
			m_animation.Stop();
			m_animation.Play();
		}
		m_previousGold = ClickerGameController.Instance.CurrentGoldTotal;
	}
}

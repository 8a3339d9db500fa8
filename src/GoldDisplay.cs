/*
 * Shows the gold total with thousands separators and no decimals, refreshing on each
 * GoldChangedEvent and again on enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldDisplay : MonoBehaviour {
	public Text GoldText;

	public void Awake() {
		ClickerGameController.GoldChangedEvent += OnGoldChanged;
	}

	private void OnDestroy() {
		ClickerGameController.GoldChangedEvent -= OnGoldChanged;
	}

	private void OnEnable() {
		OnGoldChanged(ClickerGameController.Instance.CurrentGoldTotal);
	}

	private void OnGoldChanged(double newValue) {
		if(GoldText != null) {
			GoldText.SetText(newValue.ToString("N0"), new object[0]);
		}
	}
}

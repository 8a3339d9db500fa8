/*
 * Keeps this object at the inverse of the canvas scale, so it stays the same size in screen
 * pixels, in edit mode too. While enabled, the scale is registered as driven, which locks it
 * against hand edits.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class InverseScaleTransform : MonoBehaviour {
	public RectTransform Canvas;

	private DrivenRectTransformTracker DrivenRectTransformTracker;

	private void OnEnable() {
		UpdateScale();
	}

	private void OnDisable() {
		DrivenRectTransformTracker.Clear();
	}

	private void Update() {
		// Recomputes only when the canvas transform reports a change; hasChanged is not reset
		// here.
		if(Canvas != null && Canvas.hasChanged) {
			UpdateScale();
		}
	}

	private void UpdateScale() {
		// Cleared before each recompute and re-added only when the object is a RectTransform.
		DrivenRectTransformTracker.Clear();
		if(Canvas != null) {
			CanvasScaler scaler = Canvas.gameObject.GetComponent<CanvasScaler>();
			if(scaler != null) {
				// Blends width (match 0) and height (match 1) in log space, as the scaler does. For
				// example, match 0, reference width 1080 and screen width 2160 give a scale of 0.5.
				float weight = 1.0f - scaler.matchWidthOrHeight;
				float logWidth = Mathf.Log(scaler.referenceResolution.x / Screen.width, 2);
				float logHeight = Mathf.Log(scaler.referenceResolution.y / Screen.height, 2);
				float unitsPerPixel = Mathf.Pow(2, weight * logWidth + scaler.matchWidthOrHeight * logHeight);

				Vector3 newScale = new Vector3(unitsPerPixel, unitsPerPixel, unitsPerPixel);
				transform.localScale = newScale;
			}
			else {
				// Without a scaler, each axis is inverted directly, so a canvas scale of 2 gives
				// 0.5. A zero axis stays zero instead of dividing by zero.
				Vector3 newScale = Canvas.localScale;
				newScale.x = newScale.x == 0.0f ? 0.0f : 1.0f / newScale.x;
				newScale.y = newScale.y == 0.0f ? 0.0f : 1.0f / newScale.y;
				newScale.z = newScale.z == 0.0f ? 0.0f : 1.0f / newScale.z;
				transform.localScale = newScale;
			}

			RectTransform rectTransform = transform as RectTransform;
			if(rectTransform != null) {
				DrivenRectTransformTracker.Add(gameObject, rectTransform, DrivenTransformProperties.Scale);
			}
		}
	}
}

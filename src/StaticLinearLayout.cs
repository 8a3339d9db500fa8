using UnityEngine;

/// <summary>
/// Places its children in a row, Spacing apart along x, for ItemScrollAnimation to page through.
/// </summary>
public class StaticLinearLayout : MonoBehaviour
{
	public float Spacing;

	private void Awake()
	{
		Layout();
	}

	public void Layout()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			Vector3 localPosition = child.localPosition;
			localPosition.x = i * Spacing;
			child.localPosition = localPosition;
		}
	}
}

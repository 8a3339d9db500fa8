using UnityEngine;

/// <summary>
/// Holds the HUD launchers and the screen mask, and blocks input while any caller holds a block.
/// Blocks nest: input comes back once every BlockInput has been matched by an UnblockInput.
/// </summary>
public class ClickerUIController : MonoBehaviour
{
	public PopupLauncher[] Buttons;
	public GameObject ScreenMask;
	public GameObject InputBlocker;

	private int m_blockCount;

	public bool IsInputBlocked
	{
		get { return m_blockCount > 0; }
	}

	public void BlockInput()
	{
		m_blockCount++;
		RefreshBlocker();
	}

	public void UnblockInput()
	{
		if (m_blockCount > 0)
		{
			m_blockCount--;
		}
		RefreshBlocker();
	}

	private void RefreshBlocker()
	{
		InputBlocker.SetActive(IsInputBlocked);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the assets of queued objects ahead of use by making one inactive copy of each and
/// destroying it at once.
/// </summary>
public class Preloader : MonoBehaviour
{
	private List<GameObject> m_queue = new List<GameObject>();

	public void Add(GameObject template)
	{
		m_queue.Add(template);
	}

	/// <summary>
	/// The template is deactivated for the copy, so the copy never wakes; a prefab template sits
	/// under an inactive holder, so toggling it wakes nothing either.
	/// </summary>
	public void Load()
	{
		for (int i = 0; i < m_queue.Count; ++i)
		{
			GameObject template = m_queue[i];
			bool wasActive = template.activeSelf;
			template.SetActive(false);
			GameObject copy = Instantiate(template);
			template.SetActive(wasActive);
			Destroy(copy);
		}
		m_queue.Clear();
	}
}

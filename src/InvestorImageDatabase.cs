using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The investor icons, looked up by sprite name.
/// </summary>
public class InvestorImageDatabase : MonoBehaviour
{
	public List<Sprite> SpriteList;

	private Dictionary<string, Sprite> m_sprites;

	public Dictionary<string, Sprite> Sprites
	{
		get
		{
			if (m_sprites == null)
			{
				m_sprites = new Dictionary<string, Sprite>();
				for (int i = 0; i < SpriteList.Count; i++)
				{
					m_sprites[SpriteList[i].name] = SpriteList[i];
				}
			}
			return m_sprites;
		}
	}
}

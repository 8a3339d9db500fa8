/*
 * Fills the share card that gets captured, using sprite layers from an apocalypse asset and an
 * environment asset plus two optional labels, and then shows it. Clear hides it again.
 */
using MelriLor.Core;
using UnityEngine;
using UnityEngine.UI;

public class SocialShareDoomsdayPopulator : MonoBehaviour
{
	public Text DoomsdayText;
	public Text MutantText;
    public Image Background;
    public Image ApocalypseBehind;
	public Image Environment;
	public Image Apocalypse;
	
	public void Populate(
		SocialShareData apocalypse, 
		SocialShareData environment, 
		string doomsdayText,
		string mutantText)
	{
		// The labels may be left unassigned, but all four Image fields and both assets must be
		// set, because they are dereferenced without checks.
		if (DoomsdayText != null)
		{
			DoomsdayText.text = doomsdayText;
		}
		
		if (MutantText != null)
		{
			MutantText.text = mutantText;
		}
		
		// Generate image layers
		Background.sprite = apocalypse.BackgroundLayer;
		Environment.sprite = environment.EnvironmentLayer;
		
		ApocalypseBehind.sprite = apocalypse.BehindApocalypseLayer;
		Apocalypse.sprite = apocalypse.ApocalypseLayer;
		
		// A layer whose asset has no sprite is disabled, so it is hidden rather than drawn empty.
		Background.enabled = (Background.sprite != null);
		Environment.enabled = (Environment.sprite != null);
		ApocalypseBehind.enabled = (ApocalypseBehind.sprite != null);
		Apocalypse.enabled = (Apocalypse.sprite != null);
	
		gameObject.SetActive(true);
	}
	
	public void Clear()
	{
		// The card is hidden before its sprites are nulled.
		gameObject.SetActive(false);
		
		Background.sprite = null;
		Environment.sprite = null;
		ApocalypseBehind.sprite = null;
		Apocalypse.sprite = null;
	}
}

/*
 * Asset holding the share text keys and the four sprite layers stacked into a share image.
 */
using MelriLor.Core;
using UnityEngine;
using UnityEngine.UI;

public class SocialShareData : ScriptableObject
{
	public string[] SocialText;
	
	public Sprite BackgroundLayer;
	public Sprite BehindApocalypseLayer;
	public Sprite EnvironmentLayer;
	public Sprite ApocalypseLayer;
}

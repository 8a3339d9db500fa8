/*
 * Captures the share card as a PNG and hands it to the Android share sheet. DoSocialScreenshot
 * localizes the text, fills the card, blocks input and starts the DoScreenShot coroutine. That
 * coroutine grabs the screen area under ScreenShotZone and saves it to the temporary cache. It
 * then either shares at once or first requests storage permission. Either way the flow ends in
 * HideShareScreen, which unblocks input, clears the card and raises OnShareComplete.
 */
using MelriLor.Core;
using UnityEngine;
using System.Collections;
using System.IO;
using System;

using Object = UnityEngine.Object;

public class SocialShareManager : Singleton<SocialShareManager>
{
	public Canvas Canvas;
	public RectTransform ScreenShotZone;
	public GameObject Darkenator;
	public GameObject Flash;
	
	public bool Rotate2Landscape = false;
	
	public SocialShareDoomsdayPopulator DoomsdayPopulator;

	private string m_facebookShareString;
	private string m_twitterShareString;
	private string m_imagePath;
	
	public static Action OnShareComplete;

	private int m_apocalypseIndex;

	public void DoSocialScreenshot(
		SocialShareData apocalypseData, 
		SocialShareData environmentData, 
		string doomsdayText,
		string mutantText)
	{
		Darkenator.SetActive(true);
		
		// A random SocialText entry is the localization key, and the second argument is the
		// fallback text.
		string shareText = LocalizationManager.Instance.GetLocalizedText(apocalypseData.SocialText.GetRandom(),
			"I just caused an atomic meltdown in #DoomsdayClicker! I'm sure everyone's fine!");
		
		m_facebookShareString = shareText;
		m_facebookShareString += " http://share.example/dc";
		
		m_twitterShareString = shareText;
		m_twitterShareString += " http://share.example/dc";
		
		DoomsdayPopulator.Populate(apocalypseData, environmentData, doomsdayText, mutantText);
		
		// Input stays blocked until HideShareScreen unblocks it.
		ClickerGameController.Instance._clickerUIController.BlockInput();
		Flash.SetActive(true);
		StartCoroutine(DoScreenShot());
	}

	private IEnumerator DoScreenShot()
	{
		// The flash shows for 0.2 seconds and is turned off before the end-of-frame wait, so the
		// captured frame no longer contains it. ReadPixels also needs that frame's rendering to be
		// finished.
		yield return new WaitForSeconds(0.2f);
		Flash.SetActive(false);
		yield return new WaitForEndOfFrame();
		
		Vector3[] edgeCoords = new Vector3[4];
		ScreenShotZone.GetWorldCorners(edgeCoords);

		Vector2 bottomLeft = RectTransformUtility.WorldToScreenPoint(Canvas.worldCamera, edgeCoords[0]);
		Vector2 topRight = RectTransformUtility.WorldToScreenPoint(Canvas.worldCamera, edgeCoords[2]);

		Vector3 size = topRight - bottomLeft;

		// Min and Abs keep the rectangle valid whichever way the corners project. The int casts
		// truncate, so a width of 719.6 pixels becomes 719.
		Rect screenRect = new Rect(Mathf.Min(bottomLeft.x, topRight.x), Mathf.Min(bottomLeft.y, topRight.y), Mathf .Abs(size.x), Mathf .Abs(size.y));
		int width = (int)screenRect.width;
		int height = (int)screenRect.height;


		Debug.Log(String.Format("Screenshot: <{0}, {1}>", width, height));
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(screenRect, 0, 0);
		
		if (Rotate2Landscape)
		{
			Color32[] srcPixels = tex.GetPixels32();
			Color32[] destPixels = new Color32[srcPixels.Length];
			for (int x = 0; x < width; ++x)
			{
				for (int y = 0; y < height; ++y)
				{
					// Quarter turn: source column x becomes destination row width-1-x and source
					// row y becomes destination column y, in a texture that is height pixels wide.
					// With width 4 and height 2, source index 4 (x 0, y 1) lands at 1 + 2*3 = 7.
					destPixels[y + (height * (width - x - 1))] = srcPixels[x + width * y];
				}
			}

			Destroy(tex);
			// Dimensions are swapped to match the rotated pixel array.
			tex = new Texture2D(height, width, TextureFormat.RGB24, false);
			tex.SetPixels32(destPixels);
		}
		
		tex.Apply();
		byte[] screenshot = tex.EncodeToPNG();

		Destroy(tex);

		// A new GUID for each capture keeps every file name distinct.
		m_imagePath = Application.temporaryCachePath + "/DC_ScreenShot_" + Guid.NewGuid().ToString() + ".png";

		if (!String.IsNullOrEmpty(m_imagePath))
		{			
			File.WriteAllBytes(m_imagePath, screenshot);

			Debug.Log(string.Format("Sharing text - {0}, {1}", m_facebookShareString, m_twitterShareString));

			if (PermissionsManager.Instance.IsPermissionAllowed(PermissionsManager.Permission.STORAGE))
			{
				DoAndroidShare();
			}
			else
			{
				// The coroutine ends here without hiding the screen. OnPermissionsReturned later
				// unsubscribes, shares if permission was granted, and hides the screen.
				PermissionsManager.PermissionsRequestReturned += this.OnPermissionsReturned;

				PermissionsManager.Instance.RequestPermissions(PermissionsManager.Permission.STORAGE);

				yield return new WaitForEndOfFrame();
				yield break;
			}
		}
		
		yield return new WaitForEndOfFrame();

		HideShareScreen();
	}

	private void DoAndroidShare()
	{
		// Done with the image, do the share
		if (String.IsNullOrEmpty(m_imagePath))
		{
			return;
		}

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.SEND");
		// Only m_twitterShareString is attached to the intent as text.
		intentObject.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", m_twitterShareString);

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + m_imagePath);
		intentObject.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uriObject);

		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		currentActivity.Call("startActivity", intentObject.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share"));
	}

	private void OnPermissionsReturned(bool allowed)
	{
		// Unsubscribing first stops a later permission result from running this share again.
		PermissionsManager.PermissionsRequestReturned -= this.OnPermissionsReturned;

		if (allowed)
		{
			DoAndroidShare();
		}

		HideShareScreen();
	}
	
	public void OnPostFailed(string error)
	{
		Debug.Log("Social Share Error:" + error);
	}

    public void OnPostSent(string channel)
    {
		Debug.Log("Social Share Finished");
		
		// Reports against the index set by SetSharedApocalypseIndex, which is 0 if it was never
		// set.
		ClickerAnalytics.Instance.ReportSocialShare(m_apocalypseIndex, channel);
	}
	
	public void HideShareScreen()
	{		
		Darkenator.SetActive(false);
		
        ClickerGameController.Instance._clickerUIController.UnblockInput();

		DoomsdayPopulator.Clear();

		// Raised after the card is cleared, and skipped when there are no subscribers.
		if (OnShareComplete != null)
		{
			OnShareComplete();
		}
	}

	public void SetSharedApocalypseIndex(int index)
	{
		m_apocalypseIndex = index;
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareTests : SceneTest
{
	private readonly DoomsdayScreenController m_doomsday;
	private readonly SocialShareManager m_share;

	public ShareTests()
	{
		m_share = SocialShareManager.Instance;
		Game._clickerUIController.Buttons[0].Button.isOn = true;
		Run(1f);
		m_doomsday = PopupManager.Instance.Get("Investors").GetComponent<DoomsdayScreenController>();
	}

	/// <summary>
	/// Shows the share panel for that apocalypse as the doomsday screen does and presses Share;
	/// gives the PNG written under the cache path.
	/// </summary>
	private string Share(int apocalypse)
	{
		m_doomsday.SharePanel.Populate(m_doomsday.ApocalypseTemplates[apocalypse]);
		m_doomsday.OnMutantsApplied();
		Run(1.6f);
		Assert.True(m_doomsday.SharePanel.gameObject.activeInHierarchy);
		string[] before = Directory.GetFiles(Application.temporaryCachePath);
		m_doomsday.SharePanel.GetComponentsInChildren<Button>(true).Single(b => b.name == "Share").onClick.Invoke();
		Assert.False(m_doomsday.SharePanel.gameObject.activeSelf);
		Assert.True(Game._clickerUIController.IsInputBlocked);
		Assert.True(m_share.Darkenator.activeSelf);
		Assert.True(m_share.Flash.activeSelf);
		SocialShareDoomsdayPopulator frame = m_share.DoomsdayPopulator;
		Assert.True(frame.gameObject.activeSelf);
		Assert.Same(m_doomsday.ApocalypseTemplates[apocalypse].ShareData.ApocalypseLayer, frame.Apocalypse.sprite);
		Assert.Same(m_doomsday.SharePanel.EnvironmentLayer.sprite, frame.Environment.sprite);
		Assert.Equal(m_doomsday.SharePanel.DoomsdayCountText.text, frame.DoomsdayText.text);
		Run(0.5f);
		Assert.False(m_share.Flash.activeSelf);
		return Directory.GetFiles(Application.temporaryCachePath).Except(before).Single();
	}

	private static int[] PngSize(string path)
	{
		byte[] png = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
		Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
		return new[] { (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19], (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23] };
	}

	private static int StartedActivities()
	{
		return AndroidJavaObject.Calls.Count(c => c.Method == "startActivity");
	}

	[Fact]
	public void ShareWritesTheScreenshotAndStartsTheAndroidShare()
	{
		int completed = 0;
		Action done = () => completed++;
		SocialShareManager.OnShareComplete += done;
		PermissionsManager.Instance.RequestPermissions(PermissionsManager.Permission.STORAGE);
		string path = Share(2);
		SocialShareManager.OnShareComplete -= done;

		Assert.Equal(new[] { 300, 500 }, PngSize(path));
		Assert.Contains("ReportSocialShare 2 UNKNOWN", ClickerAnalytics.Instance.Events);
		AndroidJavaCall[] calls = AndroidJavaObject.Calls.ToArray();
		Assert.Equal(new object[] { "android.intent.action.SEND" }, calls.First(c => c.ClassName == "android.content.Intent").Args);
		Assert.Contains(calls, c => c.Method == "putExtra" && (string)c.Args[0] == "android.intent.extra.TEXT" && ((string)c.Args[1]).EndsWith(" http://share.example/dc"));
		Assert.Contains(calls, c => c.Method == "parse" && (string)c.Args[0] == "file://" + path);
		Assert.Contains(calls, c => c.Method == "setType" && (string)c.Args[0] == "image/png");
		Assert.Contains(calls, c => c.Method == "createChooser");
		Assert.Equal(1, StartedActivities());
		Assert.False(Game._clickerUIController.IsInputBlocked);
		Assert.False(m_share.Darkenator.activeSelf);
		Assert.False(m_share.DoomsdayPopulator.gameObject.activeSelf);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void WithoutStorageThePermissionIsAskedAndOnlyAGrantShares()
	{
		PermissionsManager permissions = PermissionsManager.Instance;
		permissions.GrantOnRequest = false;
		Share(0);
		Assert.Equal(0, StartedActivities());
		Assert.False(permissions.IsPermissionAllowed(PermissionsManager.Permission.STORAGE));
		Assert.False(Game._clickerUIController.IsInputBlocked);
		Assert.False(m_share.Darkenator.activeSelf);
		Assert.False(m_share.DoomsdayPopulator.gameObject.activeSelf);

		permissions.GrantOnRequest = true;
		Share(1);
		Assert.Equal(1, StartedActivities());
		Assert.True(permissions.IsPermissionAllowed(PermissionsManager.Permission.STORAGE));
		Assert.False(Game._clickerUIController.IsInputBlocked);
		Assert.False(m_share.DoomsdayPopulator.gameObject.activeSelf);
	}

	[Fact]
	public void ALandscapeShareTurnsTheImageAQuarterTurn()
	{
		m_share.Rotate2Landscape = true;
		Assert.Equal(new[] { 500, 300 }, PngSize(Share(3)));
	}
}

/*
 * Plays a doomsday up to its share panel and checks sharing: a PNG screenshot written to the
 * temporary cache, the Android intent calls recorded in AndroidJavaObject.Calls, and an analytics
 * event carrying the apocalypse index. A second test refuses the storage permission and checks
 * that the share frame is still built and flashed, then torn down without starting any activity.
 * Input is blocked while the frame shows and unblocked afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class ShareTests : SceneTest
{
	private static DoomsdayScreenController Doomsday
	{
		get { return PopupManager.Instance.Get("Investors").GetComponent<DoomsdayScreenController>(); }
	}

	private static SocialShareManager Share
	{
		get { return SocialShareManager.Instance; }
	}

	/// <summary>
	/// A doomsday from a profile with lifetime earnings, up to its share panel: the index of the
	/// apocalypse played.
	/// </summary>
	private static int ShowSharePanel()
	{
		RelaunchWith("{\"LifeTimeEarnings\":3e13,\"CurrentCashTotal\":100}");
		Click(Hud("Investors"));
		Click(ButtonOf(Doomsday, "RedButton"));
		// The red button is pressed twice to set the doomsday off.
		Click(ButtonOf(Doomsday, "RedButton"));
		Run(0.5f);
		// Read after half a second, once the apocalypse object exists under its locator.
		string name = Doomsday.ApocalypseLocator.GetChild(0).name;
		Run(5.5f);
		Assert.True(Doomsday.SharePanel.gameObject.activeSelf);
		// Unity names an instantiated copy after its template plus "(Clone)", which maps the
		// spawned object back to its index; it is -1 if no template matches.
		return Array.FindIndex(Doomsday.ApocalypseTemplates, d => name == d.Template.name + "(Clone)");
	}

	private static string[] CachedFiles()
	{
		return Directory.GetFiles(Application.temporaryCachePath);
	}

	/// <summary>
	/// Width and height from the PNG's header.
	/// </summary>
	private static int[] PngSize(string path)
	{
		byte[] png = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
		Assert.Equal("IHDR", Encoding.ASCII.GetString(png, 12, 4));
		// Width and height are the big-endian 32-bit integers that follow the IHDR chunk type.
		return new[] { (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19], (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23] };
	}

	private static bool Called(string method, params object[] args)
	{
		// Only the leading arguments are compared, so trailing arguments of a call are ignored.
		return AndroidJavaObject.Calls.Any(call => call.Method == method && call.Args.Take(args.Length).SequenceEqual(args));
	}

	[Fact]
	public void ShareWritesTheScreenshotAndOpensTheAndroidShare()
	{
		int apocalypse = ShowSharePanel();
		string[] before = CachedFiles();
		Click(ButtonOf(Doomsday.SharePanel, "Share"));
		Run(0.5f);

		// Comparing with the listing taken before the click isolates the one new screenshot.
		string png = CachedFiles().Except(before).Single();
		Assert.Equal(new[] { 300, 500 }, PngSize(png));
		Assert.Equal(new object[] { "android.intent.action.SEND" }, AndroidJavaObject.Calls.Single(c => c.ClassName == "android.content.Intent" && c.Method == "<init>").Args);
		Assert.True(Called("putExtra", "android.intent.extra.TEXT", "I just caused an atomic meltdown in #DoomsdayClicker! I'm sure everyone's fine! http://share.example/dc"));
		Assert.True(Called("parse", "file://" + png));
		Assert.True(Called("setType", "image/png"));
		Assert.True(Called("createChooser"));
		Assert.True(Called("startActivity"));
		Assert.Contains("ReportSocialShare " + apocalypse + " UNKNOWN", ClickerAnalytics.Instance.Events);
		Assert.False(Game._clickerUIController.InputBlocker.activeSelf);
		Assert.False(Share.DoomsdayPopulator.gameObject.activeSelf);
		File.Delete(png);
	}

	[Fact]
	public void WithoutStorageTheFrameIsStillCapturedButNothingIsShared()
	{
		int apocalypse = ShowSharePanel();
		PermissionsManager.Instance.GrantOnRequest = false;
		Click(ButtonOf(Doomsday.SharePanel, "Share"));

		// The share frame is populated and shown before the permission outcome is known.
		Assert.False(Doomsday.SharePanel.gameObject.activeSelf);
		Assert.True(Game._clickerUIController.InputBlocker.activeSelf);
		Assert.True(Share.Darkenator.activeSelf);
		Assert.True(Share.Flash.activeSelf);
		SocialShareDoomsdayPopulator frame = Share.DoomsdayPopulator;
		Assert.Same(Doomsday.ApocalypseTemplates[apocalypse].ShareData.ApocalypseLayer, frame.Apocalypse.sprite);
		Assert.Same(Doomsday.SharePanel.EnvironmentLayer.sprite, frame.Environment.sprite);
		Assert.Equal("Doomsday #1", frame.DoomsdayText.text);
		Assert.True(frame.gameObject.activeSelf);

		// After half a second the flash is over and everything the capture turned on is off again.
		Run(0.5f);
		Assert.False(Share.Flash.activeSelf);
		Assert.False(PermissionsManager.Instance.IsPermissionAllowed(PermissionsManager.Permission.STORAGE));
		Assert.False(Called("startActivity"));
		Assert.False(Game._clickerUIController.InputBlocker.activeSelf);
		Assert.False(Share.Darkenator.activeSelf);
		Assert.False(frame.gameObject.activeSelf);
	}
}

/*
 * Checks the social features against an in-process PCubed server: connecting through a Facebook
 * account, filling five tanks with friends who play, inviting from an empty tank, a forced
 * upgrade, a failed login, the debug panel, publishing state at a doomsday and capsule recharge
 * times. Friend() adds a server user, befriends it and publishes its state only when it has
 * resets. TankSlots reduces the tanks to a short string such as "FF+--", so a single assertion
 * covers every slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using MelriLor.PCubed;
using MelriLor.PCubed.AppIntegration;
using MelriLor.PCubed.Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests : SceneTest
{
	public SocialTests()
	{
		// xUnit builds a new instance for each test, so every test starts with this device account
		// and no friends or requests.
		FB.DeviceAccountId = "fb-me";
		FB.Friends = new List<string>();
		FB.AppRequests = new List<IAppRequestResult>();
	}

	private static PCubedServer Server
	{
		get { return TIRPCubedManager.Instance.PCubedManager.Server; }
	}

	private static UserService Users
	{
		get { return TIRPCubedManager.Instance.PCubedManager.GetService<UserService>(); }
	}

	private static TanksController Tanks
	{
		get { return PopupManager.Instance.Get("Tanks").GetComponent<TanksController>(); }
	}

	private static User Friend(User me, string facebookId, int resets)
	{
		User friend = Server.AddUser(facebookId);
		Server.AddFriendship(me, friend);
		if (resets > 0)
		{
			// Investors are twenty per reset, so 2 resets publish "40", read back later as
			// mutants.
			Server.SetState(friend, "{\"resets\":\"" + resets + "\",\"investors\":\"" + resets * 20 + "\"}");
		}
		return friend;
	}

	private static void ConnectNow()
	{
		Click(Hud("Tanks"));
		Click(Tanks.ConnectNowButton.GetComponent<Button>());
	}

	/// <summary>
	/// A letter a tank: F a friend's icon, + the add button, - empty.
	/// </summary>
	private static string TankSlots()
	{
		TanksController tanks = Tanks;
		// Each plate becomes F when its icon has a sprite, otherwise + when the add button at the
		// same index is active, otherwise -.
		return string.Concat(tanks.NamePlates.Select((plate, i) => plate.GetComponentInChildren<Image>().sprite != null ? "F" : tanks.Addbuttons[i].activeSelf ? "+" : "-"));
	}

	private static DateTime Recharge(int slot)
	{
		// Reads the recharge time from the capsule manager's dictionary, keyed "FriendCapsule"
		// plus the slot.
		return (DateTime)((Dictionary<string, object>)FriendCapsuleManager.Instance.ToDictionary()["FriendCapsule" + slot])["NextRecharge"];
	}

	[Fact]
	public void ConnectingPutsTheFriendsWhoPlayOnTheTanksAndTheAddButtonInvites()
	{
		User me = Server.AddUser("fb-me");
		Friend(me, "fb-ann", 2);
		Friend(me, "fb-bob", 5);
		// Thirty device friends exceed the invite count, so the check covers the cut-off too.
		FB.Friends = Enumerable.Range(0, 30).Select(i => "fb-" + i).ToList();
		ConnectNow();

		Assert.False(Tanks.ConnectNowButton.activeSelf);
		// Two friends who play fill two tanks, the next tank offers the add button and the rest
		// stay empty.
		Assert.Equal("FF+--", TankSlots());
		Click(Tanks.Addbuttons[2].GetComponent<Button>());
		int invited = OddballManager.Instance.GetComponent<OddballSocialManager>().NumOfFriendsInvite;
		// The invite goes to the first NumOfFriendsInvite device friends, in order.
		Assert.Equal(FB.Friends.Take(invited), FB.AppRequests.Single().To);
	}

	[Fact]
	public void AnOutdatedAppIsRefusedWithTheForcedUpgradeDialogWhoseButtonOpensTheStore()
	{
		// A minimum this high refuses any app version.
		Server.MinimumAppVersion = new Version(1000, 0);
		ConnectNow();

		ForceUpgradeDialog dialog = Users.UpgradeDialog;
		Assert.Equal(new[] { "Upgrade Required", "You must upgrade this app to a new version.", "Proceed" }, new[] { dialog.Title, dialog.Body, dialog.Button });
		Assert.Null(Users.CurrentUser);
		Assert.True(PopupManager.Instance.Get("Message").IsOpen);
		Assert.True(Tanks.ConnectNowButton.activeSelf);
		dialog.Press();
		Assert.Equal(new[] { TIRForcedUpgradeHandler.ForceUpgradeLink }, Application.OpenedURLs);
	}

	[Fact]
	public void AFailedFacebookLoginShowsTheErrorMessageAndKeepsConnectNow()
	{
		// A null account id makes the Facebook login fail.
		FB.DeviceAccountId = null;
		ConnectNow();

		Popup popup = PopupManager.Instance.Get("Message");
		MessagePopup message = popup.GetComponent<MessagePopup>();
		Assert.True(popup.IsOpen);
		Assert.Equal("Connection Error", message.Title.text);
		Assert.Equal("Could not connect to Facebook. Please try again.", message.Message.text);
		Assert.Null(Users.CurrentUser);
		Assert.True(Tanks.ConnectNowButton.activeSelf);
		Click(ButtonOf(popup, "Ok"));
		Assert.False(popup.gameObject.activeSelf);
	}

	[Fact]
	public void ThePanelLogsTheDeviceInThenAKnownFacebookAccountSwitchesToItsUserAndItsFriendsWhoPlay()
	{
		Assert.Equal(new[] { "Connected to PCubed: No" }, GUILayout.Labels);
		GUILayout.Click("Login to PCubed");
		Run(0.2f);
		User device = Users.CurrentUser;
		Assert.Equal(new[] { "Connected to PCubed: Yes", "Current User ID: " + device.PCubedID }, GUILayout.Labels);
		GUILayout.Click("Register for Push Notes");
		Player.Frame(Step);
		Assert.Equal(new[] { SystemInfo.deviceUniqueIdentifier }, Server.PushRegistrations);

		User me = Server.AddUser("fb-me");
		// A self friendship, a friend with no Facebook id and a friend with no state are all left
		// out of the loaded friends, leaving only fb-ann.
		Server.AddFriendship(me, me);
		Server.SetState(me, "{\"resets\":\"9\",\"investors\":\"9\"}");
		Friend(me, "fb-ann", 2);
		Friend(me, null, 3);
		Friend(me, "fb-dan", 0);
		Dictionary<string, OddballSocialManager.FacebookFriend> loaded = null;
		OddballManager.Instance.GetComponent<OddballSocialManager>().OnFriendDataLoaded += friends => loaded = friends;
		ConnectNow();

		Assert.Equal("Current User ID: " + me.PCubedID, GUILayout.Labels[1]);
		Assert.Equal(new[] { "fb-ann" }, loaded.Keys);
		Assert.Equal(new[] { 2.0, 40 }, new[] { loaded["fb-ann"].doomsday, loaded["fb-ann"].mutants });
		Assert.Equal("F+---", TankSlots());
	}

	[Fact]
	public void SixFriendsWhoPlayFillTheFiveTanks()
	{
		User me = Server.AddUser("fb-me");
		for (int i = 1; i <= 6; ++i)
		{
			Friend(me, "fb-" + i, i);
		}
		ConnectNow();

		// Six friends who play take all five tanks; the extra one gets none, and no add button
		// shows.
		Assert.Equal("FFFFF", TankSlots());
		Assert.DoesNotContain(Tanks.Addbuttons, button => button.activeSelf);
	}

	[Fact]
	public void ADoomsdayPublishesTheStateAndSavesTheCapsules()
	{
		RelaunchWith("{\"LifeTimeEarnings\":3e13,\"CurrentCashTotal\":100}");
		GUILayout.Click("Login to PCubed");
		Player.Frame(Step);
		User user = Users.CurrentUser;
		// Slot 1 is regenerated before the snapshot; the relaunch shows the doomsday saved the
		// capsules without regenerating any.
		FriendCapsuleManager.Instance.RegenerateRechargeTime(1);
		DateTime[] capsules = Enumerable.Range(0, FriendCapsuleManager.MaxNumFriends).Select(Recharge).ToArray();

		Click(Hud("Investors"));
		DoomsdayScreenController doomsday = PopupManager.Instance.Get("Investors").GetComponent<DoomsdayScreenController>();
		Click(ButtonOf(doomsday, "RedButton"));
		Click(ButtonOf(doomsday, "RedButton"));
		string state = null;
		TIRPCubedManager.Instance.PCubedManager.GetService<PublicUserStateService>().FetchStates(new List<long> { user.PCubedID }, (ok, states) => state = states.Single().State);
		// The published state carries one reset and the current investor total.
		Assert.Equal("{\"resets\":\"1\",\"investors\":\"" + InvestorManager.Instance.CurrentInvestorTotal + "\"}", state);

		Relaunch();
		Assert.Equal(capsules, Enumerable.Range(0, FriendCapsuleManager.MaxNumFriends).Select(Recharge));
	}

	[Fact]
	public void ACapsuleRechargesAtTheNextComingOfItsTimeOfDay()
	{
		// Each slot has a fixed time of day, and its recharge is strictly later than now but at
		// most a day ahead.
		TimeSpan[] times = { new TimeSpan(9, 0, 0), new TimeSpan(12, 30, 0), new TimeSpan(15, 0, 0), new TimeSpan(18, 15, 0), new TimeSpan(21, 45, 0) };
		DateTime now = DateTime.Now;
		for (int slot = 0; slot < times.Length; ++slot)
		{
			FriendCapsuleManager.Instance.RegenerateRechargeTime(slot);
			Assert.Equal(times[slot], Recharge(slot).TimeOfDay);
			Assert.InRange(Recharge(slot) - now, TimeSpan.FromTicks(1), TimeSpan.FromDays(1));
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using MelriLor.PCubed;
using MelriLor.PCubed.Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests : SceneTest
{
	private static PCubedServer Server
	{
		get { return TIRPCubedManager.Instance.PCubedManager.Server; }
	}

	private static OddballSocialManager Social
	{
		get { return OddballManager.Instance.GetComponent<OddballSocialManager>(); }
	}

	private static TanksController Tanks
	{
		get { return PopupManager.Instance.Get("Tanks").GetComponent<TanksController>(); }
	}

	private static void Friend(User me, string facebookId, int resets)
	{
		User friend = Server.AddUser(facebookId);
		Server.AddFriendship(me, friend);
		if (resets > 0)
		{
			Server.SetState(friend, "{\"resets\":\"" + resets + "\",\"investors\":\"" + resets * 20 + "\"}");
		}
	}

	/// <summary>
	/// A letter a tank: F a friend's icon, + the add button, - empty.
	/// </summary>
	private static string TankSlots()
	{
		TanksController tanks = Tanks;
		return string.Concat(tanks.NamePlates.Select((plate, i) => plate.GetComponentInChildren<Image>().sprite != null ? "F" : tanks.Addbuttons[i].activeSelf ? "+" : "-"));
	}

	private static DateTime Recharge(int slot)
	{
		return (DateTime)((Dictionary<string, object>)FriendCapsuleManager.Instance.ToDictionary()["FriendCapsule" + slot])["NextRecharge"];
	}

	[Fact]
	public void ConnectingPutsThePlayingFriendsOnTheTanksAndInvitesOthers()
	{
		FB.DeviceAccountId = "fb-me";
		FB.Friends = new List<string> { "fb-ann", "fb-bob", "fb-cy" };
		FB.AppRequests = new List<IAppRequestResult>();
		User me = Server.AddUser("fb-me");
		Friend(me, "fb-ann", 2);
		Friend(me, "fb-bob", 5);
		Game._clickerUIController.Buttons[4].Button.isOn = true;
		Run(0.5f);

		Tanks.ConnectNowButton.GetComponent<Button>().onClick.Invoke();

		Assert.False(Tanks.ConnectNowButton.activeSelf);
		Assert.Equal("FF+--", TankSlots());

		Social.NumOfFriendsInvite = 2;
		Tanks.Addbuttons[2].GetComponent<Button>().onClick.Invoke();
		Assert.Equal(new[] { "fb-ann", "fb-bob" }, FB.AppRequests.Single().To);
	}

	private class ForgedLogin : ILoginResult
	{
		public AccessToken AccessToken { get { return new AccessToken("forged", "fb-me"); } }
		public string Error { get; }
		public IDictionary<string, object> ResultDictionary { get; }
		public string RawResult { get; }
		public bool Cancelled { get; }
	}

	[Fact]
	public void AFailedFacebookOrPCubedLoginShowsTheErrorMessage()
	{
		Popup popup = PopupManager.Instance.Get("Message");
		MessagePopup message = popup.GetComponent<MessagePopup>();
		FB.DeviceAccountId = null;

		Tanks.OnFBConnectClicked();
		Assert.True(popup.IsOpen);
		Assert.Equal("Connection Error", message.Title.text);
		Assert.Equal("Could not connect to Facebook. Please try again.", message.Message.text);

		popup.ClosePopup();
		Social.LoggedIn(new ForgedLogin());
		Assert.True(popup.IsOpen);
		Assert.True(Tanks.ConnectNowButton.activeSelf);
	}

	[Fact]
	public void APlayerLoggedInAtStartSeesOnlyFriendsWhoPlayWithFacebook()
	{
		Player.Reset();
		Scene.Build();
		FB.DeviceAccountId = "fb-me";
		User me = Server.AddUser("fb-me");
		Server.AddFriendship(me, me);
		Server.SetState(me, "{\"resets\":\"9\",\"investors\":\"9\"}");
		Friend(me, "fb-ann", 2);
		Friend(me, null, 3);
		Friend(me, "fb-dan", 0);
		string token = null;
		FB.LogInWithReadPermissions(null, result => token = result.AccessToken.TokenString);
		TIRPCubedManager.Instance.LoginToPCubedWithFacebook(null, token);
		Dictionary<string, OddballSocialManager.FacebookFriend> loaded = null;
		Social.OnFriendDataLoaded += friends => loaded = friends;
		Player.Frame(Step);

		Assert.Equal(new[] { "fb-ann" }, loaded.Keys);
		Assert.Equal(new[] { 2.0, 40 }, new[] { loaded["fb-ann"].doomsday, loaded["fb-ann"].mutants });
		Assert.False(Tanks.ConnectNowButton.activeSelf);
		Game._clickerUIController.Buttons[4].Button.isOn = true;
		Run(0.5f);
		Assert.Equal("F+---", TankSlots());
	}

	[Fact]
	public void ThePanelLogsInAndRegistersAndADoomsdayPublishesTheState()
	{
		Player.Frame(Step);
		Assert.Equal(new[] { "Connected to PCubed: No" }, GUILayout.Labels);

		GUILayout.Click("Login to PCubed");
		Run(0.3f);
		PCubedManager pcubed = TIRPCubedManager.Instance.PCubedManager;
		User user = pcubed.GetService<UserService>().CurrentUser;
		Assert.Equal(new[] { "Connected to PCubed: Yes", "Current User ID: " + user.PCubedID }, GUILayout.Labels);

		GUILayout.Click("Register for Push Notes");
		Player.Frame(Step);
		Assert.Equal(new[] { SystemInfo.deviceUniqueIdentifier }, Server.PushRegistrations);

		InvestorManager.Instance.CurrentInvestorTotal = 12.5;
		Game.SharesSold();
		string state = null;
		pcubed.GetService<PublicUserStateService>().FetchStates(new List<long> { user.PCubedID }, (ok, states) => state = states.Single().State);
		Assert.Equal("{\"resets\":\"1\",\"investors\":\"" + InvestorManager.Instance.CurrentInvestorTotal + "\"}", state);
	}

	[Fact]
	public void ASlotRechargesAtTheNextComingOfItsTimeOfDay()
	{
		FriendCapsuleManager capsules = FriendCapsuleManager.Instance;
		DateTime now = DateTime.Now;
		DateTime lastMinute = now.Date.AddHours(now.Hour).AddMinutes(now.Minute);
		DateTime later = lastMinute.AddHours(2);
		capsules.Setup(new List<object>
		{
			new Dictionary<string, object> { { "Index", 0L }, { "Hours", (long)now.Hour }, { "Minutes", (long)now.Minute } },
			new Dictionary<string, object> { { "Index", 1L }, { "Hours", (long)later.Hour }, { "Minutes", (long)later.Minute } },
			new Dictionary<string, object> { { "Index", 5L }, { "Hours", 1L } },
		});

		for (int slot = 0; slot < 3; ++slot)
		{
			capsules.RegenerateRechargeTime(slot);
		}

		Assert.Equal(new[] { lastMinute.AddDays(1), later }, new[] { Recharge(0), Recharge(1) });
		Assert.Equal(new TimeSpan(15, 0, 0), Recharge(2).TimeOfDay);
	}

	[Fact]
	public void CapsulesAreSavedAndLoadedWithTheProfile()
	{
		FriendCapsuleManager.Instance.RegenerateRechargeTime(1);
		FriendCapsuleManager.Instance.RegenerateRechargeTime(4);
		DateTime[] saved = Enumerable.Range(0, 5).Select(Recharge).ToArray();

		Game.SaveData(false);
		Rebuild();

		Assert.Equal(saved, Enumerable.Range(0, 5).Select(Recharge));
	}
}

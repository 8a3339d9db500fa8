using System.Linq;
using MelriLor.Core;
using MelriLor.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : SceneTest
{
	private static DCToggle Toggle(string popup)
	{
		return (DCToggle)Game._clickerUIController.Buttons.First(button => button.PopupName == popup).Button;
	}

	private static bool[] ReadyStates()
	{
		return new[] { "AdBoost", "Perks", "Investors", "Shop" }.Select(popup => Toggle(popup).ReadyEnabled).ToArray();
	}

	private static void Swipe(Vector2 from, Vector2 to)
	{
		Input.SetTouches(new Touch(TouchPhase.Began, from));
		Player.Frame(Step);
		Input.SetTouches(new Touch(TouchPhase.Moved, to));
		Player.Frame(Step);
		Input.SetTouches();
	}

	[Fact]
	public void TheHudButtonsShowWhatIsReadyAndHomeClosesTheOpenPopup()
	{
		Run(1f);
		Assert.Equal(new[] { false, false, false, false }, ReadyStates());

		SingletonInstance<AdvertisingManager>.Instance.CacheVideo();
		Game.AddCash(100, false);
		Game.AddGold(10);
		LevelUpObjectManager.Instance.Controllers[0].IsPurchased = true;
		Run(0.5f);
		Assert.Equal(new[] { true, true, true, true }, ReadyStates());
		Assert.True(Toggle("Shop").m_readyAnimation.isPlaying);

		AdBoostManager.Instance.SetMultiplier(2);
		Toggle("Perks").isOn = true;
		UpgradesManager.Instance.listController.Items.Cast<DCListObjectController>().First().PurchaseButton.onClick.Invoke();
		Player.Frame(Step);
		Assert.False(Toggle("Perks").ReadyEnabled);
		Run(0.5f);
		Assert.False(Toggle("AdBoost").ReadyEnabled);

		SproingyScrollRect casinoScroll = Object.FindObjectOfType<SproingyScrollRect>();
		casinoScroll.verticalNormalizedPosition = 0.3f;
		Object.FindObjectOfType<HomeButton>().GetComponent<Button>().onClick.Invoke();
		Assert.False(Toggle("Perks").isOn);
		Assert.False(PopupManager.Instance.Get("Perks").IsOpen);
		Assert.Equal(1f, casinoScroll.verticalNormalizedPosition);
	}

	[Fact]
	public void MutantsAreReadyForAQuarterMoreOnRestartOrAnUnlockedAffordableUpgrade()
	{
		InvestorManager investors = InvestorManager.Instance;
		investors.CurrentInvestorTotal = 39;
		Run(1f);
		Assert.False(Toggle("Investors").ReadyEnabled);

		investors.CurrentInvestorTotal = 40;
		Run(0.5f);
		Assert.True(Toggle("Investors").ReadyEnabled);

		investors.CurrentInvestorTotal = 8;
		Game.AddCash(10, false);
		LevelUpObjectManager.Instance.Controllers[0].IsPurchased = true;
		Run(0.5f);
		Assert.False(Toggle("Investors").ReadyEnabled);

		investors.CurrentInvestorTotal = 4;
		Run(0.5f);
		Assert.True(Toggle("Investors").ReadyEnabled);
	}

	[Fact]
	public void AHorizontalSwipePagesTheScreensButSteepShortOrSlowDragsDoNot()
	{
		ItemScrollAnimation screens = Game.arrowSelector.Screens;
		SwipeGesture.SwipeEnabled = true;
		try
		{
			Swipe(new Vector2(800f, 900f), new Vector2(500f, 1200f));
			Swipe(new Vector2(800f, 900f), new Vector2(650f, 900f));
			Input.SetTouches(new Touch(TouchPhase.Began, new Vector2(800f, 900f)));
			Player.Frame(Step);
			Input.SetTouches();
			Run(3.1f);
			Input.SetTouches(new Touch(TouchPhase.Moved, new Vector2(300f, 900f)));
			Player.Frame(Step);
			Assert.Equal(0, screens.CurrentIndex);

			Swipe(new Vector2(800f, 900f), new Vector2(400f, 1100f));
			Assert.Equal(1, screens.CurrentIndex);
			Assert.True(Game._clickerUIController.IsInputBlocked);
			screens.SwapScreens();
			Run(0.6f);
			Assert.Equal(-1080f, screens.transform.localPosition.x);
			Assert.False(screens.transform.GetChild(0).gameObject.activeSelf);
			Assert.False(Game._clickerUIController.IsInputBlocked);

			Swipe(new Vector2(300f, 900f), new Vector2(700f, 900f));
			Assert.Equal(0, screens.CurrentIndex);
		}
		finally
		{
			SwipeGesture.SwipeEnabled = false;
		}
	}

	[Fact]
	public void TheOfferBannerShowsOnlyDuringASaleOnAnEnabledToggleAndPulsesWithIt()
	{
		DCToggle shop = Toggle("Shop");
		Animation banner = shop.GetComponent<ShopButtonBanner>().OfferBanner.GetComponent<Animation>();
		Game.AddGold(10);
		Run(1f);
		Assert.False(banner.gameObject.activeSelf);

		SaleInformation sale = new SaleInformation("spring");
		Singleton<StoreManager>.Instance.StartSale(sale);
		Run(0.3f);
		Assert.True(banner.isPlaying);
		Assert.Equal(shop.m_readyAnimation["ready_pulse"].time, banner["offer_pulse"].time);

		shop.isOn = true;
		Assert.False(banner.isPlaying);
		shop.isOn = false;
		Assert.True(banner.isPlaying);

		shop.m_DisabledOff.SetActive(true);
		Player.Frame(Step);
		Assert.False(banner.gameObject.activeSelf);
		shop.m_DisabledOff.SetActive(false);
		Player.Frame(Step);
		Assert.True(banner.gameObject.activeSelf);

		Singleton<StoreManager>.Instance.EndSale(sale);
		Assert.False(banner.gameObject.activeSelf);
	}

	[Fact]
	public void GoldShowsItsLoadedTotalItsEffectPlaysOnADropAndRealDepthAddsOnlyAnOverrideOffset()
	{
		Game.AddGold(1234.6);
		Game.SaveData(false);
		Rebuild();
		Assert.Equal("1,235", Object.FindObjectOfType<GoldDisplay>().GoldText.text);
		Animation effect = Object.FindObjectOfType<GoldEffect>().GetComponent<Animation>();
		Game.AddGold(5);
		Player.Frame(Step);
		Assert.False(effect.isPlaying);
		Game.AddGold(-10);
		Player.Frame(Step);
		Assert.True(effect.isPlaying);

		Graphic overlay = Object.FindObjectOfType<SortOrderOverrideCanvas>().GetComponentInChildren<Image>();
		Graphic plain = Object.FindObjectOfType<GoldDisplay>().GoldText;
		overlay.depth = 3;
		plain.depth = 3;
		Assert.Equal(103, overlay.realDepth());
		Assert.Equal(3, plain.realDepth());
		overlay.depth = -1;
		Assert.Equal(-1, overlay.realDepth());
	}
}

/*
 * Covers the HUD around the popups: ready marks on the toggles, the gold display and its effect,
 * the Home button, the sale banner, swipe paging between screens, and the screen-size scale. Drag
 * builds a touch gesture frame by frame: one Began frame, a pause, then one Moved frame. Each
 * frame clears the touches afterwards so a touch never carries into later frames. Several tests
 * relaunch with small profiles to put each offer just above or just below what it needs.
 */
using System.Linq;
using MelriLor.Core;
using MelriLor.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : SceneTest
{
	private static T Find<T>() where T : Component
	{
		// Returns the first active instance Unity finds, so each of these tests expects exactly
		// one relevant object in the scene.
		return Object.FindObjectOfType<T>();
	}

	private static bool Ready(string popup)
	{
		return ((DCToggle)Hud(popup)).ReadyEnabled;
	}

	private static bool[] ReadyMarks()
	{
		// The order of the result is AdBoost, Perks, Investors, Shop.
		return new[] { "AdBoost", "Perks", "Investors", "Shop" }.Select(Ready).ToArray();
	}

	private static Button AdBoostButton(string name)
	{
		return ButtonOf(PopupManager.Instance.Get("AdBoost"), name);
	}

	/// <summary>
	/// A finger down at from, still for a while, then moved to to and lifted.
	/// </summary>
	private static void Drag(Vector2 from, Vector2 to, float still = 0f)
	{
		Input.SetTouches(new Touch(TouchPhase.Began, from));
		Player.Frame(Step);
		// The lift is an empty touch set; no Ended touch is ever sent.
		Input.SetTouches();
		Run(still);
		Input.SetTouches(new Touch(TouchPhase.Moved, to));
		Player.Frame(Step);
		Input.SetTouches();
	}

	[Fact]
	public void BuyingAShopItemWithGoldLowersTheShownTotalAndPlaysTheGoldEffect()
	{
		RelaunchWith("{\"CurrentGoldTotal\":1234.6}");
		Text gold = Find<GoldDisplay>().GoldText;
		Animation effect = Find<GoldEffect>().GetComponent<Animation>();
		// 1234.6 is shown rounded with a thousands separator; after a 10-gold purchase, 1224.6
		// shows as "1,225".
		Assert.Equal("1,235", gold.text);
		Assert.False(effect.isPlaying);

		Click(Hud("Shop"));
		Click(((DCListObjectController)ShopManager.Instance.listController.Items[0]).PurchaseButton);
		Assert.Equal("1,225", gold.text);
		Assert.True(effect.isPlaying);
	}

	[Fact]
	public void EachHudToggleIsMarkedReadyWhileItsOfferCanBeTaken()
	{
		Run(1f);
		// In the default profile, after one second only the Investors toggle is ready.
		Assert.Equal(new[] { false, false, true, false }, ReadyMarks());

		RelaunchWith("{\"CurrentCashTotal\":90,\"CurrentGoldTotal\":10,\"InvestorData\":{\"CurrentInvestorTotal\":39}}");
		Run(0.5f);
		Assert.Equal(new[] { false, false, false, true }, ReadyMarks());
		Click(Hud("AdBoost"));
		Click(AdBoostButton("Close"));
		Run(1f);
		// After the AdBoost popup has been opened and closed and one second has passed, AdBoost
		// and Perks are ready as well.
		Assert.Equal(new[] { true, true, false, true }, ReadyMarks());
		Click(Hud("AdBoost"));
		Click(AdBoostButton("SpinButton"));
		Run(6.5f);
		// A spin that has been used clears the AdBoost ready mark.
		Assert.False(Ready("AdBoost"));

		RelaunchWith("{\"InvestorData\":{\"CurrentInvestorTotal\":40}}");
		Run(0.5f);
		// 40 mutants is enough to mark Investors ready, where 39 was not.
		Assert.True(Ready("Investors"));
	}

	[Fact]
	public void HomeClosesTheOpenPopupAndScrollsTheCasinosToTheTop()
	{
		SproingyScrollRect[] scrolls = CasinoManager.Instance.casinoControllers.Select(casino => casino.GetComponentInChildren<SproingyScrollRect>()).ToArray();
		Click(Hud("Perks"));
		// Opening Perks must leave every casino scrolled away from the top (1), so the reset done
		// by Home can be observed.
		Assert.All(scrolls, scroll => Assert.NotEqual(1f, scroll.verticalNormalizedPosition));

		Click(Find<HomeButton>().GetComponent<Button>());
		Assert.False(Hud("Perks").isOn);
		Assert.False(PopupManager.Instance.Get("Perks").IsOpen);
		Assert.All(scrolls, scroll => Assert.Equal(1f, scroll.verticalNormalizedPosition));
	}

	[Fact]
	public void TheOfferBannerShowsDuringASaleAndPulsesWithTheReadyMarkWhileTheShopIsClosed()
	{
		RelaunchWith("{\"CurrentGoldTotal\":10}");
		Run(0.5f);
		DCToggle shop = (DCToggle)Hud("Shop");
		GameObject banner = shop.GetComponent<ShopButtonBanner>().OfferBanner;
		Animation pulse = banner.GetComponent<Animation>();
		Assert.False(banner.activeSelf);

		SaleInformation sale = new SaleInformation("spring");
		Singleton<StoreManager>.Instance.StartSale(sale);
		Run(0.3f);
		Assert.True(pulse.isPlaying);
		// The offer pulse is kept in step with the ready pulse.
		Assert.Equal(shop.m_readyAnimation["ready_pulse"].time, pulse["offer_pulse"].time);
		Click(shop);
		Assert.True(banner.activeSelf);
		// While the shop is open the banner stays visible but does not pulse; closing the shop
		// resumes the pulse.
		Assert.False(pulse.isPlaying);
		Click(shop);
		Assert.True(pulse.isPlaying);

		Singleton<StoreManager>.Instance.EndSale(sale);
		Assert.False(banner.activeSelf);
	}

	[Fact]
	public void AHorizontalDragPagesTheScreensButSteepShortOrSlowDragsAndDragsOverTheWheelDoNot()
	{
		ItemScrollAnimation screens = Game.arrowSelector.Screens;
		// A 400 px leftward swipe with 50 px of rise pages forward; input stays blocked for the
		// slide, which ends at x = -1080.
		Drag(new Vector2(800f, 900f), new Vector2(400f, 950f));
		Assert.True(Game._clickerUIController.InputBlocker.activeSelf);
		Assert.False(screens.transform.GetChild(1).gameObject.activeSelf);
		Run(0.5f);
		Assert.True(screens.transform.GetChild(1).gameObject.activeSelf);
		Assert.False(screens.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(-1080f, screens.transform.localPosition.x);
		Assert.False(Game._clickerUIController.InputBlocker.activeSelf);

		// These drags must all be rejected: steep (300 across, 300 up), short (150 px), slow (held
		// 3.1 s), and one made while the AdBoost wheel is open.
		Drag(new Vector2(800f, 900f), new Vector2(500f, 1200f));
		Drag(new Vector2(800f, 900f), new Vector2(650f, 900f));
		Drag(new Vector2(800f, 900f), new Vector2(300f, 900f), 3.1f);
		Click(Hud("AdBoost"));
		Drag(new Vector2(800f, 900f), new Vector2(300f, 900f));
		Click(AdBoostButton("Close"));
		Assert.Equal(1, screens.CurrentIndex);

		// A 400 px swipe to the right pages back to screen 0.
		Drag(new Vector2(300f, 900f), new Vector2(700f, 900f));
		Assert.Equal(0, screens.CurrentIndex);
	}

	[Fact]
	public void TheHumanCountNamesOneHuman()
	{
		Assert.Equal("1 Human", Find<HumanCountAttaboy>().GetComponent<Text>().text);
	}

	[Fact]
	public void TheHudScaleFollowsTheScreenSize()
	{
		Screen.width = 2160;
		Screen.height = 3840;
		Player.Frame(Step);
		// Both sides are twice the reference of 1080 by 1920, so the scale factor is 2 and the
		// inverse scale is 0.5.
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), Find<InverseScaleTransform>().transform.localScale);

		// Twice the reference width at the reference height: the scaler's log blend gives 1/sqrt(2).
		Screen.height = 1920;
		Player.Frame(Step);
		Assert.Equal(0.70711f, Find<InverseScaleTransform>().transform.localScale.x, 5);
	}

	[Fact]
	public void TheBackgroundUVsScrollWithTheFixedFrames()
	{
		Run(0.9f);
		AnimateUV background = Find<AnimateUV>();
		// The UV offset equals rate.x * speed * Time.time, with a tolerance of 1e-9.
		Assert.Equal(background.uvAnimationRate.x * background.speed * Time.time, background.xTexture.uvRect.x, 1e-9f);
	}

	[Fact]
	public void TheOverlayCanvasOffsetsTheDepthOfItsGraphicsOnly()
	{
		Graphic overlay = Find<SortOrderOverrideCanvas>().GetComponentInChildren<Image>();
		Graphic plain = Find<GoldDisplay>().GoldText;
		// Graphics under the override canvas get its depth added to their own; other graphics keep
		// their own depth.
		Assert.Equal(Find<SortOrderOverrideCanvas>().depth + overlay.depth, overlay.realDepth());
		Assert.Equal(plain.depth, plain.realDepth());
	}
}

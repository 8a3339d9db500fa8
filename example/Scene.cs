/*
 * Builds the whole game scene from code as a GameObject tree, wires every serialized reference by
 * hand and returns the root from Build. Small helpers layer on one another: Make creates and
 * parents an object, Ui adds a RectTransform ahead of the other components, Add and UiAdd return
 * the new component, and Hidden deactivates the result. Build fills in the managers, audio,
 * oddballs, rooms, HUD, popups and social sharing in turn, then hands the present and particle
 * templates to the fairie manager before activating the root. The template makers (Cell, Row,
 * Apocalypse, Present, Particle) parent their objects under s_prefabs, so they only work after
 * Build has set it. Placeholder assets are 4x4 textures, audio clips of fixed length, and
 * animation clips that carry only a name, a length and events.
 */
using System;
using System.Collections.Generic;
using ClickerGame;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game's scene: what Unity would load. Everything is built under an
/// inactive root, so every serialized field is set before the first Awake; the prefabs are blank
/// placeholders kept under an inactive holder.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Number of rooms built in each casino by BuildRooms. It also sets the stride of the running
	/// room index that picks each room's topic and income.
	/// </summary>
	public const int RoomsPerCasino = 3;

	/// <summary>
	/// Set at the start of Build and used by every template maker as the parent. Templates under it
	/// never wake, because this holder stays inactive after the root is activated.
	/// </summary>
	private static Transform s_prefabs;

	/// <summary>
	/// The build order matters: the root is inactive while it is wired, the game controller comes
	/// first, the rooms and HUD precede the popups, and the fairie templates need the prefab
	/// holder. Only the final SetActive wakes the tree.
	/// </summary>
	public static GameObject Build()
	{
		GameObject root = new GameObject("Scene");
		// Keeping the root inactive defers Awake and OnEnable on everything created below it until
		// the references are filled in.
		root.SetActive(false);
		s_prefabs = Make("Prefabs", root.transform).transform;
		// This holder stays inactive even after the root is turned on, so templates parked here
		// are never woken as live objects.
		s_prefabs.gameObject.SetActive(false);

		// Created first: its Start loads the game data and the profile before anything reads them.
		ClickerGameController game = Make("Game", root.transform, typeof(ClickerGameController)).GetComponent<ClickerGameController>();

		// All managers sit under one parent object. Several of them are kept in locals because
		// later steps assign their fields.
		Transform managers = Make("Managers", root.transform).transform;
		Add<SettingsManager>("SettingsManager", managers);
		Add<LocalizationManager>("LocalizationManager", managers);
		SoundManager sound = Add<SoundManager>("SoundManager", managers);
		MusicManager music = Add<MusicManager>("MusicManager", managers);
		Add<TutorialManager>("TutorialManager", managers);
		Add<Achievements.AchievementManager>("AchievementManager", managers);
		Add<AdBoostManager>("AdBoostManager", managers);
		Add<AdBoostVideoCacher>("AdBoostVideoCacher", managers);
		Add<AdvertisingManager>("AdvertisingManager", managers);
		Add<ClickerAnalytics>("ClickerAnalytics", managers);
		Add<PermissionsManager>("PermissionsManager", managers);
		Add<MelriLor.Store.StoreManager>("StoreManager", managers);
		Add<TIRPCubedManager>("TIRPCubedManager", managers);
		Add<TIRPCubedDemo>("TIRPCubedDemo", managers);
		Add<FriendCapsuleManager>("FriendCapsuleManager", managers);
		InvestorManager investors = Add<InvestorManager>("InvestorManager", managers);
		UpgradesManager upgrades = Add<UpgradesManager>("UpgradesManager", managers);
		ShopManager shop = Add<ShopManager>("ShopManager", managers);
		LevelUpObjectManager levels = Add<LevelUpObjectManager>("LevelUpObjectManager", managers);
		CasinoManager casinos = Add<CasinoManager>("CasinoManager", managers);
		FairieManager fairies = Add<FairieManager>("FairieManager", managers);
		CharacterPool pool = Add<CharacterPool>("CharacterPool", managers);

		// Every ClickerSound value gets a blank 2-second clip named after it, so the sound manager
		// has an entry for each enum member.
		List<ClickerSound> sounds = new List<ClickerSound>((ClickerSound[])Enum.GetValues(typeof(ClickerSound)));
		sound.Clips = sounds.ConvertAll(s => new SoundManager.SoundClip { Sound = s, Clip = AudioClip.Create(s.ToString(), 2f) }).ToArray();
		List<MusicTrackType> tracks = new List<MusicTrackType>((MusicTrackType[])Enum.GetValues(typeof(MusicTrackType)));
		// MusicTrackType.None gets no clip. Each other track gets a blank 60-second clip named
		// after it.
		tracks.Remove(MusicTrackType.None);
		music.Tracks = tracks.ConvertAll(t => new MusicManager.MusicTrack { Type = t, Clip = AudioClip.Create(t.ToString(), 60f) }).ToArray();

		BuildOddballs(root.transform);
		// Three room character definitions: the first two use environment 0 and the third uses
		// environment 1.
		pool.Definitions = new RoomCharacterDefinition[] { RoomCharacter("env01_room01_locator01", 0), RoomCharacter("env01_room02_locator01", 0), RoomCharacter("env02_room01_locator01", 1) };

		Transform canvas = Ui("Canvas", root.transform, typeof(Canvas), typeof(CanvasGroup), typeof(CanvasScaler)).transform;
		CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
		// The canvas is scaled against a 1080 by 1920 portrait reference. A match value of 0.5
		// weighs width and height equally.
		scaler.referenceResolution = new Vector2(1080f, 1920f);
		scaler.matchWidthOrHeight = 0.5f;
		// A screen-space camera canvas: the particle texts are kept on screen through its camera.
		canvas.GetComponent<Canvas>().worldCamera = Add<Camera>("Camera", root.transform);

		// The rooms are built before the HUD and popups, so they come first among the canvas
		// children.
		BuildRooms(canvas, levels, casinos);
		ClickerUIController ui = BuildHud(canvas, game);
		BuildPopups(canvas, investors, upgrades, shop);
		BuildSocialShare(canvas);

		// Two ordinary present templates plus a drone template built from the IVIPresent subclass.
		// The particle templates are plain objects with a Text child.
		fairies.PresentTemplates = new GameObject[] { Present<FairiePresent>("Present"), Present<FairiePresent>("PresentAlt") };
		fairies.IviTemplate = Present<IVIPresent>("Drone");
		fairies.ParticleTemplates = new GameObject[] { Particle("CashParticle"), Particle("SharesParticle"), Particle("GoldParticle"), Particle("VideoParticle") };

		// Wakes the built tree in one go. The prefab holder and every object made with Hidden stay
		// inactive.
		root.SetActive(true);
		// The tanks screen wakes with the scene so that its listeners are on the social manager
		// before that manager's Start, then it is hidden until opened.
		PopupManager.Instance.Get("Tanks").gameObject.SetActive(false);
		return root;
	}

	/// <summary>
	/// Creates a named object and adds the given component types in order. SetParent's second
	/// argument false keeps the new object's local transform instead of preserving its world
	/// position.
	/// </summary>
	private static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>
	/// UI objects get a RectTransform before any of the requested components are added.
	/// </summary>
	private static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		GameObject go = Make(name, parent, typeof(RectTransform));
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>
	/// Returns the T component from a new plain child object with the given name.
	/// </summary>
	private static T Add<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// Same as Add, but on a UI object that has a RectTransform.
	/// </summary>
	private static T UiAdd<T>(string name, Transform parent) where T : Component
	{
		return Ui(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// Deactivated right after creation, so the object stays off when the root is activated until
	/// something shows it.
	/// </summary>
	private static GameObject Hidden(string name, Transform parent, params Type[] components)
	{
		GameObject go = Ui(name, parent, components);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Each sprite is backed by its own blank 4x4 texture covering the whole texture, with its
	/// pivot at Vector2.zero.
	/// </summary>
	private static Sprite MakeSprite(string name)
	{
		Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	/// <summary>
	/// An empty clip that carries only its name and length. Events are attached with On.
	/// </summary>
	private static AnimationClip Clip(string name, float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	/// <summary>
	/// Gives the clip an event calling functionName at that time.
	/// </summary>
	private static AnimationClip On(AnimationClip clip, float time, string functionName)
	{
		clip.AddEvent(new AnimationEvent { time = time, functionName = functionName });
		// Returns the same clip, so calls can nest, as in On(On(clip, 0f, a), 2f, b).
		return clip;
	}

	/// <summary>
	/// Reuses an Animation already on the object and registers each clip under its own name. The
	/// first clip becomes the default, so at least one clip is needed or clips[0] throws.
	/// </summary>
	private static Animation Animated(GameObject go, params AnimationClip[] clips)
	{
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (AnimationClip clip in clips)
		{
			animation.AddClip(clip, clip.name);
		}
		animation.clip = clips[0];
		return animation;
	}

	/// <summary>
	/// The popup object starts hidden. If one of the listed components already provides a Popup,
	/// that one is returned; otherwise a Popup is added.
	/// </summary>
	private static Popup MakePopup(string name, Transform parent, params Type[] components)
	{
		GameObject go = Hidden(name, parent, components);
		return go.GetComponent<Popup>() ?? go.AddComponent<Popup>();
	}

	/// <summary>
	/// Registers the action as a persistent listener of the click event. The shop banner below uses
	/// the runtime AddListener instead.
	/// </summary>
	private static void OnClick(Button button, UnityAction action)
	{
		button.onClick.AddPersistentListener(action);
	}

	/// <summary>
	/// Creates a list controller with a fixed cell count, a cell template and a Content child that
	/// holds any extra components the caller passes.
	/// </summary>
	private static DCListController List(string name, Transform parent, int cells, GameObject cellTemplate, params Type[] contentComponents)
	{
		DCListController list = UiAdd<DCListController>(name, parent);
		list.CellCount = cells;
		list.CellTemplate = cellTemplate;
		list.Content = Ui("Content", list.transform, contentComponents).transform;
		return list;
	}

	/// <summary>
	/// The template is parked under the prefab holder. The controller type is cast to
	/// DCListObjectController, so it must be that class or derive from it, otherwise the cast
	/// throws.
	/// </summary>
	private static GameObject Cell(string name, Type controller)
	{
		GameObject cell = Ui(name, s_prefabs, controller);
		DCListObjectController cellController = (DCListObjectController)cell.GetComponent(controller);
		cellController.NameText = UiAdd<Text>("Name", cell.transform);
		cellController.PriceText = UiAdd<Text>("Price", cell.transform);
		cellController.IconImage = UiAdd<Image>("Icon", cell.transform);
		cellController.PurchaseButton = UiAdd<Button>("Buy", cell.transform);
		return cell;
	}

	private static void BuildOddballs(Transform root)
	{
		// Both oddball components sit on one object. The resource library found on it receives
		// three character definitions.
		GameObject oddballs = Make("Oddballs", root, typeof(OddballManager), typeof(OddballSocialManager));
		oddballs.GetComponent<OddballResourceLibrary>().OddballDefinitions = new Character[] { MakeCharacter("Gerald"), MakeCharacter("Mabel"), MakeCharacter("Spike") };

		// The rig template has three sprite nodes, Head, Body and Hat, in that order.
		GameObject rig = Make("OddballRig", s_prefabs, typeof(CharacterBuilder), typeof(CharacterAnimation), typeof(CharacterAudio));
		rig.GetComponent<CharacterBuilder>().Nodes = new Transform[] { Make("Head", rig.transform, typeof(SpriteRenderer)).transform, Make("Body", rig.transform, typeof(SpriteRenderer)).transform, Make("Hat", rig.transform, typeof(SpriteRenderer)).transform };
		rig.GetComponent<CharacterAnimation>().DefaultClip = Clip("oddball_idle", 1f);
		// The rig is stored in Resources under CharacterBuilder.OddballRigAsset, so it is reached
		// by that key rather than by a field.
		Resources.Add(CharacterBuilder.OddballRigAsset, rig);
	}

	private static Character MakeCharacter(string name)
	{
		Character character = ScriptableObject.CreateInstance<Character>();
		character.name = name;
		// Each character defines only a head and a body, and their Node values match the rig's
		// Head and Body node names. The Hat node gets no sprite.
		character.Definitions = new Character.CharacterDefinition[]
		{
			new Character.CharacterDefinition { Name = name, Node = "Head", Sprite = MakeSprite(name + "_head") },
			new Character.CharacterDefinition { Name = name + "_body", Node = "Body", Sprite = MakeSprite(name + "_body") },
		};
		// The idle clip is zero length and has no events.
		character.Animation = Clip(name + "_idle", 0f);
		return character;
	}

	/// <summary>
	/// A room character definition carries only its asset name and environment index.
	/// </summary>
	private static RoomCharacterDefinition RoomCharacter(string name, int environment)
	{
		RoomCharacterDefinition definition = ScriptableObject.CreateInstance<RoomCharacterDefinition>();
		definition.name = name;
		definition.Environment = environment;
		return definition;
	}

	private static void BuildRooms(Transform canvas, LevelUpObjectManager levels, CasinoManager casinos)
	{
		// Topics are taken in enum order and cycled across all rooms.
		ClickerConstants.TopicType[] topics = (ClickerConstants.TopicType[])Enum.GetValues(typeof(ClickerConstants.TopicType));
		// Two casinos are built. Each casino's Sector index equals its loop index c.
		for (int c = 0; c < 2; ++c)
		{
			GameObject casino = Ui("Casino" + c, canvas, typeof(CasinoController), typeof(Sector));
			Sector sector = casino.GetComponent<Sector>();
			sector.SectorIndex = c;
			sector.PresentLocator = Ui("PresentLocator", casino.transform).transform;
			sector.IviLocator = Ui("IviLocator", casino.transform).transform;
			sector.PresentParticlesContainer = Ui("Particles", casino.transform).transform;
			Ui("Scroll", casino.transform, typeof(SproingyScrollRect));
			// Casinos are added in build order, so the list index matches SectorIndex.
			casinos.casinoControllers.Add(casino.GetComponent<CasinoController>());

			for (int r = 0; r < RoomsPerCasino; ++r)
			{
				GameObject room = Ui("Room" + c + r, casino.transform, typeof(LevelupObjectController), typeof(Room));
				LevelupObjectController controller = room.GetComponent<LevelupObjectController>();
				// The running room index is c * RoomsPerCasino + r, taken modulo the topic count.
				// For example, casino 1 room 2 gives index 5.
				controller.ItemTopic = topics[(c * RoomsPerCasino + r) % topics.Length];
				// Income grows by 10 per room: casino 0 room 0 earns 10, and casino 1 room 2 earns
				// 10 * 6 = 60.
				controller.BaseIncomePerSecond = 10 * (c * RoomsPerCasino + r + 1);
				// Only the very first room of the first casino starts purchased.
				controller.IsPurchased = c == 0 && r == 0;
				controller.IncomeText = UiAdd<Text>("Income", room.transform);
				room.GetComponent<Room>().Sector = sector;
				Ui("Oddball", room.transform, typeof(RoomOddball));
				// Controllers are added casino by casino, six in all with the default
				// RoomsPerCasino.
				levels.Controllers.Add(controller);
			}
		}
	}

	private static ClickerUIController BuildHud(Transform canvas, ClickerGameController game)
	{
		// The HUD controller is handed to the game controller directly, and the screen mask and
		// input blocker start hidden.
		ClickerUIController ui = UiAdd<ClickerUIController>("HUD", canvas);
		game._clickerUIController = ui;
		ui.ScreenMask = Hidden("ScreenMask", ui.transform);
		ui.InputBlocker = Hidden("InputBlocker", ui.transform);

		// Array order matters: index 3 is the shop launcher, which the banner code below relies
		// on. Tanks and Credits pass no ready type, so they get no HUDButtonReadyState.
		ui.Buttons = new PopupLauncher[]
		{
			Launcher<PopupLauncher>("InvestorsButton", ui.transform, "Investors", ClickerGameController.GameState.Doomsday, HUDButtonReadyState.ReadyTypes.Mutants),
			Launcher<AdBoostPopupLauncher>("AdBoostButton", ui.transform, "AdBoost", ClickerGameController.GameState.Wheel, HUDButtonReadyState.ReadyTypes.AdBoost),
			Launcher<PopupLauncher>("PerksButton", ui.transform, "Perks", ClickerGameController.GameState.Main, HUDButtonReadyState.ReadyTypes.RoomUpgrades),
			Launcher<PopupLauncher>("ShopButton", ui.transform, "Shop", ClickerGameController.GameState.Main, HUDButtonReadyState.ReadyTypes.GoldBoosts),
			Launcher<PopupLauncher>("TanksButton", ui.transform, "Tanks", ClickerGameController.GameState.Main, null),
			Launcher<PopupLauncher>("CreditsButton", ui.transform, "Credits", ClickerGameController.GameState.Main, null),
		};

		// The cast holds because Launcher always assigns a DCToggle as the button.
		ShopButtonBanner banner = ui.Buttons[3].gameObject.AddComponent<ShopButtonBanner>();
		banner.toggle = (DCToggle)ui.Buttons[3].Button;
		banner.OfferBanner = Hidden("OfferBanner", ui.Buttons[3].transform);
		Animated(banner.OfferBanner, Clip("offer_pulse", 0f));
		foreach (PopupLauncher launcher in ui.Buttons)
		{
			// Any launcher toggle changing, on or off, calls the banner's OnButtonsPressed. The
			// toggle's new value is ignored.
			launcher.Button.onValueChanged.AddListener(isOn => banner.OnButtonsPressed());
		}

		// The gold display and its text are sibling objects under the HUD.
		UiAdd<GoldDisplay>("Gold", ui.transform).GoldText = UiAdd<Text>("GoldText", ui.transform);
		GameObject goldEffect = Ui("GoldEffect", ui.transform, typeof(GoldEffect));
		// The gold effect plays a 1-second clip and owns a single spark object.
		Animated(goldEffect, Clip("gold_spent", 1f));
		goldEffect.GetComponent<GoldEffect>().ParticleObjects = new GameObject[] { Ui("GoldSparks", goldEffect.transform) };

		HomeButton home = UiAdd<HomeButton>("HomeButton", ui.transform);
		// The home button gets a Button of its own wired to OnHomePressed.
		OnClick(home.gameObject.AddComponent<Button>(), home.OnHomePressed);
		UiAdd<HumanCountAttaboy>("HumanCount", ui.transform);
		UiAdd<SwipeGesture>("Swipe", ui.transform);
		// The cast holds because the canvas was built with Ui and so has a RectTransform.
		UiAdd<InverseScaleTransform>("InverseScale", ui.transform).Canvas = (RectTransform)canvas;
		GameObject uv = Ui("Background", ui.transform, typeof(UITexture), typeof(AnimateUV));
		// AnimateUV is pointed at the UITexture on the same background object.
		uv.GetComponent<AnimateUV>().xTexture = uv.GetComponent<UITexture>();

		GameObject overlay = Ui("Overlay", canvas, typeof(Canvas), typeof(SortOrderOverrideCanvas));
		// A nested canvas whose sort order override is set to depth 100.
		overlay.GetComponent<SortOrderOverrideCanvas>().depth = 100;
		UiAdd<Image>("OverlayImage", overlay.transform);

		GameObject screens = Ui("Screens", ui.transform, typeof(ItemScrollAnimation));
		// The spacing equals the 1080 reference width, one screen width between screens.
		screens.GetComponent<StaticLinearLayout>().Spacing = 1080f;
		ItemScrollAnimation scroll = screens.GetComponent<ItemScrollAnimation>();
		scroll.MaxTime = 0.5f;
		scroll.Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		scroll.OnAnimationComplete = new UnityEvent();
		// Both directional clips last 0.5 s and call SwapScreens halfway, at 0.25 s. MaxTime is
		// also 0.5 s.
		scroll.ScreenAnimation = Animated(screens, On(Clip("screen_right_to_left", 0.5f), 0.25f, "SwapScreens"), On(Clip("screen_left_to_right", 0.5f), 0.25f, "SwapScreens"));
		for (int i = 0; i < 3; ++i)
		{
			// Three screens are created and only Screen0 starts active.
			Ui("Screen" + i, screens.transform).SetActive(i == 0);
		}
		ArrowSelector arrows = UiAdd<ArrowSelector>("Arrows", ui.transform);
		arrows.Screens = scroll;
		// The arrow selector drives the screen scroll and is also handed to the game controller.
		game.arrowSelector = arrows;
		return ui;
	}

	private static PopupLauncher Launcher<T>(string name, Transform parent, string popupName, ClickerGameController.GameState state, HUDButtonReadyState.ReadyTypes? ready) where T : PopupLauncher
	{
		// Each launcher is a DCToggle with a ready pulse and two hidden marks.
		GameObject go = Ui(name, parent, typeof(DCToggle));
		DCToggle toggle = go.GetComponent<DCToggle>();
		toggle.m_readyAnimation = Animated(Ui("Ready", go.transform), Clip("ready_pulse", 0f));
		toggle.m_readyMark = Hidden("ReadyMark", go.transform);
		toggle.m_DisabledOff = Hidden("DisabledOff", go.transform);
		if (ready.HasValue)
		{
			// The ready-state component is added only when a ready type is given.
			go.AddComponent<HUDButtonReadyState>().ReadyType = ready.Value;
		}
		T launcher = go.AddComponent<T>();
		launcher.Button = toggle;
		// The popup names equal the names of the popup objects built in BuildPopups and
		// BuildDoomsday, for example "Investors" for the doomsday screen.
		launcher.PopupName = popupName;
		launcher.PopupState = state;
		return launcher;
	}

	private static void BuildPopups(Transform canvas, InvestorManager investors, UpgradesManager upgrades, ShopManager shop)
	{
		// Every popup is a child of this object, which also carries the doomsday preloader.
		Transform popups = Ui("Popups", canvas, typeof(DoomsdayScreenPreloader)).transform;

		Popup adBoost = MakePopup("AdBoost", popups, typeof(AdBoostController), typeof(PressureGauge));
		AdBoostController boost = adBoost.GetComponent<AdBoostController>();
		boost.Popup = adBoost;
		boost.WatchAdText = UiAdd<Text>("WatchAdText", adBoost.transform);
		boost.NoVideoText = UiAdd<Text>("NoVideoText", adBoost.transform);
		DCButton watch = UiAdd<DCButton>("WatchAdButton", adBoost.transform);
		watch.m_callToAction = Hidden("CallToAction", watch.transform);
		boost.WatchAdButton = watch;
		boost.SpinButton = UiAdd<Button>("SpinButton", adBoost.transform);
		boost.LoadingBar = Ui("LoadingBar", adBoost.transform);
		boost.PressureGauge = adBoost.GetComponent<PressureGauge>();
		// Four multiplier zones with weights 50, 30, 15 and 5, which add up to 100.
		boost.PressureGauge.Zones = new PressureGauge.Zone[]
		{
			new PressureGauge.Zone { Multiplier = 2, Weight = 50f },
			new PressureGauge.Zone { Multiplier = 3, Weight = 30f },
			new PressureGauge.Zone { Multiplier = 5, Weight = 15f },
			new PressureGauge.Zone { Multiplier = 10, Weight = 5f },
		};
		OnClick(boost.WatchAdButton, boost.OnWatchAdClicked);
		OnClick(boost.SpinButton, boost.OnSpinClicked);
		OnClick(UiAdd<Button>("Close", adBoost.transform), boost.OnCloseClicked);

		// The doomsday popup is built second, right after the ad boost.
		BuildDoomsday(popups, investors);

		Popup credits = MakePopup("Credits", popups, typeof(Credits));
		Credits roll = credits.GetComponent<Credits>();
		RectTransform content = (RectTransform)Ui("Content", credits.transform).transform;
		// The credits content is 1080 wide, matching the reference width, and 2000 tall.
		content.sizeDelta = new Vector2(1080f, 2000f);
		credits.GetComponent<ScrollRect>().content = content;
		roll.ScrollSpeed = 50f;
		roll.Localize = true;
		roll.ResetOnEnable = true;
		// Each credits row prefab is a template holding a single Text child.
		roll.TitlePrefab = Row("CreditsTitle");
		roll.EntryPrefab = Row("CreditsEntry");
		roll.CopyrightPrefab = Row("CreditsCopyright");
		roll.SpacePrefab = Row("CreditsSpace");
		roll.HeaderPrefab = Row("CreditsHeader");
		roll.FooterPrefab = Row("CreditsFooter");

		// Built active: see Build.
		GameObject tanksObject = Ui("Tanks", popups, typeof(Popup), typeof(TanksController));
		TanksController tanks = tanksObject.GetComponent<TanksController>();
		tanks.ConnectNowButton = Ui("ConnectNow", tanksObject.transform, typeof(Button));
		// Both arrays are sized by FriendCapsuleManager.MaxNumFriends. Because they have equal
		// length, the loop over NamePlates fills both.
		tanks.Addbuttons = new GameObject[FriendCapsuleManager.MaxNumFriends];
		tanks.NamePlates = new GameObject[FriendCapsuleManager.MaxNumFriends];
		for (int i = 0; i < tanks.NamePlates.Length; ++i)
		{
			tanks.Addbuttons[i] = Ui("Add" + i, tanksObject.transform, typeof(Button));
			// Every add slot calls the same OnInviteClicked.
			OnClick(tanks.Addbuttons[i].GetComponent<Button>(), tanks.OnInviteClicked);
			tanks.NamePlates[i] = Ui("NamePlate" + i, tanksObject.transform);
			UiAdd<Text>("Name", tanks.NamePlates[i].transform);
			UiAdd<Image>("Icon", tanks.NamePlates[i].transform);
		}
		OnClick(tanks.ConnectNowButton.GetComponent<Button>(), tanks.OnFBConnectClicked);

		Popup perks = MakePopup("Perks", popups, typeof(RoomPerksController));
		RoomPerksController perksController = perks.GetComponent<RoomPerksController>();
		perksController.PerksContainer = Ui("PerksContainer", perks.transform);
		perksController.AllPerksPurchaseContainer = Ui("AllPurchased", perks.transform);
		// The upgrade list sits inside the perks container and has three cells.
		upgrades.listController = List("UpgradeList", perksController.PerksContainer.transform, 3, Cell("UpgradeCell", typeof(DCListObjectController)));

		// The shop popup is made inline with no extra components and holds a two-cell list.
		shop.listController = List("ShopList", MakePopup("Shop", popups).transform, 2, Cell("ShopCell", typeof(DCListObjectController)));

		Popup dialog = MakePopup("Dialog", popups, typeof(PopupDialog));
		PopupDialog dialogController = dialog.GetComponent<PopupDialog>();
		dialogController.Title = UiAdd<Text>("Title", dialog.transform);
		dialogController.Description = UiAdd<Text>("Description", dialog.transform);
		dialogController.Sections = UiAdd<Text>("Sections", dialog.transform);
		// Yes and No are wired to the dialog's own handlers.
		OnClick(UiAdd<Button>("Yes", dialog.transform), dialogController.OnYesClicked);
		OnClick(UiAdd<Button>("No", dialog.transform), dialogController.OnNoClicked);

		Popup message = MakePopup("Message", popups, typeof(MessagePopup));
		MessagePopup messageController = message.GetComponent<MessagePopup>();
		messageController.Title = UiAdd<Text>("Title", message.transform);
		messageController.Message = UiAdd<Text>("Message", message.transform);
		OnClick(UiAdd<Button>("Ok", message.transform), messageController.OnOkClicked);

		// IviPopup wakes with the scene (its Instance is set in Awake); its popup starts hidden.
		IviPopup drone = UiAdd<IviPopup>("DronePopup", popups);
		// The drone popup is a hidden child of the IviPopup object, so it can stay off while its
		// parent is active.
		drone.Popup = MakePopup("Drone", drone.transform);
		OnClick(UiAdd<Button>("Watch", drone.Popup.transform), drone.OnWatchClicked);
		OnClick(UiAdd<Button>("Close", drone.Popup.transform), drone.OnCloseClicked);
	}

	private static void BuildDoomsday(Transform popups, InvestorManager investors)
	{
		// The doomsday screen is the "Investors" popup, driven by an Animator.
		Popup popup = MakePopup("Investors", popups, typeof(DoomsdayScreenController), typeof(Animator));
		DoomsdayScreenController doomsday = popup.GetComponent<DoomsdayScreenController>();
		Transform screen = popup.transform;
		doomsday.Popup = popup;
		doomsday.Animator = popup.GetComponent<Animator>();
		// Its Animator uses the state machine built by DoomsdayController.
		doomsday.Animator.runtimeAnimatorController = DoomsdayController();
		doomsday.InputShield = UiAdd<CanvasGroup>("InputShield", screen);
		doomsday.TutorialNodes = new GameObject[] { Ui("TutorialNode", screen) };
		doomsday.NonTutorialNodes = new GameObject[] { Ui("NonTutorialNode", screen) };
		doomsday.TutorialBackgroundNodes = new GameObject[] { Ui("TutorialBackground", screen) };
		doomsday.NonTutorialBackgroundNodes = new GameObject[] { Ui("Background", screen) };
		doomsday.ApocalypseLocator = Ui("ApocalypseLocator", screen).transform;
		doomsday.MutationHeader = UiAdd<Text>("MutationHeader", screen);
		doomsday.MutationBonus = UiAdd<Text>("MutationBonus", screen);
		doomsday.ApocalypseWarning = UiAdd<Text>("ApocalypseWarning", screen);
		doomsday.DetonationGain = UiAdd<Text>("DetonationGain", screen);
		doomsday.DetonationGainAttaboy = UiAdd<Text>("DetonationGainAttaboy", screen);
		OnClick(UiAdd<Button>("RedButton", screen), doomsday.OnRedButtonClicked);
		// Sell Shares is wired to the investor manager, not to the doomsday screen.
		OnClick(UiAdd<Button>("SellShares", screen), investors.OnSellShares);

		// The template without a share entry reuses the nuke sound.
		doomsday.NUFApocalypseTemplate = Apocalypse("ApocalypseNUF", ClickerSound.nuke);
		ClickerSound[] disasters = { ClickerSound.nuke, ClickerSound.tsunami, ClickerSound.volcano, ClickerSound.meteor };
		doomsday.ApocalypseTemplates = new DoomsdayScreenController.DoomsdayData[disasters.Length];
		for (int i = 0; i < disasters.Length; ++i)
		{
			doomsday.ApocalypseTemplates[i] = new DoomsdayScreenController.DoomsdayData
			{
				Template = Apocalypse("Apocalypse_" + disasters[i], disasters[i]),
				ShareData = ShareData("Share_" + disasters[i], "Social_" + disasters[i], true),
				MinNumResetsRequired = i < 3 ? 0 : 3,
			};
		}

		// The share panel starts hidden inside the doomsday screen.
		GameObject panelObject = Hidden("SharePanel", screen, typeof(SocialSharePanel));
		SocialSharePanel panel = panelObject.GetComponent<SocialSharePanel>();
		panel.DoomsdayCountText = UiAdd<Text>("DoomsdayCount", panelObject.transform);
		panel.MutantCountText = UiAdd<Text>("MutantCount", panelObject.transform);
		panel.BackgroundLayer = UiAdd<Image>("Background", panelObject.transform);
		panel.ApocalypseBehindLayer = UiAdd<Image>("ApocalypseBehind", panelObject.transform);
		panel.EnvironmentLayer = UiAdd<Image>("Environment", panelObject.transform);
		panel.ApocalypseLayer = UiAdd<Image>("Apocalypse", panelObject.transform);
		// Environment entries carry only an environment layer and no social text.
		panel.Environments = new List<SocialShareData> { ShareData("Environment_Vegas", null, false), ShareData("Environment_Garage", null, false) };
		OnClick(UiAdd<Button>("Share", panelObject.transform), panel.Share);
		doomsday.SharePanel = panel;

		// The investor list's Content holds the image database, and its cell template uses the
		// investor controller.
		DCListController list = List("InvestorList", screen, 3, Cell("InvestorCell", typeof(DCInvestorObjectController)), typeof(InvestorImageDatabase));
		DCInvestorObjectController cell = list.CellTemplate.GetComponent<DCInvestorObjectController>();
		// Locked and Unlocked are sibling nodes, and the locked cost text sits inside Locked.
		cell.Locked = Ui("Locked", cell.transform);
		cell.Unlocked = Ui("Unlocked", cell.transform);
		cell.LockedCost = UiAdd<Text>("LockedCost", cell.Locked.transform);
		// Four placeholder investor sprites.
		list.Content.GetComponent<InvestorImageDatabase>().SpriteList = new List<Sprite> { MakeSprite("investor01"), MakeSprite("investor02"), MakeSprite("investor03"), MakeSprite("investor04") };
		investors.listController = list;
	}

	/// <summary>
	/// The red button's states: the cover opens on the first press and resets; the second press
	/// brings the apocalypse, then the mutants are applied and the share panel shows. Leaving that
	/// state gives back the input the second press blocked.
	/// </summary>
	private static RuntimeAnimatorController DoomsdayController()
	{
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		// The setup and share states have no clip.
		AnimatorState setup = controller.AddState("investors_setup", null);
		AnimatorState open = controller.AddState("button_open", Clip("cover_open", 0.5f));
		// The press clip lasts 1 s and fires OnDoomsdayApocalypseStart halfway, at 0.5 s.
		AnimatorState pressed = controller.AddState("button_pressed", On(Clip("button_press", 1f), 0.5f, "OnDoomsdayApocalypseStart"));
		AnimationClip applied = On(Clip("mutants_applied", 2f), 0f, "SwapEnvironments");
		// Within the 2-second clip, SwapEnvironments fires at 0 s, OnButtonSequenceComplete at 1 s
		// and OnMutantsApplied at 1.5 s.
		On(On(applied, 1f, "OnButtonSequenceComplete"), 1.5f, "OnMutantsApplied");
		AnimatorState mutants = controller.AddState("mutants_applied", applied);
		AnimatorState share = controller.AddState("share", null);

		setup.AddTransition(open, "press_01");
		open.AddTransition(setup, "reset_screen");
		open.AddTransition(pressed, "press_02");
		pressed.AddTransition(mutants, "apocalypse_complete");
		// This reset from mutants_applied waits for exit time instead of firing as soon as it is
		// triggered.
		mutants.AddTransition(setup, "reset_screen").hasExitTime = true;
		mutants.AddTransition(share, "show_share");
		share.AddTransition(setup, "show_share", false);

		DoomsdaySequenceBehaviour sequenceEnd = ScriptableObject.CreateInstance<DoomsdaySequenceBehaviour>();
		sequenceEnd.UnblockInputOnExit = true;
		// The input-unblocking behaviour is attached to the mutants_applied state.
		mutants.behaviours.Add(sequenceEnd);
		return controller;
	}

	/// <summary>
	/// Plays by itself once placed: its sound at the start, its end back to the doomsday screen.
	/// </summary>
	private static GameObject Apocalypse(string name, ClickerSound sound)
	{
		GameObject template = Ui(name, s_prefabs, typeof(ApocalypseEffect), typeof(AnimSoundEvent));
		template.GetComponent<AnimSoundEvent>().Sound = sound;
		// PlaySound fires at 0 s and OnAnimationComplete at 2 s, which is the clip's full length.
		// playAutomatically makes the template start on its own.
		Animated(template, On(On(Clip(name, 2f), 0f, "PlaySound"), 2f, "OnAnimationComplete")).playAutomatically = true;
		return template;
	}

	private static SocialShareData ShareData(string name, string socialText, bool apocalypse)
	{
		SocialShareData data = ScriptableObject.CreateInstance<SocialShareData>();
		data.name = name;
		// Apocalypse entries get the social text and three image layers. Environment entries get
		// only an environment layer, and socialText is not used for them.
		if (apocalypse)
		{
			data.SocialText = new string[] { socialText };
			data.BackgroundLayer = MakeSprite(name + "_background");
			data.BehindApocalypseLayer = MakeSprite(name + "_behind");
			data.ApocalypseLayer = MakeSprite(name + "_apocalypse");
		}
		else
		{
			data.EnvironmentLayer = MakeSprite(name + "_environment");
		}
		return data;
	}

	private static GameObject Row(string name)
	{
		// A row is a template with a single Text child.
		GameObject row = Ui(name, s_prefabs);
		UiAdd<Text>("Text", row.transform);
		return row;
	}

	private static void BuildSocialShare(Transform canvas)
	{
		// The share manager keeps the canvas and two hidden overlays, Darkenator and Flash.
		SocialShareManager share = UiAdd<SocialShareManager>("SocialShare", canvas);
		share.Canvas = canvas.GetComponent<Canvas>();
		share.Darkenator = Hidden("Darkenator", share.transform);
		share.Flash = Hidden("Flash", share.transform);

		GameObject frame = Hidden("ShareFrame", share.transform, typeof(SocialShareDoomsdayPopulator));
		SocialShareDoomsdayPopulator populator = frame.GetComponent<SocialShareDoomsdayPopulator>();
		// The populator's text and image slots are children of the hidden frame.
		populator.DoomsdayText = UiAdd<Text>("DoomsdayText", frame.transform);
		populator.MutantText = UiAdd<Text>("MutantText", frame.transform);
		populator.Background = UiAdd<Image>("Background", frame.transform);
		populator.ApocalypseBehind = UiAdd<Image>("ApocalypseBehind", frame.transform);
		populator.Environment = UiAdd<Image>("Environment", frame.transform);
		populator.Apocalypse = UiAdd<Image>("Apocalypse", frame.transform);
		share.DoomsdayPopulator = populator;

		RectTransform zone = (RectTransform)Ui("ShareZone", frame.transform).transform;
		// This position is half of the 1080 by 1920 reference, and the zone measures 300 by 500.
		zone.position = new Vector3(540f, 960f, 0f);
		zone.sizeDelta = new Vector2(300f, 500f);
		share.ScreenShotZone = zone;
	}

	private static GameObject Present<T>(string name) where T : FairiePresent
	{
		// T must derive from FairiePresent. Each present is tappable through its Button and also
		// has a Touchable.
		GameObject present = Ui(name, s_prefabs, typeof(T), typeof(Touchable), typeof(Button));
		T fairie = present.GetComponent<T>();
		fairie.Visuals = Ui("Visuals", present.transform, typeof(SpriteRenderer));
		// The shadow is a child of Visuals, so it moves with the visuals.
		Make("Shadow", fairie.Visuals.transform, typeof(SpriteRenderer));
		fairie.ParticlesLocator = Ui("ParticlesLocator", present.transform).transform;
		// Each sector index has one visual, starting hidden: 0 for Vegas and 1 for Garage.
		fairie.EnvironmentVisuals = new FairiePresent.EnvironmentVisual[]
		{
			new FairiePresent.EnvironmentVisual { SectorIndex = 0, Visuals = new GameObject[] { Hidden("Vegas", present.transform) } },
			new FairiePresent.EnvironmentVisual { SectorIndex = 1, Visuals = new GameObject[] { Hidden("Garage", present.transform) } },
		};
		// These names match the clip names registered below.
		fairie.WalkAnimation = "walk";
		fairie.DeathAnimation = "death";
		AnimationClip death = Clip("death", 0.5f);
		// Only the drone variant's death clip fires EnableDeathParticles, at 0.25 s.
		if (fairie is IVIPresent)
		{
			On(death, 0.25f, "EnableDeathParticles");
		}
		// Walk is listed first, so it becomes the default clip.
		fairie.Animation = Animated(present, Clip("walk", 1f), death);
		OnClick(present.GetComponent<Button>(), fairie.OnTapPrize);
		return present;
	}

	private static GameObject Particle(string name)
	{
		// A particle template is a bare object with a Text child.
		GameObject particle = Ui(name, s_prefabs);
		UiAdd<Text>("Text", particle.transform);
		return particle;
	}
}

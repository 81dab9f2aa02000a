// Does the host's part that the Unity editor would do: the two scenes, their objects, inspector fields and button wiring.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Scenes
{
	// ---- building blocks ----

	internal static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		// Parenting with worldPositionStays false keeps the new object at its parent's origin.
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		// The object is made inactive only after it is parented, so children added later stay
		// hidden with it until the panel is shown.
		if (!active) g.SetActive(false);
		return g;
	}

	internal static Text Txt(string name, GameObject parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	internal static Image Img(string name, GameObject parent, string sprite)
	{
		Image i = Obj(name, parent).AddComponent<Image>();
		// A null sprite leaves the Image empty, and Program.Screen skips such images until
		// something gives them one.
		if (sprite != null) i.sprite = Spr(sprite);
		return i;
	}

	internal static Button Btn(string name, GameObject parent, UnityAction click = null)
	{
		Button b = Obj(name, parent).AddComponent<Button>();
		// Without a click action the button does nothing when tapped. Run Button is driven through
		// Program.Hold and the down/up commands instead.
		if (click != null) b.onClick.AddListener(click);
		return b;
	}

	static Slider Sld(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<Slider>();
	}

	static AudioSource Snd(string name, GameObject parent, string clip)
	{
		AudioSource a = Obj(name, parent).AddComponent<AudioSource>();
		// Program.Screen reports a playing source by this clip's name.
		a.clip = new AudioClip(clip);
		return a;
	}

	static Sprite Spr(string name)
	{
		return new Sprite(name, new Vector2(1, 1));
	}

	static List<Sprite> Sprites(string prefix, int count)
	{
		var l = new List<Sprite>();
		// Names are 1-based and the list is 0-based: Sprites("thumb", 9) holds thumb1 to thumb9 at
		// indices 0 to 8, matching the type - 1 indexing in GameData.
		for (int i = 1; i <= count; i++) l.Add(Spr(prefix + i));
		return l;
	}

	/// <summary>
	/// Same order as GameData.horseAccesorriesPrice, so a big sprite and its price share an index:
	/// 13 entries, from jetpack to the second tail ribbon.
	/// </summary>
	static readonly string[] AccessoryArt = { "jetpack", "clown", "hat", "boots", "bell", "saddle", "tailribbon", "feather",
		"unicorn", "shoes", "ribbon", "specialsaddle", "tailribbon2" };

	// The managers, each on its own root; a second copy (the next scene's) destroys itself in its Awake.
	static void Managers()
	{
		// Each manager sits on its own root object, since DontDestroyOnLoad in their Awake only
		// keeps root objects alive across scene loads.
		MusicManager music = Obj("MusicManager", null).AddComponent<MusicManager>();
		music.BGMmenu = Snd("BGMMenu", music.gameObject, "menu");
		music.BGMPlay = Snd("BGMGamePlay", music.gameObject, "race");
		music.BGMLose = Snd("BGMGameOver", music.gameObject, "gameover");
		GameData data = Obj("GameData", null).AddComponent<GameData>();
		data.horseAccessoriesSpriteBig = new List<Sprite>();
		// The default list is replaced with one "big_" sprite per accessory, in AccessoryArt
		// order.
		foreach (string a in AccessoryArt) data.horseAccessoriesSpriteBig.Add(Spr("big_" + a));
		Obj("AdsManager", null).AddComponent<AdsManager>();
		Obj("AchivementManager", null).AddComponent<AchivementManager>();
		Obj("IAPManager", null).AddComponent<IAPManager>();
	}

	// Always active: showUIPonySelection and UIGameplayController.Awake find it by name.
	static void BackgroundPreview(GameObject canvas)
	{
		Image bg = Img("BackgroundPreview", canvas, null);
		// There are 15 backgrounds, background1 to background15, one per level.
		bg.gameObject.AddComponent<UIBackgroundPreview>().background = Sprites("background", 15);
	}

	static GameObject Equipment(GameObject canvas, GameStateController gsc)
	{
		// The panel starts inactive, so the controller's Awake waits until the panel is first
		// shown, by which time every child below it exists.
		GameObject p = Obj("UIEquipment", canvas, false);
		UIEquipmentController c = p.AddComponent<UIEquipmentController>();
		Txt("equipTitle", p, "Equipment");
		Txt("equipAvailabelCoin", p);
		for (int n = 1; n <= 6; n++)
		{
			// Each lambda needs its own copy of the item number. Capturing n instead would give
			// every button the value 7 that n holds after the loop.
			int k = n;
			GameObject item = Obj("accessoriesItem" + k, p);
			Img("itemImage", item, null);
			Txt("itemPrice", item);
			// Button names carry the item number so a tap can tell them apart. The itemImage and
			// itemPrice names repeat in each item.
			Btn("itemBuyButton" + k, item, () => c.buyAccessories(k));
			Btn("itemEquipButton" + k, item, () => c.equipAccessories(k));
			Btn("itemUnequipButton" + k, item, () => c.removeAccesories(k));
		}
		Btn("equipPrevButton", p, c.showPrevPage);
		Btn("equipNextButton", p, c.showNextPage);
		// This button gets no click action.
		Btn("equipBuyCoinBtn", p);
		Btn("equipBackButton", p, gsc.back);
		return p;
	}

	static GameObject CoinShop(GameObject canvas, GameStateController gsc)
	{
		GameObject p = Obj("UIBuyCoin", canvas, false);
		UIPurchaseCoinController c = p.AddComponent<UIPurchaseCoinController>();
		Txt("buyCoinTitle", p, "Coin Shop");
		Txt("availabelCoinBought", p);
		// packs[n - 1] pairs coinPack1Button with buyCoinPack1, and so on up to pack 5.
		UnityAction[] packs = { c.buyCoinPack1, c.buyCoinPack2, c.buyCoinPack3, c.buyCoinPack4, c.buyCoinPack5 };
		for (int n = 1; n <= 5; n++)
		{
			Txt("cointPack" + n + "Text", p);
			Btn("coinPack" + n + "Button", p, packs[n - 1]);
		}
		Btn("buyCoinBackButton", p, gsc.back);
		return p;
	}

	// ---- GameScene: splash, title, instructions, map, pony selection and carousel, equipment, coin shop ----

	public static void GameScene()
	{
		// The managers are built before the scene's own controllers.
		Managers();
		GameStateController gsc = Obj("GameStateController", null).AddComponent<GameStateController>();
		GameObject canvas = Obj("Canvas", null);
		BackgroundPreview(canvas);

		GameObject title = Obj("UITitle", canvas);
		Txt("titleText", title, "Pony Race");
		Btn("PlayButton", title, gsc.showUIMapSelection);
		Btn("InstructionButton", title, gsc.showUIInstruction);
		Btn("EquipmentButton", title, gsc.showUIEquipment);
		Btn("BuyCoinButton", title, gsc.showUIBuy);
		Btn("SoundOffButton", title, () => gsc.muteSound(true));
		Btn("SoundOnButton", title, () => gsc.muteSound(false));
		Btn("QuitButton", title, gsc.quit);

		GameObject instruction = Obj("UIInstruction", canvas, false);
		Txt("instructionText", instruction, "Hold Run to gallop. Jump over fences. Nitro for a burst. Pick up coins.");
		Btn("instructionBackButton", instruction, gsc.back);

		GameObject map = Obj("UIMapSelection", canvas, false);
		UIMapSelection mapSelection = map.AddComponent<UIMapSelection>();
		Txt("mapTitle", map, "Choose a level");
		for (int n = 1; n <= 15; n++)
		{
			int k = n;
			// Buttons are added in level order, so flags[k - 1] is the Level k button.
			mapSelection.flags.Add(Btn("Level" + k, map, () => gsc.selectMap(k)).gameObject);
		}
		Btn("mapBackButton", map, gsc.back);

		GameObject selection = Obj("UIPonySelection", canvas, false);
		Txt("ponySelectionTitle", selection, "Choose a pony");
		for (int n = 1; n <= 9; n++)
		{
			int k = n;
			Btn("Pony" + k, selection, () => gsc.selectHorse(k));
		}
		Btn("ponySelectionBackButton", selection, gsc.back);

		GameObject carousel = Obj("UIPonyCarousel", canvas, false);
		UIPonyCarouselController cc = carousel.AddComponent<UIPonyCarouselController>();
		cc.barSprite = new List<Sprite> { Spr("bar_empty"), Spr("bar_full") };
		Img("ponyThumbnail", carousel, null);
		Txt("PonyName", carousel);
		Txt("PonyLevelTitle", carousel);
		// The 300 width is what Program.Screen prints for this bar.
		Img("ponylevelbar", carousel, "levelbar").GetComponent<RectTransform>().sizeDelta = new Vector2(300, 20);
		Txt("availabelCoin", carousel);
		Txt("horsePriceCoin", Obj("horsePricePanel", carousel));
		foreach (string stat in new[] { "speedbar", "jumpbar", "energybar" })
			for (int n = 1; n <= 10; n++) Img(stat + n, carousel, null);
		Btn("prevButton", carousel);
		Btn("nextButton", carousel);
		Btn("BuyButtonPonyCarousel", carousel);
		Btn("StartButtonPonyCarousel", carousel, gsc.goToGamePlay);
		Btn("carouselBackButton", carousel, gsc.back);

		GameObject equipment = Equipment(canvas, gsc);
		GameObject shop = CoinShop(canvas, gsc);
		// Splash is created last among the canvas panels and starts active.
		GameObject splash = Img("Splash", canvas, "splash").gameObject;
		Obj("Loader", null).AddComponent<Loader>();

		// The panels are handed to the controller only after all of them are built, with the title
		// as the first UI shown.
		gsc.UITitle = title;
		gsc.UIInstruction = instruction;
		gsc.UIMapSelection = map;
		gsc.UIPonySelection = selection;
		gsc.UIPonyCarousel = carousel;
		gsc.UIEquipment = equipment;
		gsc.UIBuyCoin = shop;
		gsc.Splash = splash;
		// Pony thumbnails thumb1 to thumb9, indexed by type - 1.
		gsc.horses = Sprites("thumb", 9);
		gsc.initialUI = title;
	}

	// ---- GamePlayScene: race HUD and countdown, pause, results, feeding, equipment, coin shop ----

	public static void GamePlayScene()
	{
		Managers();
		GameObject cam = Obj("Main Camera", null);
		// The MainCamera tag lets Camera.main find this camera. z = -10 puts it in front of the
		// scene, which is built at z 0.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow>();
		cam.AddComponent<ParallaxCamera>();
		// An empty root, later given to gsc.Horses.
		GameObject horses = Obj("Horses", null);
		GameStateController gsc = Obj("GameStateController", null).AddComponent<GameStateController>();
		GameManager gm = Obj("Game Manager", null).AddComponent<GameManager>();
		gm.androidBackButtonEnabled = true;
		gm.initialNitro = 1;
		UIGameplayController ui = Obj("UIGameplayController", null).AddComponent<UIGameplayController>();
		GameObject canvas = Obj("Canvas", null);
		BackgroundPreview(canvas);

		GameObject hud = Obj("UIGamePlay", canvas);
		Sld("Race Progress Bar", hud);
		Sld("Energy Bar", hud);
		Txt("Coin", hud);
		Txt("Nitro Count", hud);
		Txt("Velocity", hud);
		// Run Button gets no click action here; it is wired with Program.Hold at the end of this
		// method.
		Button run = Btn("Run Button", hud);
		Btn("Jump Button", hud);
		Btn("Nitro Button", hud);
		Btn("PauseButton", hud, gsc.showUIPause);
		GameObject countDownPane = Obj("CountDownPane", hud);
		GameObject countDownText = Txt("CountDownText", countDownPane).gameObject;
		GameObject startButton = Btn("StartButton", countDownPane).gameObject;
		Img("AdsPanel", canvas, "banner");

		GameObject pause = Obj("UIPause", canvas, false);
		Txt("pauseTitle", pause, "Paused");
		Btn("ResumeButton", pause, gsc.showUIGameplay);
		// Restart shows the gameplay UI and restarts the race, then reactivates the countdown pane
		// before starting the countdown on it.
		Btn("RestartButton", pause, () => { gsc.showUIGameplay(); gm.restartRace(); countDownPane.SetActive(true); ui.countDown(); });
		Btn("StopButton", pause, gm.StopRace);
		Btn("QuitButton", pause, gsc.quit);

		GameObject score = Obj("UIScore", canvas, false);
		UIScoreController sc = score.AddComponent<UIScoreController>();
		sc.rankImages = Sprites("rank", 5);
		foreach (string t in new[] { "textLevelCompleted", "textHorseLevel", "textBestTime", "textTotalPoint", "resultLevelCoin", "resultTotalCoin" })
			Txt(t, score);
		Obj("UIScorePanel", score);
		// Play Again and Next Level both call goToNextLevel.
		Btn("PlayAgainButton", Obj("playAgainUICollection", score), sc.goToNextLevel);
		Btn("NextLevelButton", Obj("nextLEvelUICollection", score), sc.goToNextLevel);
		foreach (string b in new[] { "UIExitBtn", "UIEquiipBtn", "UIMoreGames", "UIScoreBtn", "UIAchievement" })
			Btn(b, score);
		GameObject ponyLevel = Obj("UIPonyLevel", score, false);
		Img("ponyThumbUpgrade", ponyLevel, null);
		Txt("PonyLevelTitleUpgrade", ponyLevel);
		Img("ponylevelbarUpgrade", ponyLevel, "levelbar").GetComponent<RectTransform>().sizeDelta = new Vector2(300, 20);
		Btn("ponyLevelCloseButton", ponyLevel, () => ponyLevel.SetActive(false));
		// The pony level panel starts hidden. This button shows it and then lets the score
		// controller fill it, and its close button hides it again.
		sc.resultButton = Btn("PonyLevelButton", score, () => { ponyLevel.SetActive(true); sc.showPonyLevel(); }).gameObject;

		GameObject feeding = Obj("UIFeeding", canvas, false);
		UIFeeding fd = feeding.AddComponent<UIFeeding>();
		GameObject buckets = Obj("UIBuckets", feeding);
		fd.bucketWater = Img("bucketWater", buckets, "bucket_water").gameObject;
		fd.bucketGrass = Img("bucketGrass", buckets, "bucket_grass").gameObject;
		fd.nextButton = Btn("FeedNextButton", feeding, gsc.restartGame).gameObject;
		// The feeding screen's next button stays hidden until something activates it.
		fd.nextButton.SetActive(false);

		GameObject equipment = Equipment(canvas, gsc);
		GameObject shop = CoinShop(canvas, gsc);

		GameObject sfx = Obj("SFX", null);
		foreach (string s in new[] { "SFXRun", "SFXJump", "SFXObstacle", "SFXWin", "SFXFail", "SFXCoin", "SFXCount", "SFXBooster", "SFXGameStart", "SFXbeforeeat" })
			Snd(s, sfx, s.Substring(3).ToLower());

		ui.gameManager = gm.gameObject;
		ui.CountDownPane = countDownPane;
		ui.CountDownText = countDownText;
		ui.StartButton = startButton;
		gsc.UIGamePlay = hud;
		gsc.UIPause = pause;
		gsc.UIScore = score;
		gsc.UIFeeding = feeding;
		gsc.UIBuckets = buckets;
		gsc.UIEquipment = equipment;
		gsc.UIBuyCoin = shop;
		gsc.Horses = horses;
		gsc.horses = Sprites("thumb", 9);
		gsc.initialUI = hud;
		// Pressing Run calls runPlayer and letting go calls IdlePlayer.
		Program.Hold(run.gameObject, gm.runPlayer, gm.IdlePlayer);
	}
}

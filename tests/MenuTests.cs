// The menus on GameScene: title, instructions, sound, levels, ponies, equipment and coin shops, the Play Games plug-in; and the rules they rest on.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	/// <summary>
	/// Shows the achievements and expects the log to hold the line Social.ShowAchievementsUI writes
	/// for that id at progress 100.
	/// </summary>
	void Reported(string achievement)
	{
		AchivementManager.instance.showAchievement();
		Assert.Contains("Achievement " + achievement + ": 100", log.ToString());
	}

	/// <summary>
	/// Menus' pictures are told apart here by the name of the sprite their Image shows.
	/// </summary>
	static string Sprite(string image) { return GameObject.Find(image).GetComponent<Image>().sprite.name; }

	[Fact]
	public void Launch()
	{
		// Splash and title both exist from the first frame. The splash is expected to go between
		// 2.9 and 3.1 seconds, which is why the other tests begin with wait 3.1.
		Assert.True(Shown("Splash") && Shown("UITitle"));
		Do("wait 2.9");
		Assert.True(Shown("Splash"));
		string screen = Do("wait 0.2");
		Assert.False(Shown("Splash"));
		Assert.True(Shown("UITitle"));
		// Do returns the screen after its last command, and the end of that screen names the music
		// now playing.
		Assert.EndsWith("music: menu", screen);
	}

	[Fact]
	public void InstructionsAndBack()
	{
		// The count is zeroed first, so the assertion below holds only what opening the
		// instructions adds: exactly one event.
		UniRate.Instance.eventCount = 0;
		Do("wait 3.1", "tap InstructionButton");
		Assert.True(Shown("UIInstruction"));
		Assert.False(Shown("UITitle"));
		Assert.Equal(1, UniRate.Instance.eventCount);
		Do("tap instructionBackButton");
		Assert.True(Shown("UITitle"));
		Assert.False(Shown("UIInstruction"));
	}

	[Fact]
	public void SoundOffAndOn()
	{
		Assert.EndsWith("music: none", Do("wait 3.1", "tap SoundOffButton"));
		Assert.EndsWith("music: menu", Do("tap SoundOnButton"));
		// Muted on the title, unmuting in the race plays the race's music
		Do("tap SoundOffButton");
		// The mute set on the title is expected to carry into the race, through its countdown.
		ToRace();
		Assert.EndsWith("music: none", Do("tap StartButton", "wait 3.6"));
		// Unmuting is called on the controller directly. The screen then names the race music, so
		// the scene now shown picks the music, not the menu.
		UnityEngine.Object.FindObjectOfType<GameStateController>().muteSound(false);
		Assert.EndsWith("music: race", Program.Screen());
	}

	[Fact]
	public void ChooseALevel()
	{
		// Only this key is set, and levels 2 and 4 are expected to stay hidden. So each level
		// shows by its own key, not by the highest level unlocked.
		PlayerPrefs.SetInt("Level3Unlocked", 1);
		Do("wait 3.1", "tap PlayButton");
		Assert.True(Shown("Level1") && Shown("Level3"));
		Assert.False(Shown("Level2") || Shown("Level4"));
		Do("tap Level3");
		Assert.True(Shown("UIPonySelection"));
		Assert.False(Shown("UIMapSelection"));
		// The chosen level reaches the pony screen: level 3 shows background3 in the preview.
		Assert.Equal("background3", Sprite("BackgroundPreview"));
	}

	[Fact]
	public void BrowsePonies()
	{
		GameData d = GameData.instance;
		PlayerPrefs.SetInt("horseExp4", d.horseExpPerLevel[3] * 3 / 2); // level 2 and half way to 3
		Do("wait 3.1", "tap PlayButton", "tap Level1", "tap Pony1");
		Assert.Equal("Pebble", Text("PonyName"));
		Assert.True(Shown("StartButtonPonyCarousel") && Shown("nextButton"));
		Assert.False(Shown("prevButton") || Shown("BuyButtonPonyCarousel"));
		// Three steps from the first pony reach the fourth, the one whose experience horseExp4 set
		// above.
		Do("tap nextButton", "tap nextButton", "tap nextButton");
		Assert.Equal("Chocspot", Text("PonyName"));
		Assert.Equal("Level 2", Text("PonyLevelTitle"));
		// Half way through a level, at three pixels a percent: 50 times 3 gives a bar 150 wide.
		Assert.Equal(150f, GameObject.Find("ponylevelbar").GetComponent<RectTransform>().sizeDelta.x);
		int[][] levels = { d.horseSpeedLevel, d.horseJumpLevel, d.horseEnergyLevel };
		string[] bars = { "speedbar", "jumpbar", "energybar" };
		for (int s = 0; s < 3; s++)
		{
			// GameData's stat level plus one names the last full bar. A value of 2 would expect
			// speedbar3 full and speedbar4 empty.
			int level = levels[s][3] + 1;
			Assert.Equal("bar_full", Sprite(bars[s] + level));
			Assert.Equal("bar_empty", Sprite(bars[s] + (level + 1)));
		}
		// The fourth pony is expected to be for sale: its price and Buy button show, and Start is
		// hidden.
		Assert.Equal("300", Text("horsePriceCoin"));
		Assert.True(Shown("BuyButtonPonyCarousel") && Shown("prevButton"));
		Assert.False(Shown("StartButtonPonyCarousel"));
	}

	[Fact]
	public void BuyAPonyWithCoins()
	{
		PlayerPrefs.SetInt("totalCoin", 149);
		// With 149 coins the button itself refuses the tap, and the total is left as it was.
		Assert.Equal("button BuyButtonPonyCarousel is not interactable",
			Do("wait 3.1", "tap PlayButton", "tap Level1", "tap Pony3", "tap BuyButtonPonyCarousel"));
		Assert.Equal(149, GameData.instance.getTotalCoin());
		PlayerPrefs.SetInt("totalCoin", 200);
		Do("tap carouselBackButton", "tap Pony3", "tap BuyButtonPonyCarousel");
		// 200 coins leave 50, so Pony3 costs 150, one more than the 149 that was refused.
		Assert.Equal(50, GameData.instance.getTotalCoin());
		Assert.Equal("50", Text("availabelCoin"));
		Assert.True(Shown("StartButtonPonyCarousel"));
		Assert.False(Shown("BuyButtonPonyCarousel") || Shown("horsePricePanel"));
		// horseType3 set to 1 records the purchase, and the pony's unlock achievement is reported.
		Assert.Equal(1, PlayerPrefs.GetInt("horseType3"));
		Reported("Unlock_Creampuff");
	}

	[Fact]
	public void EquipmentShop()
	{
		PlayerPrefs.SetInt("totalCoin", 350);
		Do("wait 3.1", "tap EquipmentButton");
		Assert.True(Shown("equipNextButton"));
		Assert.False(Shown("equipPrevButton"));
		Do("tap itemBuyButton1"); // the jetpack, 200
		Reported("Buy_1_accessory");
		Do("tap itemBuyButton2", "tap itemBuyButton3"); // the clown, 50, and the hat, 60
		// 350 minus 200, 50 and 60 leaves 40.
		Assert.Equal(40, GameData.instance.getTotalCoin());
		Assert.Equal("40", Text("equipAvailabelCoin"));
		Assert.False(Shown("itemBuyButton3") || Shown("itemUnequipButton3") || Shown("itemEquipButton1"));
		Do("tap itemEquipButton2");
		Assert.True(Shown("itemUnequipButton2"));
		Do("tap itemUnequipButton2");
		// Item button 2 maps to key AccessoriesEquipped#1, so keys count from 0 where buttons
		// count from 1; #9 below is the tenth item.
		Assert.Equal(0, PlayerPrefs.GetInt("AccessoriesEquipped#1"));
		Assert.True(Shown("itemEquipButton2"));
		Do("tap itemEquipButton3", "tap equipNextButton");
		Assert.True(Shown("equipPrevButton") && Shown("equipNextButton"));
		Do("tap equipNextButton");
		// Page 3 is the last page: it has no next button and shows only its first item slot,
		// priced 30.
		Assert.False(Shown("equipNextButton") || Shown("accessoriesItem2"));
		Assert.Equal("30", GameObject.Find("accessoriesItem1").transform.Find("itemPrice").GetComponent<Text>().text);
		Do("tap equipBackButton");
		PlayerPrefs.SetInt("AccessoriesEquipped#9", 1); // the shoes, on the legs alone
		ToRace();
		Transform head = Horse(1).transform.Find("pony1_head");
		Assert.NotNull(head.Find("hat"));
		Assert.Null(head.Find("clown"));
		Assert.Null(head.Find("shoesRRear"));
		Assert.NotNull(Horse(1).transform.Find("pony1_R-bleg3").Find("shoesRRear"));
		// The jetpack was bought but never tapped to equip, yet it is expected on the body.
		Assert.NotNull(Horse(1).transform.Find("pony1_body").Find("jetpack"));
		// Ride ends at 0 after using one nitro without a jetpack, so the jetpack is expected to
		// add one, taking the count from 1 to 2.
		Assert.Equal("2", Text("Nitro Count"));
	}

	[Fact]
	public void CoinShop()
	{
		PlayerPrefs.SetInt("totalCoin", 10);
		Do("wait 3.1", "tap BuyCoinButton");
		// Each of the five labels comes from coinPackNominalList, index i for pack i + 1.
		for (int i = 0; i < 5; i++)
			Assert.Equal(GameData.instance.coinPackNominalList[i] + " Coins", Text("cointPack" + (i + 1) + "Text"));
		// While Soomla.Store.Market.paying is false the purchase adds nothing. Play's Dispose sets
		// it back to false after every test.
		Do("tap coinPack3Button");
		Assert.Equal(10, GameData.instance.getTotalCoin());
		Soomla.Store.Market.paying = true;
		Do("tap coinPack3Button");
		// Once paid, pack 3 adds 500 to the 10 already held.
		Assert.Equal(510, GameData.instance.getTotalCoin());
		Assert.Equal("510", Text("availabelCoinBought"));
	}

	[Fact]
	public void PlayGamesPlugin()
	{
		var client = new GooglePlayGames.Native.UnsupportedAppStateClient("no app state");
		// The message given to the constructor comes back as the exception message from both
		// calls.
		Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
		Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[1], null)).Message);
		Assert.Equal(GooglePlayGames.PluginVersion.VersionKeyU5, GooglePlayGames.PluginVersion.VersionKey);
	}
}

public class MenuRules : Play
{
	[Fact]
	public void CarouselStopsAtFirstAndLastPony()
	{
		Do("wait 3.1", "tap PlayButton", "tap Level1", "tap Pony2");
		Button prev = GameObject.Find("prevButton").GetComponent<Button>();
		Button next = GameObject.Find("nextButton").GetComponent<Button>();
		Do("tap prevButton");
		Assert.False(Shown("prevButton"));
		// A hidden button cannot be tapped, so its handler is invoked directly. The carousel must
		// still stay on the first pony.
		prev.onClick.Invoke();
		Do("wait 0.1");
		Assert.Equal("Pebble", Text("PonyName"));
		// Othello, reached by Pony9, is the last pony and hides next; its handler is invoked the
		// same way below.
		Do("tap carouselBackButton", "tap Pony9");
		Assert.Equal("Othello", Text("PonyName"));
		Assert.False(Shown("nextButton"));
		next.onClick.Invoke();
		Do("wait 0.1");
		Assert.Equal("Othello", Text("PonyName"));
	}

	[Fact]
	public void EquipmentPagesStopAtOneAndThree()
	{
		Do("wait 3.1", "tap EquipmentButton");
		UIEquipmentController shop = GameObject.Find("UIEquipment").GetComponent<UIEquipmentController>();
		// Called on page 1, this stays on page 1, whose first item costs 200.
		shop.showPrevPage();
		Do("wait 0.1");
		Assert.False(Shown("equipPrevButton"));
		Assert.Equal("200", GameObject.Find("accessoriesItem1").transform.Find("itemPrice").GetComponent<Text>().text);
		Do("tap equipNextButton", "tap equipNextButton");
		// Two taps reach page 3, and a further next page is expected to leave it there.
		shop.showNextPage();
		Do("wait 0.1");
		Assert.True(Shown("accessoriesItem1") && Shown("equipPrevButton"));
		Assert.False(Shown("accessoriesItem2") || Shown("equipNextButton"));
	}

	[Fact]
	public void BackWithNoScreenBeforeStays()
	{
		// Going back from the title, with no screen before it, must keep the title.
		GameObject.Find("GameStateController").GetComponent<GameStateController>().back();
		Do("wait 0.1");
		Assert.True(Shown("UITitle"));
	}

	[Fact]
	public void LevelPercentageAndCoinRules()
	{
		GameData d = GameData.instance;
		// type 1 needs 100 points a level, type 3 120
		Assert.Equal(new Vector2(1, 99), d.getHorseLevelAndRemainingPercentage(1, 99));
		Assert.Equal(new Vector2(2, 0), d.getHorseLevelAndRemainingPercentage(1, 100));
		// 300 is two levels of 120 plus 60 more, so the pony is at level 3 and 60 of 120, which is
		// 50 percent.
		Assert.Equal(new Vector2(3, 50), d.getHorseLevelAndRemainingPercentage(3, 300));
		PlayerPrefs.SetInt("totalCoin", 100);
		// A charge above the total is refused and takes nothing; a charge equal to it empties the
		// total.
		Assert.False(d.consumeCoin(101));
		Assert.Equal(100, d.getTotalCoin());
		Assert.True(d.consumeCoin(100));
		Assert.Equal(0, d.getTotalCoin());
	}

	[Fact]
	public void CoinPackOutsideTheFiveDoesNothing()
	{
		PlayerPrefs.SetInt("totalCoin", 10);
		Do("wait 3.1", "tap BuyCoinButton");
		Soomla.Store.Market.paying = true;
		// Index 5 is one past the five packs, whose labels use indexes 0 to 4. Even with paying
		// on, nothing is added.
		GameObject.Find("UIBuyCoin").GetComponent<UIPurchaseCoinController>().buyCoinPack(5);
		Do("wait 0.1");
		Assert.Equal(10, GameData.instance.getTotalCoin());
		Assert.Equal("10", Text("availabelCoinBought"));
	}
}

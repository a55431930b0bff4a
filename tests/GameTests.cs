/*
 * Tests drive the game headlessly: the constructor resets the engine and redirects Console output
 * into a StringWriter, and each test then builds screens and feeds text commands such as click,
 * wait, hit and enter to Program.Do. Assertions read scene objects through FindObjectsOfType
 * lookups and count lines in the captured log, such as "one shot ..." for sounds and "ads: ..."
 * for ads. Parallel runs are disabled because Console.SetOut, PlayerPrefs, singletons and the
 * engine are shared across the process, so concurrent tests would mix logs and state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world, lays it out as the example does and plays it by its commands.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets an empty writer and Count sees
	/// only its own output.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		Engine.Clear();
		Console.SetOut(log);
	}

	static void StartGame()
	{
		// The one-second wait lets the Play transition finish; the screen-change test shows the
		// swap happens within 60 frames of 1/60 s.
		Program.StartScreen();
		Program.Do("click Play");
		Program.Do("wait 1");
	}

	/// <summary>
	/// Matches by object name and returns the first hit, or null when nothing matches.
	/// </summary>
	static T Find<T>(string name) where T : Component => GameObject.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

	/// <summary>
	/// Single throws unless exactly one source has this clip; the ?. keeps sources without a clip
	/// from throwing.
	/// </summary>
	static AudioSource Source(string clip) => GameObject.FindObjectsOfType<AudioSource>().Single(s => s.clip?.name == clip);

	/// <summary>
	/// The text is escaped so dots, brackets and newlines match literally, and any occurrence
	/// anywhere in the log counts.
	/// </summary>
	int Count(string line) => Regex.Matches(log.ToString(), Regex.Escape(line)).Count;

	[Fact]
	public void MusicLoopsOnItsSourceAndSoundsPlayOnce()
	{
		StartGame();
		var theme = Source("theme");
		Assert.True(theme.isPlaying && theme.loop);
		Assert.Equal(0.5f, theme.volume);
		// Executing the music component again must not restart it: "play theme" stays at one.
		Find<AudioComponent>("Music").Execute();
		Assert.Equal(1, Count("play theme"));
		var jingle = new GameObject("Jingle").AddComponent<AudioComponent>();
		jingle.clip = new AudioClip { name = "jingle" };
		jingle.stopOtherMusic = true;
		jingle.Execute();
		Assert.False(theme.isPlaying);
		Assert.Equal(1, Count("one shot jingle"));
		Program.Do("click MusicButton");
		Assert.Equal(1, Count("one shot click"));
		// The null entry must not cost a sound: 1 earlier play plus 40 here must give 41
		// one-shots, with both named clips appearing.
		jingle.altClips = new[] { jingle.clip, null, new AudioClip { name = "bell" } };
		for (int i = 0; i < 40; i++) jingle.Execute();
		Assert.Equal(41, Count("one shot jingle") + Count("one shot bell"));
		Assert.True(Count("one shot bell") > 0 && Count("one shot jingle") > 0);
	}

	[Fact]
	public void AmbientSoundWaitsWithinItsInterval()
	{
		StartGame();
		// Nothing in the first 4.2 s, then 6 to 13 plays over the next 60 s.
		Program.Do("wait 4.2");
		Assert.Equal(0, Count("birds"));
		Program.Do("wait 60");
		Assert.InRange(Count("birds"), 6, 13);
	}

	[Fact]
	public void AudioSettingsToggleAndAreKept()
	{
		StartGame();
		var setting = Find<AudioSettingsButton>("MusicButton");
		Program.Do("click MusicButton");
		Assert.Equal(0, Source("theme").volume);
		Assert.Equal("MusicButton_off", setting.targetImage.sprite.name);
		Assert.True(setting.labelOff.activeSelf && !setting.labelOn.activeSelf);
		Program.Do("click MusicButton");
		Assert.Equal(0.5f, Source("theme").volume);
		Program.Do("click SoundButton");
		Assert.Contains("audio: stop", log.ToString());
		Assert.Contains("one shot click at 0", log.ToString());
		// Settings persist in PlayerPrefs: music was toggled twice and ends unmuted, while sounds
		// were toggled once.
		Assert.Equal(1, PlayerPrefs.GetInt("Mute_Sounds"));
		Assert.Equal(0, PlayerPrefs.GetInt("Mute_Music"));
	}

	[Fact]
	public void ShopSellsForCoinsOrAnAdAndUsesOwnedItems()
	{
		StartGame();
		Program.Do("click ShopButton");
		Assert.Equal("shop_close", Find<Image>("ShopButton").sprite.name);
		var mint = Find<ShopElement>("Addition_2");
		Assert.Equal(new[] { "lemon", "mint", "cherry", "star", "heart", "palm" }, GameObject.FindObjectsOfType<ShopElement>().Select(e => e.itemImage.sprite.name));
		Assert.Equal("30", mint.price.text);
		Assert.True(mint.lockObject.activeSelf && !Find<ShopElement>("Addition_1").lockObject.activeSelf);
		Program.Do("click Addition_2");
		Assert.Equal("Not enough coins:\nit costs 30.", Find<Text>("NotEnoughCoinsText").text);
		Program.Do("click Ok");
		// 100 coins minus the price of 30 leaves the "70" checked below.
		MoneyManager.Instance.RegisterChange(100);
		Program.Do("click Addition_2");
		// The pause lets the confirm popup finish rising, which takes 0.2 s in the popup test,
		// before Yes is clicked.
		Program.Do("wait 0.3");
		Program.Do("click Yes");
		Program.Do("wait 0.5");
		Assert.Equal("70", Find<Text>("Coins").text);
		Assert.Equal(1, PlayerPrefs.GetInt("Owned_Addition_2"));
		Assert.False(mint.lockObject.activeSelf);
		// Addition_3 has price -1 in the shipped balance and is unlocked through a rewarded ad
		// instead of coins.
		Program.Do("click Addition_3");
		Program.Do("wait 0.5");
		Assert.Contains("ads: rewarded ad", log.ToString());
		Assert.False(Find<ShopElement>("Addition_3").lockObject.activeSelf);
		// Clicking an owned item spawns its floating clone.
		Program.Do("click Addition_2");
		Assert.NotNull(Find<Floater>("mint(Clone)"));
		Program.Do("click ShopButton");
		Program.Do("wait 0.5");
		Assert.Equal("shop_open", Find<Image>("ShopButton").sprite.name);
		Assert.Null(Find<Image>("Shop"));
		// Opened again while it still slides down: it comes back up, whole.
		Program.Do("click ShopButton");
		Program.Do("wait 0.3");
		Program.Do("click ShopButton");
		Program.Do("wait 0.1");
		Program.Do("click ShopButton");
		Program.Do("wait 0.3");
		Assert.Equal(Vector2.zero, ((RectTransform)Find<Image>("Shop").transform).anchoredPosition);
		Assert.Equal(1, Find<Image>("Shop").color.a);
	}

	[Fact]
	public void StickerTogglesAndComesBack()
	{
		StartGame();
		Program.Do("click ShopButton");
		// The first click shows the sticker with a sound, and the second hides it again.
		Program.Do("click Sticker_1");
		Program.Do("wait 1.1");
		Assert.Equal(1, Count("one shot stick"));
		Assert.Equal(1, Find<Image>("Sticker").color.a);
		Program.Do("click Sticker_1");
		Program.Do("wait 1.1");
		Assert.Equal(0, Find<Image>("Sticker").color.a);
		Program.Do("click Sticker_1");
		// The third click turns it on, and the scene reload checks that the sticker returns
		// visible with the expected sprite.
		SceneManager.LoadSceneAsync(1).allowSceneActivation = true;
		Program.Do("wait 1.1");
		Assert.Equal("star_full", Find<Image>("Sticker").sprite.name);
		Assert.Equal(1, Find<Image>("Sticker").color.a);
	}

	[Fact]
	public void AdditionsSoundCountAndPay()
	{
		StartGame();
		Program.Do("click ShopButton");
		Program.Do("click Addition_1");
		// The third argument of hit gives no clink at 1.9 but one at 2, so the clink threshold
		// lies above 1.9 and at most 2.
		Program.Do("hit lemon(Clone) Glass 1.9");
		Assert.Equal(0, Count("clink"));
		Program.Do("hit lemon(Clone) Glass 2");
		Assert.Equal(1, Count("clink"));
		Program.Do("enter lemon(Clone) Drink");
		Program.Do("enter lemon(Clone) Spill");
		Program.Do("click Addition_1");
		Program.Do("enter lemon(Clone) Spill");
		Program.Do("click Addition_1");
		Program.Do("enter lemon(Clone) Drink");
		// In and out counts 1, then 0; one poured before it was in leaves 0; the next in counts 1 again.
		Assert.Equal("10", Find<Text>("Coins").text);
		// Only one lemon clone remains after three clicks of Addition_1.
		Assert.Single(GameObject.FindObjectsOfType<Floater>());
	}

	[Fact]
	public void PopupRisesFadesInBlocksAndAnswersOnce()
	{
		StartGame();
		MoneyManager.Instance.RegisterChange(100);
		Program.Do("click ShopButton");
		Program.Do("click Addition_2");
		var popup = Find<PopupYesNo>("Confirm");
		var rect = (RectTransform)popup.transform;
		Assert.Equal("Buy it for 30 coins?", popup.msgText.text);
		// The popup starts 100 units low with its text transparent, and the raycast blocker is
		// added as its last child.
		Assert.Equal(-100, rect.anchoredPosition.y);
		Assert.Equal(0, popup.msgText.color.a);
		var blocker = popup.transform.Cast<Transform>().Last().GetComponent<Image>();
		Assert.True(blocker.raycastTarget && blocker.name == "RaycastBlocker");
		Program.Do("wait 0.2");
		Assert.Equal(0, rect.anchoredPosition.y);
		Assert.Equal(1, popup.msgText.color.a);
		Assert.Equal(0.5f, Find<Image>("ConfirmBackground").color.a);
		// Unity overloads == for destroyed objects, so this checks that the blocker was destroyed
		// after the animation; Assert.Null would fail on the destroyed but non-null reference.
		Assert.True(blocker == null);
		Assert.Throws<IndexOutOfRangeException>(() => popup.Show());
		// Only the first answer counts: after No, Yes buys nothing and the coins stay at 100.
		Program.Do("click No");
		Program.Do("click Yes");
		Program.Do("wait 0.1");
		Assert.True(rect.anchoredPosition.y < -50);
		Program.Do("wait 0.1");
		Assert.Equal("100", Find<Text>("Coins").text);
		Assert.Null(Find<Image>("ConfirmBackground"));
	}

	[Fact]
	public void ScreenChangesOnlyWhenLoadedAndFaded()
	{
		Program.StartScreen();
		var fade = Find<Image>("InterScreen");
		Program.Do("click Play");
		float darkest = 0;
		// Steps single frames until GameScreen exists, capped at one second, and records the
		// darkest fade alpha so the test can require full black before the swap.
		for (int frame = 0; frame < 60 && Find<ShopManager>("GameScreen") == null; frame++)
		{
			darkest = Math.Max(darkest, fade.color.a);
			Engine.Frame(1f / 60);
		}
		Assert.Equal(1, darkest);
		Assert.NotNull(Find<ShopManager>("GameScreen"));
		Assert.Null(Find<StartScreenMainTweens>("StartScreen"));
		// The fade overlay survives the screen change.
		Assert.True(fade != null);
		Assert.Contains("ads: interstitial", log.ToString());
	}

	[Fact]
	public void StartScreenRisesOneAfterAnother()
	{
		Program.StartScreen();
		Program.Do("wait 0.15");
		// Midway the rise is staggered: Logo is highest and MoreGames is still at -40 and
		// invisible.
		float[] heights = new[] { "Logo", "Play", "MoreGames" }.Select(n => Find<Image>(n).transform.localPosition.y).ToArray();
		Assert.True(heights[0] > heights[1] && heights[1] > heights[2]);
		Assert.Equal(-40, heights[2]);
		Assert.Equal(0, Find<Image>("MoreGames").color.a);
		Program.Do("wait 0.3");
		// Rounding to three decimals absorbs float leftovers once every image except InterScreen
		// has settled at 0 and full alpha.
		Assert.All(GameObject.FindObjectsOfType<Image>().Where(i => i.name != "InterScreen"), i => Assert.Equal((0, 1), (Math.Round(i.transform.localPosition.y, 3), i.color.a)));
	}

	[Fact]
	public void GlassTiltsTowardTheAccelerometer()
	{
		var tilt = new GameObject("Glass").AddComponent<RotateByAccelerometer>();
		tilt.targetFollow = new GameObject("Follow").transform;
		Input.acceleration = new Vector3(-0.5f, -0.5f, 0);
		Program.Do("wait 0.1");
		// The test expects the component to be off after one step, so it is re-enabled by hand.
		Assert.False(tilt.enabled);
		tilt.enabled = true;
		Program.Do("wait 10");
		var turn = tilt.transform.rotation;
		// 2·atan2(z, w) gives the rotation about z in degrees; an acceleration of (-0.5, -0.5)
		// should settle at 45°, with Sin near 0.707.
		Assert.Equal(45, 2 * Math.Atan2(turn.z, turn.w) * 180 / Math.PI, 0);
		Assert.Equal(Math.Sin(Math.PI / 4), tilt.Sin, 2);
		Assert.False(tilt.IsOver90);
		// A positive y tilts the device past 90°, which must also start shaking.
		Input.acceleration = new Vector3(-0.5f, 0.5f, 0);
		Program.Do("wait 0.1");
		Assert.True(tilt.IsOver90 && tilt.ShakeRate > 0);
		tilt.enabled = false;
		// Disabling resets the rotation to identity.
		Assert.Equal(1, tilt.transform.rotation.w);
	}

	[Fact]
	public void ScrollDotsFillByDistance()
	{
		var dots = new GameObject("Dots");
		// The object stays inactive until the scroll rect and all three dots are attached.
		dots.SetActive(false);
		var indicator = dots.AddComponent<ScrollIndicator>();
		indicator.scrollRect = new GameObject("Scroll").AddComponent<ScrollRect>();
		var images = Enumerable.Range(0, 3).Select(i => new GameObject("Dot").AddComponent<Image>()).ToArray();
		foreach (var image in images)
		{
			image.transform.SetParent(dots.transform);
			image.gameObject.AddComponent<ScrollDot>().fillImage = image;
		}
		dots.SetActive(true);
		Program.Do("wait 0.1");
		indicator.scrollRect.normalizedPosition = new Vector2(0.25f, 0);
		// With three dots, x = 0.25 half-fills the first two and leaves the third empty; the first
		// dot fills from the right and the second from the left.
		Assert.Equal(new[] { 0.5f, 0.5f, 0 }, images.Select(i => i.fillAmount));
		Assert.Equal((int)Image.OriginHorizontal.Right, images[0].fillOrigin);
		Assert.Equal((int)Image.OriginHorizontal.Left, images[1].fillOrigin);
	}

	[Fact]
	public void ShippedBalanceLoads()
	{
		var balance = GameBalance.Instance;
		// The prices follow the shop test: Addition_1 is free, Addition_2 costs 30 and Addition_3
		// uses -1 for an ad.
		Assert.Equal(new[] { 0, 30, -1 }, balance.additions.Select(a => a.price));
		Assert.Equal("heart", balance.stickers[1].sprite.name);
		Assert.Equal(20, balance.rewards.Single(r => r.additions == 3).reward);
	}
}

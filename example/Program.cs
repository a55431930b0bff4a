// The host's part, which Unity plays in the game: it lays out each screen as its scene would, runs
// the frames and takes the player's input as typed lines.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Lays out the start screen, then runs one command per typed line until input ends. Frames
	/// advance only on a wait command, so Start, Update, tweens and scene loads all wait for one.
	/// </summary>
	public static void Main()
	{
		StartScreen();
		string line;
		while ((line = Console.ReadLine()) != null) Do(line);
	}

	// Screen 0: the logo and the Play and More games buttons.
	public static void StartScreen()
	{
		// Screen 1 is built only when a load of build index 1 finishes, after that load has
		// destroyed every root not kept. Each call of StartScreen adds one more such handler.
		SceneManager.sceneLoaded += index =>
		{
			if (index == 1) GameScreen();
		};
		// The object is active, so adding InterScreen runs its Awake at once and marks it kept
		// across loads. Its required Image is added first and made fully transparent, so it covers
		// nothing until a fade.
		new GameObject("InterScreen").AddComponent<InterScreen>().GetComponent<Image>().color = Color.clear;

		// Roots start inactive so that no Awake or OnEnable runs before every field is wired. The
		// final SetActive(true) wakes the whole tree at once, and Start follows on the next frame.
		var screen = Root("StartScreen");
		var tweens = screen.gameObject.AddComponent<StartScreenMainTweens>();
		var screenManager = screen.gameObject.AddComponent<ScreenManager>();
		// The cast holds because adding an Image swaps the object's Transform for a RectTransform.
		tweens.logo = (RectTransform)Picture("Logo", screen, "logo").transform;
		tweens.buttonPlay = (RectTransform)Press("Play", screen, () => screenManager.MoveToScreen(1)).transform;
		tweens.buttonMoreGames = (RectTransform)Press("MoreGames", screen, null).transform;
		screen.gameObject.SetActive(true);
	}

	// Screen 1: the glass, the shop, the coins and the audio settings.
	public static void GameScreen()
	{
		var screen = Root("GameScreen");
		var money = screen.gameObject.AddComponent<MoneyManager>();
		// The label starts empty, and MoneyManager fills it from the stored balance in its Start.
		money.coinsText = Label("Coins", screen, null);
		money.notEnoughCoinsPopup = Popup<PopupView>("NotEnoughCoins", screen, "not_enough_coins");
		Press("Ok", money.notEnoughCoinsPopup.transform, money.notEnoughCoinsPopup.Hide);

		var sticker = screen.gameObject.AddComponent<StickerManager>();
		sticker.stickerImage = Picture("Sticker", screen, null);
		// A transparent image is left out by look, which lists only graphics with alpha above 0.
		sticker.stickerImage.color = Color.clear;
		sticker.stickSound = Sound("StickSound", screen, "stick");
		// There is one full sprite per sticker in the balance data, named after that sticker's
		// sprite plus _full, so star gives star_full.
		sticker.spritesFull = GameBalance.Instance.stickers.Select(s => new StickerManager.StickerSpriteFull { index = s.index, sprite = new Sprite { name = s.sprite.name + "_full" } }).ToArray();

		var additions = screen.gameObject.AddComponent<AdditionManager>();
		additions.dropPoint = new GameObject("DropPoint").transform;
		additions.dropPoint.SetParent(screen);
		// These three objects, Glass, Drink and Spill, are the COLLIDER names that hit and enter
		// pass to a dropped floater.
		additions.glassCollider = Picture("Glass", screen, "glass").gameObject.AddComponent<Collider2D>();
		additions.insideCollider = new GameObject("Drink").AddComponent<Collider2D>();
		additions.outsideCollider = new GameObject("Spill").AddComponent<Collider2D>();
		additions.insideCollider.transform.SetParent(screen);
		additions.outsideCollider.transform.SetParent(screen);
		additions.glassSound = Sound("GlassSound", screen, "clink");
		additions.soundSpeedThreshold = 2;
		// Each addition gets a prefab object named after its sprite. MakeAddition copies it and
		// the copy's name gains (Clone), so a sprite lemon gives lemon(Clone), which is the NAME
		// that hit and enter take.
		additions.floaters = GameBalance.Instance.additions.Select(a => new AdditionManager.AdditionFloater { index = a.index, prefab = Picture(a.sprite.name, screen, a.sprite.name).gameObject.AddComponent<Floater>() }).ToArray();
		// Hidden prefabs get no Awake or Update and stay out of find results, so only their copies
		// act.
		foreach (var floater in additions.floaters) floater.prefab.gameObject.SetActive(false);

		var shop = screen.gameObject.AddComponent<ShopManager>();
		shop.openSprite = new Sprite { name = "shop_open" };
		shop.closeSprite = new Sprite { name = "shop_close" };
		shop.openCloseShop = Press("ShopButton", screen, null);
		shop.openCloseShop.image.sprite = shop.openSprite;
		shop.popupShop = Picture("Shop", screen, "shop").gameObject.AddComponent<PopupTombstone>();
		shop.popupShop.gameObject.SetActive(false);
		shop.additions = new ShopGroup { preset = ShopPreset("Additions", shop.popupShop.transform), itemName = "Addition" };
		shop.stickers = new ShopGroup { preset = ShopPreset("Stickers", shop.popupShop.transform), itemName = "Sticker" };
		shop.additionManager = additions;
		shop.stickerManager = sticker;
		shop.clickSound = Sound("ClickSound", screen, "click");

		var background = Picture("ConfirmBackground", screen, null);
		// The half alpha must be set before the first activation, because PopupBackground records
		// its alpha at Awake.
		background.color = new Color(0, 0, 0, 0.5f);
		background.gameObject.AddComponent<PopupBackground>();
		background.gameObject.SetActive(false);
		// As a child of the background, the popup is active in the hierarchy only while the
		// background is.
		shop.confirmPopup = Popup<PopupYesNo>("Confirm", background.transform, "confirm_purchase");
		shop.confirmPopup.btnYes = Press("Yes", shop.confirmPopup.transform, null);
		shop.confirmPopup.btnNo = Press("No", shop.confirmPopup.transform, null);

		var music = Sound("Music", screen, "theme");
		music.type = AudioComponent.AudioType.Music;
		music.executeOnStart = music.loop = music.stopOtherMusic = true;
		music.volume = 0.5f;
		var ambient = Sound("Ambient", screen, "birds").gameObject.AddComponent<AmbientSound>();
		ambient.minInterval = 5;
		ambient.maxInterval = 10;
		shop.clickSound.onClickAttachment = new[] { AudioSetting("MusicButton", screen, AudioComponent.AudioType.Music), AudioSetting("SoundButton", screen, AudioComponent.AudioType.Sound) };
		screen.gameObject.SetActive(true);
	}

	static Transform Root(string name)
	{
		var root = new GameObject(name);
		root.SetActive(false);
		return root.transform;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	static Image Picture(string name, Transform parent, string sprite)
	{
		var image = Add<Image>(name, parent);
		// A null sprite name leaves the sprite null, which look skips.
		image.sprite = sprite == null ? null : new Sprite { name = sprite };
		return image;
	}

	static Text Label(string name, Transform parent, string text)
	{
		var label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static Button Press(string name, Transform parent, UnityAction onClick)
	{
		// The sprite is the lowercased name, so MoreGames shows moregames. The name itself is what
		// click matches.
		var button = Picture(name, parent, name.ToLowerInvariant()).gameObject.AddComponent<Button>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	static AudioComponent Sound(string name, Transform parent, string clip)
	{
		var sound = Add<AudioComponent>(name, parent);
		sound.clip = new AudioClip { name = clip };
		sound.volume = 1;
		return sound;
	}

	static T Popup<T>(string name, Transform parent, string localeKey) where T : PopupView
	{
		var popup = Picture(name, parent, "popup").gameObject.AddComponent<T>();
		popup.animation = popup.gameObject.AddComponent<PopupTombstone>();
		popup.msgText = Label(name + "Text", popup.transform, null);
		popup.localeKeyMsg = localeKey;
		popup.replaceCodes = new[] { "{price}" };
		popup.gameObject.SetActive(false);
		return popup;
	}

	// A shop element laid out once and left inactive: the shop group copies it for each item.
	static ShopElement ShopPreset(string group, Transform shop)
	{
		var list = new GameObject(group).transform;
		list.SetParent(shop);
		var element = Picture(group + "Preset", list, null).gameObject.AddComponent<ShopElement>();
		element.GetComponent<Button>().onClick.AddListener(element.OnClick);
		element.itemImage = element.GetComponent<Image>();
		element.lockObject = Picture("Lock", element.transform, "lock").gameObject;
		element.groupPrice = Picture("PriceGroup", element.transform, "coin").gameObject;
		element.price = Label("Price", element.groupPrice.transform, null);
		element.gameObject.SetActive(false);
		return element;
	}

	static Button AudioSetting(string name, Transform parent, AudioComponent.AudioType type)
	{
		var button = Press(name, parent, null);
		var setting = button.gameObject.AddComponent<AudioSettingsButton>();
		button.onClick.AddListener(setting.OnClick);
		setting.audioType = type;
		setting.targetImage = button.image;
		setting.spriteOn = new Sprite { name = name + "_on" };
		setting.spriteOff = new Sprite { name = name + "_off" };
		setting.labelOn = Label("On", button.transform, "on").gameObject;
		setting.labelOff = Label("Off", button.transform, "off").gameObject;
		return button;
	}

	// One typed line: click NAME, wait SECONDS, look, hit NAME COLLIDER SPEED or enter NAME COLLIDER.
	public static void Do(string line)
	{
		// Splitting drops empty entries, so extra spaces do no harm. An empty line or an unknown
		// command matches no case and does nothing, but a known command given too few words
		// throws.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "click":
				// Only active buttons are searched, taking the first in find order. A button whose
				// interactable is false is reported as nothing to click.
				var button = GameObject.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
				if (button != null && button.interactable) button.onClick.Invoke();
				else Console.WriteLine("nothing to click: " + words[1]);
				break;
			case "wait":
				// Each second becomes 60 frames, rounded: wait 0.5 runs 30 frames of 1/60 s, and
				// wait 0 or less runs none. The invariant culture makes the decimal point a dot.
				for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); frames > 0; frames--) Engine.Frame(1f / 60);
				break;
			case "look":
				foreach (var graphic in GameObject.FindObjectsOfType<Graphic>().Where(g => g.color.a > 0))
				{
					// A Text shows its text and an Image its sprite name. After one frame on a
					// fresh start, the coin label prints GameScreen/Coins: 0.
					string shown = graphic is Text text ? text.text : (graphic as Image)?.sprite?.name;
					if (shown != null) Console.WriteLine(graphic.transform.parent?.name + "/" + graphic.name + ": " + shown);
				}
				break;
			case "hit":
				// SPEED becomes the x of the relative velocity, so its square is the velocity's
				// sqrMagnitude. The named object's behaviours receive the collision as if physics
				// had raised it.
				Find(words[1]).SendMessage("OnCollisionEnter2D", new Collision2D { collider = Find(words[2]).GetComponent<Collider2D>(), relativeVelocity = new Vector2(float.Parse(words[3], CultureInfo.InvariantCulture), 0) });
				break;
			case "enter":
				Find(words[1]).SendMessage("OnTriggerEnter2D", Find(words[2]).GetComponent<Collider2D>());
				break;
		}
	}

	// The newest active object of that name: the addition dropped last.
	static GameObject Find(string name) => GameObject.FindObjectsOfType<Transform>().Last(t => t.name == name).gameObject;
}

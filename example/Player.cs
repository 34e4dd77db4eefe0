// The console player: it does Unity's part. It hands the engine stand-in the build list and a
// builder for each scene (shared/DESIGN.md's scene table), then turns commands into clicks, keys
// and frames. Art and sounds are blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Player
{
	/// <summary>
	/// A scene's index in this array is its level number: Listing prints
	/// buildList[Application.loadedLevel], and Application.LoadLevel looks a name up with
	/// Array.IndexOf.
	/// </summary>
	public static readonly string[] buildList = { "1Main", "Story", "2Character", "3Shop", "4Levels", "End", "5area0", "6area1", "7area2" };
	/// <summary>
	/// Every command advances the game in whole frames of 0.02 seconds before time scaling, so
	/// Wait(1) runs 50 frames.
	/// </summary>
	const float frameTime = 0.02f;

	static void Main()
	{
		Load("1Main");
		Console.Write(Listing());
		string line;
		// Ends at end of input or once Application.Quit sets Engine.quit; after a quit no listing
		// is printed.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				// Splitting at the first space only keeps a name with spaces whole, and a one-word
				// line gives a single element, which Command rejects. An exception from a script
				// is printed, and the loop still lists the scene as it stands.
				if (!Command(line.Trim().Split(' ', 2))) { Console.WriteLine("unknown command: " + line); continue; }
			}
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			if (!Engine.quit) Console.Write(Listing());
		}
	}

	static bool Command(string[] w)
	{
		KeyCode key;
		float seconds;
		// Each command is a verb and one argument: click takes a button name, key a KeyCode name
		// such as Escape (Enum.TryParse also takes a number), and wait a number of seconds.
		if (w.Length < 2) return false;
		if (w[0] == "click") Click(w[1]);
		else if (w[0] == "key" && Enum.TryParse(w[1], out key)) Key(key);
		else if (w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
		else return false;
		return true;
	}

	/// <summary>Starts the engine afresh, loads the scene and runs one frame.</summary>
	public static void Load(string scene)
	{
		// The list and builder are set before Reset and the load because Engine.Load reads both.
		// Reset destroys every object, DontDestroyOnLoad ones too, so each Load starts from an
		// empty world; the frame then sends Start and the first Update.
		Engine.buildList = buildList;
		Engine.buildScene = Build;
		Engine.Reset();
		Application.LoadLevel(scene);
		Engine.Frame(frameTime);
	}

	/// <summary>Taps the active button of that name, if there is one, and runs a frame.</summary>
	public static void Click(string name)
	{
		// FindObjectsOfType sees only objects active in the hierarchy, so a button inside a hidden
		// panel cannot be clicked. An unknown name clicks nothing, but a frame still runs.
		UIButton button = Object.FindObjectsOfType<UIButton>().FirstOrDefault(b => b.name == name);
		if (button != null) button.Click();
		Engine.Frame(frameTime);
	}

	/// <summary>The key is down for one frame; one more frame lets a scene that it loads start.</summary>
	public static void Key(KeyCode key)
	{
		Engine.Press(key);
		Engine.Frame(frameTime);
		Engine.Frame(frameTime);
	}

	public static void Wait(float seconds)
	{
		// Rounds to the nearest whole frame: 1.1 seconds gives 55 frames and 180 gives 9000.
		// Anything under 0.01 seconds, including zero or a negative number, still runs one frame.
		for (int i = Math.Max(1, (int)Math.Round(seconds / frameTime)); i > 0; i--) Engine.Frame(frameTime);
	}

	/// <summary>The scene's name, then its active buttons, labels and other widgets in the order made.</summary>
	public static string Listing()
	{
		StringBuilder s = new StringBuilder("[" + buildList[Application.loadedLevel] + "]\n");
		foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
		{
			// UILabel derives from UIWidget, so it must be tested before the plain UIWidget case;
			// UIButton is not a widget. Newlines in a label become spaces, so each entry stays on
			// one line.
			if (m is UIButton b) s.Append(b.name + (b.isEnabled ? "" : " (off)") + "\n");
			else if (m is UILabel l) s.Append(l.name + ": " + l.text.Replace("\n", " ") + "\n");
			else if (m is UIWidget) s.Append(m.name + "\n");
		}
		return s.ToString();
	}

	/// <summary>
	/// Engine.Load calls this with the scene's name while it holds back Sync, so Awake and OnEnable
	/// reach the scripts only after every field set below is filled in.
	/// </summary>
	static void Build(string scene)
	{
		switch (scene)
		{
		case "1Main": MainMenu(); break;
		case "Story": StoryEnd("Next", "2Character"); break;
		case "End": StoryEnd("Menu", "1Main"); break;
		case "2Character": Character(); break;
		case "3Shop": Shop(); break;
		case "4Levels": Levels(); break;
		// Covers 5area0, 6area1 and 7area2: the three fight scenes share one builder.
		default: Fight(); break;
		}
	}

	static void MainMenu()
	{
		Main main = Script<Main>("Main");
		main.continueB = Button("Continue", main.contGame);
		Button("NewGame", main.newGame);
		Button("More", main.more);
		Button("DinoRun", main.dinorun);
		// The panel starts inactive and Exit is its child, so Exit is neither listed nor clickable
		// until the panel is shown.
		main.exitPanel = Add<UISprite>("ExitPanel", null, false);
		Button("Exit", main.exitGame, main.exitPanel.gameObject);
		MenuAudio music = Script<MenuAudio>("MenuAudio");
		// Each clip carries a name so a test can tell which one the source holds.
		music.audioclips = new[] { "Menu", "Area0", "Area1", "Area2" }.Select(n => new AudioClip { name = n }).ToArray();
		music.audio.clip = music.audioclips[0];
	}

	static void StoryEnd(string button, string next)
	{
		StoryEnd story = Script<StoryEnd>("StoryEnd");
		// One script serves both Story and End; only the button's name and the scene it loads
		// differ.
		Button(button, () => story.changeLevel(next));
	}

	static void Character()
	{
		Character c = Script<Character>("Character");
		c.heroSprites = Blank<Sprite>(3);
		c.hero = Add<UI2DSprite>("hero");
		c.hero.sprite2D = c.heroSprites[0];
		c.labels = Array<UILabel>("labels", 6);
		// labels[0] to labels[5] start with the Knight's name and stats, the same values a Knight
		// save holds.
		string[] texts = { "KNIGHT", "1500", "140", "220", "100", "A new hero starts a new save" };
		for (int i = 0; i < texts.Length; i++) c.labels[i].text = texts[i];
		Button("Next", c.nextHero);
		Button("Select", c.select);
	}

	static void Shop()
	{
		Shop shop = Script<Shop>("Shop");
		shop.buySound = new AudioClip();
		shop.integers = new int[2];
		shop.backSprites = Blank<Sprite>(3);
		shop.background = Add<UI2DSprite>("background");
		shop.buttonsWidget = Add<UIWidget>("Menu");
		// Both windows start inactive, and their buttons are made as children, so those buttons
		// stay hidden until a window opens.
		shop.uisprites = new[] { Add<UISprite>("BlacksmithWindow", null, false), Add<UISprite>("JewelsWindow", null, false) };
		shop.labels = Array<UILabel>("labels", 12);
		GameObject menu = shop.buttonsWidget.gameObject, smith = shop.uisprites[0].gameObject, jewels = shop.uisprites[1].gameObject;
		Button("Blacksmith", shop.openBlacksmith, menu);
		Button("Jewels", shop.openJewels, menu);
		Button("Dungeons", shop.goDungeons, menu);
		// The array holds BuySmith at 0, BuyJewel at 1 and the four smith items at 2 to 5; the
		// jewel item buttons are made but kept in no field.
		shop.buttons = new[] { Button("BuySmith", shop.buySmithItem, smith), Button("BuyJewel", shop.buyJewelItem, jewels) }
			.Concat(new[] { "Sword", "Head", "Body", "Shoe" }.Select(n => Button(n, () => shop.clickedSmithItem(n), smith))).ToArray();
		foreach (string n in new[] { "Critic", "Dodge", "Gold" }) Button(n, () => shop.clickedJewelItem(n), jewels);
	}

	static void Levels()
	{
		Levels levels = Script<Levels>("Levels");
		levels.levels = Enumerable.Range(0, 3).Select(i => Make("levels[" + i + "]").transform).ToArray();
		// i / 12 puts Level01 to Level12 under levels[0], Level13 to Level24 under levels[1] and
		// the rest under levels[2]; for example Level14, at index 13, lands on levels[1].
		levels.areaButtons = Enumerable.Range(1, 36).Select(i => "Level" + i.ToString("00"))
			.Select((n, i) => Button(n, () => levels.setLevel(n), levels.levels[i / 12].gameObject)).ToArray();
		// The markers of the areas (36, 37) and of the last level passed (38) start hidden.
		levels.passed = Array<UISprite>("passed", 39);
		for (int i = 36; i < 39; i++) levels.passed[i].gameObject.SetActive(false);
		foreach (string n in new[] { "Area0", "Area1", "Area2" }) Button(n, () => levels.clickedArea(n));
	}

	static void Fight()
	{
		Game game = Script<Game>("Game");
		// While disabled, Game still gets Awake, but the engine sends it no OnEnable, Start,
		// Update or LateUpdate.
		game.enabled = false;
		game.WinLooseTransform = Make("WinLoose").transform;
		// The win and lose panel starts far below the view.
		game.WinLooseTransform.localPosition = new Vector3(0, -1000);
		game.bools = new bool[4];
		game.tweensPos = Array<TweenPosition>("tweensPos", 4);
		game.buttons = new[] { "Attack", "Three", "Stun", "Steal", "Five" }.Select(n => Button(n, () => game.damage(n)))
			.Append(null).ToArray();
		game.buttons[5] = Button("Next", game.nextLevel);
		game.cooldowns = Array<UISprite>("cooldowns", 6);
		game.cooldowns[5].gameObject.SetActive(false);
		// The five damage popups start inactive, so none is listed until one is shown.
		game.damageObjects = Array<UILabel>("damageObjects", 5, false).Select(l => l.gameObject).ToList();
		foreach (GameObject popup in game.damageObjects) popup.AddComponent<SetFalse>().disableTime = 1;
		game.sounds = Blank<AudioClip>(10);
		game.sliders = Array<UISlider>("sliders", 2);
		game.renderers = Array<SpriteRenderer>("renderers", 2);
		game.selectedCharacter = Blank<Sprite>(3);
		game.enemyCharacter = Blank<Sprite>(9);
		game.heroNames = new[] { "KNIGHT", "ROGUE", "AXEMAN" };
		game.labels = Array<UILabel>("labels", 9);
		game.labels[6].text = "YOU WIN";
		game.anims = Array<Animator>("anims", 2);
		Button("Restart", game.restartLevel);
		Button("Shop", game.goShop);
		Button("Levels", game.goLevels);
		// Stands in for the intro animation's event that starts the fight.
		EnemyStart start = Add<EnemyStart>("EnemyStart");
		start.gameScript = game;
		// startGame runs once a second of game time has passed after the load; StartFight in the
		// tests waits 1.1 seconds for it.
		start.Invoke("startGame", 1);
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		// The parent is set before SetActive, so the Sync that SetActive calls judges
		// activeInHierarchy with the parent in place.
		if (parent != null) o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	/// <summary>A script on its own object, with the AudioSource that its audio calls reach.</summary>
	static T Script<T>(string name) where T : Component, new()
	{
		// The AudioSource goes on first so the script's audio property finds it.
		GameObject o = Make(name);
		o.AddComponent<AudioSource>();
		return o.AddComponent<T>();
	}

	static UIButton Button(string name, Action click, GameObject parent = null)
	{
		UIButton button = Add<UIButton>(name, parent);
		button.onClick = click;
		return button;
	}

	static T[] Array<T>(string field, int count, bool active = true) where T : Component, new()
	{
		// Each element is its own root object with a name such as labels[0], and that is the name
		// Listing shows.
		return Enumerable.Range(0, count).Select(i => Add<T>(field + "[" + i + "]", null, active)).ToArray();
	}

	static T[] Blank<T>(int count) where T : Object, new()
	{
		// These objects are never placed in a scene; they only fill slots.
		return Enumerable.Range(0, count).Select(i => new T()).ToArray();
	}
}

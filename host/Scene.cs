// The host's part of Unity: builds the objects and prefabs that the game's scene holds (engine scenes
// are not written), wires the UI buttons to the methods the scene names, and resolves clicks by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the screens and the main script that Status reads, plus the table of wired UI buttons that
/// Click consults. Build creates every object and fills these fields before the first frame runs.
/// </summary>
public class Scene
{
	/// <summary>
	/// Set by Build to the MainGame on the camera; Status reads its isStart flag to tell the rising
	/// monster apart.
	/// </summary>
	public MainGame mainGame;
	/// <summary>
	/// Scene objects, not prefabs, so their activeInHierarchy and chest label can be read at any
	/// time. The four screens are checked in this order by Status.
	/// </summary>
	public GameObject poster, storyboard, endScreen, specialScreen, chest;
	/// <summary>
	/// Maps a UI object to the method its button calls. Click looks here first, so a wired object
	/// gets its method queued instead of mouse messages, even if it has a collider.
	/// </summary>
	readonly Dictionary<GameObject, Action> wires = new Dictionary<GameObject, Action>();

	/// <summary>
	/// Makes a scene object. The position is local, so it is relative to the parent when one is
	/// given, and world otherwise; the tag is set only when given.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform);
		g.transform.localPosition = new Vector3(x, y, 0);
		if (tag != null) g.tag = tag;
		return g;
	}

	/// <summary>
	/// Makes a prefab through Engine.Prefab, kept out of the scene until Instantiate copies it. The
	/// y is a world position that each copy inherits; for example, weapons use -10 and the monster
	/// -5.3.
	/// </summary>
	static GameObject Prefab(string name, string tag = null, float y = 0)
	{
		var g = Engine.Prefab(name);
		g.transform.position = new Vector3(0, y, 0);
		if (tag != null) g.tag = tag;
		return g;
	}

	/// <summary>
	/// Reads from the data folder beside the built program (AppContext.BaseDirectory), not from the
	/// working folder. A missing file throws here, during Build.
	/// </summary>
	static TextAsset Data(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)));
	}

	/// <summary>
	/// size is the radius for a circle and the side of a square for a box; for any other Collider2D
	/// type only isTrigger is set.
	/// </summary>
	static T Collider<T>(GameObject g, float size, bool trigger = false) where T : Collider2D, new()
	{
		var c = g.AddComponent<T>();
		c.isTrigger = trigger;
		var circle = c as CircleCollider2D;
		if (circle != null) circle.radius = size;
		var box = c as BoxCollider2D;
		if (box != null) box.size = new Vector2(size, size);
		return c;
	}

	/// <summary>
	/// Gravity scale 0 keeps the body from falling during Physics2D.Step; it moves only by what the
	/// scripts give it.
	/// </summary>
	static Rigidbody2D Body(GameObject g)
	{
		var body = g.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		return body;
	}

	/// <summary>A sprite button: ButtonCtr tints it and calls the OnClick script on release.</summary>
	static T SpriteButton<T>(string name, GameObject parent, float x, float y) where T : OnClick, new()
	{
		var b = Make(name, parent, x, y);
		b.AddComponent<SpriteRenderer>();
		// Having a collider makes Click send this button mouse down and up, which ButtonCtr and
		// the OnClick script then handle.
		Collider<BoxCollider2D>(b, 1.5f);
		b.AddComponent<ButtonCtr>().colorClicked = new Color(0.7f, 0.7f, 0.7f);
		return b.AddComponent<T>();
	}

	/// <summary>
	/// Dialogs are tagged prefabs, and Engine's tag search skips prefabs. So Status lists a dialog
	/// only once an instantiated copy of it is in the scene.
	/// </summary>
	static GameObject Dialog(string name)
	{
		return Prefab(name, "dialog");
	}

	/// <summary>
	/// The button child has no collider and no wire, so Click reaches it by sending the message
	/// OnClick.
	/// </summary>
	static T DialogButton<T>(GameObject dialog, string name) where T : MonoBehaviour, new()
	{
		return Make(name, dialog).AddComponent<T>();
	}

	/// <summary>
	/// Without a parent, the weapon is a tagged prefab at y -10. With one, it is a tagged child
	/// that gets copied along with its parent. Every weapon gets the same speed, sounds,
	/// gravity-free body and audio source.
	/// </summary>
	static GameObject Weapon(string name, WEAPON_TYPE type, GameObject parent = null)
	{
		var w = parent == null ? Prefab(name, "weapon", -10) : Make(name, parent, 0, 0, "weapon");
		var ctr = w.AddComponent<Weapon_Controller>();
		ctr.type = type;
		ctr.speed = 5300;
		ctr.shootSound = new AudioClip("shoot");
		ctr.crySound = new AudioClip("cry");
		Body(w);
		w.AddComponent<AudioSource>();
		return w;
	}

	/// <summary>
	/// Adds a circle of radius 0.4 and Weapon_Normal. In Weapons, breaks is true only for Billar.
	/// </summary>
	static void NormalWeapon(GameObject[] weapons, int i, string name, WEAPON_TYPE type, bool breaks)
	{
		weapons[i] = Weapon(name, type);
		Collider<CircleCollider2D>(weapons[i], 0.4f);
		var normal = weapons[i].AddComponent<Weapon_Normal>();
		normal.canBreakDefend = breaks;
		normal.hitSound = new AudioClip("hit shield");
		normal.breakSound = new AudioClip("break shield");
	}

	/// <summary>
	/// Slot i holds the weapon whose WEAPON_TYPE value is i. Slot 8 is the Boomerang holder, whose
	/// Blade child carries the Boomerang type.
	/// </summary>
	static GameObject[] Weapons()
	{
		var weapons = new GameObject[10];
		NormalWeapon(weapons, 0, "Donut", WEAPON_TYPE.Donut, false);
		NormalWeapon(weapons, 1, "Tennis", WEAPON_TYPE.Tennis, false);
		NormalWeapon(weapons, 2, "Billar", WEAPON_TYPE.Billar, true);
		weapons[3] = Weapon("Fork", WEAPON_TYPE.Fork);
		NormalWeapon(weapons, 4, "Bee", WEAPON_TYPE.Bee, false);
		weapons[5] = Weapon("WitchHand", WEAPON_TYPE.WitchHand);
		// Fork and WitchHand share a 0.8 box collider and the sticky script instead of a circle
		// and Weapon_Normal.
		foreach (int i in new[] { 3, 5 })
		{
			Collider<BoxCollider2D>(weapons[i], 0.8f);
			weapons[i].AddComponent<Weapon_Sticky>().stickySound = new AudioClip("stick");
		}
		weapons[6] = Weapon("Snake", WEAPON_TYPE.Snake);
		Collider<CircleCollider2D>(weapons[6], 0.4f);
		weapons[6].AddComponent<SkeletonAnimation>();
		weapons[6].AddComponent<Weapon_Capture>().hitSound = new AudioClip("capture");
		weapons[7] = Weapon("Soul", WEAPON_TYPE.Soul);
		Collider<CircleCollider2D>(weapons[7], 0.4f);
		weapons[7].AddComponent<SkeletonAnimation>();
		weapons[7].AddComponent<Weapon_Soul>().maxDistanceGhost = 6;
		// The boomerang's controller sits on a child; it flies through the waypoints beside it.
		weapons[8] = Prefab("Boomerang", "weapon", -10);
		var blade = Weapon("Blade", WEAPON_TYPE.Boomerang, weapons[8]);
		blade.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.4f, -0.4f), new Vector2(0.4f, 0.4f) };
		var curve = blade.AddComponent<Weapon_Curve>();
		curve.speed = 12;
		curve.hitSound = new AudioClip("hit shield");
		// The waypoints are children of the Boomerang prefab, so a clone gets its own copies.
		// Engine.Clone then re-points the curve.path array to those copies. The path runs from the
		// origin up to y 14 and ends at y -8.
		curve.path = new[] { Make("P0", weapons[8]).transform, Make("P1", weapons[8], 2.8f, 9).transform,
			Make("P2", weapons[8], 0, 14).transform, Make("P3", weapons[8], -2.8f, 9).transform, Make("P4", weapons[8], 0, -8).transform };
		// Gold keeps its trigger when shot, so it is the weapon that no shield stops.
		weapons[9] = Weapon("Gold", WEAPON_TYPE.Gold);
		Collider<CircleCollider2D>(weapons[9], 0.4f);
		weapons[9].AddComponent<Weapon_UnStopable>().breakSound = new AudioClip("break shield");
		return weapons;
	}

	static GameObject Monster()
	{
		var escape = Prefab("EscapeScreen");
		escape.AddComponent<EscapeScreenCtr>().sealSound = new AudioClip("seal");
		escape.AddComponent<AudioSource>();
		escape.AddComponent<SkeletonAnimation>();
		// 25.6 is the full view height of the camera (twice orthographicSize 12.8), and the
		// collider is a trigger, so it does not push bodies.
		Collider<BoxCollider2D>(escape, 25.6f, true);
		var killSound = Prefab("KillSound").AddComponent<AudioSource>();
		killSound.clip = new AudioClip("kill");

		var monster = Prefab("Monster", "enemy", -5.3f);
		var ctr = monster.AddComponent<EnemyCtr>();
		ctr.hitEnemySound = new AudioClip("hit monster");
		ctr.stickyEnemySound = new AudioClip("sticky hit monster");
		ctr.escapeEffectPref = escape;
		ctr.enemyKilledSoundPrefab = new[] { killSound };
		monster.AddComponent<AudioSource>();
		Collider<CircleCollider2D>(monster, 1.2f, true);
		// Each named part is a child with its own SkeletonAnimation, copied with the monster.
		foreach (var part in new[] { "egg", "left_hand", "right_hand", "r_left_hand", "l_right_hand", "left_wing", "right_wing", "aura", "hit_face" })
			Make(part, monster).AddComponent<SkeletonAnimation>();
		return monster;
	}

	/// <summary>
	/// One prefab for each DEFEND_TYPE, in enum order and named after its value. The two pieces sit
	/// 0.2 to either side of the centre and get bodies of their own.
	/// </summary>
	static GameObject[] Defenders()
	{
		var list = new List<GameObject>();
		foreach (DEFEND_TYPE type in Enum.GetValues(typeof(DEFEND_TYPE)))
		{
			var d = Prefab(type.ToString(), "defend");
			var ctr = d.AddComponent<DefendCtr>();
			ctr.type = type;
			Body(d);
			Collider<CircleCollider2D>(d, 0.6f);
			d.AddComponent<SpriteRenderer>();
			ctr.piece1 = Make("piece1", d, -0.2f);
			ctr.piece2 = Make("piece2", d, 0.2f);
			Body(ctr.piece1);
			Body(ctr.piece2);
			list.Add(d);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Registers these prefabs under their names, so Resources.Load with the same name returns
	/// them.
	/// </summary>
	static void Resources()
	{
		var effect = Prefab("Effect");
		effect.AddComponent<ParticleSystem>();
		Engine.AddResource("Effect", effect);
		var win = Prefab("WinScreen");
		win.AddComponent<WinScreenCtr>();
		win.AddComponent<SkeletonAnimation>();
		win.AddComponent<AudioSource>().clip = new AudioClip("balloon pop");
		Engine.AddResource("WinScreen", win);
		var chat = Prefab("Chatbox");
		chat.AddComponent<SkeletonAnimation>();
		chat.AddComponent<ChatboxCtr>();
		Engine.AddResource("Chatbox", chat);
		var shooting = Prefab("ShootingEffect");
		shooting.AddComponent<ShootingEffectCtr>();
		Engine.AddResource("ShootingEffect", shooting);
		var fire = Prefab("Fire");
		fire.AddComponent<SpriteRenderer>();
		Engine.AddResource("Fire", fire);
	}

	/// <summary>Builds the scene in the order its scripts start: MainGame's Start runs before StoryClick's.</summary>
	public static Scene Build()
	{
		var s = new Scene();
		Resources();
		// NoAdsDialog is built first because RewardVideoDialog's BtnOk needs a reference to it.
		var noAds = Dialog("NoAdsDialog");
		DialogButton<AdsPanel_NoAdsAvailable>(noAds, "BtnClose").panel = noAds;
		var reward = Dialog("RewardVideoDialog");
		var ok = DialogButton<AdsPanel_BtnOk>(reward, "BtnOk");
		ok.panel = reward;
		ok.adsPanelNoAdsAvailable = noAds;
		DialogButton<AdsPanel_Btn_No>(reward, "BtnNo").panel = reward;
		var rate = Dialog("RateDialog");
		DialogButton<RateToReceiveClick>(rate, "BtnRateOk").panel = rate;
		DialogButton<AdsPanel_Btn_No>(rate, "BtnNo").panel = rate;
		var claim = Dialog("ClaimDialog");
		var claimText = Make("ClaimText", claim);
		claimText.AddComponent<Text>();
		claimText.AddComponent<ClaimTextCtr>();
		DialogButton<AdsPanel_BtnClaim>(claim, "BtnClaim").panel = claim;
		var chestDialog = Dialog("ChestDialog");
		var timer = chestDialog.AddComponent<AdsPanel_TimeCtr>();
		timer.panel = chestDialog;
		timer.receivePanel = claim;
		Make("Countdown", chestDialog).AddComponent<Text>();
		DialogButton<AdsPanel_Btn_No>(chestDialog, "BtnNo").panel = chestDialog;
		var quit = Dialog("QuitDialog");
		DialogButton<QuitBtn>(quit, "BtnQuit").panel = quit;
		DialogButton<MoreGameBtn>(quit, "BtnMoreGames");

		// MainGame goes on this camera. Because Frame starts scripts in creation order, the camera
		// must be made before the StoryButton below.
		var camera = Make("Main Camera", null, 0, 0, "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		// Orthographic size 12.8 gives a view 25.6 high, the same height as the background tiles
		// below.
		camera.AddComponent<Camera>().orthographicSize = 12.8f;
		camera.AddComponent<AudioSource>();
		var main = s.mainGame = camera.AddComponent<MainGame>();
		camera.AddComponent<CameraShake>();
		Make("Ads").AddComponent<AdsCtr>();

		s.poster = Make("Poster");
		Make("Description", s.poster, 0, 2, "poster_text_des").AddComponent<Text>();
		Make("Reward", s.poster, 0, 1, "poster_text_reward").AddComponent<Text>();
		Make("Name", s.poster, 0, 3, "poster_text_name").AddComponent<Text>();
		var rateInPoster = Make("BtnRate", s.poster, 2, -3).AddComponent<RateInPoster>();
		// BtnRate has no collider, so only this wire makes Click reach RateInPoster.Rate.
		s.wires[rateInPoster.gameObject] = rateInPoster.Rate;
		s.wires[Make("BtnFight", s.poster, 0, -3)] = main.FightEnemy;

		var popup = Make("Popup", null, 4, -9, "popup");
		popup.AddComponent<SkeletonAnimation>();
		popup.AddComponent<PopUpCtr>();
		var tap = Make("TapToShoot", null, 0, -4, "tap_to_shoot_text");
		tap.AddComponent<Text>().text = "tap to shoot";
		// Hidden at start; Engine.Find skips inactive objects, so it cannot be clicked until it is
		// shown.
		tap.SetActive(false);
		var spawn = Make("WeaponSpawn", null, 0, -10, "weapon_spawn").AddComponent<Weapon_Spawn>();
		// PlayArea has no components; clicking it queues a shot from the spawner.
		s.wires[Make("PlayArea")] = spawn.Shoot;
		Make("ButtonClickSound", null, 0, 0, "button_click_sound").AddComponent<AudioSource>();

		s.storyboard = Make("Storyboard");
		s.storyboard.AddComponent<StoryCtr>();
		var story = SpriteButton<StoryClick>("StoryButton", s.storyboard, 5, -10);

		// The chest is a tagged scene object with a collider, so Click sends it mouse down and up.
		s.chest = Make("Chest", null, -5, 10, "chest");
		s.chest.AddComponent<SkeletonAnimation>();
		s.chest.AddComponent<AudioSource>();
		Collider<BoxCollider2D>(s.chest, 1.5f);
		var chestCtr = s.chest.AddComponent<ChestCtr>();
		Make("Label", s.chest, 0, -1).AddComponent<TextMesh>();
		var bag = Make("Bag", null, -5, -11);
		bag.AddComponent<BagCtr>();
		Make("Count", bag).AddComponent<TextMesh>();

		s.endScreen = Make("EndScreen");
		var replay = SpriteButton<RePlayClick>("BtnReplay", s.endScreen, 0, 0);
		var rateEnd = SpriteButton<RateClick>("BtnRateEnd", s.endScreen, 0, -2);
		var special = SpriteButton<SpicalClick>("BtnSpecial", s.endScreen, 0, -4);
		s.specialScreen = Make("SpecialScreen");
		var mode = SpriteButton<Special_Button1Click>("BtnMode", s.specialScreen, 0, 0);
		Make("Text", mode.gameObject).AddComponent<SpriteRenderer>();
		var back = SpriteButton<Special_BackClick>("BtnBack", s.specialScreen, 0, -4);
		// Inactive at start, so its buttons are not found by Click until the special screen is
		// shown.
		s.specialScreen.SetActive(false);
		// The second tile starts one tile width (14.4) to the right, and each tile's
		// Background_Scroll points at the other.
		var tiles = new[] { Make("Background1"), Make("Background2", null, 14.4f) };
		for (int i = 0; i < 2; i++)
		{
			tiles[i].AddComponent<SpriteRenderer>().size = new Vector2(14.4f, 25.6f);
			var scroll = tiles[i].AddComponent<Background_Scroll>();
			scroll.speed = 1;
			scroll.other = tiles[1 - i];
		}

		// The tag search finds this object only because it was made with Make, not Prefab, earlier
		// in Build; it must stay below that line.
		var clickSound = GameObject.FindGameObjectWithTag("button_click_sound").GetComponent<AudioSource>();
		// Fields are filled after every object exists but before the first Frame, so each Start
		// already sees them.
		main.csvFile = Data("levels.csv");
		main.poster = s.poster;
		main.enemy = Monster();
		main.weapon_spawn = spawn.gameObject;
		main.listDefendPrefab = Defenders();
		main.bgMusic = new[] { new AudioClip("music 1"), new AudioClip("music 2"), new AudioClip("music 3") };
		main.wantedMusic = new AudioClip("wanted");
		main.endGameScreen = s.endScreen;
		main.popup = popup;
		main.tapToShoot = tap;
		main.quitDialog = quit;
		spawn.weapons = Weapons();
		spawn.endGameScreen = s.endScreen;
		spawn.csvFileSpawnRate = Data("spawn_rates.csv");
		spawn.csvFileWeaponRate = Data("weapon_rates.csv");
		spawn.adsPanelRewardVideo = reward;
		spawn.rateToReceiveWeapon = rate;
		story.storyBoard = s.storyboard;
		story.poster = s.poster;
		story.endgame = s.endScreen;
		story.buttonClickSound = clickSound;
		chestCtr.story = s.storyboard;
		chestCtr.spawScript = spawn;
		chestCtr.adsPanelRecieveWeapon = chestDialog;
		chestCtr.buttonSound = new AudioClip("click");
		// Every end-screen button shares the one end screen and the one click sound.
		replay.endGameScreen = rateEnd.endGameScreen = special.endGameScreen = back.endGameScreen = s.endScreen;
		special.specialScreen = mode.specialScreen = back.specialScreen = s.specialScreen;
		replay.buttonClickSound = rateEnd.buttonClickSound = special.buttonClickSound = mode.buttonClickSound = back.buttonClickSound = clickSound;
		// Sprites and mode names pair by index: sprite 0 with "Fork-Bee", and so on.
		mode.spriteTexts = new[] { new Sprite("only forks and bees"), new Sprite("only boomerangs"), new Sprite("only balls") };
		mode.listModes = new[] { "Fork-Bee", "Boomerang", "Tennis-Billar" };
		return s;
	}

	/// <summary>
	/// Clicks the showing object of that name (a clone answers to its prefab's name): a wired UI button
	/// calls its method, a dialog button its OnClick, and anything else gets mouse down and up.
	/// </summary>
	public bool Click(string name)
	{
		// Finds the newest active scene object with this name or the same name plus "(Clone)".
		var target = Engine.Find(name);
		if (target == null) return false;
		Action wire;
		// Queued input runs in the next Frame, after the pending Starts.
		if (wires.TryGetValue(target, out wire)) Engine.Queue(wire);
		else if (target.GetComponent<Collider2D>() == null) Engine.Queue(() => target.SendMessage("OnClick"));
		else Engine.Click(target);
		// True means something was found, not that it responded; the effect shows only after the
		// next frame.
		return true;
	}

	/// <summary>The weapon waiting to be shot.</summary>
	public static Weapon_Controller Ready
	{
		get
		{
			// Weapons are searched with their children so the Boomerang's Blade is seen. Of the
			// unfired ones, the last found is returned; with none, the result is null.
			return GameObject.FindGameObjectsWithTag("weapon").SelectMany(w => w.GetComponentsInChildren<Weapon_Controller>())
				.LastOrDefault(w => !w.isFire);
		}
	}

	/// <summary>One line: level, bag, weapons left for this monster, what shows, chest label, monster, weapon ready.</summary>
	public string Status()
	{
		var showing = new List<string>();
		// Each active screen adds its name in this order.
		var screens = new[] { storyboard, poster, endScreen, specialScreen };
		foreach (var screen in screens)
			if (screen.activeInHierarchy) showing.Add(screen.name);
		// The plain "Poster" entry is replaced by its three texts. For example, it becomes "Poster
		// (name / reward / description)".
		if (poster.activeInHierarchy)
			showing[showing.IndexOf("Poster")] = "Poster (" + string.Join(" / ", new[] { "Name", "Reward", "Description" }
				.Select(n => poster.transform.FindChild(n).GetComponent<Text>().text)) + ")";
		// Found by name, so a clone counts.
		foreach (var screen in new[] { "WinScreen", "EscapeScreen" })
			if (Engine.Find(screen) != null) showing.Add(screen);
		foreach (var dialog in GameObject.FindGameObjectsWithTag("dialog")) showing.Add(dialog.name.Replace("(Clone)", ""));
		var enemy = GameObject.FindGameObjectWithTag("enemy").GetComponent<EnemyCtr>();
		// The checks run in priority order: hit, then escaping, then rising, then waiting behind a
		// screen, then gone below y -10, and otherwise fighting. For example, a live monster at y
		// -12 with no screen showing reads "gone".
		string monster = enemy.isDie ? "hit" : enemy.isEscape ? "escaping" : mainGame.isStart ? "rising"
			: screens.Any(g => g.activeInHierarchy) ? "waiting"
			: enemy.transform.position.y < -10 ? "gone" : "fighting";
		string ready = Ready == null ? "none" : Ready.name.Replace("(Clone)", "");
		// Time is Frames times DeltaTime, so 120 frames print as 2.0s. The placeholders are out of
		// order: argument 8 is the ready weapon and 9 is the shield count.
		return string.Format("[{0:F1}s] level {1} | bag {2} | left {3} | showing: {4} | chest {5} | monster {6} at y {7:F1} | shields {9} | weapon {8}",
			Engine.Frames * Engine.DeltaTime, MainGame.level, PlayerPrefs.GetInt("NUM_OF_WEAPON"), MainGame.numOfWeapon,
			showing.Count == 0 ? "-" : string.Join(", ", showing), chest.GetComponentInChildren<TextMesh>().text, monster,
			enemy.transform.position.y, ready, GameObject.FindGameObjectsWithTag("defend").Length);
	}
}

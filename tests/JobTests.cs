// One test a job of ../shared/DESIGN.md "The jobs", each through the scene as the host builds it.
using System;
using System.IO;
using System.Linq;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives each game job end to end: Play builds a fresh scene with its first frame run, then the
/// test clicks named objects, advances time and presses Escape. It checks saved prefs, shared
/// statics, what is showing and the text written to Play.Log. Play.Reset seeds the engine with a
/// fixed value, so weapon choices and other random results repeat from run to run. Apart from that
/// reset, tests share nothing, and they run one at a time because parallel runs are turned off.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Reads the UI text of a named direct child; a missing child ends the test with an exception,
	/// not a failed assert.
	/// </summary>
	static string Text(GameObject parent, string child) { return parent.transform.FindChild(child).GetComponent<Text>().text; }

	[Fact]
	public void Start_FirstRunLevelOneDressedWithPosterMusicBannerAndServices()
	{
		var scene = Play.Start();
		var row = MainGame.levelDesign[1];
		Assert.Equal(1, MainGame.level);
		// A first run starts with 40 weapons in the bag and the normal mode.
		Assert.Equal(40, PlayerPrefs.GetInt("NUM_OF_WEAPON"));
		Assert.Equal("NORMAL", PlayerPrefs.GetString("MODE"));
		// Row 1's column 1 names the monster's skin, with each dot written as a dash.
		Assert.Equal(row[1].Replace('.', '-'), Play.Enemy.transform.FindChild("egg").GetComponent<SkeletonAnimation>().skeleton.skin);
		Assert.Equal("MR 1", Text(scene.poster, "Name"));
		// Columns 13 and 12 of the row fill the poster's reward and description.
		Assert.Equal(row[13] + " KISSES REWARD", Text(scene.poster, "Reward"));
		Assert.Equal(row[12], Text(scene.poster, "Description"));
		var music = scene.mainGame.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.clip.name == "wanted");
		Assert.Contains("Banner YOUR_AD_UNIT_ID loaded", Play.Log.ToString());
		Assert.Contains("Flurry: session started", Play.Log.ToString());
		Assert.True(HZIncentivizedAd.isAvailable("default"));
	}

	[Fact]
	public void Storyboard_ButtonShowsAfterElevenSecondsAndOpensThePoster()
	{
		var scene = Play.Start();
		var button = Play.Showing("StoryButton").GetComponent<SpriteRenderer>();
		Assert.False(scene.poster.activeInHierarchy);
		// 10.9 s and then 11.1 s bracket the eleven-second mark at which the button must turn on.
		Play.Run(10.9f);
		Assert.False(button.enabled);
		Play.Run(0.2f);
		Assert.True(button.enabled);
		Play.Click(scene, "StoryButton");
		Assert.False(scene.storyboard.activeInHierarchy);
		Assert.True(scene.poster.activeInHierarchy);
		Assert.False(scene.endScreen.activeInHierarchy);
	}

	[Fact]
	public void Fight_MonsterRisesThenRowDefendersMoveAndFirstWeaponComesAfterOneSecond()
	{
		// Level 4 is saved before the build, so the poster and monster belong to that row.
		var scene = Play.Start(level: 4);
		Play.Click(scene, "StoryButton");
		Play.Click(scene, "BtnFight");
		Assert.False(scene.poster.activeInHierarchy);
		Assert.True(scene.mainGame.isStart);
		Play.Run(0.9f);
		// Precision 0 rounds both values to whole units, so this only checks that the monster has
		// roughly reached its risen height.
		Assert.Equal(3.5f, Play.Enemy.transform.position.y, 0);
		Assert.Equal(4, Play.Shields.Length);
		Assert.NotNull(Play.Showing("Chatbox"));
		// At 0.9 s no weapon is ready yet; after one more second the defenders have moved and one
		// is ready.
		Assert.Null(Play.Ready);
		var before = Play.Shields[0].transform.position;
		Play.Run(1f);
		Assert.NotEqual(before, Play.Shields[0].transform.position);
		Assert.NotNull(Play.Ready);
	}

	[Fact]
	public void Shoot_FiresTakesOneFromTheBagShowsTheEffectLogsAndHidesTheHint()
	{
		var scene = Play.Fight();
		var weapon = Play.Ready;
		var hint = Play.Showing("TapToShoot");
		Play.Click(scene, "PlayArea");
		Assert.True(weapon.isFire);
		// One shot takes the saved bag from 40 to 39 at once.
		Assert.Equal(39, PlayerPrefs.GetInt("NUM_OF_WEAPON"));
		Assert.NotNull(Play.Showing("ShootingEffect"));
		Assert.Contains("Flurry: event Weapons used", Play.Log.ToString());
		Assert.False(hint.activeInHierarchy);
		// The hint flag is a shared static, which is why Play.Reset sets it back to true.
		Assert.False(MainGame.isShowTapToShoot);
	}

	[Theory]
	[InlineData("Donut")]
	[InlineData("Billar")]
	[InlineData("Snake")]
	[InlineData("Soul")]
	[InlineData("Boomerang")]
	[InlineData("Gold")]
	public void WeaponKinds_EachMeetsAShieldInItsOwnWay(string kind)
	{
		var scene = Play.Fight(mode: kind);
		// The boomerang's shield is placed at (2.5, -3); every other kind meets a shield at (0,
		// -6).
		var shield = kind == "Boomerang" ? Play.Shield(scene, 2.5f, -3) : Play.Shield(scene, 0, -6);
		var weapon = Play.Ready;
		Play.Click(scene, "PlayArea");
		Play.Run(1.2f);
		// Play.Reset leaves the level at 1, so level 2 after 1.2 s means the shot hit the monster.
		bool passed = MainGame.level == 2;
		switch (kind)
		{
			// Donut is stopped by the shield: nothing breaks and the level stays.
			case "Donut": Assert.False(shield.isBroke || passed); break;
			// Billar breaks the shield and shows an effect but does not reach the monster.
			case "Billar": Assert.True(shield.isBroke && !passed && Play.Showing("Effect") != null); break;
			// Snake captures the shield, which becomes a child of the weapon.
			case "Snake": Assert.True(shield.isCaptured && shield.transform.parent == weapon.transform && !passed); break;
			case "Boomerang": Assert.True(!weapon.GetComponent<Weapon_Curve>().isShooting && !passed); break;
			// Soul passes through without breaking the shield; the default case, Gold, breaks it
			// and still hits.
			case "Soul": Assert.True(passed && !shield.isBroke); break;
			default: Assert.True(passed && shield.isBroke); break;
		}
	}

	[Fact]
	public void Hit_SavesNextLevelDropsDefendersShakesThenWinScreenAndNextPoster()
	{
		var scene = Play.Fight(mode: "Fork");
		// The shield at (3, 0) is placed off the Fork's path, so the shot reaches the monster.
		var shield = Play.Shield(scene, 3, 0);
		Play.Click(scene, "PlayArea");
		Play.Run(1);
		Assert.Equal(2, PlayerPrefs.GetInt("LEVEL"));
		Assert.True(shield.isFalling && CameraShake.isShacking && Play.Enemy.isDie);
		Assert.NotNull(Play.Showing("hit_face"));
		// A second weapon, a Tennis, is cloned at the spawner and shot at the already dead
		// monster; the level must stay 2 a second later.
		var second = (GameObject)UnityEngine.Object.Instantiate(Play.Spawn(scene).dicWeapon["Tennis"], Play.Spawn(scene).transform.position, Quaternion.identity);
		Engine.Frame();
		second.GetComponent<Weapon_Controller>().Shoot();
		Play.Run(1);
		Assert.Equal(2, PlayerPrefs.GetInt("LEVEL"));
		// 1 + 1 + 1.3 s after the first hit, the win screen is up and every defender is gone; 5 s
		// more brings the poster of level 2.
		Play.Run(1.3f);
		Assert.NotNull(Play.Showing("WinScreen"));
		Assert.Empty(Play.Shields);
		Play.Run(5);
		Assert.True(scene.poster.activeInHierarchy);
		Assert.Equal("MR 2", Text(scene.poster, "Name"));
		Assert.Null(Play.Showing("WinScreen"));
	}

	[Fact]
	public void MissAndEscape_LastMissLetsTheMonsterGoALevelBackAndATapGoesOn()
	{
		var scene = Play.Fight(level: 3, mode: "Donut");
		Play.Shield(scene, 0, -3);
		// Setting the bag to 1 makes this Donut, blocked by the shield at (0, -3), the last shot.
		MainGame.numOfWeapon = 1;
		Play.Click(scene, "PlayArea");
		Play.Run(1.5f);
		Assert.True(Play.Enemy.isEscape);
		// Escaping from level 3 saves level 2, one back, and no weapon is offered.
		Assert.Equal(2, PlayerPrefs.GetInt("LEVEL"));
		Assert.Null(Play.Ready);
		Play.Run(2);
		Play.Click(scene, "EscapeScreen");
		Play.Run(0.1f);
		// Tapping the escape screen after 2 s counts one loss and shows the poster of the saved
		// level 2.
		Assert.Equal(1, EscapeScreenCtr.loseCounter);
		Assert.True(scene.poster.activeInHierarchy);
		Assert.Equal("MR 2", Text(scene.poster, "Name"));
	}

	[Fact]
	public void WeaponChoice_RankOneGivesEveryWeaponOfItsBandsAndNoneOfTheOthers()
	{
		var scene = Play.Fight();
		// 300 spawns at rank 1, with a fixed seed, leave a set of names that Spawned reduces to
		// distinct names in order; it must be exactly these six.
		for (int i = 0; i < 300; i++) Play.Spawn(scene).Spaw();
		Assert.Equal(new[] { "Bee", "Billar", "Donut", "Fork", "Tennis", "WitchHand" }, Play.Spawned());
	}

	[Fact]
	public void OutOfWeapons_VideoOfferGivesTwentyAndTheNextWeapon()
	{
		var scene = Play.Start();
		// The bag is emptied between the build and the fight, so the video offer appears in place
		// of a first weapon.
		PlayerPrefs.SetInt("NUM_OF_WEAPON", 0);
		Play.Fight(scene);
		Assert.Null(Play.Ready);
		Play.Click(scene, "BtnOk");
		Assert.Equal(20, PlayerPrefs.GetInt("NUM_OF_WEAPON"));
		// Play.Reset sets the video allowance to 4; one watched video leaves 3, adds 20 weapons
		// and readies the next.
		Assert.Equal(3, AdsCtr.maxtimesToShowRewardVideo);
		Assert.NotNull(Play.Ready);
		Assert.Null(Play.Showing("RewardVideoDialog"));
		Assert.Contains("video shown", Play.Log.ToString());
	}

	[Fact]
	public void Chest_OpensWhenDueAfterTheStoryAndClaimGivesTwentyAndRestarts()
	{
		Play.Reset();
		// A last opening 61 min ago makes the chest due.
		PlayerPrefs.SetString("LAST_TIME_OPEN_TREASURE", DateTime.Now.AddMinutes(-61).ToString());
		var scene = Play.Build();
		var chest = scene.chest.GetComponent<ChestCtr>();
		Play.Run(2);
		// After 2 s the chest is still standing while the storyboard shows; 1.1 s after the story
		// closes, it is open.
		Assert.Equal(TREASURE_STATE.STAND, chest.state);
		Play.Click(scene, "StoryButton");
		Play.Run(1.1f);
		Assert.Equal(TREASURE_STATE.OPENED, chest.state);
		// Two clicks 0.1 s apart bring up the claim dialog.
		Play.Click(scene, "Chest");
		Play.Run(0.1f);
		Play.Click(scene, "Chest");
		Assert.Equal("receive 20 weapons", Play.Showing("ClaimText").GetComponent<Text>().text);
		Play.Click(scene, "BtnClaim");
		// Claiming adds 20 to the 40 of a first run and restarts the hour, shown as 59:59, with no
		// dialog-tagged object left.
		Assert.Equal(60, PlayerPrefs.GetInt("NUM_OF_WEAPON"));
		Assert.Equal(TREASURE_STATE.STAND, chest.state);
		Assert.Equal("59:59", scene.chest.GetComponentInChildren<TextMesh>().text);
		Assert.Empty(GameObject.FindGameObjectsWithTag("dialog"));
	}

	[Fact]
	public void Bag_ShowsTheSavedCount()
	{
		var scene = Play.Fight();
		var label = Play.Showing("Bag").GetComponentInChildren<TextMesh>();
		Assert.Equal("40", label.text);
		Play.Click(scene, "PlayArea");
		Play.Run(0.1f);
		// The bag label follows the saved count within 0.1 s of a shot.
		Assert.Equal("39", label.text);
	}

	[Fact]
	public void EndScreen_ReplayRateSpecialModeAndBack()
	{
		// Level 43 is past the 42 rows, so closing the story shows the end screen in place of the
		// poster.
		var scene = Play.Start(level: 43);
		Play.Click(scene, "StoryButton");
		Assert.True(scene.endScreen.activeInHierarchy && !scene.poster.activeInHierarchy);
		Play.Click(scene, "BtnSpecial");
		Assert.True(scene.specialScreen.activeInHierarchy && !scene.endScreen.activeInHierarchy);
		Play.Click(scene, "BtnBack");
		Assert.True(scene.endScreen.activeInHierarchy && !scene.specialScreen.activeInHierarchy);
		Play.Click(scene, "BtnRateEnd");
		Assert.False(scene.endScreen.activeInHierarchy);
		Assert.Contains("Open URL: market://details?id=com.examplestudio.42monsters", Play.Log.ToString());
		// Rate hid the end screen, so it is shown again by hand to reach the special screen.
		scene.endScreen.SetActive(true);
		Play.Click(scene, "BtnSpecial");
		var mode = Play.Showing("BtnMode").GetComponent<Special_Button1Click>();
		Play.Click(scene, "BtnMode");
		// The mode button saves one of its own listed modes and starts over from level 1 at the
		// poster.
		Assert.Contains(PlayerPrefs.GetString("MODE"), mode.listModes);
		Assert.True(PlayerPrefs.GetInt("LEVEL") == 1 && MainGame.level == 1 && scene.poster.activeInHierarchy);
		Assert.False(scene.specialScreen.activeInHierarchy);
		// A fresh scene in Bee mode at level 43 checks that Replay returns to level 1 and the
		// normal mode.
		scene = Play.Start(level: 43, mode: "Bee");
		Play.Click(scene, "StoryButton");
		Play.Click(scene, "BtnReplay");
		Assert.True(MainGame.level == 1 && PlayerPrefs.GetString("MODE") == "NORMAL" && scene.poster.activeInHierarchy);
		Assert.False(scene.endScreen.activeInHierarchy);
	}

	[Fact]
	public void RateAndMoreGames_OpenTheStorePages()
	{
		var scene = Play.Start();
		Play.Click(scene, "StoryButton");
		Play.Click(scene, "BtnRate");
		Assert.Contains("Open URL: market://details?id=com.examplestudio.42monsters", Play.Log.ToString());
		Play.Key();
		Play.Click(scene, "BtnMoreGames");
		Assert.Contains("Open URL: market://search?q=pub:Example Studio", Play.Log.ToString());
	}

	[Fact]
	public void QuitDialog_BackOpensItBackAfterHalfASecondClosesItAndQuitBackgrounds()
	{
		var scene = Play.Start();
		// Escape opens the quit dialog; a second press right away leaves it open, and only a press
		// after 0.6 s closes it.
		Play.Key();
		Assert.NotNull(Play.Showing("QuitDialog"));
		Play.Key();
		Assert.NotNull(Play.Showing("QuitDialog"));
		Play.Run(0.6f);
		Play.Key();
		Engine.Frame();
		Assert.Null(Play.Showing("QuitDialog"));
		// A fourth press reopens it, and Quit closes it and sends the app to the background.
		Play.Key();
		Play.Click(scene, "BtnQuit");
		Assert.Null(Play.Showing("QuitDialog"));
		Assert.Contains("Activity moved to the background", Play.Log.ToString());
	}

	[Fact]
	public void Scenery_BackgroundScrollsUntilTheFightStoryScalesAndButtonsTint()
	{
		var scene = Play.Start();
		var tile = Play.Showing("Background1").transform;
		float x = tile.position.x;
		Play.Run(1);
		// Before the fight the tile moves one unit left per second.
		Assert.Equal(x - 1, tile.position.x, 3);
		Assert.Equal(0.75f, scene.storyboard.transform.localScale.x, 3);
		var button = Play.Showing("StoryButton").GetComponent<ButtonCtr>();
		Play.Click(scene, "StoryButton");
		// A click tints the button with its clicked colour; with the storyboard active again, it
		// is white after 0.25 s.
		Assert.Equal(button.colorClicked, button.GetComponent<SpriteRenderer>().color);
		scene.storyboard.SetActive(true);
		Play.Run(0.25f);
		Assert.Equal(Color.white, button.GetComponent<SpriteRenderer>().color);
		scene.storyboard.SetActive(false);
		Play.Click(scene, "BtnFight");
		x = tile.position.x;
		Play.Run(1);
		// Once the fight starts, the tile must not move at all, so the comparison is exact.
		Assert.Equal(x, tile.position.x);
	}

	[Fact]
	public void Curves_PassTheirEndsAndDrawTheirGizmos()
	{
		var pts = new[] { new Vector3(0, 0), new Vector3(1, 0), new Vector3(2, 1), new Vector3(3, 0), new Vector3(4, 0) };
		// A Catmull-Rom spline runs from the second point to the second-to-last, so t of 0, 0.5
		// and 1 give pts[1], pts[2] and pts[3].
		Assert.Equal(pts[1], CRSpline.Interp(pts, 0));
		Assert.Equal(pts[2], CRSpline.Interp(pts, 0.5f));
		Assert.Equal(pts[3], CRSpline.Interp(pts, 1));
		Vector3 st = new Vector3(0, 0), ctrl = new Vector3(1, 2), en = new Vector3(2, 0);
		// At t 0.5 the quadratic weights 0.25, 0.5 and 0.25 give 0.5·(1,2) + 0.25·(2,0) = (1,1);
		// its start velocity is 2·(ctrl − st) = (2,4).
		Assert.Equal(new Vector3(1, 1), QuadBez.Interp(st, en, ctrl, 0.5f));
		Assert.Equal(new Vector3(2, 4), QuadBez.Velocity(st, en, ctrl, 0));
		// With both controls at (1,2), the cubic at 0.5 is 0.75·(1,2) + 0.125·(2,0) = (1,1.5); its
		// start velocity is 3·(ctrl − st) = (3,6).
		Assert.Equal(new Vector3(1, 1.5f), CubicBez.Interp(st, en, ctrl, new Vector3(1, 2), 0.5f));
		Assert.Equal(new Vector3(3, 6), CubicBez.Velocity(st, en, ctrl, new Vector3(1, 2), 0));
		Engine.GizmoLines.Clear();
		CRSpline.GizmoDraw(pts, 0.5f);
		QuadBez.GizmoDraw(st, en, ctrl, 0.5f);
		CubicBez.GizmoDraw(st, en, ctrl, new Vector3(1, 2), 0.5f);
		// The spline draws first, so entry 19 falls among its 21 lines.
		Assert.Equal(21 + 23 + 23, Engine.GizmoLines.Count);
		Assert.Equal(Tuple.Create(pts[3], CRSpline.Interp(pts, 0.95f), Color.white), Engine.GizmoLines[19]);
	}

	[Fact]
	public void RotateTimeline_TurnsTheBoneTheShortWayBetweenAndAfterKeys()
	{
		var skeleton = new Skeleton();
		skeleton.bones.Add(new Bone(new BoneData("arm") { rotation = 10 }));
		var timeline = new RotateTimeline(2) { BoneIndex = 0 };
		timeline.SetFrame(0, 1, 170);
		timeline.SetFrame(1, 2, -170);
		// Time 0.5 comes before the first key, so the bone keeps its rest rotation of 10.
		timeline.Apply(skeleton, 0, 0.5f, null, 1);
		Assert.Equal(10, skeleton.bones[0].rotation);
		timeline.Apply(skeleton, 0, 1.25f, null, 1);
		// From 170 to -170 the short way is +20; a quarter of the way gives 175, plus the rest 10
		// makes 185.
		Assert.Equal(185, skeleton.bones[0].rotation, 3);
		timeline.Apply(skeleton, 0, 3, null, 0.5f);
		// Past the last key the target is 10 − 170 = -160; from 185 the short turn is +15, and
		// alpha 0.5 adds 7.5 to reach 192.5.
		Assert.Equal(192.5f, skeleton.bones[0].rotation, 3);
	}

	[Fact]
	public void SecondRun_ResumesWhereTheFirstStopped()
	{
		// Runs in a new temporary folder as the current directory, with console output captured;
		// both are restored in finally so later tests are unaffected.
		string dir = Directory.CreateTempSubdirectory().FullName, cwd = Directory.GetCurrentDirectory();
		var output = new StringWriter();
		var console = Console.Out;
		try
		{
			Directory.SetCurrentDirectory(dir);
			Console.SetOut(output);
			File.WriteAllLines("first.txt", new[] { "click StoryButton", "click BtnFight", "wait 2.2", "click PlayArea" });
			Play.Reset();
			// Reset points Engine.Log at a new writer, so it is set back to the captured console
			// after each reset.
			Engine.Log = Console.Out;
			Program.Main(new[] { "first.txt" });
			Play.Reset();
			Engine.Log = Console.Out;
			// The second run gets an empty script, so any status it prints comes only from what it
			// loaded.
			File.WriteAllText("second.txt", "");
			Program.Main(new[] { "second.txt" });
		}
		finally
		{
			Console.SetOut(console);
			Directory.SetCurrentDirectory(cwd);
		}
		// Status lines start with "["; 20 characters from "level" onward are compared.
		var status = output.ToString().Split('\n').Where(l => l.StartsWith("[")).Select(l => l.Substring(l.IndexOf("level"), 20)).ToArray();
		Assert.Contains("bag 39", status[status.Length - 1]);
		// The second run's status must match the first run's final one, bag 39 after a single
		// shot.
		Assert.Equal(status[status.Length - 2], status[status.Length - 1]);
	}
}

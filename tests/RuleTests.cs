// The rules, branches and error paths the jobs rest on, related cases grouped.
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Tests the branches the jobs rest on, grouped by subject: weapon choice in special modes,
/// sticking weapons, the gold weapon after losses, the out-of-weapons offers and their limits,
/// escape and last-level wins, restarts, defender movers, and the timing of pop-ups and effects.
/// Each test starts from Play's reset scene and often places a single shield, or sets a weapon's
/// position and velocity, to force one path.
/// </summary>
public class RuleTests
{
	[Fact]
	public void SpecialMode_PicksOnlyFromItsListAndEveryOneOfIt()
	{
		// A dash-joined mode lists the allowed weapons; 50 spawns must yield both and nothing
		// else.
		var scene = Play.Fight(mode: "Fork-Bee");
		for (int i = 0; i < 50; i++) Play.Spawn(scene).Spaw();
		Assert.Equal(new[] { "Bee", "Fork" }, Play.Spawned());
	}

	[Fact]
	public void StickyWeapon_SticksFromBelowAndGoesOnPastAShieldMetFromTheSide()
	{
		var scene = Play.Fight(mode: "Fork");
		// A shield straight below at (0, -6) must catch the Fork, cost one weapon and leave the
		// next one ready.
		var shield = Play.Shield(scene, 0, -6);
		int left = MainGame.numOfWeapon;
		var weapon = Play.Ready;
		Play.Click(scene, "PlayArea");
		Play.Run(1.2f);
		Assert.True(weapon.transform.parent == shield.transform && MainGame.numOfWeapon == left - 1 && Play.Ready != null);
		Play.Shield(scene, 4, -2);
		weapon = Play.Ready;
		Play.Click(scene, "PlayArea");
		// Moving the weapon beside the shield at (4, -2) and sending it down and to the right
		// makes it meet the shield from the side; it must fly on and be destroyed, which compares
		// equal to null in Unity.
		weapon.transform.position = new Vector3(4, 0);
		weapon.GetComponent<Rigidbody2D>().velocity = new Vector2(3, -5);
		Play.Run(4);
		Assert.True(weapon == null && MainGame.numOfWeapon == left - 2 && Play.Ready != null);
		shield = Play.Shield(scene, 2, -2);
		weapon = Play.Ready;
		Play.Click(scene, "PlayArea");
		while (weapon.transform.position.y < -2) Engine.Frame();
		shield.transform.position = new Vector3(0.9f, weapon.transform.position.y - 0.3f);
		Play.Run(1.5f);
		Assert.Null(weapon.transform.parent);
		Assert.Equal(2, MainGame.level);
	}

	[Fact]
	public void Gold_AfterThreeLossesUntilAWin()
	{
		var scene = Play.Start();
		// Three losses set before the fight make the first weapon Gold; after a win the counter is
		// 0 and the next weapon is of another type.
		EscapeScreenCtr.loseCounter = 3;
		Play.Fight(scene);
		Assert.Equal(WEAPON_TYPE.Gold, Play.Ready.type);
		Play.Click(scene, "PlayArea");
		Play.Run(8.5f);
		Assert.Equal(0, EscapeScreenCtr.loseCounter);
		Play.Click(scene, "BtnFight");
		Play.Run(2.2f);
		Assert.NotEqual(WEAPON_TYPE.Gold, Play.Ready.type);
	}

	[Fact]
	public void OutOfWeapons_VideoFirstThenRateOnceThenVideoAgain()
	{
		var scene = Play.Fight();
		var spawn = Play.Spawn(scene);
		PlayerPrefs.SetInt("NUM_OF_WEAPON", 0);
		spawn.Spaw();
		// Declining the video closes the dialog, but the spawner keeps the panel for reuse.
		Play.Click(scene, "BtnNo");
		Assert.Null(Play.Showing("RewardVideoDialog"));
		Assert.NotNull(spawn.adsPanelRewardVideo);
		// The next empty spawn offers rating instead of the video; accepting gives 30 weapons,
		// saves HAS_RATE as YES and opens the store.
		spawn.Spaw();
		Assert.Null(Play.Showing("RewardVideoDialog"));
		Play.Click(scene, "BtnRateOk");
		Assert.Equal(30, PlayerPrefs.GetInt("NUM_OF_WEAPON"));
		Assert.Equal("YES", PlayerPrefs.GetString("HAS_RATE"));
		Assert.Contains("Open URL: market://details?id=com.examplestudio.42monsters", Play.Log.ToString());
		PlayerPrefs.SetInt("NUM_OF_WEAPON", 0);
		spawn.Spaw();
		Assert.NotNull(Play.Showing("RewardVideoDialog"));
		// Once rated, a forced second rate dialog gives nothing and the bag stays at 0.
		Object.Instantiate(spawn.rateToReceiveWeapon);
		Play.Click(scene, "BtnRateOk");
		Assert.Equal(0, PlayerPrefs.GetInt("NUM_OF_WEAPON"));
	}

	[Fact]
	public void VideoOffer_FourTimesASessionThenTheNoAdsDialog()
	{
		var scene = Play.Fight();
		// HAS_RATE is set first so the rate offer is skipped and every empty spawn goes to the
		// video.
		PlayerPrefs.SetString("HAS_RATE", "YES");
		for (int i = 0; i < 5; i++)
		{
			PlayerPrefs.SetInt("NUM_OF_WEAPON", 0);
			Play.Spawn(scene).Spaw();
			Play.Click(scene, "BtnOk");
			// Play.Reset allows four videos, so rounds 0 to 3 give 20 weapons and round 4 gives
			// none and shows the no-ads dialog.
			Assert.Equal(i < 4 ? 20 : 0, PlayerPrefs.GetInt("NUM_OF_WEAPON"));
		}
		Assert.NotNull(Play.Showing("NoAdsDialog"));
		Play.Click(scene, "BtnClose");
		Assert.Null(Play.Showing("NoAdsDialog"));
	}

	[Fact]
	public void ShootWithAnEmptyBag_ReopensTheVideoOffer()
	{
		var scene = Play.Fight();
		PlayerPrefs.SetInt("NUM_OF_WEAPON", 0);
		Play.Click(scene, "PlayArea");
		Assert.NotNull(Play.Showing("RewardVideoDialog"));
		// While the video offer is open, Escape does not bring up the quit dialog.
		Play.Key();
		Assert.Null(Play.Showing("QuitDialog"));
	}

	[Fact]
	public void Escape_NeverTakesTheLevelBelowOneAndSendsTheDefendersAway()
	{
		Play.Fight();
		var shield = Play.Shields[0].GetComponent<DefendCtr>();
		Play.Enemy.SetEscape();
		// Escaping from level 1 keeps both the static and the saved level at 1.
		Assert.Equal(1, MainGame.level);
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL"));
		// A negative gravity scale pulls the defender opposite to normal gravity.
		Assert.True(shield.isFalling && shield.GetComponent<Rigidbody2D>().gravityScale < 0);
	}

	[Fact]
	public void WinningTheLastLevel_ShowsTheEndScreen()
	{
		var scene = Play.Fight(level: 42, mode: "Gold");
		Play.Click(scene, "PlayArea");
		// Beating level 42 saves 43 and shows the end screen in place of the poster.
		Play.Run(8.5f);
		Assert.Equal(43, PlayerPrefs.GetInt("LEVEL"));
		Assert.True(scene.endScreen.activeInHierarchy);
		Assert.False(scene.poster.activeInHierarchy);
	}

	[Fact]
	public void Restart_FlipsTheRateButtonAndShowsAnInterstitialEveryFourth()
	{
		var scene = Play.Start();
		var rate = scene.poster.transform.FindChild("BtnRate").gameObject;
		for (int i = 1; i <= 4; i++)
		{
			scene.mainGame.Restart();
			Engine.Frame();
			// The rate button shows on even restarts only, and an interstitial shows on the fourth
			// restart only, leaving the counter back at 4.
			Assert.Equal(i % 2 == 0, rate.activeInHierarchy);
			Assert.Equal(i == 4, Play.Log.ToString().Contains("interstitial shown"));
		}
		Assert.Equal(4, AdsCtr.timeToShowFullScreenAds);
	}

	static T Mover<T>(Scene scene, DEFEND_TYPE type) where T : Component
	{
		// Builds a defender of the given type outside any row and adds T, which must be
		// Def_RotateCtr or Def_TranslateCtr: any other type leaves the cast null and the call
		// throws.
		var defender = (GameObject)Object.Instantiate(scene.mainGame.dicDefend[type.ToString()]);
		var mover = defender.AddComponent<T>();
		if (mover is Def_RotateCtr) (mover as Def_RotateCtr).SetNumOfRound(1, new Vector3(0, 3.5f), 1, 1);
		else (mover as Def_TranslateCtr).SetNumbLine(1);
		return mover;
	}

	[Fact]
	public void DefenderMovers_SpeedAndPatternByType()
	{
		var scene = Play.Start();
		var corn = Mover<Def_RotateCtr>(scene, DEFEND_TYPE.Corn);
		var lemon = Mover<Def_RotateCtr>(scene, DEFEND_TYPE.Lemon);
		var cactus = Mover<Def_RotateCtr>(scene, DEFEND_TYPE.Cactus);
		var pine = Mover<Def_RotateCtr>(scene, DEFEND_TYPE.PineApple);
		var slow = Mover<Def_TranslateCtr>(scene, DEFEND_TYPE.Guava);
		var mangosteen = Mover<Def_TranslateCtr>(scene, DEFEND_TYPE.Mangosteen);
		Engine.Frame();
		// After one frame, each type's speed is set; the guava's is random within 1.5 of 8.4.
		Assert.Equal(-105, corn.speed, 3);
		Assert.Equal(195, lemon.speed, 3);
		Assert.Equal(-150, cactus.speed, 3);
		Assert.Equal(180, pine.speed, 3);
		Assert.InRange(slow.speed_trans, 8.4f - 1.5f, 8.4f + 1.5f);
		Assert.Equal(7, mangosteen.speed_trans);
		Assert.Equal(-3.5f, mangosteen.transform.position.y, 3);
		Play.Run(2.1f);
		// By 2.1 s the pineapple's speed has risen from 180 to 270, while the corn stays 3 units
		// from the centre (0, 3.5).
		Assert.Equal(270, pine.speed, 3);
		Vector3 fromCentre = corn.transform.position - new Vector3(0, 3.5f);
		Assert.Equal(3, fromCentre.magnitude, 1);
	}

	[Fact]
	public void Popup_AppearsThenIdlesWithTheWeaponCountThenFliesAwayOnAHit()
	{
		var scene = Play.Fight(mode: "Gold");
		var popup = Play.Showing("Popup").GetComponent<SkeletonAnimation>();
		Assert.Equal("standing", popup.AnimationName);
		// The idle popup shows the weapon count as its skin name.
		Assert.Equal("" + MainGame.numOfWeapon, popup.skeleton.skin);
		Play.Click(scene, "PlayArea");
		Play.Run(1);
		Assert.Equal("fly away", popup.AnimationName);
	}

	[Fact]
	public void Effects_ChatboxShootingEffectAndShakeEndOnTime()
	{
		var scene = Play.Fight(mode: "Fork");
		Assert.NotNull(Play.Showing("Chatbox"));
		Play.Run(1.3f);
		Assert.Null(Play.Showing("Chatbox"));
		// The shield at (3, 5) keeps the Fork's path clear, so the shot hits and starts the shake.
		Play.Shield(scene, 3, 5);
		Play.Click(scene, "PlayArea");
		Play.Run(1);
		Assert.NotEqual(0, Camera.main.transform.position.x);
		Play.Run(0.9f);
		Assert.False(CameraShake.isShacking);
		// The shake ends within 1.9 s of the shot and leaves the camera at x 0; the shooting
		// effect lasts a little longer, then goes.
		Assert.Equal(0, Camera.main.transform.position.x);
		Assert.NotNull(Play.Showing("ShootingEffect"));
		Play.Run(0.2f);
		Assert.Null(Play.Showing("ShootingEffect"));
	}
}

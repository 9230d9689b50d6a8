// Test helpers: a fresh scene built as the host builds it, the game's shared statics reset, frames run
// with no script exception, and a shield or a chosen weapon set where a test needs one.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static StringWriter Log;

	/// <summary>Empties the engine, the prefs and the statics the scripts share.</summary>
	public static void Reset()
	{
		Engine.Clear();
		Engine.UsePrefs(null);
		Engine.Seed(7);
		Engine.Log = Log = new StringWriter();
		HeyzapAds.Reset();
		MainGame.level = MainGame.rank = 1;
		MainGame.numOfWeapon = 0;
		MainGame.isEnemyDie = MainGame.isEnemyEscaped = false;
		MainGame.isShowTapToShoot = BackgroundCtr.isRunning = ChestCtr.canTap = true;
		MainGame.levelDesign = null;
		Weapon_Spawn.canSpawn = CameraShake.isShacking = false;
		Weapon_Controller.weaponPerOneMonster = EscapeScreenCtr.loseCounter = 0;
		AdsCtr.timeToShowFullScreenAds = AdsCtr.maxtimesToShowRewardVideo = 4;
	}

	/// <summary>A new scene after its first frame; level and mode are saved beforehand when given.</summary>
	public static Scene Start(int level = 0, string mode = null)
	{
		Reset();
		if (level > 0) PlayerPrefs.SetInt("LEVEL", level);
		if (mode != null) PlayerPrefs.SetString("MODE", mode);
		return Build();
	}

	/// <summary>The scene after its first frame, on the prefs as they stand.</summary>
	public static Scene Build()
	{
		var scene = Scene.Build();
		Engine.Frame();
		return scene;
	}

	/// <summary>Story, poster, Fight: the monster is up, its defenders out and the first weapon ready.</summary>
	public static Scene Fight(int level = 0, string mode = null)
	{
		return Fight(Start(level, mode));
	}

	public static Scene Fight(Scene scene)
	{
		Click(scene, "StoryButton");
		Click(scene, "BtnFight");
		Run(2.2f);
		return scene;
	}

	public static void Run(float seconds)
	{
		Engine.Run(seconds);
		Assert.Empty(Engine.Errors);
	}

	public static void Click(Scene scene, string name)
	{
		Assert.True(scene.Click(name), name + " is not showing");
		Engine.Frame();
		Assert.Empty(Engine.Errors);
	}

	public static void Key()
	{
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
	}

	public static EnemyCtr Enemy { get { return GameObject.FindGameObjectWithTag("enemy").GetComponent<EnemyCtr>(); } }

	public static GameObject[] Shields { get { return GameObject.FindGameObjectsWithTag("defend"); } }

	/// <summary>The weapon waiting to be shot.</summary>
	public static Weapon_Controller Ready { get { return Scene.Ready; } }

	public static Weapon_Spawn Spawn(Scene scene) { return scene.mainGame.weapon_spawn.GetComponent<Weapon_Spawn>(); }

	/// <summary>The names of the weapons in the scene, each once, in order.</summary>
	public static string[] Spawned()
	{
		return GameObject.FindGameObjectsWithTag("weapon").Select(w => w.name.Replace("(Clone)", "")).Distinct().OrderBy(n => n).ToArray();
	}

	/// <summary>Removes the row's defenders and stands one still shield of the given kind at (x, y).</summary>
	public static DefendCtr Shield(Scene scene, float x, float y, DEFEND_TYPE type = DEFEND_TYPE.Banana)
	{
		foreach (var old in Shields) Object.Destroy(old);
		var shield = (GameObject)Object.Instantiate(scene.mainGame.dicDefend[type.ToString()], new Vector3(x, y, 0), Quaternion.identity);
		Engine.Frame();
		return shield.GetComponent<DefendCtr>();
	}

	public static GameObject Showing(string name) { return Engine.Find(name); }
}

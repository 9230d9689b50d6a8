/*
 * Runs the game loop around one enemy. Start loads the level CSV into the static levelDesign if it
 * is not yet loaded, restores saved settings and the level, and spawns the enemy frozen on a
 * wanted poster. FightEnemy makes the enemy rise. Once it is 8.8 units above its start, Update
 * spawns the level's defenders with SetLevel, turns weapon spawning back on and sends Spaw 1 s
 * later. EnemyCtr reports the end of a round through the static isEnemyDie or isEnemyEscaped
 * flags. Update turns these into Restart, which shows the poster for the current level, or the end
 * screen past level 42.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class MainGame : MonoBehaviour {
    /// <summary>
    /// The current level, which is also the row index into levelDesign. EnemyCtr raises and lowers
    /// it and stores it under LEVEL.
    /// </summary>
    public static int level = 1;
    /// <summary>
    /// Set by EnemyCtr and read by Update, which restarts the round and clears it.
    /// </summary>
    public static bool isEnemyDie;
    public static bool isEnemyEscaped;

    /// <summary>
    /// Taken from column 14 of the level row. PopUpCtr uses it as a skin name.
    /// </summary>
    public static int numOfWeapon;

	private Vector3 lastPosition;
	private Vector3 firstPosition;
	private float timePreparing;
	private bool isPreparing;
    private float timeEscape;

	public static int rank = 1;
    private char lineSeperater = '\n'; // It defines line seperate character
    private char fieldSeperator = ','; // It defines field seperate chracter
	public TextAsset csvFile; // Reference of CSV file

	/// <summary>
	/// It is static, so it outlives this component, and Start reads the CSV only while it is still
	/// null. The row index is the level.
	/// </summary>
	public static List<List<string>> levelDesign;

	public bool isStart;

	public GameObject poster;

	public GameObject enemy;
	private GameObject _enemy;
	private EnemyCtr _enemyCtr;

	public GameObject weapon_spawn;

    public GameObject[] listDefendPrefab;

	public Dictionary<string, GameObject> dicDefend;

	public AudioClip[] bgMusic;

	public AudioClip wantedMusic;

	AudioSource source;

	private int soundIndex;

    public GameObject endGameScreen;

    public static bool isShowTapToShoot = true;

    public GameObject popup;

    public GameObject tapToShoot;

    public GameObject quitDialog;
    private GoogleMobileAds.Api.BannerView bannerView;

    private void RequestBanner()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";
            
        // Create a 320x50 banner at the top of the screen.
        bannerView = new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);

        // Create an empty ad request.
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    //Read data from CSV file
    void ReadData()
    {
        // Plain splits on newline and then on comma. A field cannot hold a comma even inside
        // quotes, and a trailing newline adds a last row holding one empty string.
        levelDesign = new List<List<string>>();
        // Split whole CSV data based on different line
        string[] row = csvFile.text.Split(lineSeperater);
        for (int i = 0; i < row.Length; i++)
        {
            List<string> col = new List<string>();
            // Split a single line based on comma and add data in individual column variable
            string[] fields = row[i].Split(fieldSeperator);
            for (int j = 0; j < fields.Length; j++)
            {
                col.Add(fields[j]);
            }
            levelDesign.Add(col);
        }
    }

    /// <summary>
    /// Spawns the level's defenders around the given position and sets rank from column 1 and
    /// numOfWeapon from column 14. Columns 2 to 6 each read "count prefab", and a field with no
    /// space is skipped. For example, "3 bat" in column 2 makes three copies of the prefab named
    /// bat on round 1, numbered 1 to 3 of 3.
    /// </summary>
    public void SetLevel(int level, Vector3 position)
    {
        var current_level = levelDesign[level];
        var myRank = current_level[1].Split('.');
        // Rank is the part of column 1 before the dot, so "4.2" gives 4.
        rank = int.Parse(myRank[0]);
        numOfWeapon = int.Parse(current_level[14]);
        var row1 = current_level[2].Split(' ');
        var row2 = current_level[3].Split(' ');
        var row3 = current_level[4].Split(' ');
        var row4 = current_level[5].Split(' ');
        var row5 = current_level[6].Split(' ');
        var row6 = current_level[7].Split(' ');
        
        Debug.Log(row1.Length);
        if (row1.Length > 1)
        {
            // round 1
            for (int i = 0; i < int.Parse(row1[0]); i++)
            {
                // The second token must name a prefab in dicDefend, or the lookup throws.
                GameObject def = Instantiate(dicDefend[row1[1]]);                  // create a defender
                def.AddComponent<Def_RotateCtr>();                      // Add rotate controller
                Def_RotateCtr rCtr = def.GetComponent<Def_RotateCtr>(); // Setup defender to fly in round 1
                // Passes the round number, the centre, the 1-based index and the total count for
                // this column.
                rCtr.SetNumOfRound(1, position, i + 1, int.Parse(row1[0]));
            }
        }

        // round 2
        if (row2.Length > 1)
        {
            for (int i = 0; i < int.Parse(row2[0]); i++)
            {
                GameObject def = Instantiate(dicDefend[row2[1]]);                   // create defender
                def.AddComponent<Def_RotateCtr>();                       // Add rotate controller
                Def_RotateCtr rCtr = def.GetComponent<Def_RotateCtr>();  // Setup defender to fly in round 2
                rCtr.SetNumOfRound(2, position, i + 1, int.Parse(row2[0]));
            }
        }

        // top to bottom
        if (row3.Length > 1)
        {
            for (int i = 0; i < int.Parse(row3[0]); i++)
            {
                GameObject def = Instantiate(dicDefend[row3[1]]);                   // create defender
                def.AddComponent<Def_TranslateCtr>();                       // Add translate controller
                Def_TranslateCtr tCtr = def.GetComponent<Def_TranslateCtr>();  // Setup defender to fly in line 0
                tCtr.SetNumbLine(0);
            }
        }

        // bottom to top
        if (row4.Length > 1)
        {
            for (int i = 0; i < int.Parse(row4[0]); i++)
            {
                GameObject def = Instantiate(dicDefend[row4[1]]);                   // create defender
                def.AddComponent<Def_TranslateCtr>();                       // Add translate controller
                Def_TranslateCtr tCtr = def.GetComponent<Def_TranslateCtr>();  // Setup defender to fly in line 1
                tCtr.SetNumbLine(1);
            }
        }

        // right to left
        if (row5.Length > 1)
        {
            for (int i = 0; i < int.Parse(row5[0]); i++)
            {
                GameObject def = Instantiate(dicDefend[row5[1]]);                   // create defender
                def.AddComponent<Def_TranslateCtr>();                       // Add translate controller
                Def_TranslateCtr tCtr = def.GetComponent<Def_TranslateCtr>();  // Setup defender to fly in line 2
                tCtr.SetNumbLine(2);
            }
        }
    }

    public void PlayWantedMusic(){
		if (source) {
			source.clip = wantedMusic;
			source.Play ();
		}
	}

	public void PlayBackGroundMusic(){
		if (source) {
			// Cycles through bgMusic. The index moves on after each pick and wraps, so 3 clips
			// play 0, 1, 2, 0. An empty bgMusic fails on the index.
			source.clip = bgMusic [soundIndex];
			soundIndex = (soundIndex + 1) % bgMusic.Length;
			source.Play ();
		}
	}

    /// <summary>
    /// Fills the poster's three tagged texts from the current level row: column 12 as the
    /// description and column 13 as the reward count. The name is "MR" plus the level, so level 5
    /// shows "MR 5".
    /// </summary>
    private void ResetWantedPoster(){
		var des = GameObject.FindGameObjectWithTag ("poster_text_des");
		var numOfKisses = GameObject.FindGameObjectWithTag ("poster_text_reward");
		var name = GameObject.FindGameObjectWithTag ("poster_text_name");
        des.GetComponent<Text>().text = levelDesign[level][12];
        numOfKisses.GetComponent<Text>().text = levelDesign[level][13] + " KISSES REWARD";
        name.GetComponent<Text>().text = "MR " + level;
	}

	/// <summary>
	/// Leaves the poster. It hides the poster, runs the enemy animations, moves to the next
	/// background tune, hides the banner and sets isStart so that Update lifts the enemy.
	/// </summary>
	public void FightEnemy()
    {
        if (isShowTapToShoot)
        {
            tapToShoot.SetActive(true);
        }
		isStart = true;
        BackgroundCtr.isRunning = false;
		poster.gameObject.SetActive(false);
		_enemyCtr.SetTimeScaleAnim (1);
		PlayBackGroundMusic ();
        bannerView.Hide();
	}

    /// <summary>
    /// Starts again at level 1. The saved LEVEL stays as it is until a hit or an escape writes it.
    /// </summary>
    public void RePlay(){
        level = 1;
        Restart();
    }

	// Use this for initialization
	void Start () {
        RequestBanner();
		source = GetComponent<AudioSource> ();
		dicDefend = new Dictionary<string, GameObject> ();
		// Defender prefabs are keyed by their names, which the CSV rows refer to. Two prefabs with
		// the same name make Add throw.
		for (int i = 0; i < listDefendPrefab.Length; i++) {
			dicDefend.Add (listDefendPrefab [i].name, listDefendPrefab [i]);
		}

		if (levelDesign == null) {
			ReadData ();
		}

        // set num of weapon
        
        if (PlayerPrefs.GetString("IS_PLAYED") == string.Empty)
        {
            // First run only: 40 weapons are stored under NUM_OF_WEAPON, and IS_PLAYED records
            // that this has been done.
            PlayerPrefs.SetInt("NUM_OF_WEAPON", 40);
            PlayerPrefs.SetString("IS_PLAYED", "DONE");
        }

        // set mode
        if (PlayerPrefs.GetString("MODE") == string.Empty)
        {
            PlayerPrefs.SetString("MODE", "NORMAL");
        }

        // check level in first time
        if (PlayerPrefs.GetInt("LEVEL") == 0)
        {
            // GetInt returns 0 when LEVEL is absent, so 0 means a first run and the default level
            // is stored. Otherwise the saved level replaces it.
            PlayerPrefs.SetInt("LEVEL", level);
        }
        else
        {
            level = PlayerPrefs.GetInt("LEVEL");
        }
            
        _enemy = Instantiate(enemy);
        firstPosition = _enemy.transform.position;
        // The height where the rise started by FightEnemy stops and the defenders appear.
        lastPosition = firstPosition + new Vector3(0, 8.8f, 0);
        

        _enemyCtr = _enemy.GetComponent<EnemyCtr>();

        // Levels above 42 skip the poster and the skin setup.
        if (level <= 42) {
            ResetWantedPoster();
            _enemyCtr.SetSkinEnemy(level, levelDesign[level]);
			_enemyCtr.SetTimeScaleAnim (0);
        }

        endGameScreen.SetActive(false);
        PlayWantedMusic ();
	}

	/// <summary>
	/// Called after each win or escape and by RePlay. Up to level 42, it shows the poster for the
	/// current level and puts the enemy back at its start, frozen in its new skin. It also destroys
	/// leftover defenders and weapons. Above level 42 it shows the end screen. The banner is shown
	/// in both cases.
	/// </summary>
	public void Restart(){
        if (level <= 42) {
            poster.SetActive(true);
            ResetWantedPoster();
            AdsCtr.timeToShowFullScreenAds--;
            poster.gameObject.SetActive(true);
            var btnRate = poster.transform.FindChild("BtnRate");
            // Flips BtnRate's visibility on each restart, so it shows on every other poster.
            btnRate.gameObject.SetActive(btnRate.gameObject.active == false);
            _enemy.gameObject.SetActive(true);
			_enemyCtr.SetTimeScaleAnim (0);
            _enemyCtr.SetSkinEnemy(level, levelDesign[level]);
			_enemy.transform.position = firstPosition;
			PlayWantedMusic ();
            GameObject[] listDef = GameObject.FindGameObjectsWithTag("defend");
            for (int i = 0; i < listDef.Length; i++)
            {
                Destroy(listDef[i].gameObject);
            }

            // clear weapon
            GameObject[] listWeapon = GameObject.FindGameObjectsWithTag("weapon");
            for (int i = 0; i < listWeapon.Length; i++)
            {
                Destroy(listWeapon[i]);
            }
        } else {
            endGameScreen.SetActive(true);
        }
        bannerView.Show();
	}
	
	// Update is called once per frame
	void Update () {
        // Back (Escape on Android) opens the quit dialog when no dialog is showing; QuitBtn closes it.
        if (Input.GetKeyDown(KeyCode.Escape) && GameObject.FindGameObjectsWithTag("dialog").Length == 0)
            Instantiate(quitDialog);

		if (isStart) {
            // The enemy rises 10 units per second until it reaches lastPosition.
            _enemy.transform.position += new Vector3(0, 10 * Time.deltaTime, 0);
			if (_enemy.transform.position.y >= lastPosition.y) {
				isStart = false;
            	// The defenders are placed around the point where the enemy stopped.
            	SetLevel (level, _enemy.transform.position);

                Weapon_Spawn.canSpawn = true;
                isPreparing = true;
                Instantiate(Resources.Load("Chatbox"), _enemy.transform.position + new Vector3(1, 1, 0), Quaternion.identity);
                popup.GetComponent<PopUpCtr>().SetState(POPUP_STATE.APPEAR);
            }
        }

        // One second after the defenders spawn, weapon_spawn gets the Spaw message.
        if (isPreparing) {
            timePreparing += Time.deltaTime;
            if (timePreparing >= 1) {
                timePreparing = 0;
                isPreparing = false;
                weapon_spawn.SendMessage("Spaw");
            }
        }

		// Turns EnemyCtr's end-of-round flags into a Restart and clears each one.
		if (isEnemyDie) {
			Restart ();
			isEnemyDie = false;
		}

        if (isEnemyEscaped) {
            Restart();
            isEnemyEscaped = false;
        }
	}
}

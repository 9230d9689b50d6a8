/*
 * Creates the weapon that is ready to shoot and forwards taps to it. Start loads two CSV tables
 * and indexes the weapon prefabs by name. Spaw then picks a prefab by lose counter, game mode or
 * rank-based odds, or shows a rating or reward-video dialog when stored weapons have run out.
 * Shoot hands the tap to the current weapon's Weapon_Controller. The static canSpawn flag, set and
 * cleared by the weapon scripts, gates every spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon_Spawn : MonoBehaviour {
	public GameObject[] weapons;
	public GameObject weaponInventory;
    public static bool canSpawn = false;
	public Dictionary<string, GameObject> dicWeapon;
	private string inventory;
	public Dictionary<string, int> dicInventory;
	private List<string> listKeyWeaponInventory;
	public static int currentWeaponIndex;
    private string currentWeapon;
    private GameObject _weaponReadyToShoot;
    public GameObject endGameScreen;

    public TextAsset csvFileSpawnRate;
    private List<List<string>> spawnRate;

    public TextAsset csvFileWeaponRate;
    private List<List<string>> weaponRate;
    private List<string> listTypeName;
    private Dictionary<string, string> dicWeaponRate;

    public GameObject adsPanelRewardVideo;
    public GameObject rateToReceiveWeapon;
    private char lineSeperater = '\n';                                  // It defines line seperate character
    private char fieldSeperator = ',';    
    // Use this for initialization
    void ReadSpawnRate() {
        // Each line becomes one row of fields; GetWeaponRandomByRank reads a row as integer
        // percentages, skipping field 0.
        spawnRate = new List<List<string>>();
        string[] s_data;                     // Array's value assigned by value separated from Reading file ,
        s_data = csvFileSpawnRate.text.Split(lineSeperater);   // Sperate by Line
        for (int j = 0; j < s_data.Length; j++)
        {
            List<string> addList = new List<string>();
            string[] value_Data = s_data[j].Split(fieldSeperator);           //123,KMS,13000 ( example , j = 0 , value_data[] = { "123","KMS","13000")
            for (int i = 0; i < value_Data.Length; i++)
            {
                addList.Add(value_Data[i]);
            }
            spawnRate.Add(addList);
        }
    }

    void ReadWeaponRate() {
        dicWeaponRate = new Dictionary<string, string>();
        weaponRate = new List<List<string>>();
        listTypeName = new List<string>();
        string[] s_data;                     // Array's value assigned by value separated from Reading file ,
        s_data = csvFileWeaponRate.text.Split(lineSeperater);   // Sperate by Line
        for (int j = 0; j < s_data.Length; j++)
        {
            List<string> addList = new List<string>();
            string[] value_Data = s_data[j].Split(fieldSeperator);           //123,KMS,13000 ( example , j = 0 , value_data[] = { "123","KMS","13000")
            for (int i = 0; i < value_Data.Length; i++)
            {
                addList.Add(value_Data[i]);
                
            }
            weaponRate.Add(addList);
            // Column 0 is the type name and column 1 a '-'-separated list of weapon prefab names;
            // a repeated type name makes Dictionary.Add throw.
            dicWeaponRate.Add(value_Data[0], value_Data[1]);
            listTypeName.Add(value_Data[0]);
        }
    }

    private string GetWeaponRandomByRank(int rank) {
        // Field i of this row is the percentage chance of the type named on row i of the weapon
        // rate table.
        List<string> list_temp = spawnRate[rank];
        List<int> list_num = new List<int>();
        for (int i = 0; i < list_temp.Count; i++)
        {
            list_num.Add(int.Parse(list_temp[i]));
        }
        // The integer Random.Range excludes its upper bound, so the roll is 1 to 99.
        int random_num = Random.Range(1, 100);
        int index_add = 1;
        // Builds a running total while walking the row: with fields 30,50,20 after field 0 and a
        // roll of 45, 45 > 30 makes field 2 equal 80, and 45 <= 80 stops at index 2.
        while (random_num > list_num[index_add])
        {
            list_num[index_add + 1] += list_num[index_add];
            index_add++;
        }
        string[] weaponList_temp = dicWeaponRate[listTypeName[index_add]].Split('-');
        // Each weapon named for that type is equally likely.
        string wea_result = weaponList_temp[Random.Range(0, weaponList_temp.Length)];
        Debug.Log(wea_result);
        return wea_result;
    }

    void Start () {
        ReadSpawnRate();
        ReadWeaponRate();
        dicWeapon = new Dictionary<string, GameObject>();
		for(int i = 0; i < weapons.Length; i++) {
			// Prefabs are keyed by GameObject name, the key used for CSV entries, MODE entries and
			// "Gold".
			dicWeapon.Add(weapons[i].name, weapons[i]);
		}
	}

	public void Spaw(){
        int numOfWeapon = PlayerPrefs.GetInt("NUM_OF_WEAPON");
        // MODE is a '-'-separated list; a first entry of "NORMAL" selects rank-based odds,
        // otherwise the entries are the weapon names to pick from.
        string[] modeList = PlayerPrefs.GetString("MODE").Split('-');
        Debug.Log("WEAPON SPAWN~~~~~~~~~~~~~~~~~~~~~~");
        if (canSpawn)
        {
            if (numOfWeapon > 0)
            {
                // At a lose counter of 3 or more the Gold weapon is forced; WinScreenCtr sets the
                // counter back to 0.
                if (EscapeScreenCtr.loseCounter >= 3)
                {
                    _weaponReadyToShoot = GameObject.Instantiate(dicWeapon["Gold"]);
                }
                else if (modeList[0] == "NORMAL")
                {
                    _weaponReadyToShoot = GameObject.Instantiate(dicWeapon[GetWeaponRandomByRank(MainGame.rank)]);
                }
                else
                {
                    _weaponReadyToShoot = GameObject.Instantiate(dicWeapon[modeList[Random.Range(0, modeList.Length)]]);
                }
                
            }
            else
            {
                // Check HAS_RATE
                GameObject[] dialogListDestroyed = GameObject.FindGameObjectsWithTag("dialog");
                // Open dialogs are removed first so only the new one shows.
                for (int i = 0; i < dialogListDestroyed.Length; i++)
                {
                    Destroy(dialogListDestroyed[i]);
                }
                if (PlayerPrefs.GetString("HAS_RATE") == string.Empty)
                {
                    // WEAPON_RESET_ZERO counts how often the stored weapons ran out; the first
                    // time shows the reward video, later times the rating popup.
                    int num_of_reload_weapon = PlayerPrefs.GetInt("WEAPON_RESET_ZERO");
                    num_of_reload_weapon++;
                    if (num_of_reload_weapon >= 2)
                    {
                        // This popup for rating
                        GameObject toOpenRate = Instantiate(this.rateToReceiveWeapon);
                        toOpenRate.tag = "dialog";
                    }
                    else
                    {
                        // This popup shows the reward video
                        GameObject toReviveScreen = Instantiate(this.adsPanelRewardVideo);
                        toReviveScreen.tag = "dialog";
                    }
                    PlayerPrefs.SetInt("WEAPON_RESET_ZERO", num_of_reload_weapon);
                }
                else
                {
                    GameObject toReviveScreen = Instantiate(this.adsPanelRewardVideo);
                    toReviveScreen.tag = "dialog";
                }
            }
        }  
	}

	public void Shoot () {
        Debug.Log("Shoot");
        // With no stored weapons a tap opens the reward-video panel, yet the ready weapon still
        // receives the tap below.
        if (PlayerPrefs.GetInt("NUM_OF_WEAPON") <= 0 && canSpawn)
        {
            GameObject[] dialogListDestroyed = GameObject.FindGameObjectsWithTag("dialog");
            for (int i = 0; i < dialogListDestroyed.Length; i++)
            {
                Destroy(dialogListDestroyed[i]);
            }
            Debug.Log("You don't have any weapon");
            GameObject toReviveScreen = Instantiate(this.adsPanelRewardVideo);
            toReviveScreen.tag = "dialog";
        }
        // Unity's object test is false once the spawned weapon has been destroyed, so the tap then
        // does nothing.
        if(this._weaponReadyToShoot) {
            var weaponCtr = _weaponReadyToShoot.GetComponent<Weapon_Controller>();
            if(weaponCtr) {
                weaponCtr.Shoot();
            } else {
                // A boomerang keeps its Weapon_Controller on a child, so the first one found in
                // the hierarchy is used.
                weaponCtr = _weaponReadyToShoot.GetComponentsInChildren<Weapon_Controller>()[0];
                weaponCtr.Shoot();
            }
        }
	}
}

/*
 * Counts down to the next treasure and swaps the panel for a receive panel when the wait ends.
 * Start builds the target time from the saved last open time, or now if none is saved, plus the
 * saved minutes. Update then takes one second off the shown span for each second of accumulated
 * frame time while the clock is still before the target.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AdsPanel_TimeCtr : MonoBehaviour {
	private Text text;
	public TimeSpan timeRefreshTreasure;
	private int minutesToNextTreasure;

	private DateTime lastTimeOpen;
	private DateTime nextTimeOpen;
	
	private float timer;
	private float counting;

	public GameObject panel;
	public GameObject receivePanel;

	// Use this for initialization
	void Start () {
		minutesToNextTreasure = PlayerPrefs.GetInt ("TIME_TO_NEXT_TREASURE");
		text = GetComponentInChildren<Text> ();
		if (PlayerPrefs.GetString ("LAST_TIME_OPEN_TREASURE") == string.Empty) {
			lastTimeOpen = DateTime.Now;
		} else {
			string stringLastTimeOpen = PlayerPrefs.GetString ("LAST_TIME_OPEN_TREASURE");
			lastTimeOpen = Convert.ToDateTime (stringLastTimeOpen);
		}
		// Example: a saved 10:00 plus 30 minutes gives 10:30. A missing minute count reads as 0,
		// so the target is the last open time itself.
		nextTimeOpen = lastTimeOpen + new TimeSpan (0, minutesToNextTreasure, 0);
		DateTime curtime = DateTime.Now;
		if (curtime > nextTimeOpen) {
			Destroy(panel);
			Instantiate(receivePanel);
			// Update would open a second one in this same frame.
			enabled = false;
		} else {
			timeRefreshTreasure = nextTimeOpen - curtime;
			text.text = timeRefreshTreasure.Minutes + ":" + timeRefreshTreasure.Seconds.ToString ("00");
		}
	}
	
	// Update is called once per frame
	void Update () {
		DateTime curtime = DateTime.Now;
		if(curtime < nextTimeOpen)
		{
			timer += Time.deltaTime;
			if(timer >= 1f)//moi giay update 1 lan
			{
				timer = 0f;
				timeRefreshTreasure  = timeRefreshTreasure - new TimeSpan(0,0,1);
				// A span below one second, such as half a second, replaces the panel before 0:00
				// is shown.
				if (timeRefreshTreasure < new TimeSpan(0,0,1)) {
					Destroy (panel);
					Instantiate (receivePanel);
				}
				text.text = timeRefreshTreasure.Minutes + ":" + timeRefreshTreasure.Seconds.ToString ("00");
			}
		}
		else
		{
			Destroy (panel);
			Instantiate (receivePanel);
		}

	}
}

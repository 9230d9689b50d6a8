/*
 * Sets the claim dialog's text once, at Start, from the saved weapon count. A count of 0 or no
 * saved value shows the out-of-weapons message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClaimTextCtr : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Text text = GetComponent<Text>();
		if( PlayerPrefs.GetInt("NUM_OF_WEAPON") > 0){
			text.text = "receive 20 weapons";
		}else{
			text.text = "You are out of weapons. Claim these 20 weapons for free";
		}


	}
}

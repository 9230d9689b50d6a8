/*
 * Controls the quit panel. The button sends the Android activity to the background, and the back
 * key closes the panel.
 */
using UnityEngine;

public class QuitBtn : MonoBehaviour {

	public GameObject panel;
	private float timer;
	private bool canPressBack = false;

	GameObject chest;

	/// <summary>
	/// Calls moveTaskToBack on the current Android activity, which hides the app without ending the
	/// process.
	/// </summary>
	private void CustomApplicationQuit(){
		using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
     	{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call<bool>("moveTaskToBack", true);
			jo.Dispose();
		}
	}

	void Start () {
		gameObject.SetActive(true);
		chest = GameObject.FindGameObjectWithTag("chest");
	}
	
	public void OnClick () {
		
		CustomApplicationQuit();
		Destroy(panel);
	}


	void Update(){

		if ( !canPressBack ){

			timer += Time.deltaTime;

			// The back key is ignored for the first half second. Input.GetKey stays true while the
			// key is held, so a press still held when the panel appears would otherwise close it
			// at once.
			if ( timer > 0.5f){
				canPressBack = true;
			}
		}


		if ( Input.GetKey(KeyCode.Escape) && canPressBack){
			Destroy(panel);
		}
	}
}

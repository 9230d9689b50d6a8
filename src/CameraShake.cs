/*
 * Shakes the object sideways while the static isShacking flag is set. It counts frames and moves
 * by shackeSpeed*deltaTime per frame, switching direction every 5 frames. After 60 frames it
 * clears the flag and snaps x and y back to 0, keeping z.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public static bool isShacking = false;
	private int countShake;
	public float shackeSpeed = 8;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if ( isShacking == true){
			countShake++;
			if ( countShake >= 60){
				isShacking = false;
				countShake =0;
				transform.position = new Vector3(0,0,transform.position.z);
				return;
			}

			// Counts 1-4 give 0 (left), 5-9 give 1 (right), 10-14 give 2 (left), and so on.
			if( (countShake/5) %2 == 0){
				transform.position += new Vector3(-shackeSpeed*Time.deltaTime, 0,0);
			}else{
				transform.position += new Vector3(shackeSpeed*Time.deltaTime,0,0);
			}
		}
	}
}

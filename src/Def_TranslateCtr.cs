/*
 * Slides this object left and right across a band of screen pixels centred on the screen's middle,
 * reversing at the band's edges. SetNumbLine places it on a row, and Start adjusts speed_trans by
 * DEFEND_TYPE with a random offset. For some types, Start also fills orbitList with steps that
 * Update cycles through. Each step sets a speed and a share of the band to travel. Motion pauses
 * while the sibling DefendCtr is broken, captured or falling.
 */
using UnityEngine;
using System.Collections.Generic;

//di chuyển trái phải, 
public class Def_TranslateCtr : MonoBehaviour {
	private Vector3 startPos;
	public float speed_trans = 12;
	private float distance;
	private bool isTurnRight;
	public int num_of_line; //so dong
	private List<string> orbitList;
	private int orbit_index = 0;
	private float transDistance = 0;
	private float _nextMoveBy = 0;
	private float _nextSpeed = 0;
	private DefendCtr defendCtr;

	void Start () {
		orbitList = new List<string> ();
		transform.Rotate (new Vector3 (0, 0, 1), Random.Range (10f, 180f));
		// Only computed here; the object is actually placed by SetNumbLine.
		startPos = new Vector3 (Random.Range (-3f, 3f), -2 + num_of_line * -1.5f, 0);
		// Half-width of the band in screen pixels, used both for the edge checks and for step
		// lengths.
		distance = Screen.width * 0.45f;
		defendCtr = GetComponent<DefendCtr> ();
		DEFEND_TYPE type = defendCtr.type;

		//ngược lại
		if (type == DEFEND_TYPE.Corn || type == DEFEND_TYPE.Carrot || type == DEFEND_TYPE.Cactus) {
			speed_trans = -speed_trans;
		}

		//chậm lại
		if (type == DEFEND_TYPE.Banana || type == DEFEND_TYPE.Guava || type == DEFEND_TYPE.Eggplant || type == DEFEND_TYPE.Corn) {
			speed_trans = speed_trans * 0.7f;
		}

		//nhanh lên
		if (type == DEFEND_TYPE.Lemon || type == DEFEND_TYPE.Starfruit) {
			speed_trans = speed_trans * 1.2f;
		}
		// For types with an orbit list, this speed is replaced as soon as the first step starts.
		speed_trans += Random.Range (-1.5f, 1.5f);

		if (type == DEFEND_TYPE.PineApple) {
			// Entries are "percent speed". The percent is taken of the full band width (2 *
			// distance), so a 1000-pixel screen turns 75 into 675 pixels, and speed is signed
			// world units per second.
			orbitList.Add ("75 8");
			orbitList.Add ("30 -8");
			orbitList.Add ("45 -8");
		}else if (type == DEFEND_TYPE.Mangosteen) {
			orbitList.Add ("100 7");
			orbitList.Add ("100 -8");
		}else 
		if (type == DEFEND_TYPE.Mushroom) {
			orbitList.Add ("50 8");
			orbitList.Add ("50 -6");
		}else 
		if (type == DEFEND_TYPE.Starfruit) {
			orbitList.Add ("100 8");
			orbitList.Add ("100 -6");
		}else
		if (type == DEFEND_TYPE.Dragonfruit) {
			orbitList.Add ("50 6");
			orbitList.Add ("25 -6");
			orbitList.Add ("50 6");
			orbitList.Add ("50 -6");
			orbitList.Add ("25 -6");
		}

	}

	public void SetNumbLine(int _numb){
		num_of_line = _numb;
		startPos = new Vector3 (Random.Range (-3f, 3f), -2 + num_of_line * -1.5f, 0);
		transform.position = startPos;
	}

	void Update(){
		if (!defendCtr.isBroke && !defendCtr.isCaptured && !defendCtr.isFalling) {

			Vector3 screenPosBefore = (Camera.main.WorldToScreenPoint (transform.position));
			Vector3 screenPosAfter = (Camera.main.WorldToScreenPoint (transform.position));

			if (orbitList.Count > 0) {
				// _nextMoveBy 0 means no step is active, so the next entry is loaded and its speed
				// applied.
				if (_nextMoveBy == 0) {
					transDistance = 0;
					string[] s = orbitList [orbit_index].Split (' ');
					_nextMoveBy = float.Parse (s [0]) * 2 * distance / 100;
					Debug.Log (_nextMoveBy);
					_nextSpeed = float.Parse (s [1]);

					speed_trans = _nextSpeed;
				}

				transform.position += new Vector3 (speed_trans * Time.deltaTime, 0, 0);	

				screenPosAfter = (Camera.main.WorldToScreenPoint (transform.position));
				// Adds the absolute pixel change, so travel after a bounce at an edge still counts
				// toward the step.
				transDistance += System.Math.Abs (screenPosAfter.x - screenPosBefore.x);
				if (transDistance > _nextMoveBy) {
					_nextMoveBy = 0;
					transDistance = 0;
					orbit_index = (orbit_index + 1) % (orbitList.Count);
				}


			}else{
				transform.position += new Vector3 (speed_trans * Time.deltaTime, 0, 0);	
				screenPosAfter = (Camera.main.WorldToScreenPoint (transform.position));
			}

			// Forcing the sign, rather than negating it, keeps a frame spent beyond the edge from
			// turning the object back outward. A bounce during a step lasts until the next step
			// sets speed again.
			if (screenPosAfter.x < Screen.width*0.5 - distance) {
				speed_trans = System.Math.Abs (speed_trans);
			}
			if (screenPosAfter.x > Screen.width*0.5 + distance) {
				speed_trans = -System.Math.Abs (speed_trans);
			}

			}
	}
}

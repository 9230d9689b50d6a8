/*
 * Moves this object in a circle around the point (0, targetPos.y) and turns it to face along the
 * current angle. Each Update adds speed * deltaTime degrees to the angle, and the radius shrinks
 * until it is under max_distance. For some DEFEND_TYPE values, Start reverses or scales speed and
 * fills orbitList with steps that Update runs in a loop. Each step sets the speed and how many
 * degrees to travel before the next step starts. SetNumOfRound must run first to set the radius
 * and start angle, and all motion pauses while the sibling DefendCtr is broken, captured or
 * falling.
 */
using UnityEngine;
using System.Collections.Generic;

public class Def_RotateCtr : MonoBehaviour {

	public float speed = 150;
	public Vector3 targetPos;
	public float max_distance = 2;
	public int numb_of_round = 1;
	private float distance;
	private float angle;
	private List<string> orbitList;

	private DefendCtr defendCtr;
	private int orbit_index = 0;
	private float nextAngle = 0;
	private float _nextRotateBy = 0;
	private float _nextSpeed = 0;
	private bool isScaleIn = true;

	void Start(){
		orbitList = new List<string> ();
		defendCtr = GetComponent<DefendCtr> ();
		DEFEND_TYPE type = defendCtr.type;

		//ngược lại
		if (type == DEFEND_TYPE.Corn || type == DEFEND_TYPE.Carrot || type == DEFEND_TYPE.Cactus) {
			// Corn matches both this rule and the slow-down below, so with the default 150 its
			// speed ends at -105.
			speed = -speed;
		}

		//chậm lại
		if (type == DEFEND_TYPE.Banana || type == DEFEND_TYPE.Guava || type == DEFEND_TYPE.Eggplant || type == DEFEND_TYPE.Corn) {
			speed = speed * 0.7f;
		}

		//nhanh lên
		if (type == DEFEND_TYPE.Lemon || type == DEFEND_TYPE.Starfruit) {
			// Starfruit's boosted speed lasts only until Update reads its first orbit step, which
			// sets speed outright.
			speed = speed * 1.3f;
		}


		// Each entry is "degrees speed". The sign of the first number sets the direction and how
		// far the step turns, and the second is the speed's size in degrees per second.
		if (type == DEFEND_TYPE.PineApple) {
			
			orbitList.Add ("360 180");
			orbitList.Add ("360 270");
		}else
		if (type == DEFEND_TYPE.Mangosteen) {
			orbitList.Add ("360 100");
			orbitList.Add ("-360 200");
		}else 
		if (type == DEFEND_TYPE.Mushroom) {
			orbitList.Add ("120 120");
			orbitList.Add ("60 60");
			orbitList.Add ("-90 90");
		}else 
		if (type == DEFEND_TYPE.Starfruit) {
			orbitList.Add ("120 100");
			orbitList.Add ("60 100");
			orbitList.Add ("-90 100");
		}else
		if (type == DEFEND_TYPE.Dragonfruit) {
			orbitList.Add ("270 180");
			orbitList.Add ("-180 180");
			orbitList.Add ("270 180");
		}
	}

	/// <summary>
	/// _numb 2 gives numb_of_round 1, max_distance 4.8 and a starting radius of 9.6. The start
	/// angle spreads _index evenly over _sum with integer division (index 1 of 7 gives 51) plus up
	/// to 30 degrees of random offset.
	/// </summary>
	public void SetNumOfRound(int _numb, Vector3 _pos, int _index, int _sum){
		targetPos = _pos;
		numb_of_round = _numb - 1;
		max_distance = 3 + (numb_of_round)*1.8f; 
		distance = max_distance * 2;	 
		angle = (360 * _index) / _sum;
		angle += Random.Range (-30f, 30f);
		float x = distance * (float)System.Math.Cos(angle * System.Math.PI / 180);
		float y = distance * (float)System.Math.Sin(angle * System.Math.PI / 180);
		transform.position = new Vector3 (x, targetPos.y + y, transform.position.z);
		// Makes Update pull the object inward from twice the radius to max_distance.
		isScaleIn = true;
	}


	/// <summary>
	/// Recomputes the position from scratch from angle and the current distance, so radius changes
	/// take effect on the same frame.
	/// </summary>
	void rotateAroundTarget(float _rotateBy){
		angle += _rotateBy;
		double x = distance * System.Math.Cos (angle * System.Math.PI / 180);
		double y = distance * System.Math.Sin (angle * System.Math.PI / 180);
		transform.position = new Vector3 ((float)x, targetPos.y + (float)y, transform.position.z);
		transform.rotation = Quaternion.Euler (0, 0, angle);
	}

	void Update(){

		if (!defendCtr.isBroke && !defendCtr.isCaptured && !defendCtr.isFalling) {
			float rotateBy = speed * Time.deltaTime;
			rotateAroundTarget (rotateBy);

			//rotate around orbit

			if (isScaleIn) {
				// At 2 units per second, going from 9.6 to 4.8 takes about 2.4 seconds, and it
				// stops slightly under max_distance.
				distance -= 2*Time.deltaTime;
				if (distance < max_distance) {
					isScaleIn = false;
				}
			}

			if (orbitList.Count > 0) {
				// nextAngle 0 means no step is active, so the next entry is read and started.
				if (nextAngle == 0) {
					string[] s = orbitList [orbit_index].Split (' ');
					_nextRotateBy = float.Parse (s [0]);
					_nextSpeed = float.Parse (s [1]);

					// The angle is wrapped only when its remainder lies strictly between the step
					// size and 360 minus it. For a 120 step, 550 becomes 190, but 400 stays 400
					// because its remainder 40 is outside that range.
					if (angle % 360 < 360 - _nextRotateBy && angle % 360 > _nextRotateBy) {
						angle %= 360;
					}

					nextAngle = angle + _nextRotateBy;
					if (_nextRotateBy < 0) {
						speed = -_nextSpeed;
					} else {
						speed = _nextSpeed;
					}
				} else {
					// A step ends once the angle passes nextAngle in the step's direction, and the
					// index then wraps to the first entry. For example, from 190 a "120 100" step
					// ends after about 1.2 seconds.
					if (_nextRotateBy > 0) {
						if (angle > nextAngle) {
							nextAngle = 0;
							orbit_index = (orbit_index + 1) % (orbitList.Count);
						}
					}
					if (_nextRotateBy < 0) {
						if (angle < nextAngle) {
							nextAngle = 0;
							orbit_index = (orbit_index + 1) % (orbitList.Count);
						}
					}
				}

			}

			}
	}
}

/*
 * Gives a sprite button press feedback and forwards the release to the OnClick component on the
 * same object. A press tints the sprite with colorClicked, and the release fires onClick. After
 * 0.2 seconds in UP, Update returns the button to NORMAL and white.
 */
using UnityEngine;

public class ButtonCtr : MonoBehaviour {

	public BUTTON_STATE state;
	public Color colorClicked;

	private OnClick eventClicked;
	private SpriteRenderer renderer;
	private float timer;

	// Use this for initialization
	void Start () {
		renderer = GetComponent<SpriteRenderer>();
		// GetComponent<OnClick> also returns subclasses, so whichever OnClick subclass is attached
		// is the one that receives onClick.
		eventClicked = GetComponent<OnClick>();
	}


	void OnMouseDown(){

		ChangeState(BUTTON_STATE.DOWN);
	}

	void OnMouseUp(){

		ChangeState(BUTTON_STATE.UP);

		eventClicked.onClick();
	}

	private void ChangeState(BUTTON_STATE _state){

		// Repeated requests for the current state do nothing. UP changes no colour, so the pressed
		// tint stays until NORMAL restores white.
		if ( this.state != _state ){

			state = _state;

			if ( state == BUTTON_STATE.NORMAL){

				renderer.color = Color.white;
			}

			else if ( state == BUTTON_STATE.DOWN){

				renderer.color = colorClicked;
			}

			else if ( state == BUTTON_STATE.UP){

			}
		}
	}

	// Update is called once per frame
	void Update () {
		
		// The timer runs only in UP and is cleared when it passes 0.2 seconds, so each release
		// gets its own delay.
		if ( state == BUTTON_STATE.UP){

			timer += Time.deltaTime;

			if ( timer > 0.2f){

				timer = 0;
				ChangeState(BUTTON_STATE.NORMAL);

			}
		}
	}
}

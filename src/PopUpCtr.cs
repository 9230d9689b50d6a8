/*
 * Drives a Spine popup through NONE, APPEAR, IDLE and DISAPPEAR. APPEAR plays "appear", and Update
 * switches to IDLE after 1 s. IDLE loops "standing" with a skin named after MainGame.numOfWeapon.
 * DISAPPEAR plays "fly away" only when coming from IDLE. MainGame asks for APPEAR when the
 * defenders spawn.
 */
using UnityEngine;

public class PopUpCtr : MonoBehaviour {
    private SkeletonAnimation anim;
    private POPUP_STATE state;
    private float timer;
	// Use this for initialization
	void Start () {
        anim = GetComponent<SkeletonAnimation>();
        anim.timeScale = 0;
        SetState(POPUP_STATE.NONE);
	}

    /// <summary>
    /// The new state is stored even when DISAPPEAR changed no animation, because the current state
    /// was not IDLE.
    /// </summary>
    public void SetState(POPUP_STATE _state){
        switch (_state)
        {
           case POPUP_STATE.NONE:
                anim.skeleton.SetSkin("in-out");
                anim.AnimationName = "appear";
                anim.loop = false;
                anim.timeScale = 0;
                break;
            case POPUP_STATE.APPEAR:
                timer = 0;
                anim.timeScale = 1;
                anim.skeleton.SetSkin("in-out");
                anim.AnimationName = "appear";
                anim.loop = false;
                break;
            case POPUP_STATE.DISAPPEAR:
                if(state == POPUP_STATE.IDLE)
                {
                    anim.skeleton.SetSkin("in-out");
                    anim.AnimationName = "fly away";
                    anim.loop = false;
                    anim.Reset();
                }
                break;
            case POPUP_STATE.IDLE:
                anim.loop = true;
                anim.AnimationName = "standing";
                anim.skeleton.SetToSetupPose();
                anim.skeleton.SetSlotsToSetupPose();
                anim.Reset();
                // The skin name is the weapon count as text, so 12 gives the skin "12".
                anim.skeleton.SetSkin(string.Empty + MainGame.numOfWeapon);
                Debug.Log(anim.skeleton.skin);
                break;
            default:
                break;
        }
        state = _state;
    }

    /// <summary>
    /// From NONE or DISAPPEAR it appears again. From APPEAR or IDLE it enters IDLE again.
    /// </summary>
    public void SetPop()
    {
        if (state == POPUP_STATE.NONE || state == POPUP_STATE.DISAPPEAR)
        {
            SetState(POPUP_STATE.APPEAR);
        }
        else {
            SetState(POPUP_STATE.IDLE);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (state == POPUP_STATE.APPEAR)
        {
            timer += Time.deltaTime;
            if (timer > 1) {
                timer = 0;
                SetState(POPUP_STATE.IDLE);
            }
        }
	}
}

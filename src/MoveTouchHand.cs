/*
 * Plays a hint hand. SetTouchHand returns handTouch to the position recorded in Start and starts
 * its child animation and effect. MoveHand stops them, plays the optional sound and tweens the
 * hand linearly to pointAutoSelected over handMoveTime. iTween then calls EndMoveHand, which
 * restarts the animation and, after handHitDelayTime, notifies GameController, hides the hand and
 * puts it back home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveTouchHand : MonoBehaviour {
    public GameObject GameController;

    public GameObject handTouch;
    public Transform pointAutoSelected;
    /// <summary>
    /// Read once in Start, and both resets go back here, so Start must run before SetTouchHand or
    /// EndHitHand.
    /// </summary>
    private Vector3 posHandTouch_Org;

    public float handMoveTime = 1.0f;
    public float handHitDelayTime = 1.0f;

    public AudioSource sndMoveHand;

	// Use this for initialization
	void Start () {
        if (handTouch == null)
        {
            handTouch = this.gameObject;
        }

        if (sndMoveHand == null)
        {
            sndMoveHand = this.gameObject.GetComponent<AudioSource>();
        }

        posHandTouch_Org = handTouch.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetTouchHand()
    {
        handTouch.transform.position = posHandTouch_Org;

        // FindChild returns null for a missing child name, so both of these children must exist
        // under handTouch.
        handTouch.transform.FindChild("UI_effhand").GetComponent<Animation>().Play();
        handTouch.transform.FindChild("UI_effhand_eff_01").gameObject.SetActive(true);
    }

    public void MoveHand() {
        handTouch.transform.FindChild("UI_effhand").GetComponent<Animation>().Stop();
        handTouch.transform.FindChild("UI_effhand_eff_01").gameObject.SetActive(false);

        if (sndMoveHand != null)
        {
            sndMoveHand.Play();
        }

        // iTween invokes the oncomplete method by name on oncompletetarget, so EndMoveHand must
        // keep its name and stay on this object.
        iTween.MoveTo(handTouch, iTween.Hash("position", pointAutoSelected.position,
                    "time", handMoveTime, "easetype", iTween.EaseType.linear,
                    "oncomplete", "EndMoveHand", "oncompletetarget", this.gameObject));
    }

    public void EndMoveHand()
    {
        handTouch.transform.FindChild("UI_effhand").GetComponent<Animation>().Play();
        handTouch.transform.FindChild("UI_effhand_eff_01").gameObject.SetActive(true);

        StartCoroutine(EndHitHand());
    }

    IEnumerator EndHitHand()
    {
        yield return new WaitForSeconds(handHitDelayTime);

        if (GameController != null)
        {
            Debug.Log("EndHitHand :: SendMessage EndAutoMoveHand ==> GameController~~~~~~");
            GameController.SendMessage("EndAutoMoveHand", SendMessageOptions.DontRequireReceiver);
        }

        handTouch.SetActive(false);
        handTouch.transform.position = posHandTouch_Org;
    }
}

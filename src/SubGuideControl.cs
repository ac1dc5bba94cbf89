/*
 * Pages through guide sprites with left and right buttons, hiding the button at either end of the
 * list. A touch plays a sound and, after delayTime, a coroutine calls SetGuide, which updates
 * guideIndex and the shown sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubGuideControl : MonoBehaviour
{
    public Image imgGuide;
    public Sprite[] spritesGuide;
    public GameObject btnLeft;
    public GameObject btnRight;

    public int guideIndex;

    public AudioSource sndButtonTouch;

    public float delayTime = 0.51f;

    // Use this for initialization
    void Start ()
    {
        SetGuide(0);
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void SetGuide(int index)
    {
        // Checked first so a one-page guide shows neither button, even though its index 0 would
        // match the next branch.
        if (spritesGuide.Length == 1)
        {
            btnLeft.SetActive(false);
            btnRight.SetActive(false);
        }
        else if (index == 0)
        {
            btnLeft.SetActive(false);
            btnRight.SetActive(true);
        }
        else if(index == (spritesGuide.Length-1))
        {
            btnLeft.SetActive(true);
            btnRight.SetActive(false);
        }
        else
        {
            // Out-of-range indices reach only this branch; the method returns with guideIndex and
            // the sprite unchanged.
            if (index < 0 || index >= spritesGuide.Length)
            {
                Debug.Log("SubGuideControl::SetGuide - GuideIndex is Over..............index = " + index);
                return;
            }

            btnLeft.SetActive(true);
            btnRight.SetActive(true);
        }

        guideIndex = index;
        imgGuide.sprite = spritesGuide[guideIndex];
    }

    public void OnTouchLeft()
    {
        sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
        // guideIndex changes only after the delay, so two quick touches both start from the same
        // page and land on the same neighbour.
        StartCoroutine(ActiveGuide(guideIndex - 1));
    }

    public void ONTouchRight()
    {
        sndButtonTouch.PlayOneShot(sndButtonTouch.clip);
        StartCoroutine(ActiveGuide(guideIndex + 1));
    }

    IEnumerator ActiveGuide(int index)
    {
        yield return new WaitForSeconds(delayTime);

        SetGuide(index);
    }
}

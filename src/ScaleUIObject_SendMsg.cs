/*
 * Pulses a RectTransform frame by frame without tweens. Update raises the x and y scale factor by
 * scaleSpeed per second up to scaleMaXRate, then lowers it back to the value captured on enable.
 * The factor goes to localScale, or, with isSizeDelta set, multiplies the captured sizeDelta. Each
 * return to rest calls EndScale, which restarts the pulse until maxCount pulses are done (-1 never
 * stops). It then sends EndScaleUIObject with sendIndex to objSend and disables this component.
 */
using UnityEngine;

public class ScaleUIObject_SendMsg : MonoBehaviour
{
    public GameObject objScale;
    public GameObject objSend;
    public int sendIndex;
    public float scaleMaXRate = 1.2f;
    public float scaleSpeed = 1f;
    public int maxCount = 1;
    public bool isAwakePlay;
    public bool isGrowBig = true;
    public bool isSizeDelta;

	private bool isActiveScale = false;
	private Vector3 scaleOrg;
    private Vector3 scaleMove;
	private Vector2 sizeDeltaOrg;
	private Vector2 sizeDeltalMove;
	private int count;

    // Use this for initialization
    void Start ()
    {
    }

    void OnEnable()
    {
        if(objScale == null) {
            objScale = gameObject;
        }

		if (isSizeDelta == true) {
			sizeDeltaOrg = sizeDeltalMove = objScale.GetComponent<RectTransform> ().sizeDelta;
		}

        // scaleMove starts at the current localScale even in sizeDelta mode, so there the
        // multiplier begins from that scale.
        scaleOrg = scaleMove = objScale.GetComponent<RectTransform>().localScale;

        isActiveScale = false;
        // Overrides any inspector value, so every run starts by growing.
        isGrowBig = true;
        count = 0;

        if(isAwakePlay == true) {
            ActiveScale();
        }
    }

    void OnDisable()
    {
        isActiveScale = false;
        isGrowBig = true;
        count = 0;

        if(objScale != null) {
			if (isSizeDelta == true) {
				objScale.GetComponent<RectTransform> ().sizeDelta = sizeDeltaOrg;
			}
			else {
				objScale.GetComponent<RectTransform> ().localScale = scaleOrg;
			}
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if(!isActiveScale) return;

        if(isGrowBig) {
            scaleMove.x += (Time.deltaTime * scaleSpeed);
            scaleMove.y += (Time.deltaTime * scaleSpeed);
            // Only x is tested, with y set alongside it. Example: scaleSpeed 1 and scaleMaXRate
            // 1.2 from scale 1 reach the peak in about 0.2 s and return in another 0.2 s.
            if(scaleMove.x >= scaleMaXRate) {
                scaleMove.x = scaleMove.y = scaleMaXRate;
                isGrowBig = false;
            }
        }
        else {
            scaleMove.x -= (Time.deltaTime * scaleSpeed);
            scaleMove.y -= (Time.deltaTime * scaleSpeed);
            if(scaleMove.x <= scaleOrg.x) {
                scaleMove = scaleOrg;
                isGrowBig = true;
                EndScale();
            }
        }
		if (isSizeDelta == true) {
			sizeDeltalMove.x = (sizeDeltaOrg.x *scaleMove.x);
			sizeDeltalMove.y = (sizeDeltaOrg.y *scaleMove.y);
			objScale.GetComponent<RectTransform>().sizeDelta = sizeDeltalMove;
		}
		else {
			objScale.GetComponent<RectTransform>().localScale = scaleMove;
		}
    }

    public void ActiveScale()
    {
        isActiveScale = true;
    }

    void EndScale()
    {
        isActiveScale =  false;
        
        if(maxCount == -1) {
            isActiveScale = true;
        }
        else if((++count) < maxCount) {
            isActiveScale = true;
        }
        else {
            EndScale_SendMessage();
            count = 0;
        }
    }

    void EndScale_SendMessage()
    {
        if(objSend != null) {
            objSend.SendMessage("EndScaleUIObject", sendIndex, SendMessageOptions.DontRequireReceiver);
        }
        // Disabling triggers OnDisable, which restores the captured size; a later enable captures
        // again.
        GetComponent<ScaleUIObject_SendMsg>().enabled = false;
    }
}

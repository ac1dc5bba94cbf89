using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles each imageBasic[i] between spriteChange[i] and spriteBasic[i] every changeTime seconds.
/// All three arrays share the index, so both sprite arrays need at least imageBasic.Length entries.
/// </summary>
public class ChangeSprite : MonoBehaviour {
    public UnityEngine.UI.Image[] imageBasic;
    public Sprite[] spriteChange;
    public Sprite[] spriteBasic;
    public float changeTime = 0.5f;
    public int changeCount = 5;
    public bool isReverse;

    bool isActive;
    float waitTime;
    int i;
    int swapCount;

    // Use this for initialization
    void Start() {

    }

    void OnEnable() {
        isActive = true;
        waitTime = 0;
        swapCount = 0;
    }

    void OnDisable() {
        isActive = false;
        waitTime = 0;
        swapCount = 0;
    }

    // Update is called once per frame
    void FixedUpdate() {
        if (isActive) {
            waitTime += Time.fixedDeltaTime;
            if (waitTime >= changeTime) {
                waitTime = 0;
                for (i = 0 ; i < imageBasic.Length ; i++) {
                    if (isReverse) {
                        // isReverse decides what the first tick shows: basic when set, changed
                        // otherwise.
                        if (swapCount % 2 == 0) {
                            imageBasic[i].sprite = spriteBasic[i];
                        } else {
                            imageBasic[i].sprite = spriteChange[i];
                        }
                    } else {
                        if (swapCount % 2 == 0) {
                            imageBasic[i].sprite = spriteChange[i];
                        } else {
                            imageBasic[i].sprite = spriteBasic[i];
                        }
                    }
                }
                swapCount++;
                // A positive changeCount stops after that many swaps by disabling this component.
                // Example: 5 gives change, basic, change, basic, change. Zero or less toggles
                // forever, with swapCount kept at 0 or 1.
                if (changeCount > 0) {
                    if (swapCount == changeCount) {
                        enabled = false;
                    }
                } else {
                    if (swapCount == 2) {
                        swapCount = 0;
                    }
                }
            }
        }
    }
}

/*
 * Cycles a Text through aryChangeTexts every changeTime seconds while isLoading is set, starting
 * from the first entry; SetNetworkError stops the cycle and shows a fixed message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTimeText : MonoBehaviour {
    public Text textOrg;
    public string[] aryChangeTexts;
    public float delayTime;
    public float changeTime = 0.5f;
    public bool isAwakePlay;

    int count;
    float waitTime;
    bool isLoading;

    // Use this for initialization
    void Start() {

    }

    void OnEnable() {
        if (textOrg == null) {
            textOrg = gameObject.GetComponent<Text>();
        }
        // An empty array leaves the text untouched, and with only one entry Update never advances.
        if (aryChangeTexts.Length > 0) {
            textOrg.text = aryChangeTexts[0];
        }
        count = 0;
        waitTime = 0;
        if (isAwakePlay) {
            isLoading = true;
        }
    }

    void OnDisable() {
        if (textOrg != null) {
            count = 0;
            // Disabling arms isLoading, so after any disable the next enable cycles even when
            // isAwakePlay is false.
            isLoading = true;
            waitTime = 0;
            if (aryChangeTexts.Length > 0) {
                textOrg.text = aryChangeTexts[0];
            }
        }
    }

    // Update is called once per frame
    void Update() {
        if (isLoading) {
            if (aryChangeTexts.Length > 1) {
                waitTime += Time.deltaTime;
                if (waitTime >= changeTime) {
                    waitTime = 0;
                    count++;
                    // Wraps to the first entry, e.g. three texts show 0, 1, 2, 0.
                    if (count == aryChangeTexts.Length) {
                        count = 0;
                    }
                    textOrg.text = aryChangeTexts[count];
                }
            }
        }
    }

    public void SetNetworkError(int errorType) {
        isLoading = false;
        // Only 0 and 1 set a message; any other value just stops the cycle on the current text.
        switch (errorType) {
        case 0:
            textOrg.text = "파일읽기 오류";
            break;
        case 1:
            textOrg.text = "네트워크 오류";
            break;
        }
    }
}

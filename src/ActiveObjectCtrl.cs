/*
 * Watches objTrigger each frame and, the first time it is active, sends msgSend to objActive once;
 * re-enabling this component clears isActive so the message can fire again.
 */
using UnityEngine;

public class ActiveObjectCtrl : MonoBehaviour {
    public GameObject objTrigger;
    public GameObject objActive;
    public string msgSend;
    public bool isActive;

    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (objTrigger == null || objActive == null) {
            return ;
        }

        if (!isActive && objTrigger.activeSelf) {
            isActive = true;
            objActive.SendMessage(msgSend, SendMessageOptions.DontRequireReceiver);
        }
    }

    void SetInit() {
        isActive = false;
    }

    void OnEnable() {
        SetInit();
    }
}

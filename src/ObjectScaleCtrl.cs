/*
 * Plays the ScaleUIObject_SendMsg components of objScales one at a time in a loop: each start
 * waits delayTime, then enables and activates the current entry. EndScaleUIObject(index) advances
 * orderIndex, wrapping to 0 after the last, and schedules the next start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectScaleCtrl : MonoBehaviour {
    public GameObject[] objScales;
    public float delayTime;
    public int orderIndex;

    void Start() {

    }

    void OnEnable() {
        orderIndex = 0;
        StartCoroutine(StartObject());
    }

    void OnDisable() {
        orderIndex = 0;
    }

    void Update() {

    }

    IEnumerator StartObject() {
        yield return new WaitForSeconds(delayTime);

        if (objScales.Length > 0) {
            objScales[orderIndex].GetComponent<ScaleUIObject_SendMsg>().enabled = true;
            objScales[orderIndex].GetComponent<ScaleUIObject_SendMsg>().ActiveScale();
        }
    }

    void EndScaleUIObject(int index) {
        // The next entry comes from orderIndex, not index; e.g. with three objects the order runs
        // 0, 1, 2, 0.
        if (index + 1 < objScales.Length) {
            orderIndex++;
        } else {
            orderIndex = 0;
        }
        StartCoroutine(StartObject());
    }
}

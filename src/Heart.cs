/*
 * Pulses the object's scale between 0.9 and 1, 0.3 seconds each way, by restarting its own
 * coroutine while enabled; disabling resets the scale to 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Heart : MonoBehaviour {
    private void OnEnable() {
        StartCoroutine("HeartScale");
    }
    private void OnDisable() {
        gameObject.transform.localScale = new Vector2(0.9f, 0.9f);
    }

    IEnumerator HeartScale() {
        iTween.ScaleTo(gameObject, new Vector2(1f, 1f), 0.3f);
        yield return new WaitForSeconds(0.3f);
        iTween.ScaleTo(gameObject, new Vector2(0.9f, 0.9f), 0.3f);
        yield return new WaitForSeconds(0.3f);
        StartCoroutine("HeartScale");
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MonsterFish : MonoBehaviour {

    public Animator Ani;
    // Start is called before the first frame update
    void Start() {
        Ani = GetComponent<Animator>();
    }


    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Every state parameter is reset first so only the named one is 1; it goes back to -1 after
    /// the given seconds.
    /// </summary>
    public IEnumerator Animation(string parameter, float seconds) {
        AniInit();
        Ani.SetInteger(parameter, 1);
        yield return new WaitForSeconds(seconds);
        Ani.SetInteger(parameter, -1);
    }

    void AniReset() {
        Ani.Play("Fish_Idle");
    }

    void AniInit() {
        Ani.SetInteger("Eat", -1);
        Ani.SetInteger("NoAnswer", -1);
        Ani.SetInteger("TimeOver", -1);
        Ani.SetInteger("Fish_Touch", -1);
        Ani.SetInteger("Angry", -1);
        Ani.SetInteger("Spraddle", -1);
    }

}

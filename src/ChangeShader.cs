/*
 * Sets shaderChange on the material of each object in objs, either when Changed is called or on
 * the first Update after isChange is set, which then clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeShader : MonoBehaviour {
    public GameObject[] objs;
    public Shader shaderOrg;
    public Shader shaderChange;
    public bool isChange;

    void Start() {

    }

    void Update() {
        if (isChange) {
            isChange = false;
            Changed();
        }
    }

    public void Changed() {
        for (int i = 0 ; i < objs.Length ; i++) {
            objs[i].GetComponent<Renderer>().material.shader = shaderChange;
        }
    }
}

/*
 * Ramps a particle system's maxParticles between zero and a stored ceiling in fixed steps, then
 * tells a controller object when the ramp ends. Enabling the component resets the cap to zero and
 * starts a fade-in. Update then adds or removes fadeCount every fadeTime_Interval seconds. FadeIn
 * and FadeOut are private, so they switch direction only when reached by message. The End methods
 * set the exact final cap and send EndFadeIn or EndFadeOut to the controller.
 */
using UnityEngine;

public class ParticleFadeOut : MonoBehaviour
{
    public ParticleSystem particle;
    public GameObject controller;
    /// <summary>
    /// Ceiling the fade-in climbs to; Awake reads it from the particle system only when particle
    /// was left unassigned.
    /// </summary>
    public int fadeMax;
    public string controllerName = string.Empty;
    public float fadeTime_Interval = 0.01f;

    public int fadeCount = 1;

    private bool isFadeOut = false;
    private bool isFadeIn = false;
    private float fadeTime;

    private
    void Awake()
    {
        if (particle == null) {
            particle = GetComponent<ParticleSystem>();
            fadeMax = particle.maxParticles;
        }
    }

    // Use this for initialization
    void Start ()
    {
        if (controller == null) {
            controller = GameObject.Find(controllerName);
        }
    }

    void OnEnable()
    {
        // Awake runs before this, so fadeMax already holds the original cap by the time it is
        // zeroed here.
        particle.maxParticles = 0;

        isFadeOut = false;
        isFadeIn = true;
        fadeTime = 0f;
    }

    // Update is called once per frame
    void Update ()
    {
        if(particle == null) {
            Debug.Log("particle is Null.................");
            return;
        }

        if(isFadeOut) {
            fadeTime += Time.deltaTime;
            if(fadeTime >= fadeTime_Interval) {
                fadeTime = 0f;
                // Example: with fadeCount 1 and fadeTime_Interval 0.01, a cap of 50 reaches 0
                // after 50 steps, taking at least 0.5 s; EndFadeOut then sets it to exactly 0.
                if((particle.maxParticles -= fadeCount) <= 0) {
                    EndFadeOut();
                }
            }
        }
        if(isFadeIn) {
            fadeTime += Time.deltaTime;
            if(fadeTime >= fadeTime_Interval) {
                fadeTime = 0f;
                if((particle.maxParticles += fadeCount) >= fadeMax) {
                    EndFadeIn();
                }
            }
        }
    }

    void FadeOut()
    {
        fadeTime = 0f;
        isFadeIn = false;
        isFadeOut = true;

        Debug.Log(name + " FadeOut MaxParticles.........");
    }

    void FadeIn()
    {
        fadeTime = 0f;
        isFadeOut = false;
        isFadeIn = true;

        Debug.Log(name + " FadeIn MaxParticles.........");
    }

    void EndFadeOut()
    {
        particle.maxParticles = 0;
        isFadeOut = false;

        if (controller != null) {
            controller.SendMessage("EndFadeOut", SendMessageOptions.DontRequireReceiver);
        }
        else {
            Debug.Log("EndFadeOut :: controller is Null............");
        }
    }

    void EndFadeIn()
    {
        particle.maxParticles = fadeMax;
        isFadeIn = false;

        if (controller != null) {
            controller.SendMessage("EndFadeIn", SendMessageOptions.DontRequireReceiver);
        }
        else {
            Debug.Log("EndFadeIn :: controller is Null............");
        }
    }
}

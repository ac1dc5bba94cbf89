/*
 * Plays audio on three sources: Sound for effects picked from TouchAudio by index, Word_Sound for
 * a clip picked by GameManager.AnswerNum from one of three arrays, and TicToc_Sound, which other
 * components stop. Each coroutine sets the clip, plays it and then waits playtime, and that wait
 * only delays a caller that yields on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public GameManager GameManager;

    public AudioClip[] TouchAudio;
    public AudioClip[] consonant_Sound;
    public AudioClip[] vowel_Sound;
    public AudioClip[] consonant_vowel_Sound;

    public AudioSource Sound;
    public AudioSource Word_Sound;
    public AudioSource TicToc_Sound;

    void Start()
    {
        // Replaces whatever was assigned to Sound in the inspector with this object's own
        // AudioSource.
        Sound = GetComponent<AudioSource>();
    }

    
    void Update()
    {
        
    }

    public IEnumerator Sound_call(int num,float playtime)
    {
        Sound.clip = TouchAudio[num];
        Sound.Play();
        yield return new WaitForSeconds(playtime);
    }

    public IEnumerator Sound_call(int num,int num2, float playtime,float playtime2)
    {
        // The integer Random.Range excludes its upper bound, so this picks num or num2 with equal
        // chance, and each choice has its own wait.
        switch (Random.Range(0, 2))
        {
            case 0: Sound.clip = TouchAudio[num];
                Sound.Play();
                yield return new WaitForSeconds(playtime);
                break;
            case 1: Sound.clip = TouchAudio[num2];
                Sound.Play();
                yield return new WaitForSeconds(playtime2);
                break;
        }
    }



    public IEnumerator WordSound(int num, float Playtime)
    {
        // num selects the array and AnswerNum indexes it, so every array needs an entry for each
        // answer number; num outside 0..2 plays nothing.
        switch (num)
        {
            case 0: Word_Sound.clip = consonant_Sound[GameManager.AnswerNum];
                Word_Sound.Play(); yield return new WaitForSeconds(Playtime);
                break;

            case 1: Word_Sound.clip = vowel_Sound[GameManager.AnswerNum];
                Word_Sound.Play(); yield return new WaitForSeconds(Playtime);
                break;

            case 2: Word_Sound.clip = consonant_vowel_Sound[GameManager.AnswerNum];
                Word_Sound.Play(); yield return new WaitForSeconds(Playtime);
                break;
        }
    }

    /// <summary>
    /// Plays at once with no wait, and cuts off any clip already playing on Sound.
    /// </summary>
    public void PlaySound(int num)
    {
        Sound.clip = TouchAudio[num];
        Sound.Play();
    }

}

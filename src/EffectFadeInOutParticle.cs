/*
 * Animates only the alpha of the target renderer's _TintColor, keeping the RGB read at start. In
 * normal mode, Update moves alpha between minAlphaValue and maxAlphaValue at speed per second.
 * With bAutoPlay, it starts by fading in and then keeps switching between fading in and out. In
 * blink mode, Update does nothing; a coroutine instead jumps between the two limits every speed
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class EffectFadeInOutParticle : MonoBehaviour
{
	public GameObject target;
	
	public float	minAlphaValue = 0;
	public float	maxAlphaValue = 1;
	/// <summary>
	/// Alpha units per second when fading, but seconds per state in blink mode.
	/// </summary>
	public float	speed;
	
	public bool		bAutoPlay = true;
	public bool		bBlinkEffectMode = false;

	bool			bFadeInMode = false;
	bool			bFadeOutMode = false;

	/// <summary>
	/// Cached at Start. a is then set to one of the limits by FadeIn or FadeOut.
	/// </summary>
	float			a;
	float			r;
	float			g;
	float			b;
	
	void Start()
	{
		// Falls back to this object, so a Renderer must be present on whichever object is used.
		if(target == null)
		{
			target = gameObject;
		}

		r = target.GetComponent<Renderer>().material.GetColor("_TintColor").r;
		g = target.GetComponent<Renderer>().material.GetColor("_TintColor").g;
		b = target.GetComponent<Renderer>().material.GetColor("_TintColor").b;
		a = target.GetComponent<Renderer>().material.GetColor("_TintColor").a;
		
		if(bAutoPlay == true)
		{
			FadeIn();
		}
	}

	void Update()
	{
		if(bBlinkEffectMode == true)
		{
			return;
		}

		if(bFadeInMode == true)
		{
			// With speed 2, min 0 and max 1, each direction takes 0.5 s.
			a += Time.deltaTime * speed;
			if(a >= maxAlphaValue)
			{
				a = maxAlphaValue;
				bFadeInMode = false;
				
				// Without autoplay, a fade-in stops at max and nothing more happens until a fade
				// method is called.
				if(bAutoPlay == true)
				{
					bFadeOutMode = true;
				}
			}
			
			target.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(r, g, b,a));
		}

		// This block can run in the same frame the fade-in finished, so alpha starts dropping at
		// once.
		if(bFadeOutMode == true)
		{
			a -= Time.deltaTime * speed;
			if(a <= minAlphaValue)
			{
				a = minAlphaValue;
				bFadeOutMode = false;
				
				if(bAutoPlay == true)
				{
					bFadeInMode = true;
				}
			}
			target.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(r, g, b,a));
		}
	}

	void FadeIn()
	{
		// Alpha restarts from the minimum, whatever it is now.
		a = minAlphaValue;
		
		if(bBlinkEffectMode == true)
		{
			// Each call starts a new coroutine, and none is ever stopped here.
			StartCoroutine("TimeCheck");
		}
		else
		{
			bFadeInMode = true;
			
			// Guard applies only here. FadeOut and Update use target directly.
			if(target != null)
			{
				target.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(r, g, b,a));
			}
		}
	}

	void FadeOut()
	{
		a = maxAlphaValue;

		if(bBlinkEffectMode == true)
		{
			StartCoroutine("TimeCheck");
		}
		else
		{
			bFadeOutMode = true;
			target.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(r, g, b,a));
		}
	}
	
	void SetTintColorAlphaValue(float alphaValue)
	{
		target.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(r, g, b,alphaValue));
	}

	IEnumerator TimeCheck()
	{
		while(true)
		{
			// Reuses bFadeInMode as the blink toggle. Update returns early in blink mode, so the
			// flag does not trigger fading.
			if(bFadeInMode == true)
			{
				bFadeInMode = false;
				SetTintColorAlphaValue(maxAlphaValue);
			}
			else
			{
				bFadeInMode = true;
				SetTintColorAlphaValue(minAlphaValue);
			}

			yield return new WaitForSeconds(speed);
		}
	}
}

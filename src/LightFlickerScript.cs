using System.Collections;
using UnityEngine;

public class LightFlickerScript : MonoBehaviour
{
	public Light light;
	private bool isActive;
	/// <summary>
	/// Intensity is stepped every 0.01 seconds.
	/// </summary>
	private const float flickerInterval = 0.01f;
	
	//choose a random value from (min, max) and start flicker again after that value	
	public float flickerTimeMin = 0.1f;
	public float flickerTimeMax = 0.5f;
	
	//choose a random intensity value from (min, max) and set the light intensity to it
	public float intensityMin = 3f;
	public float intensityMax = 8f;
	
	private void Start()
	{
		startFlicker();
	}
	
	public void stopFlicker()
	{
		isActive = false;
	}
	
	public void startFlicker()
	{
		isActive = true;
		StartCoroutine(doFlicker());
	}
	
	public IEnumerator doFlicker()
	{
		// With no Light assigned the coroutine ends at once and nothing flickers.
		if(light != null)
		{
			float flickerTimer = 0.0f;
			float randFlicker = Random.Range(flickerTimeMin, flickerTimeMax);
			float startFlicker = Random.Range(intensityMin, intensityMax);
			float endFlicker = Random.Range(intensityMin, intensityMax);
			// Calling startFlicker again while running starts a second coroutine; stopFlicker ends
			// all of them on their next step.
			while(isActive)
			{
				// Eases from startFlicker to endFlicker over randFlicker seconds, e.g. 3 to 8 over
				// 0.2 seconds reaches 5.5 at 0.1.
				light.intensity = Mathf.SmoothStep(startFlicker, endFlicker, flickerTimer / randFlicker);
				flickerTimer += flickerInterval;
				yield return new WaitForSeconds(flickerInterval);
				
				if(flickerTimer > randFlicker)
				{
					flickerTimer = 0.0f;
					randFlicker = Random.Range(flickerTimeMin, flickerTimeMax);
					// The next fade starts from the current intensity, so there is no jump between
					// fades.
					startFlicker = light.intensity;
					endFlicker = Random.Range(intensityMin, intensityMax);
				}
			}
		}
	}
}

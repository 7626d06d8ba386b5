/*
 * Fades a sprite's alpha from 0 to 1 over fadeIn seconds after Activate, then back to 0 over
 * fadeOut seconds, and disables the object when the fade-out ends.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour
{
	public UISprite fadeSprite;
	public float fadeIn = 1.0f;
	public float fadeOut = 0.5f;

	Color startColour;
	bool isFadingIn;
	double lastTime;
	
	void Start()
	{
		startColour = fadeSprite.color;
		isFadingIn = false;
		// Backdating by fadeOut makes the first frames show alpha 0 and then disable the object,
		// so it stays hidden until activated.
		lastTime = Time.time - fadeOut;
		fadeSprite.color = new Color(startColour.r, startColour.g, startColour.b, 0);
	}
	
	void OnEnable()
	{
	}
	
	void Activate()
	{
		startColour = fadeSprite.color;
		lastTime = Time.time;
		isFadingIn = true;
		fadeSprite.color = new Color(startColour.r, startColour.g, startColour.b, 0);
	}
	
	void Update()
	{
		if(isFadingIn) {
			if(Time.time - lastTime > fadeIn) {
				lastTime = Time.time;
				isFadingIn = false;
				fadeSprite.color = new Color(startColour.r, startColour.g, startColour.b, 1);
			} else {
				// E.g. with fadeIn 1, half a second in gives alpha 0.5.
				float newAlpha = Mathf.Lerp(0, 1, (float)(Time.time-lastTime)/(fadeIn));
				fadeSprite.color = new Color(startColour.r, startColour.g, startColour.b, newAlpha);
			}
		} else {
			if(Time.time - lastTime > fadeOut) {
				lastTime = Time.time;
				fadeSprite.color = new Color(startColour.r, startColour.g, startColour.b, 0);
				gameObject.SetActive(false);
			} else {
				float newAlpha = Mathf.Lerp(1, 0, (float)(Time.time-lastTime)/(fadeOut));
				fadeSprite.color = new Color(startColour.r, startColour.g, startColour.b, newAlpha);
			}
		}
	}
}

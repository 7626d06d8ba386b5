/*
 * Grows the object from zero to uniform scale 3440 over scaleUpTime seconds, then fades
 * fadeSprite's alpha from 1 to 0 over fadeDown seconds and deactivates the object; ActivateScale
 * restarts this.
 */
using UnityEngine;

public class ScaleUp : MonoBehaviour {
	
	public UISprite fadeSprite;
	
	public float scaleUpTime = 1f;
	public float fadeDown = 3f;
	private bool isScaling = true;
	double lastTime;
	// Use this for initialization
	void Start () {
		ActivateScale();
	}
	
	public void ActivateScale()
	{
		lastTime = Time.time;
		isScaling = true;
		transform.localScale = new Vector3(0,0,0);
		fadeSprite.color = new Color(1,1,1,1);
	}
	
	// Update is called once per frame
	void Update () {
		if(isScaling)
		{
			if((Time.time - lastTime) > scaleUpTime)
			{
				// Restarts the timer so the fade is measured from the end of scaling.
				lastTime = Time.time;
				isScaling = false;
				transform.localScale = new Vector3(3440,3440,3440);
			}
			else
			{
				// E.g. scaleUpTime 1 and 0.25 s elapsed give scale 860.
				float val = Mathf.Lerp(0,1,((float)(Time.time - lastTime))/scaleUpTime) * 3440;
				transform.localScale = new Vector3(val,val,val);
			}
		}
		else
		{
			if((Time.time - lastTime) > fadeDown)
			{
				lastTime = Time.time;
				
				gameObject.SetActive(false);
			}
			else
			{
				float val = Mathf.Lerp(1,0,((float)(Time.time - lastTime))/fadeDown);
				fadeSprite.color = new Color(1,1,1,val);
			}
			
		}
	}
}

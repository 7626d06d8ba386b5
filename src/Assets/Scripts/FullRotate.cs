/*
 * Turns the object one full revolution about Y over timeToRotate seconds each time StartRotation
 * is called.
 */
using UnityEngine;

public class FullRotate : MonoBehaviour {

	public float timeToRotate;

	private double lastTime;

	void Start(){
		lastTime = Time.time - timeToRotate;
	}

	public void StartRotation(){
		lastTime = Time.time;
	}

	void Update(){
		if(Time.time - lastTime < timeToRotate){
			float newRot = 360 * ((Time.time-(float)lastTime)/timeToRotate);
			transform.eulerAngles = new Vector3(0, newRot, 0);
		}
	}
}

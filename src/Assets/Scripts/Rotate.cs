using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public bool useOwnAxis = false;
	
	public float speed = 20f;
	
	public Vector3 turnAxis = new Vector3(0,0,1); 
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Uses turnAxis unless useOwnAxis is set, then spins around the current forward axis.
		if(useOwnAxis == false)
		{
			// Scaling by deltaTime keeps the speed independent of frame rate.
			transform.RotateAround(turnAxis, speed*Time.deltaTime);
		}
		else
		{
			transform.RotateAround(transform.forward, speed*Time.deltaTime);
		}
	}
}

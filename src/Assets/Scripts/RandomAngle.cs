using UnityEngine;

public class RandomAngle : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The integer Range excludes 360, giving whole degrees 0 to 359.
		transform.Rotate(transform.up, Random.Range(0,360));
		transform.Rotate(transform.forward, Random.Range(0,360));
		transform.Rotate(transform.right, Random.Range(0,360));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

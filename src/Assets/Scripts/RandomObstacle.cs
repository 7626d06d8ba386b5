/*
 * Activates one randomly chosen entry of randomObject at start; the int Range upper bound is
 * exclusive.
 */
using UnityEngine;

public class RandomObstacle : MonoBehaviour {

	public GameObject[] randomObject;
	// Use this for initialization
	void Start () {
		randomObject[Random.Range(0,randomObject.Length)].SetActive(true);
	}
	
}

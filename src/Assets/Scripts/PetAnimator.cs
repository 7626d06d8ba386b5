using UnityEngine;

/// <summary>
/// Start and Update have no body, so this adds no behaviour.
/// </summary>
public class PetAnimator : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Registers itself on Awake as Pet.MeshManager so the pet selectors can read these mesh fields.
 */
using UnityEngine;

public class PetMeshManager : MonoBehaviour 
{
	public GameObject SiameseCatMesh;
	
	public GameObject ChihuahuaDogMesh;
	
	public GameObject ClaudeTheCrabMesh;
	
	public GameObject ToySoldierMesh;
	
	public GameObject AngryGrandadMesh;

	private void Awake()
	{
		Pet.MeshManager = this;
	}
}

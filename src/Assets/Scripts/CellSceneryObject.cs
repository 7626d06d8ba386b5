/*
 * Clamps SpawnChance to 0–100 every frame, in the editor as well, and marks its position with a
 * small gizmo sphere.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CellSceneryObject : MonoBehaviour
{
	public int SpawnChance = 0;
	
	void Update()
	{
		SpawnChance = Mathf.Min(100, SpawnChance);
		SpawnChance = Mathf.Max(0, SpawnChance);
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, 0.1f);
	}
}

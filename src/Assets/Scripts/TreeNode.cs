/*
 * Shows the node in the editor as a wire sphere of radius 0.1 × world x scale, yellow when
 * selected.
 */
using UnityEngine;

public class TreeNode : MonoBehaviour
{
	private const float GizmoSize = 0.1f;
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.grey;
		Gizmos.DrawWireSphere (transform.position, (transform.lossyScale.x * GizmoSize));
	}

	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere (transform.position, (transform.lossyScale.x * GizmoSize));
	}
}

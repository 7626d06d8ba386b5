/*
 * Marks a cable node in the editor with a wire sphere of radius 0.1 times its world x scale, grey
 * normally and yellow when selected.
 */
using UnityEngine;

[System.Serializable]
public class TileCableNode : MonoBehaviour
{
	private const float GizmoSize = 0.1f;
	
	public static TileCableNode PreviousNode;
	public bool EndSegment = false;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.grey;
		Gizmos.DrawWireSphere(transform.position, transform.lossyScale.x * GizmoSize);
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, transform.lossyScale.x * GizmoSize);
	}
}

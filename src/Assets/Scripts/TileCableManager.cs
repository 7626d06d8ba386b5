/*
 * Draws editor gizmo lines joining the CableNodes in array order, grey normally and yellow when
 * selected. N nodes give N−1 segments.
 */
using UnityEngine;

public class TileCableManager : MonoBehaviour
{
	public TileCableNode[] CableNodes;
	
	private const float GizmoSize = 0.1f;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.grey;
		DrawNodeLines();
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		DrawNodeLines();
	}
	
	private void DrawNodeLines()
	{
		for (int i = 1; i < CableNodes.Length; i++)
		{
			Gizmos.DrawLine(CableNodes[i-1].transform.position, CableNodes[i].transform.position);
		}
	}
}

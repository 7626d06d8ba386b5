/*
 * Draws each collision area of a cell as an editor gizmo box in the cell's rotated space. A
 * CellCollisionArea gives a start and end fraction along the cell's length, mapped from z = +3 to
 * z = -3, and a start and end lean along x, negated. Each box spans height 0 to 0.6. Before
 * drawing, ForceConstraints clamps the inspector values, so out-of-range edits are corrected on
 * the next gizmo pass.
 */
using UnityEngine;

[System.Serializable]
public class CellCollisionArea
{
	public float LengthStart = 0;
	public float LengthEnd = 0;
	public float LeanStart = 0;
	public float LeanEnd = 0;
	public Color color;
	public bool Jumpable = false;
	public bool Duckable = false;
}

public class CellCollisionManager : MonoBehaviour
{
	public CellCollisionArea[] CollisionAreas;
	
	public void OnDrawGizmos()
	{
		ForceConstraints();
		
		if (CollisionAreas != null)
		{
			foreach (CellCollisionArea area in CollisionAreas)
			{
				float top = 3;
				float bottom = -3;
				
				// Example: LengthStart 0.25 and LeanStart 1 give the local offset (-1, 0, 1.5),
				// because Lerp(3, -3, 0.25) is 1.5. The offset is then rotated about the cell's
				// position.
				Vector3 cornerA = new Vector3(-area.LeanStart, 0, Mathf.Lerp(top, bottom, area.LengthStart)) + transform.position;
				cornerA = RotateAroundPoint(cornerA, transform.position, transform.rotation);
				
				Vector3 cornerB = new Vector3(-area.LeanEnd, 0.6f, Mathf.Lerp(top, bottom, area.LengthEnd)) + transform.position;
				cornerB = RotateAroundPoint(cornerB, transform.position, transform.rotation);
				
				// Each area's color is overwritten with yellow on every draw, so the serialized
				// color does not reach the gizmo.
				area.color = new Color(1,1,0);
				
				Gizmos.color = area.color;
				// The twelve edges are a bottom rectangle at cornerA.y, a top rectangle at
				// cornerB.y and four verticals. They are built from the rotated corners' world
				// coordinates, so the drawn box is aligned to the world axes between those two
				// corners.
				Gizmos.DrawLine(new Vector3(cornerA.x, cornerA.y, cornerA.z), new Vector3(cornerA.x, cornerA.y, cornerB.z));
				Gizmos.DrawLine(new Vector3(cornerA.x, cornerA.y, cornerB.z), new Vector3(cornerB.x, cornerA.y, cornerB.z));
				Gizmos.DrawLine(new Vector3(cornerB.x, cornerA.y, cornerB.z), new Vector3(cornerB.x, cornerA.y, cornerA.z));
				Gizmos.DrawLine(new Vector3(cornerB.x, cornerA.y, cornerA.z), new Vector3(cornerA.x, cornerA.y, cornerA.z));
				
				Gizmos.DrawLine(new Vector3(cornerA.x, cornerB.y, cornerA.z), new Vector3(cornerA.x, cornerB.y, cornerB.z));
				Gizmos.DrawLine(new Vector3(cornerA.x, cornerB.y, cornerB.z), new Vector3(cornerB.x, cornerB.y, cornerB.z));
				Gizmos.DrawLine(new Vector3(cornerB.x, cornerB.y, cornerB.z), new Vector3(cornerB.x, cornerB.y, cornerA.z));
				Gizmos.DrawLine(new Vector3(cornerB.x, cornerB.y, cornerA.z), new Vector3(cornerA.x, cornerB.y, cornerA.z));
				
				Gizmos.DrawLine(new Vector3(cornerA.x, cornerA.y, cornerA.z), new Vector3(cornerA.x, cornerB.y, cornerA.z));
				Gizmos.DrawLine(new Vector3(cornerB.x, cornerA.y, cornerA.z), new Vector3(cornerB.x, cornerB.y, cornerA.z));
				Gizmos.DrawLine(new Vector3(cornerA.x, cornerA.y, cornerB.z), new Vector3(cornerA.x, cornerB.y, cornerB.z));
				Gizmos.DrawLine(new Vector3(cornerB.x, cornerA.y, cornerB.z), new Vector3(cornerB.x, cornerB.y, cornerB.z));
			}
		}
	}
	
	private Vector3 RotateAroundPoint(Vector3 point, Vector3 pivot, Quaternion angle)
	{
    	// Rotates the point's offset from the pivot by the quaternion, then adds the pivot back,
    	// so the pivot itself stays fixed.
    	return angle * (point - pivot) + pivot;
	}
	
	private void ForceConstraints()
	{
		if (CollisionAreas != null)
		{
			foreach (CellCollisionArea area in CollisionAreas)
			{
				// Length fractions are kept in 0..1 so that the Lerp lands between +3 and -3.
				// Leans are kept within ±GameConstants.TiltRange.
				if (area.LengthStart < 0) area.LengthStart = 0;
				if (area.LengthStart > 1) area.LengthStart = 1;
				if (area.LengthEnd > 1) area.LengthEnd = 1;
				if (area.LengthEnd < 0) area.LengthEnd = 0;
				
				if (area.LeanStart < -GameConstants.TiltRange) area.LeanStart = -GameConstants.TiltRange;
				if (area.LeanEnd > GameConstants.TiltRange) area.LeanEnd = GameConstants.TiltRange;
				if (area.LeanStart > GameConstants.TiltRange) area.LeanStart = GameConstants.TiltRange;
				if (area.LeanEnd < -GameConstants.TiltRange) area.LeanEnd = -GameConstants.TiltRange;
			}
		}
	}
	
}

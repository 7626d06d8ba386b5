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
				
				Vector3 sizeA = new Vector3(-area.LeanStart, 0, Mathf.Lerp(top, bottom, area.LengthStart)) + transform.position;
				sizeA = RotateAroundPoint(sizeA, transform.position, transform.rotation);
				
				Vector3 sizeB = new Vector3(-area.LeanEnd, 0.6f, Mathf.Lerp(top, bottom, area.LengthEnd)) + transform.position;
				sizeB = RotateAroundPoint(sizeB, transform.position, transform.rotation);
				
				area.color = new Color(1,1,0);
				
				Gizmos.color = area.color;
				Gizmos.DrawLine(new Vector3(sizeA.x, sizeA.y, sizeA.z), new Vector3(sizeA.x, sizeA.y, sizeB.z));
				Gizmos.DrawLine(new Vector3(sizeA.x, sizeA.y, sizeB.z), new Vector3(sizeB.x, sizeA.y, sizeB.z));
				Gizmos.DrawLine(new Vector3(sizeB.x, sizeA.y, sizeB.z), new Vector3(sizeB.x, sizeA.y, sizeA.z));
				Gizmos.DrawLine(new Vector3(sizeB.x, sizeA.y, sizeA.z), new Vector3(sizeA.x, sizeA.y, sizeA.z));
				
				Gizmos.DrawLine(new Vector3(sizeA.x, sizeB.y, sizeA.z), new Vector3(sizeA.x, sizeB.y, sizeB.z));
				Gizmos.DrawLine(new Vector3(sizeA.x, sizeB.y, sizeB.z), new Vector3(sizeB.x, sizeB.y, sizeB.z));
				Gizmos.DrawLine(new Vector3(sizeB.x, sizeB.y, sizeB.z), new Vector3(sizeB.x, sizeB.y, sizeA.z));
				Gizmos.DrawLine(new Vector3(sizeB.x, sizeB.y, sizeA.z), new Vector3(sizeA.x, sizeB.y, sizeA.z));
				
				Gizmos.DrawLine(new Vector3(sizeA.x, sizeA.y, sizeA.z), new Vector3(sizeA.x, sizeB.y, sizeA.z));
				Gizmos.DrawLine(new Vector3(sizeB.x, sizeA.y, sizeA.z), new Vector3(sizeB.x, sizeB.y, sizeA.z));
				Gizmos.DrawLine(new Vector3(sizeA.x, sizeA.y, sizeB.z), new Vector3(sizeA.x, sizeB.y, sizeB.z));
				Gizmos.DrawLine(new Vector3(sizeB.x, sizeA.y, sizeB.z), new Vector3(sizeB.x, sizeB.y, sizeB.z));
			}
		}
	}
	
	private Vector3 RotateAroundPoint(Vector3 point, Vector3 pivot, Quaternion angle)
	{
    	return angle * (point - pivot) + pivot;
	}
	
	private void ForceConstraints()
	{
		if (CollisionAreas != null)
		{
			foreach (CellCollisionArea area in CollisionAreas)
			{
				if (area.LengthStart < 0) area.LengthStart = 0;
				if (area.LengthStart > 1) area.LengthStart = 1;
				if (area.LengthEnd > 1) area.LengthEnd = 1;
				if (area.LengthEnd < 0) area.LengthEnd = 0;
				
				if (area.LeanStart < -0.27f) area.LeanStart = -0.27f;
				if (area.LeanEnd > 0.27f) area.LeanEnd = 0.27f;
				if (area.LeanStart > 0.27f) area.LeanStart = 0.27f;
				if (area.LeanEnd < -0.27f) area.LeanEnd = -0.27f;
			}
		}
	}
	
}

/*
 * Animates pooled car meshes in a loop across one road cell. OnConstruct takes numCars meshes from
 * PoolingManager, turns them to suit the cell direction and staggers their timers. OnUpdate
 * advances each timer and maps it to a position along the cell's crossing axis. OnDestroy returns
 * the meshes to the pool. OnUpdate is not a Unity message, so another caller has to drive it every
 * frame.
 */
using UnityEngine;

public class CarSceneryObject
{
	public float Timer;
	public float Speed = 1;
	public float Rotation;
	public GameObject Mesh;
	
	public CarSceneryObject(GameObject mesh) {	Mesh = mesh; }
}

public class CarSceneryObjectManager : MonoBehaviour
{
	public GameObject CarMeshPrefab;
	
	private CarSceneryObject[] m_CarMeshes;
	private stCell CurrentCell;
	
	public void OnConstruct(int numCars, stCell cell)
	{
		CurrentCell = cell;
		
		m_CarMeshes = new CarSceneryObject[numCars];
		
		for (int i = 0; i < numCars; i++)
		{
			m_CarMeshes[i] = new CarSceneryObject(PoolingManager.Create(CarMeshPrefab));
			m_CarMeshes[i].Speed = 0.3f;
			
			switch (cell.CellDirection)
			{
				case enCellDir.North: m_CarMeshes[i].Mesh.transform.rotation = Quaternion.Euler(0, 270, 0); break;
				case enCellDir.South: m_CarMeshes[i].Mesh.transform.rotation = Quaternion.Euler(0, 270, 0); break;
				case enCellDir.East: m_CarMeshes[i].Mesh.transform.rotation = Quaternion.Euler(0, 180, 0); break;
				case enCellDir.West: m_CarMeshes[i].Mesh.transform.rotation = Quaternion.Euler(0, 180, 0); break;
			}
			
			// Spreads the cars evenly over the loop: with 4 cars the timers start at 0, 0.25, 0.5
			// and 0.75.
			m_CarMeshes[i].Timer = i * (1/(float)numCars);
		}
		
		// Positions every car at once, which also advances each timer by one frame's deltaTime.
		OnUpdate();
	}
	
	public void OnUpdate()
	{
		if (m_CarMeshes != null)
		{
			for (int i = 0; i < m_CarMeshes.Length; i++)
			{
				CarSceneryObject currCar = m_CarMeshes[i];
				currCar.Timer += (currCar.Speed * Time.deltaTime);
				
				SetCarPosition(currCar);
				
				// The wrap happens after positioning, so a car whose timer reaches 1 is drawn once
				// at +3 before jumping back to -3.
				if (currCar.Timer >= 1f){ currCar.Timer = 0; }
			}
		}
	}
	
	public void OnDestroy()
	{
		if (m_CarMeshes != null)
		{
			for (int i = 0; i < m_CarMeshes.Length; i++)
			{
				PoolingManager.Recycle(m_CarMeshes[i].Mesh);
				m_CarMeshes[i] = null;
			}
			m_CarMeshes = null;
		}
	}
	
	private void SetCarPosition(CarSceneryObject car)
	{
		Vector3 offset = CurrentCell.CellPosition;
		// Timer 0 gives -3, 0.5 gives 0 and 1 gives +3 from the cell centre. At Speed 0.3 one
		// crossing takes about 3.3 seconds.
		float laneOffset = (car.Timer*6) - 3f;
		
		switch (CurrentCell.CellDirection)
		{
			case enCellDir.North: offset.x += laneOffset; break;
			case enCellDir.South: offset.x += laneOffset; break;
			case enCellDir.East: offset.z += laneOffset; break;
			case enCellDir.West: offset.z += laneOffset; break;
		}
		
		car.Mesh.transform.position = offset;
	}
}

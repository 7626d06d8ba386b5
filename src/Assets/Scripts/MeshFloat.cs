/*
 * Starting two seconds after it begins, bobs the object on a sine wave around its starting world
 * height while following its parent's x and z.
 */
using UnityEngine;

public class MeshFloat : MonoBehaviour {
	
	private const float Height = 0.02f;
	private const float Speed = 5;
	
	private Transform m_MeshTransform;
	private Vector3 m_Position;
	
	private float m_ActiveTime;
	
	private float yOffset;
	
	void Start ()
	{
		m_MeshTransform = transform;
		
		yOffset = m_MeshTransform.position.y;
	}
	
	void Update ()
	{
		m_ActiveTime += Time.deltaTime;
		
		if (m_ActiveTime > 2)
		{
			// The amplitude is 0.02 and the period is 2π/5, about 1.26 seconds.
			m_Position.y = yOffset + Mathf.Sin(m_ActiveTime * Speed) * Height;
			m_Position.x = m_MeshTransform.parent.transform.position.x;
			m_Position.z = m_MeshTransform.parent.transform.position.z;
			
			m_MeshTransform.position = m_Position;
		}
	} 
}

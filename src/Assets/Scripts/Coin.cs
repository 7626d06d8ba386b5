/*
 * A spinning pickup that parks at y -10000 while inactive and is placed at a given position when
 * activated, keeping the public Position field in step with the transform.
 */
using UnityEngine;
using System;

[Serializable]
public class Coin : MonoBehaviour 
{
	private const float RotationSpeed = 180f;
	public Transform m_ObjectTransform;
	public int MonetaryValue = 1;

	public Vector3 Position;
	public bool IsActive;
	public stCell CurrentCell;
	
	public MeshFilter meshFilter;

	private float rotationSpeed = RotationSpeed;
	private float rot = 0f;
	private Quaternion rotation;
	
	void Awake()
	{
		meshFilter = this.GetComponent<MeshFilter>();
		m_ObjectTransform = this.transform;
		m_ObjectTransform.rotation = Quaternion.Euler(0,0,0);
		
		Reset();
		// In screenshot mode the whole object is disabled as soon as it wakes.
		if(GameConstants.screenshotMode)
			gameObject.SetActive(false);
	}

	public void UpdateCoin()
	{
		rotation = Quaternion.Euler(0, rot, 0f);
		// Spins about the vertical axis at 180 degrees per second, applying the angle from before
		// this frame's step.
		rot += rotationSpeed * Time.deltaTime;

		m_ObjectTransform.rotation = rotation;
	}

	public void Activate(Vector3 pos)
	{
		IsActive = true;
		m_ObjectTransform.position = Position = pos;
	}

	public void Deactivate(CoinDestroyReason reason)
	{
		IsActive = false;
		m_ObjectTransform.position = Position = new Vector3(0, -10000, 0);
		CurrentCell = null;
	}

	public void Deactivate()
	{
		IsActive = false;
		m_ObjectTransform.position = Position = new Vector3(0, -10000, 0);
		CurrentCell = null;
	}

	public void Reset()
	{
		IsActive = false;
		m_ObjectTransform.position = Position = new Vector3(0, -10000, 0);
		CurrentCell = null;
	}
}

/*
 * Moves one pooled street figure through two phases. OnStart places it in one of five slots along
 * a cell and rotates it by the cell direction. OnUpdate then walks it slowly until Smashed is set,
 * after which it is flung along the cell direction in an arc and shrinks until ChavActive clears.
 * Position caches the world position and writes through to the transform, so Awake must run first.
 * A pooled shadow is taken in OnStart, kept under the figure each frame and recycled when the
 * figure is retired.
 */
using UnityEngine;

public class Chav : MonoBehaviour
{
	private const float Speed = 1.0f;
	private const float SmashSpeed = 7.0f;
	private const float InitialSmashYSpeed = 2.0f;
	private const float SmashYGravity = 2.0f;
	public bool ChavActive;
	private float m_SmashTime;
	private Vector3 m_CurrentScale;
	/// <summary>
	/// Index of the prefab this figure was built from, set by the manager; it is separate from the
	/// slot index passed to OnStart.
	/// </summary>
	public int index;

	private float SmashYSpeed;
	private Vector3 _Position = new Vector3();
	private Transform _Transform;
	public enCellDir Direction;
	public bool Smashed = false;
	public bool AttackAnimationApplied = false;
	
	private float RandomSmashDirection;

	public GameObject ShadowPrefab;
	private GameObject m_ShadowObject;
	private Transform m_ShadowTransform;
	private float m_SmashScale = 1.0f;

	private SkinnedMeshRenderer m_Renderer;
	private MeshRenderer m_RendererMesh;
	
	/// <summary>
	/// The getter returns the cached value rather than reading the transform, so the += updates in
	/// the movement methods build on the last value set here.
	/// </summary>
	public Vector3 Position
	{
		get
		{
			return _Position;
		}
		set
		{
			_Transform.position = value;
			_Position = value;
		}
	}

	void Awake()
	{
		_Transform = transform;
		m_Renderer = GetComponentInChildren<SkinnedMeshRenderer>();
		
		if(m_Renderer == null)
		{
			m_RendererMesh = GetComponentInChildren<MeshRenderer>();
		}
	}

	public void OnStart(Vector3 position, enCellDir dir, int index)
	{
		float lane = Random.Range(-0.2f, 0.2f);
		// Slot index 0 to 4 gives offsets along the cell's axis of -3, -1.8, -0.6, 0.6 and 1.8;
		// lane adds up to 0.2 sideways.
		float pivot = -3 + (1.2f * index);

		switch(dir)
		{
			case enCellDir.North:
				_Transform.rotation = Quaternion.Euler(0, 0, 0);
				position += new Vector3(lane, 0, pivot);
				break;
			case enCellDir.East:
				_Transform.rotation = Quaternion.Euler(0, 90 , 0);
				position += new Vector3(pivot, 0, lane);
				break;
			case enCellDir.South:
				_Transform.rotation = Quaternion.Euler(0, 180, 0);
				position += new Vector3(lane, 0, pivot);
				break;
			case enCellDir.West:
				_Transform.rotation = Quaternion.Euler(0, 270, 0);
				position += new Vector3(pivot, 0, lane);
				break;
		}
		
		_Transform.localScale = new Vector3(1, 1, 1);

		RandomSmashDirection = Random.Range(-0.001f, 0.001f);

		Smashed = false;
		AttackAnimationApplied = false;

		Direction = dir;
		Position = position;

		SmashYSpeed = InitialSmashYSpeed;
		
		if(animation.GetClip("run") != null)
			animation.Play("run");

		m_ShadowObject = PoolingManager.Create(ShadowPrefab, new Vector3(-10000, -10000, -10000), Quaternion.identity);
		m_ShadowTransform = m_ShadowObject.transform;

		ChavActive = true;
		
		m_SmashScale = 1.0f;
		m_SmashTime = 0;
		m_CurrentScale = Vector3.zero;
	}

	public void OnUpdate(ref float dt)
	{
		if(!Smashed)
		{
			// Walking pauses on any other cell type and on corner cells, so figures only close in
			// along straight ChavBash stretches.
			if(GameData.PlayerCurrentCell.CellType == enCellType.ChavBash && !GameData.PlayerCurrentCell.IsCorner())
				UpdateWalkingPosition(ref dt);
		}
		else
		{
			UpdateSmashedPosition(ref dt);
			UpdateSmashedSize(ref dt);
			SetInactiveAfterSmash();
		}

		if(ChavActive)
			SetShadowAtChavPosition();
	}

	private void UpdateWalkingPosition(ref float dt)
	{	
		switch(Direction)
		{
		case enCellDir.North:
			Position += new Vector3(0, 0, -Speed * dt );
			break;
			
		case enCellDir.East:
			Position += new Vector3(-Speed * dt, 0, 0 );
			break;
			
		case enCellDir.South:
			Position += new Vector3(0, 0, Speed * dt );
			break;
			
		case enCellDir.West:
			Position += new Vector3(Speed * dt, 0, 0 );
			break;
		}

	}

	private void UpdateSmashedSize(ref float dt)
	{
		m_SmashTime += dt;
		m_SmashScale = Mathf.Lerp(1.0f, 0.0f, m_SmashTime);
		
		m_CurrentScale.x = m_SmashScale;
		m_CurrentScale.y = m_SmashScale;
		m_CurrentScale.z = m_SmashScale;
		
		_Transform.localScale = m_CurrentScale;
	}

	private void SetInactiveAfterSmash()
	{
		// Scale is 1 minus smash time, clamped by Lerp, so it reaches 0.1 at 0.9 seconds, when the
		// figure is retired and its shadow returned to the pool.
		if(m_SmashScale <= 0.1f)
		{
			ChavActive = false;
			
			SetShadowOffscreen();
		}
	}

	private void UpdateSmashedPosition(ref float dt)
	{
		// Vertical speed starts at 2 and drops by 2 per second, so over the 0.9 seconds before
		// retirement the figure rises roughly 1.8 - 0.81 = 0.99 units.
		SmashYSpeed -= SmashYGravity * dt;

		// Forward speed adds the player's run speed to SmashSpeed, and the sign is opposite to the
		// walking direction, so the figure is knocked back the way it came.
		switch(Direction)
		{
		case enCellDir.North:

			Position += new Vector3(RandomSmashDirection, SmashYSpeed*dt, (SmashSpeed + GameData.PlayerRunSpeed) * dt);
			break;
			
		case enCellDir.East:

			Position += new Vector3((SmashSpeed + GameData.PlayerRunSpeed) * dt, SmashYSpeed*dt, RandomSmashDirection);
			break;
			
		case enCellDir.South:

			Position += new Vector3(RandomSmashDirection, SmashYSpeed*dt, (-SmashSpeed - GameData.PlayerRunSpeed) * dt);
			break;
			
		case enCellDir.West:

			Position += new Vector3((-SmashSpeed - GameData.PlayerRunSpeed) * dt, SmashYSpeed*dt, RandomSmashDirection);
			break;
		}
	}

	public void SetObjectActive()
	{
		if(m_Renderer != null)
		{
			m_Renderer.enabled = true;
		}

		if(m_RendererMesh != null) 
		{
			m_RendererMesh.enabled = true;
		}
	}

	public void SetObjectInactive()
	{
		if(m_Renderer != null)
		{
			m_Renderer.enabled = false;
		}
		
		if(m_RendererMesh != null)
		{
			m_RendererMesh.enabled = false;
		}
	}

	public void SetShadowAtChavPosition()
	{
		if(m_ShadowTransform != null)
		{
			Vector3 pos = _Transform.position;
			pos.y = 0.001f;
			
			m_ShadowTransform.position = pos;
		}
	}

	public void SetShadowOffscreen()
	{
		PoolingManager.Recycle(m_ShadowObject);
	}
}

/*
 * Camera follow run after each frame's updates. It eases its rotation toward the target's yaw and
 * its distance toward TargetDistance, starting from zero, using damping times frame time. It then
 * sits that far behind and 0.15 above the target, looks at it, and rolls by
 * GameData.CameraZRotation.
 */
using UnityEngine;

public class csSmoothFollow : MonoBehaviour
{
	private const float Height = 0.15f;

	public Transform target;
	public float rotationDamping = 3f;
	public float distanceDamping = 3f;
	public float TargetDistance = GameConstants.CameraNormalDistance;

	private float m_Distance;
	private Quaternion m_Rotation = Quaternion.identity;

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}

		m_Rotation = Quaternion.Slerp(m_Rotation, Quaternion.Euler(0, target.eulerAngles.y, 0), rotationDamping * Time.deltaTime);
		m_Distance = Mathf.Lerp(m_Distance, TargetDistance, distanceDamping * Time.deltaTime);

		transform.position = target.position - m_Rotation * Vector3.forward * m_Distance + Vector3.up * Height;
		transform.LookAt(target);
		transform.Rotate(0, 0, GameData.CameraZRotation);
	}
}

/*
 * Pairs a power-up's mesh with its type.
 */
using UnityEngine;

public class PowerUpObject
{
	public GameObject mesh;
	public PowerUpType type;
 
	public PowerUpObject(GameObject _mesh, PowerUpType _type)
	{
		mesh = _mesh;
		type = _type;
	}
}

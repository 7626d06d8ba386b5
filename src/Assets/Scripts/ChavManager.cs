/*
 * Keeps the live figures and a reuse list. AddChav takes the oldest inactive figure, or builds a
 * new one from a random prefab, and starts it on the given cell. OnUpdate advances live figures
 * and moves finished ones back to the inactive list with their renderers hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChavManager : MonoBehaviour
{
	public List<Chav> Chavs = new List<Chav>();
	public List<Chav> InactiveChavs = new List<Chav>();
	public GameObject[] ChavPrefabs;

	private float dt;
	public GameObject ShadowPrefab;

	/// <summary>
	/// Random-slot spawn, counted in ChavsAboutToSpawn; the overload below takes a fixed slot and
	/// counts in ChavsSpawned instead.
	/// </summary>
	public void AddChav(stCell cell)
	{
		Chav chav = null;
		
		if (InactiveChavs.Count > 0)
		{
			chav = InactiveChavs[0];
			
			InactiveChavs.RemoveAt(0);
			
			chav.SetObjectActive();
		}
		else
		{
			//create a new one
			chav = InstantiateNewChav(UnityEngine.Random.Range(0, ChavPrefabs.Length));
		}

		Chavs.Add(chav);
		chav.OnStart(cell.CellPosition, cell.CellDirection, Random.Range(0,5));
		
		GameData.ChavsAboutToSpawn++;
	}
	
	public void AddChav(stCell cell, int index)
	{
		Chav chav = null;

		if (InactiveChavs.Count > 0)
		{
			chav = InactiveChavs[0];
			
			InactiveChavs.RemoveAt(0);
			
			chav.SetObjectActive();
		}
		else
		{
			//create a new one
			chav = InstantiateNewChav(UnityEngine.Random.Range(0, ChavPrefabs.Length));
		}

		Chavs.Add(chav);
		chav.OnStart(cell.CellPosition, cell.CellDirection, index);
		
		GameData.ChavsSpawned++;
	}

	private Chav InstantiateNewChav(int index)
	{
		GameObject gameObj = PoolingManager.Create(ChavPrefabs[index]);
		
		Chav chav = gameObj.AddComponent<Chav>();
		
		chav.index = index;
		
		chav.transform.parent = this.transform;
		
		chav.ShadowPrefab = this.ShadowPrefab;

		return chav;
	}
	
	public void DestroyAll()
	{
		for(int i = Chavs.Count-1; i>=0; i--)
		{
			Chav chav = Chavs[i];
			
			chav.SetShadowOffscreen();
			
			chav.ChavActive = false;
			Chavs.Remove(chav);
			
			InactiveChavs.Add(chav);
			
			chav.SetObjectInactive();
		}
	}

	public void OnUpdate()
	{
		dt = Time.deltaTime;

		for (int i=0; i<Chavs.Count; i++)
		{
			UpdateChav(ref i);
		}
	}

	void UpdateChav(ref int index)
	{
		if (index >= Chavs.Count) return;

		Chav chav = Chavs[index];

		if (chav.ChavActive)
		{
			chav.OnUpdate(ref dt);
		}
		else
		{
			Chavs.Remove(chav);
			// Stepping back makes the loop's i++ land on the same position, which now holds the
			// next figure; e.g. removing index 2 of 5 shifts the old index 3 down to 2.
			index--;
			InactiveChavs.Add(chav);
			chav.SetObjectInactive();
		}
	}
}

/*
 * Keeps a fixed set of coins made up front by CreateCoins, parented to this manager, and hands
 * them out. SpawnCoin activates and counts the first inactive coin, or returns null once all are
 * in use, since it never makes more. OnUpdate ticks only active coins. DestroyAllCoins deactivates
 * every coin and zeroes the run count. SetActiveSkinPack applies the player's coin skin only when
 * its index is in range.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCoinManager : MonoBehaviour
{
	public static int CoinsSpawnedThisRun;

	public GameObject CoinPrefab;
	public Material[] SkinPackMaterials = new Material[0];

	private List<Coin> m_Coins = new List<Coin>();

	public void CreateCoins(int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject coinObject = (GameObject)Instantiate(CoinPrefab);
			coinObject.transform.parent = transform;
			m_Coins.Add(coinObject.GetComponent<Coin>());
		}
	}

	public Coin SpawnCoin(Vector3 position)
	{
		foreach (Coin coin in m_Coins)
		{
			if (!coin.IsActive)
			{
				coin.Activate(position);
				CoinsSpawnedThisRun++;
				return coin;
			}
		}
		return null;
	}

	public void DestroyCoin(Coin coin, CoinDestroyReason reason)
	{
		coin.Deactivate(reason);
	}

	public void DestroyAllCoins()
	{
		foreach (Coin coin in m_Coins)
		{
			coin.Deactivate();
		}
		CoinsSpawnedThisRun = 0;
	}

	public void OnUpdate()
	{
		foreach (Coin coin in m_Coins)
		{
			if (coin.IsActive)
			{
				coin.UpdateCoin();
			}
		}
	}

	public void SetActiveSkinPack()
	{
		if (PlayerData.CoinSkinPack < SkinPackMaterials.Length)
		{
			foreach (Coin coin in m_Coins)
			{
				coin.renderer.material = SkinPackMaterials[PlayerData.CoinSkinPack];
			}
		}
	}
}

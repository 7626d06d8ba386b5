/*
 * Keeps a fixed table of pets, each with named stat values, and one static selected pet whose
 * level grows with the distance run while it is selected. A selector method checks the matching
 * PlayerData unlock flag, makes that table entry current, loads its stored distance (which
 * recomputes the level) and takes its mesh from the static MeshManager, which must be set before
 * any selector runs. GetStat scales a stat by the current level, and ApplyDistanceToCurrentPet
 * adds distance and writes the total back to PlayerData by matching the pet's name.
 */
using UnityEngine;
using System.Collections.Generic;


public class Pet
{
	public static PetMeshManager MeshManager = null;
	
	public static Pet CurrentPet = null;
	
	
	/// <summary>
	/// Order matters: each selector picks its pet by index, and ApplyDistanceToCurrentPet matches
	/// these exact names.
	/// </summary>
	public static Pet[] PetList = 
	{
		new Pet(){ m_Name = "Siamese Cat", m_PetStats = new Dictionary<string, int>(){ {"PickupChance", 5} } },
		new Pet(){ m_Name = "Chihuahua Dog", m_PetStats = new Dictionary<string, int>(){ {"BonusPoints" , 1 } } },
		new Pet(){ m_Name = "Claude The Crab", m_PetStats = new Dictionary<string, int>(){ {"BonusGold" , 2 } } },
		new Pet(){ m_Name = "Toy Soldier", m_PetStats = new Dictionary<string, int>(){ {"PowerupTime" , 1 }, {"PowerupDistance", 100} } },
		new Pet(){ m_Name = "Angry Grandad Ghost", m_PetStats = new Dictionary<string, int>(){ {"ResurrectChance" , 5 } } },
	   
	
	};
	
	/// <summary>
	/// Distance thresholds by level index; the level is the highest index whose threshold is
	/// reached. Both 0 entries make any non-negative distance at least level 1, e.g. 60000 passes
	/// 10000 and 50000 but not 100000, giving level 3.
	/// </summary>
	static int[] PetDistanceBarriers = {0, 0, 10000, 50000, 100000, 250000 };
	
	/// <summary>
	/// Stays 0 until DistanceRanWithPet is first set, so GetStat yields 0 for a pet never loaded.
	/// </summary>
	int m_Level = 0;
	int m_DistanceRanWithPet = 0;
	string m_Name;

	Dictionary<string, int> m_PetStats;
	
	public GameObject MeshPrefab = null;
	
	
	/// <summary>
	/// Returns the stat's base value times the current pet's level, or 0 when no pet is selected or
	/// it lacks the stat; e.g. Toy Soldier's PowerupDistance 100 at level 3 gives 300.
	/// </summary>
	public static int GetStat(string stat)
	{
		if (CurrentPet != null)
		{
			if (CurrentPet.m_PetStats.ContainsKey(stat))
			{
				return CurrentPet.m_PetStats[stat] * CurrentPet.m_Level;	
			}
		}
		
		return 0;
	}
	
	public int DistanceRanWithPet
	{
		get
		{
			return m_DistanceRanWithPet;
		}
		set
		{
			m_DistanceRanWithPet = value;
			// Any assignment, including the += in ApplyDistanceToCurrentPet, recomputes the level.
			UpdateLevel();	
		}
	}
	
	public string Name
	{
		get
		{
			return m_Name;
		}
	}
	
	private void UpdateLevel()
	{
		// Scans upward and stops at the first threshold not reached; a negative distance fails at
		// index 0 and leaves the previous level unchanged.
		for (int i=0; i<PetDistanceBarriers.Length; i++)
		{
			if (m_DistanceRanWithPet >= PetDistanceBarriers[i])
			{
				m_Level = i;	
			}
			else
			{
				break;	
			}
		}
	}
	
	/// <summary>
	/// Every selector follows these steps; for a locked pet it only shows a message and leaves
	/// CurrentPet as it was.
	/// </summary>
	public static void SetPetAsSiameseCat()
	{
		if (PlayerData.PetSiameseCatUnlocked)
		{
			Pet.CurrentPet = Pet.PetList[0];
			Pet.CurrentPet.DistanceRanWithPet = PlayerData.PetSiameseCatDistance;
			// MeshManager is assigned in PetMeshManager.Awake; if it is still null here this line
			// throws.
			Pet.CurrentPet.MeshPrefab = Pet.MeshManager.SiameseCatMesh;
		}
		else
		{
			AVMsgBox.Show("Angry Gran Run","You haven't yet unlocked the Siamese Cat Pet");
		}
	}
	
	public static void SetPetAsChihuahuaDog()
	{
		if (PlayerData.PetChihuahuaDogUnlocked)
		{
			Pet.CurrentPet = Pet.PetList[1];
			Pet.CurrentPet.DistanceRanWithPet = PlayerData.PetChihuahuaDogDistance;
			Pet.CurrentPet.MeshPrefab = Pet.MeshManager.ChihuahuaDogMesh;
		}
		else
		{
			AVMsgBox.Show("Angry Gran Run","You haven't yet unlocked the Chihuahua Dog Pet");
		}
	}
	
	public static void SetPetAsClaudeTheCrab()
	{
		if (PlayerData.PetClaudeTheCrabUnlocked)
		{
			Pet.CurrentPet = Pet.PetList[2];
			Pet.CurrentPet.DistanceRanWithPet = PlayerData.PetClaudeTheCrabDistance;
			Pet.CurrentPet.MeshPrefab = Pet.MeshManager.ClaudeTheCrabMesh;
		}
		else
		{
			AVMsgBox.Show("Angry Gran Run","You haven't yet unlocked the Claude The Crab Pet");
		}
	}
	
	public static void SetPetAsToySoldier()
	{
		if (PlayerData.PetToySoldierUnlocked)
		{
			Pet.CurrentPet = Pet.PetList[3];
			Pet.CurrentPet.DistanceRanWithPet = PlayerData.PetToySoldierDistance;
			Pet.CurrentPet.MeshPrefab = Pet.MeshManager.ToySoldierMesh;
		}
		else
		{
			AVMsgBox.Show("Angry Gran Run","You haven't yet unlocked the Toy Soldier Pet");
		}
	}
	
	public static void SetPetAsAngryGrandad()
	{
		if (PlayerData.PetAngryGrandadUnlocked)
		{		
			Pet.CurrentPet = Pet.PetList[4];
			Pet.CurrentPet.DistanceRanWithPet = PlayerData.PetAngryGrandadDistance;
			Pet.CurrentPet.MeshPrefab = Pet.MeshManager.AngryGrandadMesh;
		}
		else
		{
			AVMsgBox.Show("Angry Gran Run","You haven't yet unlocked the Angry Grandad Ghost Pet");	
		}
	}
	
	/// <summary>
	/// Adds distance and copies the new total into the PlayerData field matching the pet's name; a
	/// name matching none is updated in memory only.
	/// </summary>
	public static void ApplyDistanceToCurrentPet(int distance)
	{
		if (Pet.CurrentPet != null)
		{
			Pet.CurrentPet.DistanceRanWithPet += distance;
			
			if (Pet.CurrentPet.m_Name == "Siamese Cat")
			{
				PlayerData.PetSiameseCatDistance = Pet.CurrentPet.DistanceRanWithPet;	
			}
			else if (Pet.CurrentPet.m_Name == "Chihuahua Dog")
			{
				PlayerData.PetChihuahuaDogDistance = Pet.CurrentPet.DistanceRanWithPet;		
			}
			else if (Pet.CurrentPet.m_Name == "Claude The Crab")
			{
				PlayerData.PetClaudeTheCrabDistance = Pet.CurrentPet.DistanceRanWithPet;		
			}
			else if (Pet.CurrentPet.m_Name == "Toy Soldier")
			{
				PlayerData.PetToySoldierDistance = Pet.CurrentPet.DistanceRanWithPet;		
			}
			else if (Pet.CurrentPet.m_Name == "Angry Grandad Ghost")
			{
				PlayerData.PetAngryGrandadDistance = Pet.CurrentPet.DistanceRanWithPet;		
			}
		}
	}
}

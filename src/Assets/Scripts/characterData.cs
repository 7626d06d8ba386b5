/*
 * Describes each playable costume and keeps the player's ownership and choice of costume in step
 * with PlayerData. A serialized CharacterData field for each costume is gathered lazily into the
 * Characters array, and the lookups by enum or by display name scan that array in order. Price,
 * special status and lock state are decided by comparing the requested enum against each field's
 * characterName in a fixed chain. Unlocking writes a flag to PlayerData; selecting then writes
 * SkinSelected and saves. CharacterData spawns its menu model on first request and keeps it until
 * RemoveModel.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GranRunCharacters {
	/// <summary>
	/// Values run from 0 to 26 in declaration order. UpdateSkinForSelectedPrefab writes numbers in
	/// the same order (GranZombie is 2 in both), so inserting a member mid-list would make stored
	/// SkinSelected values point at different costumes.
	/// </summary>
	public enum CharacterNames {
		GranOriginal = 0,
		GranWonder,
		GranZombie,
		GranHippy,
		GranBanana,
		GranDino,
		GranPenguin,
		GranPanda,
		GranGirl,
		GranNinja,
		GranXmas,
		GranBarbarian,
		CaptainCuddles,
		ArabPrince,
		Snowman,
		Gingerbreadman,
		Cupid,
		EasterBunny,
		Footballer,
		India,
		Alien,
		JudoGirl,
		HotDogGuy,
		GoKarter,
		Skeleton,
		Cricket,
		Slumboy,
	};

	/// <summary>
	/// Per-costume record filled in through the inspector. ObjectData holds the spawned model and
	/// is private, so only GetModel, RemoveModel and Deactivate create, destroy or hide it.
	/// </summary>
	[Serializable]
	public class CharacterData
	{
		private GameObject ObjectData = null;
		public string		characterPrefabName = null;
		public CharacterNames characterName;
		/// <summary>
		/// GetModel overwrites this with the sprite found on the spawned model, so any value
		/// assigned beforehand is replaced on the first spawn.
		/// </summary>
		public UISprite		UnlockedSprite;
		public string		Name = null;
		public string		Description = null;
		/// <summary>
		/// GetPriceForPrefab does not read this field; it returns its own fixed figures.
		/// </summary>
		public int			Price = 0;

		/// <summary>
		/// Sets the root, then every descendant depth-first, to the same state. SetActive on a
		/// parent alone leaves each child's own active flag untouched, which is why every child is
		/// visited.
		/// </summary>
		public static void SetActiveRecursively(GameObject rootObject, bool active) {
			rootObject.SetActive(active);
			
			foreach (Transform childTransform in rootObject.transform) {
				SetActiveRecursively(childTransform.gameObject, active);
			}
		}
		/// <summary>
		/// Destroys the model through MenuCostume and clears the reference, so the next GetModel
		/// spawns a fresh one. With no model spawned it does nothing.
		/// </summary>
		public void RemoveModel()
		{
			if(ObjectData != null)
			{
				MenuCostume.DestroyCharacterObject(ObjectData);
				ObjectData = null;
			}
		}
		
		/// <summary>
		/// Spawns only on the first call or after RemoveModel; later calls return the cached object
		/// untouched. This needs NMenuManager.Manager and its costume menu to exist, because the
		/// new model is parented under that menu's CharacterParent.
		/// </summary>
		public GameObject GetModel()
		{
			if(ObjectData == null)
			{
				ObjectData = MenuCostume.CreateCharacterObject(characterPrefabName);
				ObjectData.transform.parent=(NMenuManager.Manager.GetCostumeMenu().CharacterParent);

				SetActiveRecursively(ObjectData, true);

				// The prefab must contain a child named charBoughtSprite directly under its root;
				// FindChild searches immediate children by name.
				UnlockedSprite = ObjectData.transform.FindChild("charBoughtSprite").GetComponent<UISprite>();
			}
			return  ObjectData;
		}
		
		/// <summary>
		/// Hides the model without destroying it. GetModel reactivates only newly spawned models,
		/// so after this call GetModel hands back the same hidden object.
		/// </summary>
		public void Deactivate(){
			if(ObjectData!=null){
				if(ObjectData.activeSelf){
					NGUITools.SetActive(ObjectData, false);
				}
			}
		}
	};
	
	/// <summary>
	/// One inspector slot per costume. The comparison chains below read characterName from each
	/// slot in turn, so every slot checked before the requested costume must be assigned.
	/// </summary>
	public CharacterData GranOriginal;
	public CharacterData GranWonder;
	public CharacterData GranZombie;
	public CharacterData GranHippy;
	public CharacterData GranBanana;
	public CharacterData GranDino;
	public CharacterData GranPenguin;
	public CharacterData GranPanda;
	public CharacterData GranGirl;
	public CharacterData GranNinja;
	public CharacterData GranXmas;
	public CharacterData GranBarbarian;
	public CharacterData CaptainCuddles;
	public CharacterData ArabPrince;
	public CharacterData Snowman;
	public CharacterData Gingerbreadman;
	public CharacterData Cupid;
	public CharacterData EasterBunny;
	public CharacterData Footballer;
	public CharacterData India;
	public CharacterData Alien;
	public CharacterData JudoGirl;
	public CharacterData HotDogGuy;
	public CharacterData GoKarter;
	public CharacterData Skeleton;
	public CharacterData Cricket;
	public CharacterData Slumboy;
	
	// AVOID BREAKING ARRAY!!! It is mapped
	public CharacterData[] Characters;
	
	/// <summary>
	/// Builds Characters from the fields only when it is null or empty; a non-empty array already
	/// set by serialization is kept as is. The array holds the same references as the fields, so
	/// changes to an entry show through both.
	/// </summary>
	private void UpdateCharacterList()
	{
		if(Characters == null || Characters.Length <= 0)
		{
			// Listed in enum order, so index i holds the costume whose value is i, provided each
			// field's characterName matches its field.
			Characters = new CharacterData[]{	GranOriginal,
												GranWonder,
												GranZombie,
												GranHippy,
												GranBanana,
												GranDino,
												GranPenguin,
												GranPanda,
												GranGirl,
												GranNinja,
												GranXmas,
												GranBarbarian,
												CaptainCuddles,
												ArabPrince,
												Snowman,
												Gingerbreadman,
												Cupid,
												EasterBunny,
												Footballer,
												India,
												Alien,
												JudoGirl,
												HotDogGuy,
												GoKarter,
												Skeleton,
												Cricket,
												Slumboy,
											};
		}
	}
	
	/// <summary>
	/// Linear scan that returns the first non-null entry whose characterName matches. If nothing
	/// matches, it logs a warning and returns null, so callers must handle null.
	/// </summary>
	public CharacterData GetCharacterDataForPrefab(CharacterNames prefab)
	{
		UpdateCharacterList();
		
		foreach(CharacterData data in Characters)
		{
			if(data != null && data.characterName == prefab)
			{
				return data;
			}
		}
		
		AVDebug.LogWarning("RETURNING NULL");
		
		return null;
	}
	
	/// <summary>
	/// Matches on the display Name with an exact, case-sensitive string comparison and returns the
	/// whole record. An entry whose Name is null only matches a null costumeName.
	/// </summary>
	public CharacterData GetCharacterEnumFromName(string costumeName)
	{
		UpdateCharacterList();
		
		foreach(CharacterData data in Characters)
		{
			if(data != null && data.Name == costumeName)
			{
				return data;
			}
		}
		
		AVDebug.LogWarning("RETURNING NULL ENUM FROM NAME");
		
		return null;
	}
	
	/// <summary>
	/// The first field whose characterName equals the argument decides the price: for example,
	/// GranBarbarian gives 2500 and Cricket gives 100000. A value matched by no field returns 0,
	/// the same as the free costumes.
	/// </summary>
	public int GetPriceForPrefab(CharacterNames characterPrefab)
	{
		if(characterPrefab == GranOriginal.characterName)
		{
			return 0;
		}
		else if(characterPrefab == GranWonder.characterName)
		{
			return 5000;
		}
		else if(characterPrefab == GranZombie.characterName)
		{
			return 7500;
		}
		else if(characterPrefab == GranHippy.characterName)
		{
			return 10000;
		}
		else if(characterPrefab == GranBanana.characterName)
		{
			return 12500;
		}
		else if(characterPrefab == GranDino.characterName)
		{
			return 0;
		}
		else if(characterPrefab == GranPenguin.characterName)
		{
			return 0;
		}
		else if(characterPrefab == GranPanda.characterName)
		{
			return 15000;
		}
		else if(characterPrefab == GranGirl.characterName)
		{
			return 17500;
		}
		else if(characterPrefab == GranNinja.characterName)
		{
			return 20000;
		}
		else if(characterPrefab == GranXmas.characterName)
		{
			return 0;
		}
		else if(characterPrefab == GranBarbarian.characterName)
		{
			return 2500;
		}
		else if(characterPrefab == CaptainCuddles.characterName)
		{
			return 25000;
		}
		else if(characterPrefab == ArabPrince.characterName)
		{
			return 30000;
		}
		else if(characterPrefab == Snowman.characterName)
		{
			return 0;
		}
		else if(characterPrefab == Gingerbreadman.characterName)
		{
			return 5000;
		}
		else if(characterPrefab == Cupid.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == EasterBunny.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == Footballer.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == India.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == Alien.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == JudoGirl.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == HotDogGuy.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == GoKarter.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == Skeleton.characterName)
		{
			return 75000;
		}
		else if(characterPrefab == Cricket.characterName)
		{
			return 100000;
		}
		else if(characterPrefab == Slumboy.characterName)
		{
			return 75000;
		}
		
		return 0;
	}

	/// <summary>
	/// True for 13 costumes. Cricket and GranXmas return false, as does any value that no field
	/// matches.
	/// </summary>
	public bool IsSpecialCostume(CharacterNames characterPrefab)
	{
		if(characterPrefab == GranDino.characterName)
		{
			return true;
		}
		else if(characterPrefab == GranPenguin.characterName)
		{
			return true;
		}
		else if(characterPrefab == Snowman.characterName)
		{
			return true;
		}
		else if(characterPrefab == Cupid.characterName)
		{
			return true;
		}
		else if(characterPrefab == EasterBunny.characterName)
		{
			return true;
		}
		else if(characterPrefab == Footballer.characterName)
		{
			return true;
		}
		else if(characterPrefab == India.characterName)
		{
			return true;
		}
		else if(characterPrefab == Alien.characterName)
		{
			return true;
		}
		else if(characterPrefab == JudoGirl.characterName)
		{
			return true;
		}
		else if(characterPrefab == HotDogGuy.characterName)
		{
			return true;
		}
		else if(characterPrefab == GoKarter.characterName)
		{
			return true;
		}
		else if(characterPrefab == Skeleton.characterName)
		{
			return true;
		}
		else if(characterPrefab == Slumboy.characterName)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Takes no costume and reads live menu state instead. It returns false while the promo menu's
	/// isSpecialEnabled is off; otherwise it is true only when the costume menu's
	/// CurrentSelectedOrderSkin equals the promo costumeID.
	/// </summary>
	public bool IsPromoCostume() {

		if(!NMenuManager.Manager.GetPromoMenu().isSpecialEnabled) {
			return false;
		}

		if(NMenuManager.Manager.GetCostumeMenu().CurrentSelectedOrderSkin == NMenuManager.Manager.GetPromoMenu().costumeID) {
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Makes sure Characters exists, then hides each spawned model. Unlike the lookups above, this
	/// loop does not skip null entries, so every array slot must hold a CharacterData here.
	/// </summary>
	public void Deactivate(){
		UpdateCharacterList();
		foreach(CharacterData data in Characters)
		{
			data.Deactivate();
		}
	}
	
	/// <summary>
	/// Plain cast with no range check: 3 gives GranHippy, while 27 or -1 gives a value that matches
	/// no named member and so fails every comparison chain in this class.
	/// </summary>
	public CharacterNames GetCharacterEnum(int costumeID)
	{
		return (CharacterNames)costumeID;
	}
	
	/// <summary>
	/// Builds a new array on each call, in display order rather than enum order (Gingerbreadman
	/// comes second). The Amazon build lists 24 costumes, including Snowman, Cupid and EasterBunny;
	/// the other build lists 21 without them. Neither list includes GranXmas, Footballer or India.
	/// </summary>
	public CharacterData[] GetOrderedCharacters()
	{
		if(GameConstants.CompileForAmazonAppStore)
		{
			return new CharacterData[]{
				GranOriginal,   // 0
				Gingerbreadman, // 1
				GranWonder,     // 2
				GranZombie,     // 3
				GranHippy,      // 4
				GranBanana,     // 5
				GranPanda,      // 6
				GranGirl,       // 7
				GranNinja,      // 8
				GranDino,       // 9
				GranPenguin,    // 10
				GranBarbarian,  // 11
				CaptainCuddles, // 12
				ArabPrince,     // 13
				Snowman,        // 14
				Cupid,          // 15
				EasterBunny,    // 16
				Alien,          // 17
				JudoGirl,       // 18
				HotDogGuy,      // 19
				GoKarter,       // 20
				Skeleton,       // 21
				Cricket,        // 22
				Slumboy
			};
		}
		else
		{
			return new CharacterData[]{
				GranOriginal,   // 0
				Gingerbreadman, // 1
				GranWonder,     // 2
				GranZombie,     // 3
				GranHippy,      // 4
				GranBanana,     // 5
				GranPanda,      // 6
				GranGirl,       // 7
				GranNinja,      // 8
				GranDino,       // 9
				GranPenguin,    // 10
				GranBarbarian,  // 11
				CaptainCuddles, // 12
				ArabPrince,     // 13
				Alien,          // 14
				JudoGirl,       // 15
				HotDogGuy,      // 16
				GoKarter,       // 17
				Skeleton,       // 18
				Cricket,        // 19
				Slumboy
			};
		}
		
	}

	/// <summary>
	/// A PlayerData flag of 0 means locked and any other value means unlocked. GranOriginal is
	/// never locked and GranXmas always is; a value matched by no field also counts as locked.
	/// </summary>
	public bool IsCharacterLocked(CharacterNames characterPrefab)
	{
		if(characterPrefab == GranOriginal.characterName)
		{
			return false;
		}
		else if(characterPrefab == GranWonder.characterName)
		{
			return PlayerData.SkinBUnlocked == 0;
		}
		else if(characterPrefab == GranZombie.characterName)
		{
			return PlayerData.SkinCUnlocked == 0;
		}
		else if(characterPrefab == GranHippy.characterName)
		{
			return PlayerData.SkinDUnlocked == 0;
		}
		else if(characterPrefab == GranBanana.characterName)
		{
			return PlayerData.SkinEUnlocked == 0;
		}
		else if(characterPrefab == GranDino.characterName)
		{
			return PlayerData.SkinFUnlocked == 0;
		}
		else if(characterPrefab == GranPenguin.characterName)
		{
			return PlayerData.SkinGUnlocked == 0;
		}
		else if(characterPrefab == GranPanda.characterName)
		{
			return PlayerData.SkinHUnlocked == 0;
		}
		else if(characterPrefab == GranGirl.characterName)
		{
			return PlayerData.SkinGirlUnlocked == 0;
		}
		else if(characterPrefab == GranNinja.characterName)
		{
			return PlayerData.SkinNinjaUnlocked == 0;
		}
		else if(characterPrefab == GranXmas.characterName)
		{
			return true;
		}
		else if(characterPrefab == GranBarbarian.characterName)
		{
			return PlayerData.SkinBarbarianUnlocked == 0;
		}
		else if(characterPrefab == CaptainCuddles.characterName)
		{
			return PlayerData.SkinCaptainCuddlesUnlocked == 0;
		}
		else if(characterPrefab == ArabPrince.characterName)
		{
			return PlayerData.SkinArabPrinceUnlocked == 0;
		}
		else if(characterPrefab == Snowman.characterName)
		{
			return PlayerData.SkinSnowmanUnlocked == 0;
		}
		else if(characterPrefab == Gingerbreadman.characterName)
		{
			return PlayerData.SkinGingerbreadManUnlocked == 0;
		}
		else if(characterPrefab == Cupid.characterName)
		{
			return PlayerData.SkinCupidUnlocked == 0;
		}
		else if(characterPrefab == EasterBunny.characterName)
		{
			return PlayerData.SkinEasterBunnyUnlocked == 0;
		}
		else if(characterPrefab == Footballer.characterName)
		{
			return PlayerData.SkinFootballerUnlocked == 0;
		}
		else if(characterPrefab == India.characterName)
		{
			return PlayerData.SkinIndiaUnlocked == 0;
		}
		else if(characterPrefab == Alien.characterName)
		{
			return PlayerData.SkinAlienUnlocked == 0;
		}
		else if(characterPrefab == JudoGirl.characterName)
		{
			return PlayerData.SkinJudoUnlocked == 0;
		}
		else if(characterPrefab == HotDogGuy.characterName)
		{
			return PlayerData.SkinHotDogUnlocked == 0;
		}
		else if(characterPrefab == GoKarter.characterName)
		{
			return PlayerData.SkinGoKarterUnlocked == 0;
		}
		else if(characterPrefab == Skeleton.characterName)
		{
			return PlayerData.SkinSkeletonUnlocked == 0;
		}
		else if(characterPrefab == Cricket.characterName)
		{
			return PlayerData.SkinCricketUnlocked == 0;
		}
		else if(characterPrefab == Slumboy.characterName)
		{
			return PlayerData.SkinSlumboyUnlocked == 0;
		}
		
		return true;
	}
	
	/// <summary>
	/// Changes SkinSelected only when the costume is unlocked, writing its position in the field
	/// order (for example, Skeleton gives 24). A locked choice leaves the previous selection in
	/// place, but SaveAll still runs either way.
	/// </summary>
	public void UpdateSkinForSelectedPrefab(CharacterNames characterPrefab)
	{
		if(IsCharacterLocked (characterPrefab) == false)
		{
			if(characterPrefab == GranOriginal.characterName)
			{
				Debug.Log ("Skindsa:"+PlayerData.SkinSelected);
				PlayerData.SkinSelected = 0;
			}
			
			if(characterPrefab == GranWonder.characterName)
			{
				PlayerData.SkinSelected = 1;
			}
			
			if(characterPrefab == GranZombie.characterName)
			{
				PlayerData.SkinSelected = 2;
			}
			
			if(characterPrefab == GranHippy.characterName)
			{
				PlayerData.SkinSelected = 3;
			}
			
			if(characterPrefab == GranBanana.characterName)
			{
				PlayerData.SkinSelected = 4;
			}
			
			if(characterPrefab == GranDino.characterName)
			{
				PlayerData.SkinSelected = 5;
			}
			
			if(characterPrefab == GranPenguin.characterName)
			{
				PlayerData.SkinSelected = 6;
			}
			
			if(characterPrefab == GranPanda.characterName)
			{
				PlayerData.SkinSelected = 7;
			}
			
			if(characterPrefab == GranGirl.characterName)
			{
				PlayerData.SkinSelected = 8;
			}
			
			if(characterPrefab == GranNinja.characterName)
			{
				PlayerData.SkinSelected = 9;
			}
			
			if(characterPrefab == GranXmas.characterName)
			{
				PlayerData.SkinSelected = 10;
			}
			
			if(characterPrefab == GranBarbarian.characterName)
			{
				PlayerData.SkinSelected = 11;
			}
			
			if(characterPrefab == CaptainCuddles.characterName)
			{
				PlayerData.SkinSelected = 12;
			}
			
			if(characterPrefab == ArabPrince.characterName)
			{
				PlayerData.SkinSelected = 13;
			}
			
			if(characterPrefab == Snowman.characterName)
			{
				PlayerData.SkinSelected = 14;
			}
			
			if(characterPrefab == Gingerbreadman.characterName)
			{
				PlayerData.SkinSelected = 15;
			}
			
			if(characterPrefab == Cupid.characterName)
			{
				PlayerData.SkinSelected = 16;
			}
			
			if(characterPrefab == EasterBunny.characterName)
			{
				PlayerData.SkinSelected = 17;
			}
			
			if(characterPrefab == Footballer.characterName)
			{
				PlayerData.SkinSelected = 18;
			}
			
			if(characterPrefab == India.characterName)
			{
				PlayerData.SkinSelected = 19;
			}
			
			if(characterPrefab == Alien.characterName)
			{
				PlayerData.SkinSelected = 20;
			}
			
			if(characterPrefab == JudoGirl.characterName)
			{
				PlayerData.SkinSelected = 21;
			}
			
			if(characterPrefab == HotDogGuy.characterName)
			{
				PlayerData.SkinSelected = 22;
			}
			
			if(characterPrefab == GoKarter.characterName)
			{
				PlayerData.SkinSelected = 23;
			}
			
			if(characterPrefab == Skeleton.characterName)
			{
				PlayerData.SkinSelected = 24;
			}
			
			if(characterPrefab == Cricket.characterName)
			{
				PlayerData.SkinSelected = 25;
			}
			
			if(characterPrefab == Slumboy.characterName)
			{
				PlayerData.SkinSelected = 26;
			}
		}
		
		PlayerData.SaveAll();
	}
	
	
	/// <summary>
	/// Sets the matching unlock flag to 1, then goes through UpdateSkinForSelectedPrefab. Its lock
	/// check now passes, so the costume becomes the selection and everything is saved. GranOriginal
	/// needs no flag because it is never locked.
	/// </summary>
	public void UnlockSkinAndSelect(CharacterNames characterPrefab)
	{
		if(characterPrefab == GranWonder.characterName)
		{
			PlayerData.SkinBUnlocked = 1;
		}
		
		if(characterPrefab == GranZombie.characterName)
		{
			PlayerData.SkinCUnlocked = 1;
		}
		
		if(characterPrefab == GranHippy.characterName)
		{
			PlayerData.SkinDUnlocked = 1;
		}
		
		if(characterPrefab == GranBanana.characterName)
		{
			PlayerData.SkinEUnlocked = 1;
		}
		
		if(characterPrefab == GranPanda.characterName)
		{
			PlayerData.SkinHUnlocked = 1;
		}
		
		if(characterPrefab == GranGirl.characterName)
		{
			PlayerData.SkinGirlUnlocked = 1;
		}
		
		if(characterPrefab == GranNinja.characterName)
		{
			PlayerData.SkinNinjaUnlocked = 1;
		}
		
		if(characterPrefab == GranBarbarian.characterName)
		{
			PlayerData.SkinBarbarianUnlocked = 1;
		}
		
		if(characterPrefab == CaptainCuddles.characterName)
		{
			PlayerData.SkinCaptainCuddlesUnlocked = 1;
		}
		
		if(characterPrefab == ArabPrince.characterName)
		{
			PlayerData.SkinArabPrinceUnlocked = 1;
		}
		
		if(characterPrefab == Gingerbreadman.characterName)
		{
			PlayerData.SkinGingerbreadManUnlocked = 1;
		}
		
		if(characterPrefab == GranDino.characterName)
		{
			PlayerData.SkinSelected = 5;
		}
		
		if(characterPrefab == GranPenguin.characterName)
		{
			PlayerData.SkinSelected = 6;
		}
		
		if(characterPrefab == Cupid.characterName)
		{
			PlayerData.SkinCupidUnlocked = 1;
		}
		
		if(characterPrefab == EasterBunny.characterName)
		{
			PlayerData.SkinEasterBunnyUnlocked = 1;
		}
		
		if(characterPrefab == Footballer.characterName)
		{
			PlayerData.SkinFootballerUnlocked = 1;
		}
		
		if(characterPrefab == Snowman.characterName)
		{
			PlayerData.SkinSnowmanUnlocked = 1;
		}
		
		if(characterPrefab == Alien.characterName)
		{
			PlayerData.SkinAlienUnlocked = 1;
		}
		
		if(characterPrefab == JudoGirl.characterName)
		{
			PlayerData.SkinJudoUnlocked = 1;
		}
		
		if(characterPrefab == HotDogGuy.characterName)
		{
			PlayerData.SkinHotDogUnlocked = 1;
		}
		
		if(characterPrefab == GoKarter.characterName)
		{
			PlayerData.SkinGoKarterUnlocked = 1;
		}
		
		if(characterPrefab == Skeleton.characterName)
		{
			PlayerData.SkinSkeletonUnlocked = 1;
		}
		
		if(characterPrefab == Cricket.characterName)
		{
			PlayerData.SkinCricketUnlocked = 1;
		}
		
		if(characterPrefab == Slumboy.characterName)
		{
			PlayerData.SkinSlumboyUnlocked = 1;
		}
		
		// Always select new Skin
		UpdateSkinForSelectedPrefab(characterPrefab);
	}
}

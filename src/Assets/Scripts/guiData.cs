using UnityEngine;
using System;

/// <summary>
/// Serializable so Unity stores these plain fields inline in whichever component holds an instance
/// and shows them in the Inspector. The same holds for every class in this file. Renaming a field
/// drops the value saved under the old name.
/// </summary>
[System.Serializable]
public class GranRunGUIMoreCoins {
	
	public GUIStyle StyleCoinAmountText;
	public GUIStyle StyleCoinAmountShadowText;
	public GUIStyle StyleCoinPriceText;
	
	/// <summary>
	/// Texture fields are asset references and stay null until assigned in the Inspector.
	/// </summary>
	public Texture2D CoinIconA;						// Texture for coin A
	public Texture2D CoinIconB;						// Texture for coin B
	public Texture2D CoinIconC;						// Texture for coin C
	public Texture2D CoinIconD;						// Texture for coin D
	
	public Texture2D FacebookLike;						// Texture for facebook "like" icon on "coins" screen
	public Texture2D FacebookIcon;						// Texture for facebook icon
	public Texture2D TextureBuyIcon;					// Texture your boost/resurrection buy option
	
	public GUIScrollViewControl MahPhatScrollView;
	public GUIButtonControl ButtonCoinPurchaseA;
	public GUIButtonControl ButtonFacebookLike;
	public GUIButtonControl ButtonTwitterLike;
	public GUIButtonControl ButtonRestore;
	
	
	public GUILabelControl LabelCoinPriceA;
	public GUILabelControl LabelCoinPriceB;
	public GUILabelControl LabelCoinPriceC;
	public GUILabelControl LabelCoinPriceD;
}

[System.Serializable]
public class GranRunGUIButtonStyles {
	
	public GUIStyle FreeCoins;
	
	public GUIStyle FacebookIcon;
	public GUIStyle Facebook250Icon;
	public GUIStyle TwitterIcon;
	public GUIStyle Twitter250Icon;
	public GUIStyle Restore;
	public GUIStyle GameCenterIcon;
	public GUIStyle RunAgain;
	public GUIStyle UnlockCostume;
	public GUIStyle Store;
	
	public GUIStyle Home;
	public GUIStyle Play;
	public GUIStyle MoreCoins;
	public GUIStyle Settings;
	public GUIStyle Achievements;
	public GUIStyle MoreCoinsBack;
	public GUIStyle MoreGames;
	
	public GUIStyle AndroidOne;
	public GUIStyle AndroidTwo;
	public GUIStyle IOSOne;
	public GUIStyle IOSTwo;
	
	
	public GUIStyle MoreCoinsBronze;
	public GUIStyle MoreCoinsSilver;
	public GUIStyle MoreCoinsGold;
	public GUIStyle MoreCoinsGoldLarge;
	public GUIStyle MoreCoinsDiamond;

	public GUIStyle StyleStoreAndroid;
	public GUIStyle StylePlayAgainAndroid;
	public GUIStyle StyleUnlockCostumeAndroid;
}

[System.Serializable]
public class GranRunGameOverGUI {
	
	public Texture2D TexturePanel;						// Texture for back panel
	public Texture2D TextureScore;						// Texture for panel behind score
	public Texture2D TextureDistance;					// Texture for panel behind distance
	public Texture2D TextureCoins;						// Texture for panel behind coins
	public Texture2D TextureMultiplier;					// Texture for panel behind multiplier
	public Texture2D TextureStoreCount;					// Texture for panel behind store counter
	public Texture2D TextureHighScoreStar;					// Highscore star texture
	public Texture2D TextureHighScoreText;					// Highscore star "New High Score!" texture
	public GUIStyle StyleDeathReasonText;				// Text style for normal run "death reason"
	public GUIStyle StyleScoreText;					// Text style for normal run score
	public GUIStyle StyleStatsText;						// Text style for normal run other stats/coins/multipliers
	public GUIStyle StyleStoreCounterText;					// Text style for store counter
	public GUILabelControl LabelDeathReason;				// Control for run "death reason"
	public GUILabelControl LabelScoreText;				// Control for run score
	public GUILabelControl LabelDistanceText;				// Control for run distance
	public GUILabelControl LabelCoinsText;				// Control for coins collected
	public GUILabelControl LabelMultiplierText;			// Control for multiplier
	public GUILabelControl LabelStoreCount;				// Control for store counter
	public GUITextureControl ControlBackPanel;				// Control for back panel texture
	public GUITextureControl ControlScoreTitle;			// Control for score panel texture
	public GUITextureControl ControlStoreCount;
	public GUIButtonControl ButtonStore;				// Control for "go to store" button/control
	/// <summary>
	/// Rect is a struct, so an unassigned rect is zero position and zero size rather than null, and
	/// a null check cannot catch missing setup.
	/// </summary>
	public Rect RectHighScoreStar;							// Rect for highscore star
	public Rect RectHighScoreText;							// Rect for highscore text
	
	public GUIButtonControl ControlTwitterNormal;
	public GUIButtonControl ControlFacebookNormal;
	public GUIButtonControl ControlTwitterCoins;
	public GUIButtonControl ControlFacebookCoins;

	public Texture2D TextureLeftArrow;
	public Texture2D TextureRightArrow;
	public Texture2D TextureCharacterDot;
	public Texture2D TextureCharacterDotSelect;
	public Texture2D TexturePadlock;
	
	public GUITextureControl ControlTexLeft;
	public GUITextureControl ControlTexRight;
	public GUITextureControl ControlPadlock;
	
	/// <summary>
	/// The length comes from the Inspector and may be zero, so loops over these dots must not
	/// assume a minimum count.
	/// </summary>
	public GUITextureControl[] SelectionDots;
	
	public GUIButtonControl ControlRunAgainButton;
	public GUIButtonControl ControlUnlockCostumeButton;
}

[System.Serializable]
public class GranRunHUDTextures
{
	
	public Texture2D HUDCoinBack;
	
	public Texture2D HUDMultiplierTexture;
	public Texture2D HUDMultiplierFill;
	public Texture2D HUDMultiplierGlow;
	
	public Texture2D HUDScoreTexture;
	
	public SmartTexture2D stChavsBashed;
	public SmartTexture2D stChavsBashedBack;
	public SmartTexture2D stDoubleJumpBack;
	public SmartTexture2D stResurrectionBack;
	
	public GUIStyle ButtonBoost;
	public GUIStyle ButtonSuperBoost;
	public GUIStyle ButtonSuperResurrection;
	
	/// <summary>
	/// Zero-sized by default, like the rects above, until set in the Inspector or by code.
	/// </summary>
	public Rect RectBoost;
	public Rect RectSuperBoost;
	public Rect RectSuperResurrection;
	
	public GUITexture ScorePanelBack;
	public GUITexture CoinPanelBack;
	public SmartTexture2D s_TexScorePanelBack;
	public SmartTexture2D s_TexCoinPanelBack;
}

[System.Serializable]
public class GranRunPauseScreen {
	
	public GUITextureControl ControlBackPanel;				// Control for back panel texture
	public GUITextureControl ControlScoreTitle;			// Control for score panel texture
	public GUILabelControl LabelScoreText;				// Control for run score
	public GUILabelControl LabelDistanceText;				// Control for run distance
	public GUILabelControl LabelCoinsText;				// Control for coins collected
	public GUILabelControl LabelMultiplierText;			// Control for multiplier
}

[System.Serializable]
public class GranRunTutorialScreen {
	
	public GUITextureControl ControlChavBashTexture;
	public GUITextureControl ControlJumpTexture;			// Control for jump Texture
	public GUITextureControl ControlSlideTexture;		// Control for slide Texture
	public GUITextureControl ControlCornerTexture;		// Control for corner Texture
	public GUITextureControl ControlTiltTexture;			// Control for tilt Texture
	public GUITextureControl ControlMultiplierTexture;	// Control for multiplier Texture
	
	public Texture2D ChavBashTex;
	public Texture2D JumpTex;
	public Texture2D SlideTex;
	public Texture2D CornerTex;
	public Texture2D TiltTex;
	public Texture2D MultiplierTex;
	
	public GUITextureControl ControlUpArrow;			// Control for up arrow Texture
	public GUITextureControl ControlDownArrow;			// Control for down arrow Texture
	public GUITextureControl ControlLeftArrow;			// Control for left arrow Texture
	public GUITextureControl ControlRightArrow;			// Control for right arrow Texture
	
	public Texture2D TexUpArrow;
	public Texture2D TexDownArrow;
	public Texture2D TexLeftArrow;
	public Texture2D TexRightArrow;
	
	/// <summary>
	/// Starts fully opaque at 1 for new instances. A value saved in the Inspector replaces this
	/// default when the object is deserialized. Only values from 0 to 1 make sense as opacity.
	/// </summary>
	public float TutorialAlpha = 1f;					// Alpha fade value for tutorial textures
}

[System.Serializable]
public class GranRunStoreTextures
{
	public SmartTexture2D StoreTitleTexture;
	/// <summary>
	/// The length is set in the Inspector, so any index used on it must be below that length.
	/// </summary>
	public Texture2D[] UpgradeLevelTextures;
	public SmartTexture2D UpgradeTextButtonTexture;
	public SmartTexture2D UpgradeMoneyIconTexture;
	public SmartTexture2D FullyUpgradedTexture;
	public SmartTexture2D BuyTextButtonTexture;
	public SmartTexture2D QuantityTexture;
	public SmartTexture2D StoreEquippedTexture;
	public SmartTexture2D StoreEquipTexture;
	public SmartTexture2D StoreGoToPackTexture;
	/// <summary>
	/// Starts false for new instances. Because it is serialized, a true value saved with a scene or
	/// prefab survives a reload.
	/// </summary>
	public bool Constructed = false;
}

[System.Serializable]
public class GranRunStoreIcons
{
	public Texture2D SlowTimeIcon;
	public Texture2D SprintIcon;
	public Texture2D InvincibleIcon;
	public Texture2D CoinMultiplierIcon;	
	public Texture2D MagnetIcon;		
	public Texture2D TripleValueIcon;
	public Texture2D DoubleJumpIcon;
	public Texture2D ResurrectionIcon;
	public Texture2D OrangeResurrectionIcon;
	public Texture2D BoostIcon;
	public Texture2D DoubleBoostIcon;
	public Texture2D PermaDoubleJump;
	public Texture2D PermaBoost;
	public Texture2D PermaSuperBoost;
	public Texture2D GranSkinNormal;
	public Texture2D GranSkinZombie;
	public Texture2D GranSkinBanana;
	public Texture2D GranSkinHippy;
	public Texture2D GranSkinWonder;
	public Texture2D GranSkinDino;
	public Texture2D GranSkinPenguin;
	public Texture2D GranSkinPanda;
	public Texture2D GranSkinGirl;
	public Texture2D GranSkinNinja;
}

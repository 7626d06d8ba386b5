/*
 * Fills one offer-wall button's NGUI labels and icon from reward data, and picks rewards for
 * random offers. SetButtonInfo stores the reward fields, supplies default text, shortens long text
 * and writes the labels. The Texture2D overload first hides the sprite icon and shows the texture
 * through IconHolder. GetRandomReward hands out a fixed run of ten rewards, counted in PlayerPrefs
 * so the count survives restarts, and then switches to random ones.
 */
using UnityEngine;

public class OfferWallSlot : MonoBehaviour
{
	public enum eRewardType
	{
		Coins, Gems, Random
	}
	
  public UILabel lbl_Title;
  public UILabel lbl_Info;
  public UILabel lbl_RewardAmount;
  public UISprite spr_Background;
  public UISprite spr_RewardIcon;
	
	public GameObject IconHolder;
	
  public string RewardTitle;
  public eRewardType RewardType;
  public int RewardAmount;

	const string NumberOfRandomRewardsKey = "norwk";
	
	/// <summary>
	/// Indexed by the PlayerPrefs count in GetRandomReward, so entry i pairs with rewardAmount[i];
	/// both arrays hold ten entries to match the count &lt; 10 check.
	/// </summary>
	static bool[] rewardIsGemType = new bool[]
	{
		false,false,true,
		false,true,false,false,false,false,false
		
	};
	static int[] rewardAmount = new int[]
	{
		250,400,1,
		125,1,75,125,250,75,125,
	};
	
	/// <summary>
	/// The third argument is ignored and null is passed on, so the sprite name is left as it is and
	/// the texture icon set just before stays in place.
	/// </summary>
	public void SetButtonInfo(string title, string info, string notUsed, eRewardType rType, int amount, Texture2D texture)
	{
		SetIconFromTexture2D(texture);
		SetButtonInfo(title, info, null, rType, amount);
	}

  public void SetButtonInfo(string title, string info, string iconTexture, eRewardType rType, int amount)
  {
    RewardTitle = title;
		RewardType = rType;
		RewardAmount = amount;
		
		if(title == null) title = "Game Download";
		if(info == null) info = "Download and run";
		
    // A title of 25 or more characters keeps its first 24 plus "...", so 30 characters become 27;
    // info of 75 or more keeps 73.
    if (title.Length >= 25)
      title = title.Remove(24) + "...";
    if (info.Length >= 75)
      info = info.Remove(73) + "...";
    lbl_Title.text = title;
    lbl_Info.text = info;
    if (lbl_RewardAmount != null)
    {
      lbl_RewardAmount.text = amount.ToString("N0");
      // Zero or negative amounts show "FREE" in place of the formatted number.
      if(amount <= 0)
        lbl_RewardAmount.text = "FREE";
    }
    if (iconTexture != null)
    {
      spr_RewardIcon.spriteName = iconTexture;
    }
    // Clamps only the label's height scale to 60; the x scale is reset to 60 at the same time.
    if(lbl_Title.transform.localScale.y > 60)
      lbl_Title.transform.localScale = new Vector3(60, 60, lbl_Title.transform.localScale.z);
  }
	
	public void UpdateRewardCurrency(eRewardType rType, int amount)
	{
		RewardType = rType;
		RewardAmount = amount;
		
		if (lbl_RewardAmount != null)
    {
      lbl_RewardAmount.text = amount.ToString("N0");
		}
	}
	
	private void SetIconFromTexture2D(Texture2D newIcon)
	{
		if(newIcon == null)
			return;
		NGUITools.SetActive(spr_RewardIcon.gameObject, false);
		IconHolder.SetActive(true);
		IconHolder.transform.localScale = new Vector3(1,1,1);
		IconHolder.gameObject.name = spr_RewardIcon.gameObject.name;
		
		
		UITexture uiTex = IconHolder.GetComponent<UITexture>();
		
		
		// A material is built only on the first call, and later calls just swap its texture.
		if(uiTex.material == null)
		{
			Shader shader = Shader.Find ("Unlit/Transparent Colored");
			Material mat = new Material (shader);
			uiTex.material = mat;
		}
		uiTex.material.mainTexture = newIcon;
		
		// Set after the texture is assigned so the holder shows at 76 by 76 units, not at the unit
		// scale set above.
		IconHolder.transform.localScale = new Vector3(76, 76, 1);
	}
	
	public float GetHeight()
	{
		return spr_Background.relativeSize.y * spr_Background.transform.localScale.y;
	}
	
	public static eRewardType GetRandomReward(ref int amount)
	{
		int count = PlayerPrefs.GetInt(NumberOfRandomRewardsKey, 0);
		if(count < 10)
		{
			eRewardType rewardType = rewardIsGemType[count] ? eRewardType.Gems : eRewardType.Coins;
			amount = rewardAmount[count];
			
			PlayerPrefs.SetInt(NumberOfRandomRewardsKey, (count + 1));
			
			return rewardType;
		}
		
		// Past the fixed run, about 2% of rolls give a single gem.
		if(Random.Range(0f,1f) > 0.98f)
		{
			amount = 1;
			return eRewardType.Gems;
		}
		
		// The integer division then multiplication rounds down to a multiple of 25, for example
		// 137.8 becomes 137, then 5, then 125, so coin rewards are never below 25.
		int randAmount = (int)Random.Range(25f, 500f);
		
		randAmount /= 25;
		randAmount *= 25;
		
		amount = randAmount;
		
		return eRewardType.Coins;
	}
}

/*
 * Holds one reward offer's data: its display text, icon URL and loaded texture, price and payout,
 * the currencies it can pay out in, and the OfferWallSlot button that shows it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class NativeXRewardSlot
{
  public class CurrencyInfo
  {
    public string Id;
    public string ExternalCurrencyId;
    public string DisplayName;
    public int DevicePayoutAmount;
    public bool IsDefault;
  }
	
  public int Id;
  public string DisplayName;
  public string SmallIconUrl;
  public Texture2D SmallIconTexture;
  public string PurchasePrice;
  public float PublisherPayoutAmount;
  public string SaveOfferClickUrl;
	
  public string MessageBoxTitle = "Title";
  public string MessageBoxDescription = "Descrption";
	
  public List<CurrencyInfo> Currencies = new List<CurrencyInfo>();
  public OfferWallSlot RewardButton;
}

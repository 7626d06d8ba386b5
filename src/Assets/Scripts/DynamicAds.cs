using UnityEngine;
using System.Xml.Serialization;

public class DynamicAds : MonoBehaviour
{
	protected static string AdPrefsPrefix = "avasp";

	private MeshRenderer meshRender;
	private BoxCollider boxCollider;
	public Camera hudCamera;
	public int nextHouseAdIncrement = 1;
	public string adSlotPrefix;
	public int uniqueDynamicAdId;
	public bool loadedAd;
	public bool autoIncrementAd;
	public float scaleAd = 1;
	public bool autoShowAd = true;
	public bool canUseFallback = true;
	public GameObject closeButton;
	public bool isFullScreen;
	
	private bool showAd;
	private Vector3 normalScale;
	private Vector3 largeScale;
	private string slotIdReference;
	
	private bool hasStarted = false;
	
	public string appIOSName = string.Empty;
	public string appPromoPackage = string.Empty;
	public string url = string.Empty;
	
	public void Start()
	{
		// This guard lets Start be called both explicitly and by Unity without repeating setup or
		// subscribing twice.
		if(!hasStarted)
		{
			hasStarted = true;
		
			//Private initialisation
			loadedAd = false;
			showAd = autoShowAd;
			meshRender = GetComponent<MeshRenderer>();
			boxCollider = GetComponent<BoxCollider>();
			meshRender.enabled = false;
			boxCollider.enabled = false;
			
			// Only these languages get their own slot names. All other languages share the English
			// slots.
			if(Application.systemLanguage == SystemLanguage.French || Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Finnish || Application.systemLanguage == SystemLanguage.Ukrainian || Application.systemLanguage == SystemLanguage.Korean)
			{	
				adSlotPrefix += Application.systemLanguage.ToString();
			}
			else
			{
				adSlotPrefix += "English";
			}
			
			//Automatically change the slot Id
			if(autoIncrementAd)
			{
				// Resumes the rotation from the index saved under prefix plus uniqueDynamicAdId.
				nextHouseAdIncrement = PlayerPrefs.GetInt(AdPrefsPrefix + uniqueDynamicAdId, nextHouseAdIncrement);
				
				slotIdReference = adSlotPrefix + nextHouseAdIncrement;
			}
			else //Or use one slot
			{
				slotIdReference = adSlotPrefix;
			}
			
			//Events
			AVHouseAdManager.Manager.advertImageDownloaded += AdvertImageDownloaded;
			
            
			//If the advert has loaded by the time we have registered the event-handler,
			//we'll have missed the callback so we need to call it ourselves
			AdvertIsAvailable();
		}
	}
	private void AdvertImageDownloaded(string slotName)
	{
		
		// Downloads for other slots are ignored. slotIdReference can change later through
		// ReloadAdWithSlotId.
		if(slotName == slotIdReference)
		{

            AdvertIsAvailable();
		}
	}
	
	private void AdvertIsAvailable()
	{
		// Once a texture is applied, later calls do nothing until ReloadAdWithSlotId clears
		// loadedAd.
		if(!loadedAd)
		{
			
			//Recall the data from memory/file
			AVHouseAd ad = AVHouseAdManager.Manager.GetAdvertAtSlot(slotIdReference);
			
			//Immediate asset listed in slot
			if(ad != null)
			{
				//Reset scale before calcs - sometimes needed if they were hidden while the images were loaded
		        transform.localScale = new Vector3(1,1,1);
				
				//Set texture and scale it apropriately around the current scale
				meshRender.material.mainTexture = ad.image;
				
				// Scale follows the image's pixel size. A 200x100 image with scaleAd 1 becomes
				// 180x90 units.
				Vector2 adSize = new Vector2(ad.image.width * 0.9f, ad.image.height * 0.9f);
				
				float
				targetWidth = adSize.x,
				targetHeight = adSize.y;
				
				Vector3 newScale = new Vector3(targetWidth * scaleAd, targetHeight * scaleAd, 1);
				transform.localScale = newScale;
		
				//This makes the object bigger temporarily when interacted with (making it
				//look like it's reacting to the interaction through animating it)
				normalScale = newScale;
				// Scale used while pressed, 10% larger than the resting size.
				largeScale = normalScale * 1.1f;
				
				//1 pixel thickness for the click collider (some BoxCollider sizes don't work when they are too flat)
				boxCollider.size = new Vector3(1,1,0.1f);

		
				loadedAd = true;
				// showAd holds a Show request made before the texture arrived. It is consumed once
				// the ad is shown.
				if(showAd)
				{
					meshRender.enabled = true;
					boxCollider.enabled = true;
					showAd = false;
					
					//Add close button
					if(closeButton != null)
					{
						AddCloseButton();
					}
				}
			}
		}
	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = hudCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// The ray reaches 20 units from the HUD camera. Only a hit on this object counts as a
			// press.
			if ( Physics.Raycast(ray,out hit,20.0f))
			{
				if(hit.transform.gameObject == gameObject)
				{
					OnMouseDown();
				}
			}
		}
		
		// Releasing anywhere restores the normal scale, even if the press was not on this ad.
		if (Input.GetMouseButtonUp(0))
		{
			OnMouseUp();
		}
	}
	
	public void OnMouseDown()
	{
			gameObject.transform.localScale = largeScale;
		
		// A click only acts on an ad that is loaded and visible.
		if(loadedAd && meshRender.enabled)
		{
			//Only do this for the main menu
			if(isFullScreen)
			{
				//Hide main bit
				Hide();
			}
			
			Debug.Log("Advert URL: " + url);
			
			//Go to url from house advert
			NMenuManager.Manager.GetPromoMenu().ButtonPromotionOnClick(null, System.EventArgs.Empty);
		}
	}
	
	private void OnMouseUp()
	{
		gameObject.transform.localScale = normalScale;
	}

	public void Show()
	{
		showAd = true;
		ShowIfLoaded();
	}
	
	public void ShowIfLoaded()
	{
		if(loadedAd)
		{
			meshRender.enabled = true;
			boxCollider.enabled = true;
			showAd = false;
					
			//Add close button
			if(closeButton != null)
			{
				AddCloseButton();
			}
		}
	}
	
	public void Hide()
	{
		meshRender.enabled = false;
		boxCollider.enabled = false;
		showAd = false;
		
		if(closeButton != null)
		{
			closeButton.SetActive(false);
		}
		
		// Advances to the next numbered slot and wraps to slot 1 if that slot has no ad. The index
		// is saved so the rotation continues in the next session.
		if(autoIncrementAd)
		{
			//Load next ad
			nextHouseAdIncrement++;
			
			string anotherSlot = adSlotPrefix + nextHouseAdIncrement;
			
			//Loop around if out of ad slots
			if(AVHouseAdManager.Manager.GetAdvertAtSlot(anotherSlot) == null)
			{
				nextHouseAdIncrement = 1;
				anotherSlot = adSlotPrefix + nextHouseAdIncrement;
			}
			
			ReloadAdWithSlotId(adSlotPrefix + nextHouseAdIncrement);
			
			//Save Ad increment
			PlayerPrefs.SetInt(AdPrefsPrefix + uniqueDynamicAdId, nextHouseAdIncrement);
			PlayerPrefs.Save();
		}
	}
	
	public void ReloadAdWithSlotId(string slot)
	{
		// Cleared so that AdvertIsAvailable applies the new slot's image.
		loadedAd = false;
		
		AVHouseAd ad = AVHouseAdManager.Manager.GetAdvertAtSlot(slot);
		
		bool slotFound = ad != null;
		
		//Ad slot not found
		if(!slotFound)
		{
			Debug.Log("Dynamic Ad: Ad slot '" + slot + "' was not found!");
		}
		
		//Use fallback
		if(!slotFound && canUseFallback)
		{
			Debug.Log("Dynamic Ad: Unable to use desired ad slot. Using fallback slot.");
			slot = adSlotPrefix + "Fallback";
		}
		
		slotIdReference = slot;
		AdvertIsAvailable();
	}
	
	private void AddCloseButton()
	{
		closeButton.SetActive(true);
		
		//Get effective sizes
		Vector3 point = new Vector3(meshRender.bounds.size.x / 2, meshRender.bounds.size.y / 2, 0);
		
		//Set close button to the corner
		Vector3 flatPosition = new Vector3(transform.position.x, transform.position.y, closeButton.transform.position.z);
		
		closeButton.transform.position = flatPosition + point;
	}
}

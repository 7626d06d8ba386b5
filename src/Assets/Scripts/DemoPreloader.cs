/*
 * Shows the main menu once five seconds pass or an interstitial ad is ready, whichever comes
 * first, then disables its object.
 */
using UnityEngine;
using System.Security.Cryptography;

public class DemoPreloader : MonoBehaviour {

	public GameObject ownObject;
	
	private double lastTime;
	private double loadTime;

	void Start(){
		
		loadTime = 5;
		lastTime = Time.time;
	}
	
	void Update(){
		
		if(Time.time-lastTime > loadTime || AVAndroidInterface.Interstitials.isInterstitialReady()){
			NMenuManager.Manager.DisplayMainMenu();
			
			ownObject.SetActive(false);
			
		}
		
	}		
	
}

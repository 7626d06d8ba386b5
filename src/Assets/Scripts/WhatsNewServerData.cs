/*
 * Fetches a small JSON record from URLData once and exposes its "version", "text" and "image"
 * values in public string fields. Start begins the request. Update polls it each frame and parses
 * the reply a single time when it completes. If parsing fails, the error is logged and the fields
 * keep their empty defaults.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;

public class WhatsNewServerData : MonoBehaviour
{
	public	string			URLData			= "http://game.example/api?_function=system/version";
	[HideInInspector]
	public	string			versionCode		= string.Empty;
	[HideInInspector]
	public	string			updateDescription	= string.Empty;
	[HideInInspector]
	public	string			imageURL			= string.Empty;
	
	// Private
	private	WWW				www;
	private	bool				isWaiting;
	
	private void Start()
	{
		this.isWaiting			= true;
		base.StartCoroutine(DownloadData());
	}
	
	private IEnumerator DownloadData()
	{
		www = new WWW(this.URLData);
	
		yield return www;
	}
	
	private void Update()
	{
		if (this.isWaiting && www.isDone)
		{
			// Store the return data and search for the necessary values.
			this.isWaiting	= false;
			try
			{
				JSONNode returnedData	= JSON.Parse(www.text);
				if (www.text != null)
				{
					// Each value is copied only when its lookup is not null; otherwise the field
					// keeps its previous value.
					if (returnedData["version"] != null)
					{
						this.versionCode	= (string)returnedData["version"];
					}
				
					if (returnedData["text"] != null)
					{
						this.updateDescription	= (string)returnedData["text"];
					}
					
					if (returnedData["image"] != null)
					{
						this.imageURL		= (string)returnedData["image"];
					}
				}
			}
			catch
			{
				print("Can't Load What's New Data");
			}
		}
	}
}

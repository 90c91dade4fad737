/*
 * Wraps Unity Ads and tracks a saved ad-watch counter. Awake publishes the component as the static
 * instance. Start keeps it alive across scene loads, starts advertising where supported and reads
 * the counter from PlayerPrefs. showAd stores a GUI tag and then either plays an ad, whose result
 * arrives in HandleShowResult, or acts at once when none is ready. On every success path the
 * counter is cleared and saved, and SimpleGUI shows only the elements with that tag.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdMgr : MonoBehaviour {
	
	public static AdMgr instance;
	
	public string gameId;
	
	public static bool enablePurchasing = false;
	
	protected int adWatch = 0;
	public static string PROP_AD_WATCH = "AdWatch";

	public static float timeLastAd = 0f;
	public static float AD_INTERVAL = 180f;
	
	private string guiTagOnSuccess;
	
	
	/// <summary>
	/// True while the counter is above zero; setAdWatchValue(0) after an ad, or when no ad is
	/// ready, makes it false.
	/// </summary>
	public bool needAdWatch {
		get {
			if (adWatch > 0) {
				return true;
			}
			return false;
		}
	}
	
	
	void Awake () {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		GameObject.DontDestroyOnLoad(this.gameObject);
		
		if (Advertisement.isSupported) {
	        Advertisement.allowPrecache = true;
	        Advertisement.Initialize (gameId, false);
	    }
	    
	    
	    adWatch = PlayerPrefs.GetInt("AdWatch", 0);
	}
	
	public bool isAdReady() {
		return Advertisement.isReady();
	}
	
	public void showAd(string guiTagOnSuccess) {
		this.guiTagOnSuccess = guiTagOnSuccess;
		
		if (Advertisement.isReady()) {
			Debug.Log("Show Ad");
			
			// Set before the ad plays, so timeSinceAd counts from the last attempt; before any ad
			// timeLastAd is 0 and the result equals Time.time.
			timeLastAd = Time.time;
			
			ShowOptions options = new ShowOptions();
			options.pause = true;
		    // Pauses the game during the ad and sends the outcome back to HandleShowResult.
		    options.resultCallback = HandleShowResult;
	    	Advertisement.Show (null, options);
		}
		else {
			Debug.Log("Ad not ready");
			setAdWatchValue(0);
			SimpleGUI.instance.showOnlyElementsWithTag(guiTagOnSuccess);
		}
	}
	
	private void HandleShowResult (ShowResult result) {
        switch (result) {

            // A failed ad only logs: the counter and the GUI stay as they were.
            case ShowResult.Failed:
                Debug.Log ("Ad Failed!");
            	break;
	                
            case ShowResult.Finished:
                Debug.Log ("Ad Finished");
                
                setAdWatchValue(0);
                SimpleGUI.instance.showOnlyElementsWithTag(guiTagOnSuccess);
                break;
                
            case ShowResult.Skipped:
                Debug.Log ("Ad was skipped");
                setAdWatchValue(0);
                SimpleGUI.instance.showOnlyElementsWithTag(guiTagOnSuccess);
                break;
        }
    }
    
    public static float timeSinceAd() {
    	return Time.time-timeLastAd;
    }
    
    public void setAdWatchValue(int n) {
    	adWatch = n;
    	// Written under the same key Start reads, so the value survives restarts.
    	PlayerPrefs.SetInt(PROP_AD_WATCH, adWatch);
    }
}

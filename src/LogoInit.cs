/*
 * Runs start-up setup once when the scene starts: device detection, the quality level, fog shaders
 * and directories. After that, Update loads the start scene once the static readyToLaunch flag is
 * set and at least 60 frames have passed. Start sets the flag itself, so by default the launch
 * waits only on the frame count.
 */
using UnityEngine;


/// <summary>
/// Runs any initialization when the game starts.
/// </summary>
public class LogoInit : MonoBehaviour 
{
	public Canvas myCanvas;
	public static bool readyToLaunch = false;
	/// <summary>
	/// Counts Update calls since this component began updating. The scene load is held back until
	/// it reaches 60, so the start screen shows for at least that many frames.
	/// </summary>
	private int frameCount = 0;
	
	/// <summary>
	/// Device detection runs before configureQualitySettings, which reads GameMgr.TEGRA_LEVEL to
	/// pick the quality index.
	/// </summary>
	void Start()
	{
		GameMgr.detectDeviceGen();
		
		configureQualitySettings();
		
		ConfigureFog.configureShaders(3);
		
		FileMgr.initDirectories();
		
		readyToLaunch = true;
		
		// On Android only, plays a bundled movie full screen on a clear background with playback
		// controls hidden.
		if (Application.platform == RuntimePlatform.Android)
			Handheld.PlayFullScreenMovie("Nvidia_Spin_Up.mp4", Color.clear, FullScreenMovieControlMode.Hidden);
	}
	
	public void launchGame()
	{
		readyToLaunch = true;
	}
	
	public void launchStore()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.nvidia.tegrazone");
	}
	
	private bool isAppInstalled(string uri)
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager =  currentActivity.Call<AndroidJavaObject>("getPackageManager");
		
		Debug.Log (" ********LaunchOtherApp ");
		AndroidJavaObject launchIntent = null;
		bool installed = false;
		try{
			// The second argument is the flag value 1. Any UnityException from the Java call is
			// logged and reported as not installed.
			launchIntent = packageManager.Call<AndroidJavaObject>("getPackageInfo",uri, 1);//PackageManager.GET_ACTIVITIES
			if(launchIntent == null){
				installed = false;
			}else{
				installed = true;
			}
		}catch(UnityException e){
			Debug.Log ("exception" + e.Message);
			installed = false;
		}
		return installed;
	}
	
	private bool checkForTegraStore() 
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager =  currentActivity.Call<AndroidJavaObject>("getPackageManager");
		
		Debug.Log (" ********LaunchOtherApp ");
		
		AndroidJavaObject launchIntent = null;
		//if installed, returns intent available, else returns null
		try{
			launchIntent = packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage", "com.nvidia.tegrazone3");
		}catch(UnityException e){
			Debug.Log ("exception" + e.Message);
		}
		
		if (launchIntent == null){
			return false;
		}
		return true;
	}

	void Update()
	{
		frameCount++;
		// Both conditions must hold. For example, with readyToLaunch set in Start, the load
		// happens on the 60th Update, using the scene name MyGameMgr supplies.
		if (readyToLaunch && frameCount >= 60)
		{
			string sceneToLoad = MyGameMgr.getStartGameSceneName();
			Debug.Log("Loading start game scene: " + sceneToLoad);
			Application.LoadLevel(sceneToLoad);
		}
	}


	private void configureQualitySettings()
	{
		// tegra 2 and 3 use 2, tegra 4 and up use 3
		int qualityIndex = 0;
		
		// A TEGRA_LEVEL of 4 or higher selects index 3, and anything lower selects 2. For example,
		// level 3 gives index 2. The index must exist in QualitySettings.names, or the log line's
		// lookup throws.
		if (GameMgr.TEGRA_LEVEL >= 4)
			qualityIndex = 3;
		else
			qualityIndex = 2;
		
		MonoBehaviour.print("Setting quality level to index: " + qualityIndex + ", " + QualitySettings.names[qualityIndex]);
		QualitySettings.SetQualityLevel(qualityIndex, true);
	}
}

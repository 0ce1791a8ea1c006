/*
 * Reads the Android display once through JNI calls to DisplayMetrics and derives the physical
 * diagonal and DPI, treating screens under 6.4 inches as phones. Instance lazily creates a
 * persistent GameObject that holds the component. The first read of dpi or of the screen size
 * triggers the one-time query. In the OSX editor no query runs, the size reads as 5 inches, and
 * isAndroidPhone is true.
 */
using UnityEngine;

public class AndroidResolutionSingleton : MonoBehaviour {
	
	// Singleton reference
	private static AndroidResolutionSingleton _instance = null;
	public static AndroidResolutionSingleton Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("_AndroidResolutionSingleton");
				_instance = go.AddComponent<AndroidResolutionSingleton>();
				DontDestroyOnLoad(go);
			}

			return _instance;
		}
	}
	
	bool nativeQueryComplete = false;
	
	float mWidthPixels;
	
	float mHeightPixels;
	
	float devicePixelsHardx;
	
	float devicePixelsHardy;
	
	float XDPI;
	
	float YDPI;
	
	float DPI;
	
	public bool isAndroidPhone {
		get {
		if (Application.platform == RuntimePlatform.OSXEditor) return true; 
			return androidScreenSizeHard < 6.4f;
		}
	}
	
	public bool isAndroidTablet
	{
		get { return !isAndroidPhone; }
	}
	
	/// <summary>
	/// In the OSX editor this stays 0, since no query ever fills DPI.
	/// </summary>
	public float dpi {
		get
		{
			EnsureValuesSet();
			
			return DPI;
		}
	}
	
	/// <summary>
	/// Gives the diagonal in inches from Screen pixels over per-axis DPI: 1080 by 1920 at 400 dpi
	/// gives sqrt(2.7² + 4.8²), about 5.51.
	/// </summary>
	float androidScreenSizeHard {
		get {
			
			EnsureValuesSet();
			
			float x = Mathf.Pow(devicePixelsHardx / XDPI, 2);
			
			float y = Mathf.Pow(devicePixelsHardy / YDPI, 2);
			
			float screenInches = Mathf.Sqrt(x + y);
			
			if (Application.platform == RuntimePlatform.OSXEditor) return 5;
			
			return screenInches;
			
			}
		}
		
		float diagonalPixelsHard {
			get {
					float widthSquare = Mathf.Pow(Screen.width, 2);
					
					float heightSquare = Mathf.Pow(Screen.height, 2);
					
					float diagonalPixels = Mathf.Sqrt(widthSquare + heightSquare);
					
					return diagonalPixels;
				}
			}
		
		void EnsureValuesSet()
		{
			// The flag is set before the query because setRealDeviceSizeInPixels reads
			// androidScreenSizeHard, which calls back here. Setting it first ends that recursion
			// and keeps the query to one run.
			if(!nativeQueryComplete && (Application.platform != RuntimePlatform.OSXEditor))
			{
				nativeQueryComplete=true;			
				Debug.Log("x1Full screen?:" + Screen.fullScreen);
				Debug.Log("Screen1:" + Screen.width + " " + Screen.height);
				setRealDeviceSizeInPixels();
			}
		}
		
		void setRealDeviceSizeInPixels()
		{
			Debug.Log("x3Full screen?:" + Screen.fullScreen);
			AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
			AndroidJavaClass displayMetricsClass = new AndroidJavaClass ("android.util.DisplayMetrics");
			AndroidJavaObject metricsJ = new AndroidJavaObject("android.util.DisplayMetrics");
			AndroidJavaObject activityJ = UnityPlayer.GetStatic <AndroidJavaObject> ("currentActivity");
			AndroidJavaObject windowManagerJ = activityJ.Call<AndroidJavaObject> ("getWindowManager");
			AndroidJavaObject displayJ = windowManagerJ.Call<AndroidJavaObject>("getDefaultDisplay");
			
			displayJ.Call("getMetrics",new object[]{metricsJ});
			mHeightPixels = metricsJ.Get<int>("heightPixels");
			
			mWidthPixels = metricsJ.Get<int>("widthPixels");
			
			// The hard pixel values come from Screen, not from the metrics, so the size follows
			// Unity's current screen resolution.
			devicePixelsHardx = Screen.width ;
			
			devicePixelsHardy = Screen.height ;
			
			XDPI = metricsJ.Get<float>("xdpi");
			
			YDPI = metricsJ.Get<float>("ydpi");
			
			float density = metricsJ.Get<float> ("density");
			float densityDpi = metricsJ.Get<int> ("densityDpi");
			float scaledDensity = metricsJ.Get<float> ("scaledDensity");
			
			// Must run after XDPI and YDPI are set. For example, 2202.9 diagonal pixels over 5.51
			// inches gives about 400.
			DPI = diagonalPixelsHard/androidScreenSizeHard;
			
			Debug.LogError("Density:" + density + " DensityDPI:" + densityDpi + " ScaledDensity:" + scaledDensity);
			Debug.Log("xdpi:" + XDPI + " YDPi:" + YDPI + " mHeightPixels:" + mHeightPixels + " mWidthPixels:" + mWidthPixels);
			Debug.Log("DPI:" + DPI);
			Debug.Log("Screen3:" + Screen.width + " " + Screen.height);
			Debug.Log("Full screen?:" + Screen.fullScreen);
		}
	}

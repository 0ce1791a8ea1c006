/*
 * Lazily created, persistent singleton that caps rendering density on Android. scaleFact starts at
 * 1, and SetAndroidRes lowers it when the reported dpi is above 365, which shrinks the resolution;
 * width, height and dpi then report values multiplied by it.
 */
using UnityEngine;

public class DHScreen : MonoBehaviour {

	public float scaleFact = 1;
	
	private static DHScreen _instance = null;
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	public static DHScreen Instance {
		get {
			if (_instance == null) {
				GameObject gameObject = new GameObject("_DHScreenGameObject");
				_instance = gameObject.AddComponent<DHScreen>();
			}
			
			return _instance;
		}
	}
	
	public void SetAndroidRes() {
		var maxDPI = 365f;
		if (AndroidResolutionSingleton.Instance.dpi> maxDPI) {
			// At 480 dpi, scaleFact is 365/480 ≈ 0.76, so 1080x1920 becomes 821x1460.
			scaleFact = maxDPI/AndroidResolutionSingleton.Instance.dpi;
			var newXres = (int)(Screen.width * scaleFact);
			var newYres = (int)(Screen.height * scaleFact);
			Screen.SetResolution(newXres, newYres, true);
			Debug.Log("yoyoyo xxx setting res with scaleFact " + scaleFact + " newx:" + newXres + " newy:" + newYres);
			
			
		}
	}
	
	public float width {
		get {
			return Screen.width * scaleFact;
		}
	}
	
	public float height {
		get {
			return Screen.height * scaleFact;
		}
	}
	
	public float dpi {
		get {
			return AndroidResolutionSingleton.Instance.dpi * scaleFact;
		}
	}
}

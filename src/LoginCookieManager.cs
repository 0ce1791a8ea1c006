/*
 * Persists details of the last login in PlayerPrefs under fixed keys and exposes each as a static
 * property. The string getters return an empty string when their key is absent, and the boolean
 * flag is stored as the presence or absence of its key.
 */
using UnityEngine;

public class LoginCookieManager
{
    public static bool deviceHasPreviousLoggedInUser
    {
        get
        {
            // GetString yields an empty string for a missing key, so an absent id and an empty id
            // both count as no previous user.
            return !(PlayerPrefs.GetString("previousLoggedInObjectId") == string.Empty || PlayerPrefs.GetString("previousLoggedInObjectId") == null);
        }
	}
	
	public static string previousLoggedInObjectId
	{
		get
		{
			if (PlayerPrefs.HasKey ("previousLoggedInObjectId")) {		
				return PlayerPrefs.GetString ("previousLoggedInObjectId");				
			} else {
				return string.Empty;
			}
		}
		set
		{
			PlayerPrefs.SetString ("previousLoggedInObjectId", value);
		}
	}

	public static string previousLoggedInSessionToken
	{
		get
		{
			if (PlayerPrefs.HasKey ("previousLoggedInSessionToken")) {		
				return PlayerPrefs.GetString ("previousLoggedInSessionToken");				
			} else {
				return string.Empty;
			}
		}
		set
		{
			PlayerPrefs.SetString ("previousLoggedInSessionToken", value);
		}
	}

	public static bool userHasLinkedWithFacebookOrGameCenter
	{
		get
		{
			// Only the key's presence counts. Its stored value is ignored, and setting false
			// deletes the key.
			return PlayerPrefs.HasKey ("userHasLinkedWithFacebookOrGameCenter");
		}
		set
		{
			if (value) {
				PlayerPrefs.SetInt ("userHasLinkedWithFacebookOrGameCenter", 1);
			} else {
				PlayerPrefs.DeleteKey ("userHasLinkedWithFacebookOrGameCenter");
			}
		}
	}	
	
	public static string loginMethodUsed
	{
		get
		{
			if (PlayerPrefs.HasKey ("loginMethodUsed")) {		
				return PlayerPrefs.GetString ("loginMethodUsed");				
			} else {
				return string.Empty;
			}
		}
		set
		{
			PlayerPrefs.SetString ("loginMethodUsed", value);
		}
	}
}

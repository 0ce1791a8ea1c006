/*
 * Registers for unhandled managed exceptions when it wakes. For each one, it builds a Hashtable of
 * the exception text plus device, OS, free disk space, build and player alias, serializes it to
 * JSON and stores it under one PlayerPrefs key. Awake logs whatever that key holds, so a record
 * saved earlier is printed when the component next wakes.
 */
using System;
using UnityEngine;
using System.Collections;

public class CrashLogger : MonoBehaviour {

	// Use this for initialization
	void Awake()
	{
		DontDestroyOnLoad(transform.root.gameObject);

		AppDomain currentDomain = AppDomain.CurrentDomain;

		currentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

		Debug.Log("Stored serialized crash log:" + PlayerPrefs.GetString("ManagedCodeCrashLogs"));
	}

	void OnUnhandledException (object sender, UnhandledExceptionEventArgs args)
	{
		Exception e = (Exception)args.ExceptionObject;
		Debug.Log("crash!:"+e.ToString());

		string crashLog = e.ToString();

		// Each line break becomes a literal backslash and n, so the whole trace stays on one line.
		crashLog = crashLog.Replace(Environment.NewLine, "\\n");
		Console.WriteLine("ToString: " + e.ToString());

		var hashtable = new System.Collections.Hashtable ();
		hashtable.Add("Date", System.DateTime.Now);
		hashtable.Add("Device", SystemInfo.deviceModel);
		hashtable.Add("OS", SystemInfo.operatingSystem);
		hashtable.Add ("FreeSpaceMB", (Application.platform == RuntimePlatform.OSXEditor ? "NA" : i_disk.freeSpace().ToString ()));
		hashtable.Add ("Build", CurrentBundleVersion.version);
		hashtable.Add ("Player", PlayerManager.userAlias);

		hashtable.Add("CrashLog", crashLog);
		
		// Saving under a fixed key replaces any earlier record, so only the latest crash is kept.
		string jsonString = MiniJSONGallalia.Json.Serialize(hashtable);

		//store crash offline
		PlayerPrefs.SetString("ManagedCodeCrashLogs",jsonString);
		
		Debug.Log("__________");
		Debug.Log("Serialized:"+jsonString);
	}
}

/*
 * Reads disk figures for the persistent data path once at start, draws them on every GUI pass, and
 * quits on Escape.
 */
using UnityEngine;

public class example : MonoBehaviour 
{
	int availableMB;
	int freeMB;
	int totalMB;
	private string path;
	
	void Start() 
	{
		//https://docs.unity3d.com/ScriptReference/Application-persistentDataPath.html
		path = Application.persistentDataPath;

		// These are read only once at start, so the figures shown are not refreshed later.
		availableMB = i_disk.info(path, 0);
		freeMB = i_disk.info(path, 1);
		totalMB = i_disk.info(path, 2);
	}

	void OnGUI() 
	{
		GUI.Label(new Rect(50,100,300,40),"available: "+availableMB);
		GUI.Label(new Rect(50,150,300,40),"free: "+freeMB);
		GUI.Label(new Rect(50,200,300,40),"total: "+totalMB);
		GUI.Label(new Rect(10,260,Screen.width-10,40),path);
		
		GUI.Label(new Rect(10,300,Screen.width-10,40),"Api: "+i_disk.API_VERSION);
	}
		
	void Update()
	{
		// GetKeyDown is true only on the frame the key goes down.
		if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        Application.Quit();
	    }
	}


}

/*
 * At Start, logs the version value held by CurrentBundleVersion, prefixed with "ver:".
 */
using UnityEngine;

public class LineBreakRemover : MonoBehaviour
{
	public string theString;
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("ver:"+ CurrentBundleVersion.version);
	}
}

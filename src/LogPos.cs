/*
 * Logs the transform's position at Awake, at Start and on every Update, tagged by phase, but only
 * while doLog is set.
 */
using UnityEngine;

public class LogPos : MonoBehaviour
{
	public bool doLog;

	void Awake ()
	{
		LogPosNow ("awake ");
	}

	// Use this for initialization
	void Start ()
	{
		LogPosNow ("start ");
	}

	void Update ()
	{
		LogPosNow ("update ");
	}


	void LogPosNow (string str)
	{
		if (doLog) {
			Debug.Log ("LogPos " + str + ":" + transform.position);
		}
	}
}

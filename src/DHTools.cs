using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by the game's scripts.
/// </summary>
public class DHTools : MonoBehaviour
{
	public static DHTools Instance;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	public void InvokeNextFrame(Action action)
	{
		StartCoroutine(DoInvokeNextFrame(action));
	}

	IEnumerator DoInvokeNextFrame(Action action)
	{
		yield return null;
		action();
	}

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Destroying a GameObject leaves the meshes made for its filters behind, so they go with it.
	/// </summary>
	public static void DestroyGameObjectWithMeshes(GameObject go)
	{
		foreach (MeshFilter meshFilter in go.GetComponentsInChildren<MeshFilter>(true))
		{
			if (meshFilter.mesh != null)
			{
				Destroy(meshFilter.mesh);
			}
		}
		Destroy(go);
	}

	/// <summary>
	/// A Parse map of numbers (read back as object values) as string to int.
	/// </summary>
	public static Dictionary<string, int> DictConvert(Dictionary<string, object> input)
	{
		Dictionary<string, int> output = new Dictionary<string, int>();
		foreach (KeyValuePair<string, object> pair in input)
		{
			output.Add(pair.Key, Convert.ToInt32(pair.Value));
		}
		return output;
	}
}

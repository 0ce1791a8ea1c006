using UnityEngine;
using System.IO;

/// <summary>
/// Compresses the test string and serializes the compressed bytes to an XML string. It logs that
/// string and writes it to testerrr.cs in the working directory, then logs all three lengths.
/// </summary>
public class TestZip : MonoBehaviour {
	
	public string test;
	
	
	// Use this for initialization
	void Start () {
		byte[] bytes = ZipHelper.CompressString(test);
		string inflated = XMLTools.XmlSerializeToString(bytes);
		Debug.Log(inflated);
		File.WriteAllText("testerrr.cs", inflated);
		Debug.Log(test.Length + " " + bytes.Length + " " + inflated.Length);
	}
}

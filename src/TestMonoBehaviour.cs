using UnityEngine;

/// <summary>
/// Logs the Transform of a newly constructed FenretecSplineNode on start.
/// </summary>
public class TestMonoBehaviour : MonoBehaviour {
	// Use this for initialization
	void Start () {
		FenretecSplineNode node = new FenretecSplineNode();
		Debug.Log("trans:"+ node.Transform);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;

/// <summary>
/// The private field named transform hides Component.transform, so Start prints the nested class's
/// (0, 1, 0), not the real Transform.
/// </summary>
public class TestOverrideTransform : MonoBehaviour {
	
	class myTransform
	{
		public Vector3 localPosition = new Vector3(0,1,0);
	}
	
	private myTransform transform = new myTransform();
	
	// Use this for initialization
	void Start () {
		print("transform:"+ transform.localPosition);
	}
}

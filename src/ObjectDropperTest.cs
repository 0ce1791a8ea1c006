/*
 * A button spawns theObj at the player's board position plus offset, using the board's rotation.
 */
using UnityEngine;

public class ObjectDropperTest : MonoBehaviour
{

	public GameObject theObj;
	public GameObject objInstance;

	public Vector3 offset;

	private void OnGUI ()
	{
		if (GUI.Button (new Rect (50, 50, 200, 150), "Drop it")) {
			Debug.Log ("Dropping");

			// Only one drop is kept alive: the previous instance is destroyed before the new one
			// is made.
			if (objInstance != null) {
				Destroy (objInstance);
			}

			objInstance = (GameObject)Instantiate (theObj, PlayerController.Instance.boardTransform.position + offset, PlayerController.Instance.boardTransform.rotation);
		}
	}
}

using UnityEngine;

/// <summary>
/// Awake removes the angular speed cap and replaces the inertia tensor with a fixed equal value on
/// all three axes. It overwrites any value set in the inspector and logs the result.
/// </summary>
public class SetInertiaTensor : MonoBehaviour {

	public Vector3 inertiaTensor;

	void Awake() {
		rigidbody.maxAngularVelocity = float.PositiveInfinity;

		float axisInertia = 0.000416666f;
		inertiaTensor = new Vector3(axisInertia, axisInertia, axisInertia);
		rigidbody.inertiaTensor = inertiaTensor;

		Debug.Log(rigidbody.inertiaTensor.x + " " + rigidbody.inertiaTensor.y + " " + rigidbody.inertiaTensor.z);
	}
}

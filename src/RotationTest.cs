using UnityEngine;

/// <summary>
/// Each fixed step builds on the stored rotation by invert and spin degrees, then sets the board to
/// it. It then adds an accumulated flip about the board's forward axis that is not stored back.
/// </summary>
public class RotationTest : MonoBehaviour {
	public Transform board;
	public float spin;
	public float invert;
	public float flip;
	private float bufferedFlip;
	private Quaternion bufferedRot = Quaternion.identity;


	// Use this for initialization
	void Start() {
		if (board == null){
			board = transform;
		}
	}
	
	void FixedUpdate() {
		Quaternion newRot = Quaternion.Euler(invert, spin, 0);

		bufferedRot *= newRot;
		board.rotation = bufferedRot;

		bufferedFlip += flip * Time.deltaTime;
		board.RotateAround(board.forward, bufferedFlip);
	}
}

/*
 * Keeps the player inside a square play area by shifting its rigidbody back by playAreaSize
 * whenever x or z passes either edge. For example, with a size of 100, an x of 101 becomes 1.
 */
using UnityEngine;

public class InfinityPlane : MonoBehaviour {
		
	public Transform playerObject;
	public float playAreaSize;
	public Material lowQualMaterial;

	public void Initialize(){
		// Slow devices get lowQualMaterial on every child mesh renderer.
		if (QualityManager.Instance.isSlowDevice){
			foreach(MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>()){
				renderer.material = lowQualMaterial;
			}
		}
	}
	
	void Update () {
		// Searches for the Player tag each frame until it finds it, so the player may spawn after
		// this object.
		if (playerObject == null){
			GameObject player = GameObject.FindWithTag("Player");
			if (player != null){
				playerObject = player.transform;
			}
		}
		
		if (playerObject != null){
			if (playerObject.position.x > playAreaSize)
				playerObject.rigidbody.MovePosition(new Vector3(playerObject.position.x - playAreaSize,
					playerObject.position.y,
					playerObject.position.z));
			
			if (playerObject.position.x < -playAreaSize)
				playerObject.rigidbody.MovePosition(new Vector3(playerObject.position.x + playAreaSize,
					playerObject.position.y,
					playerObject.position.z));
			
			
			if (playerObject.position.z > playAreaSize)
				playerObject.rigidbody.MovePosition(new Vector3(playerObject.position.x,
					playerObject.position.y,
					playerObject.position.z - playAreaSize));
			
			if (playerObject.position.z < -playAreaSize)
				playerObject.rigidbody.MovePosition(new Vector3(playerObject.position.x,
					playerObject.position.y,
					playerObject.position.z + playAreaSize));
		}
	}
}

/*
 * Shows a trick zone symbol: isActive toggles the outer mesh and, when turned off, restores the
 * color captured in OnEnable. While the linked run is being copied, the symbol turns finishColor
 * once the board is within half the jump event radius on the ground plane.
 */
using UnityEngine;

public class TrickZoneTrigger : MonoBehaviour {
	
	public Run run;
	public Material symbolOuterMaterial;
	public Material symbolInnerMaterial;
	
	public MeshRenderer symbolOuterMesh;
	public MeshRenderer symbolInnerMesh;
	
	private Color startColor;
	public Color finishColor;
	
	private bool _isActive;
	public bool isActive {
		get {
			return _isActive;
		}
		set {
			_isActive = value;
			if (symbolOuterMesh != null) symbolOuterMesh.enabled = _isActive;
			if (!value && symbolOuterMaterial != null) symbolOuterMaterial.color = startColor; 
		}
	}
	
	void OnEnable() {
		if (symbolOuterMaterial == null) symbolOuterMaterial = symbolOuterMesh.materials[0];
		startColor = symbolOuterMaterial.color;
	}
	
	void OnDisable() {
		// Disabling resets the color through isActive.
		if (_isActive) isActive = false;
	}
	
	void Update() {
		if (run != null) {
			if (run.isPlayerCopyingRun) {
				if ((Mathd.GroundVect(PlayerController.Instance.boardTransform.position)-Mathd.GroundVect(transform.position)).magnitude < RunManager.Instance.jumpEventRadius/2f) {
					symbolOuterMaterial.color = finishColor;
				}
			}
		}
	}
}

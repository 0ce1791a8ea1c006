/*
 * Spins a display board about its own up axis while the screen is untouched, and can snap it and
 * an optional mirrored copy back to a set viewing angle. Awake captures the starting rotation.
 * Update turns the target by spinRate degrees per second of real time. ResetRotation restores the
 * captured rotation and then adds a 160-degree turn.
 */
using UnityEngine;

public class BoardDisplayItem : MonoBehaviour
{
    public float spinRate;
    public Transform spinTarget;
    public Transform[] wheels;

    public BoardBrand boardBrand;
    public string boardModel, boardDescription;
    public GripBrand gripBrand;
    public string gripModel;
    public WheelBrand wheelBrand;
    public string wheelModel;
    public TruckBrand truckBrand;
    public string truckModel;

    public Material boardMaterial;
    public Material gripMaterial;
    public Material wheelMaterial;
    public Material truckMaterial;

    public Mesh gripMesh;
    public Mesh wheelMesh;
    public Mesh truckMesh;

    public Transform boardTransform;

    /// <summary>
    /// Awake overwrites this with spinTarget's rotation, so any Inspector value is lost.
    /// ResetRotation on the reflection copy relies on that copy's Awake having run.
    /// </summary>
    public Quaternion initialRotation;

    public int boardPrice = 10;

    public BoardDisplayItem reflectionScript;

    public void ResetRotation()
    {
        this.spinTarget.rotation = this.initialRotation;
        // The RotateAround overload that takes an axis and a float expects radians, hence Deg2Rad
        // here and in RotateY.
        this.spinTarget.RotateAround(this.spinTarget.up, 160f * Mathf.Deg2Rad);

        if (this.reflectionScript != null)
        {
            this.reflectionScript.spinTarget.rotation = this.reflectionScript.initialRotation;
            this.reflectionScript.spinTarget.RotateAround(this.reflectionScript.spinTarget.up, 160f * Mathf.Deg2Rad);
        }
    }

    private void Awake() {
        initialRotation = spinTarget.rotation;
    }
    /// <summary>
    /// This is stamped every frame, even while the screen is touched, and again in OnEnable, so a
    /// held touch or a disabled spell never produces one large jump.
    /// </summary>
    private float _lastTime = 0f;

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            RotateY(spinTarget, spinRate);
        }
        this._lastTime = Time.realtimeSinceStartup;
    }

    float _deltaTime
    {
        get { return Time.realtimeSinceStartup - _lastTime; }
    }

    private void OnEnable()
    {
        this._lastTime = Time.realtimeSinceStartup;
    }

    private void RotateY(Transform target, float spinRate)
    {
        // Example: with spinRate 30 and 0.02 s since the last frame, the board turns 0.6 degrees.
        // Real time is used, so timeScale does not slow the spin.
        target.RotateAround(target.up, spinRate * this._deltaTime * Mathf.Deg2Rad);
    }
}

/*
 * Spins a shoe model about its local Y axis while the screen is untouched, at a rate in degrees
 * per real-time second. It can also snap the shoe and its reflection back to a stored rotation
 * plus a shared offset. Awake records the start rotation. OnEnable and each Update refresh the
 * timestamp that the spin step measures from.
 */
using UnityEngine;

[System.Serializable]
public class ShoeDisplayItem : MonoBehaviour
{
    public float spinRate;
    public Transform spinTarget;

    public ShoeBrand shoeBrand;
    public string shoeModel;
    public string shoeColour;
    public int shoePrice;

    public Transform leftShoeTransform;
    public Transform rightShoeTransform;

    public Material shoeMaterial;

    public Quaternion initialRotation;
    private float _lastTime;

    public ShoeDisplayItem reflectionScript;

    public Mesh leftShoeMesh
    {
        get { return leftShoeTransform.GetComponent<MeshFilter>().mesh; }
    }

    public Mesh rightShoeMesh
    {
        get { return rightShoeTransform.GetComponent<MeshFilter>().mesh; }
    }

    void Update()
    {
        // Only spin when not being dragged
        if (Input.touchCount == 0)
            RotateY(spinTarget, spinRate);

        // Stored after the spin so the next frame's step covers only the time since this one.
        _lastTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Resets items rotation to initial value with offset
    /// </summary>
    public void ResetRotation()
    {
        spinTarget.rotation = initialRotation;
        // Rotate relative to offset
        spinTarget.RotateAround(spinTarget.up, UIManager.Instance.shoeOffset * Mathf.Deg2Rad);

        // Also rotate the reflection
        if (reflectionScript != null)
        {
            // The reflection gets this item's initial rotation, not one recorded by its own Awake.
            reflectionScript.spinTarget.rotation = initialRotation;
            reflectionScript.spinTarget.RotateAround(reflectionScript.spinTarget.up, UIManager.Instance.shoeOffset * Mathf.Deg2Rad);
        }
    }

    void Awake()
    {
        initialRotation = spinTarget.rotation;
    }

    float _deltaTime
    {
        get { return Time.realtimeSinceStartup - _lastTime; }
    }

    void OnEnable()
    {
        // Resetting here keeps the first frame after re-enabling from adding all the time spent
        // disabled.
        _lastTime = Time.realtimeSinceStartup;
    }

    void RotateY(Transform target, float spinRate)
    {
        var eulerAngles = target.localEulerAngles;
        // For example, spinRate 30 with 0.5 real seconds since the last frame adds 15 degrees.
        eulerAngles = new Vector3(eulerAngles.x, eulerAngles.y + spinRate * _deltaTime, eulerAngles.z);
        target.localEulerAngles = eulerAngles;
    }
}

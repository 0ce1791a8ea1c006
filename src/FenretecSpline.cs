using UnityEngine;

/// <summary>
/// The spline a FenretecSplineNode belongs to: a node's position and rotation are kept relative to
/// this component's transform.
/// </summary>
public class FenretecSpline : MonoBehaviour
{
}

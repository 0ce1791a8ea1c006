/*
 * Declares settings types for light probes: an area with Bounds, a random count, and per-axis
 * subdivisions defaulting to 5, plus a Grid or Random placement choice.
 */
using System;
using UnityEngine;

[AddComponentMenu("Light Probe Helper/Light Probe Generator")]
public class LightProbeGenerator : MonoBehaviour
{
    [Serializable]
    public class LightProbeArea
    {
        public Bounds ProbeVolume;
        public int RandomCount;
        public Vector3 Subdivisions = (Vector3.one * 5f);
    }

    public enum LightProbePlacementType
    {
        Grid,
        Random
    }
}

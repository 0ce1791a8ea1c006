// Stands in for FPSGraphC of the "FPS Graph - Performance Analyzer" asset: showPerformance() only raises a flag.
using UnityEngine;

public class FPSGraphC : MonoBehaviour
{
	public bool performanceShown;

	public void showPerformance() { performanceShown = true; }
}

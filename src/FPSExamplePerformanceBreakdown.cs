/*
 * Builds a grid of cubes when the scene starts. After a four-second coroutine delay, it asks the
 * FPSGraphC component on the same object to show its performance view.
 */
using UnityEngine;
using System.Collections;

public class FPSExamplePerformanceBreakdown : MonoBehaviour
{
	private int animateCount = 6000;

	void Awake ()
	{ 
		StartCoroutine(showGraph(4));
	}

	IEnumerator showGraph(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		FPSGraphC fpsGraph = gameObject.GetComponent(typeof(FPSGraphC)) as FPSGraphC;
		
		fpsGraph.showPerformance();
	}
	
	void Start()
	{	
		var counter = 0;
		{
			// The cube root of 6000 is about 18.17, which rounds to 18, so 18 × 18 × 18 = 5832
			// cubes are made.
			var size = System.Convert.ToInt32(Mathf.Pow(animateCount, 0.33333334f));
			for (int i = 0; i < size; ++i)
			{
				for (int j = 0; j < size; ++j)
				{
					for (int k = 0; k < size; ++k)
					{
						GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
						// Removes each cube's collider.
						Destroy(cube.GetComponent(typeof(BoxCollider)));
						
						// Places cubes three units apart on every axis.
						Vector3 box = new Vector3((float)i * 3, (float)j * 3, (float)k * 3);
						cube.transform.position = box;
						cube.name = "cube" + counter;
						counter++;
					}
				}
			}		
		}
	}
}

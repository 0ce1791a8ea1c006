/*
 * Spawns run-bar prefabs as children of this object in three groups (mine, friends', strangers'),
 * in one row along x. Start reads the row's y from the UIRoot's manual height and then builds
 * every group. Each group is placed after the previous group's run-bar units, using the counts set
 * on this component.
 */
using UnityEngine;

public class PrefabsRunPicker : MonoBehaviour
{
	public GameObject runBarPrefabMine;
	public GameObject runBarPrefabFriends;
	public GameObject runBarPrefabStrangers;
	public int myRuns;
	public int friendsRuns;
	public int strangersRuns;
	public float screenWidthSpacing;
	/// <summary>
	/// Taken from UIRoot.manualHeight in Start, so every bar sits at y = -manualHeight; an object
	/// tagged "UIRoot" must exist.
	/// </summary>
	private float _screenHeight;
	public float screenWidth;
	
	void Start()
	{
		UIRoot tempUIRoot = GameObject.FindWithTag("UIRoot").GetComponent<UIRoot>();
		_screenHeight = tempUIRoot.manualHeight;
		GenerateRunPickers(myRuns, friendsRuns, strangersRuns);
	}
	
	void GenerateRunPickers(int myRunsIn, int friendsRunsIn, int strangersRunsIn)
	{
		for(int i = 0; i < myRunsIn; i++)
		{
			GameObject tempNewRunPicker = (GameObject)Instantiate(runBarPrefabMine, transform.position, transform.rotation);
			tempNewRunPicker.transform.parent = transform;
			tempNewRunPicker.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// Example: with spacing 0.1 and screenWidth 1000, bar i=0 sits at 100 - 500 = -400, so
			// the row starts left of centre.
			tempNewRunPicker.transform.localPosition = new Vector3(RunBarUnitsToScreenX(i) - screenWidth / 2.0f, -_screenHeight, 0.0f);
		}
		
		for(int j = 0; j < friendsRunsIn; j++)
		{
			GameObject tempNewRunPicker = (GameObject)Instantiate(runBarPrefabFriends, transform.position, transform.rotation);
			tempNewRunPicker.transform.parent = transform;
			tempNewRunPicker.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// Friends start after the last of my bars. Example: with myRuns 3, spacing 0.1 and
			// width 1000, friend j=0 sits at 300 + 100 - 500 = -100.
			tempNewRunPicker.transform.localPosition = new Vector3(RunBarUnitsToScreenX(myRuns - 1) + RunBarUnitsToScreenX(j) - screenWidth / 2.0f, -_screenHeight, 0.0f);
		}
		
		for(int k = 0; k < strangersRunsIn; k++)
		{
			GameObject tempNewRunPicker = (GameObject)Instantiate(runBarPrefabStrangers, transform.position, transform.rotation);
			tempNewRunPicker.transform.parent = transform;
			tempNewRunPicker.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			tempNewRunPicker.transform.localPosition = new Vector3(RunBarUnitsToScreenX(myRuns - 1) + RunBarUnitsToScreenX(friendsRuns - 1) + RunBarUnitsToScreenX(k) - screenWidth / 2.0f, -_screenHeight, 0.0f);
		}
	}
	
	/// <summary>
	/// Units start at one: unit 0 maps to spacing * width, not zero, so the first bar is one gap in
	/// from the left edge.
	/// </summary>
	float RunBarUnitsToScreenX(int unitsIn)
	{
		return (unitsIn + 1) * screenWidthSpacing * screenWidth;
	}
}

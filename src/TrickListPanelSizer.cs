/*
 * On Android tablets, moves and resizes this UIPanel's clip region to the set centre and width,
 * keeping the current y and height.
 */
using UnityEngine;

public class TrickListPanelSizer : MonoBehaviour 
{
	public UIPanel panel;
	public float centre;
	public float width;

	void Awake()
	{
		panel = GetComponent<UIPanel>();

		if(panel != null && AndroidResolutionSingleton.Instance.isAndroidTablet)
		{
			panel.SetRect(centre, panel.baseClipRegion.y, width, panel.baseClipRegion.w);
		}
	}
}

using UnityEngine;

/// <summary>
/// A menu header tab's check box. Setting it active checks its toggle and opens its tab, as a press
/// on the tab does.
/// </summary>
public class CheckBoxTweenSprite : MonoBehaviour
{
	public UIToggle toggle;
	public MenuHeaderTabManager tabManager;
	public int tabNo;

	public void SetToggleActive()
	{
		toggle.value = true;
		tabManager.CheckTab(tabNo);
	}
}

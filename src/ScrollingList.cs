/*
 * Resets the scroll view on this object when it starts; Awake caches it first.
 */
using UnityEngine;

public class ScrollingList : MonoBehaviour 
{
	private UIScrollView _dragPanel;

	void Start () 
	{
		_dragPanel.ResetPosition();
	}
	
	void Awake () 
	{
		_dragPanel = GetComponent<UIScrollView>();
	}
}

using UnityEngine;

/// <summary>
/// Panorama slider.
/// =====================
/// Simple usage, no need for super flexibility, hardcoded to UIAnchor.
/// =====================
/// </summary>
public class PanoramaSlider : MonoBehaviour 
{
	UIAnchor _anchor;

	// Use this for initialization
	void Awake ()
	{
		_anchor = GetComponent<UIAnchor>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		Debug.Log(_anchor.relativeOffset.x + " " + Time.deltaTime * 1000.0f);
		// Mathf.Repeat wraps the x offset into the range 0 to 1, so the panorama loops instead of
		// drifting off; for example 0.9 plus 0.3 becomes 0.2.
		_anchor.relativeOffset = new Vector2(Mathf.Repeat(_anchor.relativeOffset.x + Time.deltaTime / 1000.0f, 1.0f), _anchor.relativeOffset.y);
	}
}

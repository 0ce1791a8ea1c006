/*
 * Holds a 3D trick icon. Start caches the sprite's first local x and y scale, and the flip method
 * mirrors a sprite by negating those cached values. The run property reads and writes the run on
 * the linked TrickZoneTrigger.
 */
using UnityEngine;

public class TrickSymbol3D : MonoBehaviour 
{
	public Transform lookTarget;
	public Transform spriteTransform;
	public UISprite sprite;
	public UISprite bodyRotSprite;
	public Vector3 initialLocalScale;
	public float heightAboveRun;
	public TrickZoneTrigger trickZoneTrigger;
	private float _cachedXScale;
	private float _cachedYScale;
	
	private bool _spriteHorzFlip;
	private bool _spriteVertFlip;
	private bool _bodySpriteHorzFlip;
	private string _iconName;
	private string _bodyRotIconName;
	
	
	public Run run
	{
		get
		{
			return trickZoneTrigger.run;
		}
		
		set
		{
			trickZoneTrigger.run = value;
		}
	}
	
	/// <summary>
	/// Example: with a cached x scale of 2, a horizontal flip sets x to -2. It needs Start to have
	/// run first; before that the cached values are 0.
	/// </summary>
	private void SetSpriteFlip(bool flipHorz, bool flipVert, bool bodyFlipHorz)
	{
		sprite.transform.localScale = new Vector3(flipHorz ? -_cachedXScale : _cachedXScale, flipVert ? -_cachedYScale : _cachedYScale, 1.0f);
		
		bodyRotSprite.transform.localScale = new Vector3(flipHorz ? -_cachedXScale : _cachedXScale, 1.0f, 1.0f);
	}

	void Update()
	{
	}
	
	void Start()
	{
		_cachedXScale = sprite.transform.localScale.x;
		_cachedYScale = sprite.transform.localScale.y;
	}
}

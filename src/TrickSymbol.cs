/*
 * Shows one trick icon as a main sprite plus a body-rotation sprite, and flips each by setting
 * negative local scale. The spriteName setter uses "Plain-Board" when the atlas has no sprite of
 * that name, but lets "empty" through. The slot-move methods pass PlayMaker events on to the next
 * icon in the ring that TrickListManager builds.
 */
using UnityEngine;

public class TrickSymbol : MonoBehaviour
{
	public bool horzFlipCached;
	public bool vertFlipCached;
	public bool bodyFlipHorzCached;
	public Transform sprite;
	public UISprite spriteWidget;
	public UISprite bodyRotSprite;
	/// <summary>
	/// Write-only; shows or hides both sprites together.
	/// </summary>
	public bool isVisible
	{
		set
		{
			sprite.active = value;
			bodyRotSprite.transform.active = value;
		}
	}
	
	private int _cachedXScale;
	private int _cachedYScale;
	public string spriteName
	{
		get
		{
			return spriteWidget.spriteName;
		}
		
		set
		{
			if(spriteWidget.atlas.GetSprite(value) != null || value == "empty")
				spriteWidget.spriteName = value;
			else
				spriteWidget.spriteName = "Plain-Board";
		}
	}
	
	public string bodyRotSpriteName
	{
		get
		{
			return bodyRotSprite.spriteName;
		}
		
		set
		{
			bodyRotSprite.spriteName = value;
		}
	}

	public PlayMakerFSM nextSymbolInChainFSM;
	
	/// <summary>
	/// Sets the names directly on the widgets, so the "Plain-Board" fallback in spriteName does not
	/// apply here.
	/// </summary>
	public void SetSprite(string spriteName, string bodyRotSpriteName, bool horzFlip, bool vertFlip, bool bodyFlipHorz)
	{
		spriteWidget.spriteName = spriteName;
		bodyRotSprite.spriteName = bodyRotSpriteName;
		SetSpriteFlip(horzFlip, vertFlip, bodyFlipHorz);
	}
	
	public void SetSpriteFlip(bool flipHorz, bool flipVert, bool bodyFlipHorz)
	{
		sprite.localScale = new Vector3(flipHorz ? -1 : 1, flipVert ? -1 : 1, 1);
		
		if(bodyRotSprite != null)
		{
			bodyRotSprite.transform.localScale = new Vector3(bodyFlipHorz ? -1 : 1, 1, 1);
		}
	}

	/// <summary>
	/// A non-natural stance flips the cached horizontal and body flips; the vertical flip stays as
	/// cached.
	/// </summary>
	public void SetStanceIsNatural(bool isNatural)
	{
		SetSpriteFlip(isNatural ? horzFlipCached : !horzFlipCached, vertFlipCached, isNatural ? 
		              bodyFlipHorzCached : !bodyFlipHorzCached);
	}
	
	public void MoveForwardSlot()
	{
		nextSymbolInChainFSM.Fsm.Event("MoveForwardSlot");
	}
	
	public void MoveBackwardSlot()
	{
		nextSymbolInChainFSM.Fsm.Event("MoveBackwardSlot");
	}
	
	public void RefreshSprites()
	{
		// Widgets with no panel are not marked as changed.
		if (spriteWidget.panel != null) 
			spriteWidget.MarkAsChanged();
		
		if (bodyRotSprite.panel != null) 
			bodyRotSprite.MarkAsChanged();
	}
	
	void Start()
	{
		_cachedXScale = spriteWidget.width;
		_cachedYScale = spriteWidget.height;
	}
}

// Stands in for NGUI's (Tasharen) widgets and panels: UIRect, UIWidget, UISprite, UITexture, UILabel,
// UIPanel, UIRoot, UIAtlas and NGUIText. They keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; }
	public void Update() { }
}

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	UIPanel mPanel;

	public virtual Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public int depth { get; set; }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	public UIPanel panel
	{
		get
		{
			if (mPanel != null) return mPanel;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
			}
			return null;
		}
		set { mPanel = value; }
	}

	public virtual void MarkAsChanged() { }
	/// <summary>
	/// MakePixelPerfect does nothing here; NGUI's snaps the widget to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
	string mSpriteName;
	UISpriteData mSprite;

	public UIAtlas atlas { get; set; }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; mSprite = null; } }

	public UISpriteData GetAtlasSprite()
	{
		if (mSprite == null && atlas != null) mSprite = atlas.GetSprite(mSpriteName);
		return mSprite;
	}

	public void SetAtlasSprite(UISpriteData sp)
	{
		mSprite = sp;
		mSpriteName = sp.name;
	}
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = value; } }
	public Vector4 baseClipRegion { get; set; }
	public Vector4 clipRange { get { return baseClipRegion; } set { baseClipRegion = value; } }
	/// <summary>
	/// Read from the clip region, so a panel never given one reports 0; NGUI's reports the screen's
	/// size when unclipped.
	/// </summary>
	public float width { get { return baseClipRegion.z; } }
	public float height { get { return baseClipRegion.w; } }
	public void SetRect(float x, float y, float width, float height) { baseClipRegion = new Vector4(x, y, width, height); }
}

public class UIRoot : MonoBehaviour { public int manualHeight = 720; }

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }

	public BetterList<string> GetListOfSprites(string match)
	{
		BetterList<string> names = new BetterList<string>();
		foreach (UISpriteData s in spriteList)
			if (s.name.Contains(match)) names.Add(s.name);
		return names;
	}
}

public class UISpriteData
{
	public string name;
	public float x, y;
	public int width, height;
}

public static class NGUIText
{
	public static Vector2 CalculatePrintedSize(string text)
	{
		// A fixed 10 units per character and 20 per line, with no font; e.g. "ab\nc" gives (20,
		// 40).
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Math.Max(longest, line.Length);
		return new Vector2(longest * 10f, lines.Length * 20f);
	}
}

using UnityEngine;

/// <summary>
/// Creates a slow pan-and-zoom effect by moving and resizing the atlas rectangles of an image
/// sprite and its blurred twin over time. Each cycle picks random start and end positions and
/// sizes. Near the end of a cycle, a panel with a nextPanel wakes that panel, starts its cycle and
/// fades itself out. When the cycle ends it deactivates itself. A panel without a nextPanel simply
/// starts a new cycle. Timing uses real time, so it keeps moving when the game is paused through
/// timeScale.
/// </summary>
public class KenBurnsPanel : MonoBehaviour {

	public bool isStartingPanel = false;
	public KenBurnsPanel nextPanel;
	
	public UISprite imageSprite;
	public UISprite blurSprite;
	
	public Vector2 atlasStartPos = new Vector2(0,0);
	public Vector2 atlasStartDimension = new Vector2(640,156);
	
	public Vector2 blurAtlasStartPos = new Vector2(0, 0);
	public Vector2 blurAtlasStartDimension = new Vector2(640, 88);
	public float blurAtlasTextureScale = 1;
	
	
	public Vector2 panelSize = new Vector2(640, 156);
	public Vector3 textureSize = new Vector2(895, 341);
	
	private float maxCycleTime = 9;
	private float minCycleTime = 7;
	
	private float _currentCycleTime;
	private float _currentCycleLength;
	
	private Vector2 _currentDimensions
	{
		set 
		{ 
			// Rewrites the sprite's atlas entry so the visible slice of the texture changes size
			// in place.
			UISpriteData atlasSpriteData = imageSprite.GetAtlasSprite();
			atlasSpriteData.width = (int)(value.x);
			atlasSpriteData.height = (int)(value.y);
			imageSprite.SetAtlasSprite(atlasSpriteData);
		}
	}
	
	private Vector2 _currentPosition
	{
		set
		{
			UISpriteData atlasSpriteData = imageSprite.GetAtlasSprite();
			atlasSpriteData.x = value.x;
			atlasSpriteData.y = value.y;
			imageSprite.SetAtlasSprite(atlasSpriteData);
		}
	}
	
	private Vector2 _currentBlurDimensions
	{
		set 
		{ 
			UISpriteData atlasSpriteData = blurSprite.GetAtlasSprite();
			atlasSpriteData.width = (int)(value.x);
			atlasSpriteData.height = (int)(value.y);
			blurSprite.SetAtlasSprite(atlasSpriteData);
		}
	}
	
	private Vector2 _currentBlurPosition
	{
		set
		{
			UISpriteData atlasSpriteData = blurSprite.GetAtlasSprite();
			atlasSpriteData.x = value.x;
			atlasSpriteData.y = value.y;
			blurSprite.SetAtlasSprite(atlasSpriteData);
		}
	}
	
	
	
	
	private Vector2 _startRelativePos;
	private float _startRelativeSize;
	
	private Vector2 _endRelativePos;
	private float _endRelativeSize;
	
	private Vector2 _relativeArea;
	
	private Vector2 _currentRelativePos
	{
		set
		{
			// Turns a relative position into atlas offsets inside the allowed range. The blur
			// slice sits 156 pixels lower in the atlas.
			_currentPosition = new Vector2(	_topLeftPossible.x + (_possibleArea.x * value.x),
												_topLeftPossible.y + (_possibleArea.y * value.y));
			
			_currentBlurPosition = new Vector2(	blurAtlasStartPos.x + (_possibleArea.x * value.x),
												blurAtlasStartPos.y + (_possibleArea.y * value.y) + 156.0f);
		}
	}
	
	private Vector2 _topLeftPossible;
	private Vector2 _bottomRightPossible;
	
	private Vector2 _possibleArea;
	
	private float _lastRealTime;
	private float _timeDelta
	{
		get
		{
			// Reading this property resets the reference time, so a second read in the same frame
			// returns almost zero. Update reads it once per frame.
			float retVal = Time.realtimeSinceStartup - _lastRealTime;
			_lastRealTime = Time.realtimeSinceStartup;
			return retVal;
		}
	}
	
	void OnApplicationPause(bool state)
	{
	}
	
	
	private void BeginNewCycle(){
		// Start and end y are drawn from 2.8 to 3.5, and x is drawn from 0 to 1.
		_startRelativePos = new Vector2(Random.Range(0.0f, 1.0f), Random.Range(2.8f, 3.5f));
		_startRelativeSize = Random.Range(.7f, 1.0f);
		
		_endRelativePos = new Vector2(Random.Range(0.0f, 1.0f), Random.Range(2.8f, 3.5f));
		_endRelativeSize = Random.Range(.7f, 1.0f);
		
		// For example, a start of (0.2, 3.0) at size 0.8 gives (0.16, 2.4), and an end of (0.6,
		// 3.2) at size 1 gives (0.6, 3.2), so the area is (0.44, 0.8).
		_relativeArea = (_endRelativePos * _endRelativeSize) - (_startRelativePos * _startRelativeSize);
		
		_currentCycleTime = 0.0f;
		_currentCycleLength = Random.Range(minCycleTime, maxCycleTime);
		// Stops the first delta of the new cycle from including time spent before it began.
		_lastRealTime = Time.realtimeSinceStartup;
	}
	
	public TweenAlpha _tweenAlpha;
	public TweenAlpha _blurTweenAlpha;
	private bool fadingOut = false;
	
	void Update () {
		_currentCycleTime += _timeDelta;
		// Position advances over twice the cycle length, so only half of _relativeArea is covered
		// when the cycle ends. Size covers its full range. For example, with a length of 8 and a
		// time of 4, position is 0.25 of the way and size is 0.5.
		_currentRelativePos = _startRelativePos + (_relativeArea * (_currentCycleTime / (_currentCycleLength*2.0f)));
		
		float currentRelativeSize = _startRelativeSize + ((_endRelativeSize - _startRelativeSize) * (_currentCycleTime / _currentCycleLength));
		
		_currentDimensions = atlasStartDimension * currentRelativeSize;
		_currentBlurDimensions = blurAtlasStartDimension * currentRelativeSize;
		
		
		// The crossfade starts crossfadeDuration seconds before the end. fadingOut stops it from
		// restarting on later frames.
		if (_currentCycleTime >= _currentCycleLength - crossfadeDuration){
			if (nextPanel != null && !fadingOut){
				nextPanel.gameObject.active = true;
				nextPanel.blurSprite.gameObject.active = true;
				nextPanel.BeginNewCycle();
				// Raising this panel's depth to 1 draws it over the incoming panel while it fades.
				imageSprite.depth = 1;
				blurSprite.depth = 1;
				_tweenAlpha.enabled = true;
				_blurTweenAlpha.enabled = true;
				_tweenAlpha.Play();
				_blurTweenAlpha.Play();
				fadingOut = true;
			}
		}
		
		if (_currentCycleTime >= _currentCycleLength){
			if (nextPanel != null){
				SwitchToNextPanel();
			}else{
				BeginNewCycle();
			}
			
		}
	}
	
	/// <summary>
	/// Puts the depths and tweens back to their starting state and resets the cycle time, so this
	/// panel can be reused when the chain comes back to it.
	/// </summary>
	private void SwitchToNextPanel(){
		
		fadingOut = false;
		nextPanel.gameObject.active = true;
		nextPanel.blurSprite.gameObject.active = true;
		_tweenAlpha.ResetToBeginning();
		_blurTweenAlpha.ResetToBeginning();
		_tweenAlpha.enabled = false;
		_blurTweenAlpha.enabled = false;
		imageSprite.depth = 0;
		blurSprite.depth = 0;
		_currentCycleTime = 0;
		gameObject.active = false;
		blurSprite.gameObject.active = false;
	}
	
	/// <summary>
	/// Seconds of overlap between this panel and the next.
	/// </summary>
	public float crossfadeDuration = 1.0f;
	
	void Start(){
		// Scales the blur rectangle and its offset to match the blur texture's scale.
		blurAtlasStartDimension = new Vector2(blurAtlasStartDimension.x * blurAtlasTextureScale, blurAtlasStartDimension.y * blurAtlasTextureScale);
		blurAtlasStartPos = new Vector2(blurAtlasStartPos.x * blurAtlasTextureScale, blurAtlasStartPos.y * blurAtlasTextureScale);
		if (imageSprite == null){
			imageSprite = GetComponent<UISprite>();
		}
		
		if (_tweenAlpha == null){
			_tweenAlpha = GetComponent<TweenAlpha>();
		}
		
		_blurTweenAlpha = blurSprite.GetComponent<TweenAlpha>();
		
		_topLeftPossible = atlasStartPos;
		// Allowed travel is the texture minus the panel, with 156 more pixels taken off in y. With
		// the default values this is 895 - 640 = 255 across and 341 - 312 = 29 down.
		_bottomRightPossible = new Vector2(_topLeftPossible.x + textureSize.x - panelSize.x,
		                                   _topLeftPossible.y + textureSize.y - (panelSize.y + 156.0f));
		
		_possibleArea = _bottomRightPossible - _topLeftPossible;
		
		
		BeginNewCycle();
		
		// A starting panel rolls a second, fresh cycle. All other panels stay hidden until a
		// previous panel wakes them.
		if (isStartingPanel){
			BeginNewCycle();
		}else{
			gameObject.active = false;
			blurSprite.gameObject.active = false;
		}
	}
	
	void OnEnable(){
		// Drops the time spent while disabled, so the first delta after waking is small.
		_lastRealTime = Time.realtimeSinceStartup;
	}
	
	void OnDisable(){
		// Returns the image to its start position in the atlas while hidden.
		_currentPosition = atlasStartPos;
	}
}

/*
 * Records up to two touches as timestamped crumbs in a 750x1334 reference space and replays them
 * through six AnimationCurves built from the crumbs. Callers store crumbs with StoreCrumbAtTime
 * between StartRecording and StopRecording. During playback, Update evaluates the curves at a
 * looping elapsed time and moves UIManager's replay markers, scaled to the current screen. While
 * recording, the markers follow live touches instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchRecorder : MonoBehaviour {

	[System.Serializable]
	public class TouchesCrumb {
		public float theTime;
		public Vector2 touch1pos;
		public Vector2 touch2pos;
		//0 = no touches down, 1 = touch2 down, 2 = touch1 down, 3 = both touches down
		public byte touchesDown;
		
		public TouchesCrumb(float theTimeIn, Vector2 touch1posIn, Vector2 touch2posIn, byte touchesDownIn) {
			theTime = theTimeIn;
			touch1pos = touch1posIn;
			touch2pos = touch2posIn;
			touchesDown = touchesDownIn;
		}

		/// <summary>
		/// Decodes touchesDown: touch1 is the 2 bit and touch2 the 1 bit; any value above 3 reads
		/// as not down.
		/// </summary>
		public bool touch1Down {
			get { 
				if (touchesDown == 0) return false;
				if (touchesDown == 1) return false;
				if (touchesDown == 2) return true;
				if (touchesDown == 3) return true;
				return false;
			}
		}

		public bool touch2Down {
			get { 
				if (touchesDown == 0) return false;
				if (touchesDown == 1) return true;
				if (touchesDown == 2) return false;
				if (touchesDown == 3) return true;
				return false;
			}
		}
	}

	public List<TouchesCrumb> touchesCrumbs;
	/// <summary>
	/// Kept equal to touchesCrumbs.Count by StartRecording and StoreCrumbAtTime;
	/// BuildAnimationCurves reads only the first crumbsCount crumbs.
	/// </summary>
	public int crumbsCount;
	
	public float minCrumbInterval;

	public bool useTimes = true;
	
	private bool _playing;
	private bool _recording;
	
	private float _playStartTime;
	
	/// <summary>
	/// Last known reference-space position of finger 0 and finger 1. A lifted finger keeps its old
	/// position in later crumbs, so its position curves hold still while its alpha curve drops to
	/// 0.
	/// </summary>
	private List<Vector2> touchesTemp;
	
	private AnimationCurve _xTouch1PosCurve = new AnimationCurve();
	private AnimationCurve _yTouch1PosCurve = new AnimationCurve();
	private AnimationCurve _alpha1Curve = new AnimationCurve();
	private AnimationCurve _xTouch2PosCurve = new AnimationCurve();
	private AnimationCurve _yTouch2PosCurve = new AnimationCurve();
	private AnimationCurve _alpha2Curve = new AnimationCurve();
	
	
	void Awake() {
		// Two slots, so fingerId 0 and 1 can index directly.
		touchesTemp = new List<Vector2>();
		touchesTemp.Add(Vector2.zero);
		touchesTemp.Add(Vector2.zero);
	}
	
	public void StartRecording() {
		_recording = true;
		touchesCrumbs.Clear();
		crumbsCount = 0;
	}
	
	public void StopRecording() {
		_recording = false;
		// With one crumb or none, the previous curves are kept.
		if (touchesCrumbs.Count > 1) BuildAnimationCurves();
	}
	public void PlayReplay() {
		// Curves are rebuilt here too, and Update is called at once so the markers are placed at
		// run time 0 before the next frame.
		BuildAnimationCurves();
		
		_playStartTime = Time.time;
		_playing = true;
		Update();
	}
	
	public void PauseReplay() {
		_playing = false;
	}

	public void UnPauseReplay() {
		_playing = true;
	}
	
	public void StopReplay() {
		_playing = false;
	}
	
	
	
	public void BuildAnimationCurves() {
		_xTouch1PosCurve = new AnimationCurve();
		_yTouch1PosCurve = new AnimationCurve();
		_alpha1Curve = new AnimationCurve();
		_xTouch2PosCurve = new AnimationCurve();
		_yTouch2PosCurve = new AnimationCurve();
		_alpha2Curve = new AnimationCurve();
			
		_xTouch1PosCurve.postWrapMode = _yTouch1PosCurve.postWrapMode = _xTouch2PosCurve.postWrapMode = _yTouch2PosCurve.postWrapMode = WrapMode.Clamp;
		// AddKey skips a key whose time already exists, so two crumbs stored at the same time keep
		// only the first.
		for (int i = 0; i < crumbsCount; i++) {
			_xTouch1PosCurve.AddKey(touchesCrumbs[i].theTime, touchesCrumbs[i].touch1pos.x);
			_yTouch1PosCurve.AddKey(touchesCrumbs[i].theTime, touchesCrumbs[i].touch1pos.y);
			_alpha1Curve.AddKey(touchesCrumbs[i].theTime, touchesCrumbs[i].touch1Down ? 1 : 0);
			_xTouch2PosCurve.AddKey(touchesCrumbs[i].theTime, touchesCrumbs[i].touch2pos.x);
			_yTouch2PosCurve.AddKey(touchesCrumbs[i].theTime, touchesCrumbs[i].touch2pos.y);
			_alpha2Curve.AddKey(touchesCrumbs[i].theTime, touchesCrumbs[i].touch2Down ? 1 : 0);	
		}
	}
	
	private List<Touch3D> theTouches {
		 get { return InputTouch3Ds.Instance.touches3D; }
	}
	
	/// <summary>
	/// Finger ids above 1 are ignored, which also keeps the touchesTemp index in range.
	/// Proportional positions are scaled to the 750x1334 reference; e.g. (0.5, 0.25) becomes (375,
	/// 333.5).
	/// </summary>
	public void StoreCrumbAtTime(float time) {
	    
		bool touch1down = false;
		bool touch2down = false;

	    if (theTouches.Count > 0 && theTouches[0] != null && theTouches[0].fingerId < 2) {
	    	Vector2 tpos = new Vector2(theTouches[0].proportionalPosition.x*750, theTouches[0].proportionalPosition.y * 1334);
	    	touchesTemp[theTouches[0].fingerId] = tpos;
	    	if (theTouches[0].fingerId == 0) touch1down = true;
	    	if (theTouches[0].fingerId == 1) touch2down = true;
	    }
	    
	    if (theTouches.Count > 1 && theTouches[1] != null && theTouches[1].fingerId < 2) {
	    	Vector2 tpos2 = new Vector2(theTouches[1].proportionalPosition.x*750, theTouches[1].proportionalPosition.y * 1334);
	    	touchesTemp[theTouches[1].fingerId] = tpos2;
		    if (theTouches[1].fingerId == 0) touch1down = true;
		    if (theTouches[1].fingerId == 1) touch2down = true;
	    }
	    
	    byte touchesDown = 0;
	    
	    
	    // With neither finger down, touchesDown stays 0.
	    if (!touch1down && touch2down) touchesDown = 1;
	    if (touch1down && !touch2down) touchesDown = 2;
	    if (touch1down && touch2down) touchesDown = 3;
	    
	    touchesCrumbs.Add(new TouchesCrumb(time, touchesTemp[0], touchesTemp[1], touchesDown));
	    crumbsCount++;
	}
	
		
	private Camera UICamera {
		get { return UIManager.Instance.uiCameraCamera; }
	}
	
	void SetReplayTouchesToCrumb(float runTime) {
		
		Vector2 touch1RefPos = new Vector2(_xTouch1PosCurve.Evaluate(runTime), _yTouch1PosCurve.Evaluate(runTime));
		Vector2 touch1ScreenPos = ConvertFromiPhone6RefSize(touch1RefPos);
        // Depth is the near clip plane, so each marker sits on the UI camera's near plane.
        UIManager.Instance.replayTouches[0].position = UICamera.ScreenToWorldPoint(new Vector3(touch1ScreenPos.x, touch1ScreenPos.y, UICamera.nearClipPlane));
        
        Vector2 touch2RefPos = new Vector2(_xTouch2PosCurve.Evaluate(runTime), _yTouch2PosCurve.Evaluate(runTime));
		Vector2 touch2ScreenPos = ConvertFromiPhone6RefSize(touch2RefPos);
        UIManager.Instance.replayTouches[1].position = UICamera.ScreenToWorldPoint(new Vector3(touch2ScreenPos.x, touch2ScreenPos.y, UICamera.nearClipPlane));
        
        // The alpha curves interpolate between 0 and 1 keys, so the threshold picks where along a
        // press or release the marker switches between touchRecorderAlpha and invisible.
        UIManager.Instance.replayTouchMats[0].SetColor("_TintColor", new Color(1,1,1, _alpha1Curve.Evaluate(runTime) > UIManager.Instance.touchRecorderAlphaThresh ? UIManager.Instance.touchRecorderAlpha : 0));
        UIManager.Instance.replayTouchMats[1].SetColor("_TintColor", new Color(1,1,1, _alpha2Curve.Evaluate(runTime) > UIManager.Instance.touchRecorderAlphaThresh ? UIManager.Instance.touchRecorderAlpha : 0));
	}
	
	
	/// <summary>
	/// During recording the markers mirror live touches at full opacity and hide any slot with no
	/// matching finger.
	/// </summary>
	void SetReplayTouchesToTouchPositions() {

		if (theTouches.Count > 0 && theTouches[0] != null && theTouches[0].fingerId < 2) {
			Vector2 tempVect = new Vector2(theTouches[0].proportionalPosition.x*750, theTouches[0].proportionalPosition.y * 1334);
			Vector2 converted = ConvertFromiPhone6RefSize(tempVect );
	        UIManager.Instance.replayTouches[0].position = UICamera.ScreenToWorldPoint(new Vector3(converted.x, converted.y, UICamera.nearClipPlane));
	        UIManager.Instance.replayTouchMats[0].SetColor("_TintColor", new Color(1,1,1,1));
		}else{
		  UIManager.Instance.replayTouchMats[0].SetColor("_TintColor", new Color(1,1,1,0));
		}
        
		if (theTouches.Count > 1 && theTouches[1] != null && theTouches[1].fingerId < 2) {
			Vector2 tempVect = new Vector2(theTouches[1].proportionalPosition.x*750, theTouches[1].proportionalPosition.y * 1334);
			Vector2 converted = ConvertFromiPhone6RefSize(tempVect );
	        UIManager.Instance.replayTouches[1].position = UICamera.ScreenToWorldPoint(new Vector3(converted.x, converted.y, UICamera.nearClipPlane));
	        UIManager.Instance.replayTouchMats[1].SetColor("_TintColor", new Color(1,1,1,1));
	        
		}else{
	        UIManager.Instance.replayTouchMats[1].SetColor("_TintColor", new Color(1,1,1,0));
		}	
	}
	
	
	Vector2 ConvertFromiPhone6RefSize(Vector2 vect) {
		// E.g. reference x 375 on a 1080-wide screen gives 540.
		Vector2 newVect = new Vector2((vect.x * Screen.width/750),  (vect.y * Screen.height/1334));
		return newVect;
	}
	
	public float runTimeLength {
		get {
			// Time of the last crumb, or 1 with none. This assumes crumbs were stored in ascending
			// time measured from the start of the recording, since replay time starts at 0.
			return touchesCrumbs.Count > 0 ? touchesCrumbs[touchesCrumbs.Count-1].theTime : 1;
		}
	}
	public void Update() {
		if (_playing) {
			float runTime = Time.time - _playStartTime;
			// Once the end is passed the start is reset, so the next frame restarts at 0. This
			// frame still evaluates just past the end, where the clamped position curves hold
			// their last key.
			if (runTime > runTimeLength) _playStartTime = Time.time;
			SetReplayTouchesToCrumb(runTime);
		}
		if (_recording) {
			SetReplayTouchesToTouchPositions();
		}
	}
}

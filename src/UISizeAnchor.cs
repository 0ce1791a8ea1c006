/*
 * Sizes and places the attached sprite, panel, table padding, box collider, position tween and
 * transform as fractions of QualityManager's screen size. Each public Vector2 holds per-axis
 * fractions. A zero component keeps that axis as it is; any other value becomes the screen width
 * (x) or height (y) times the fraction. Start can then snap the object below a target sprite and
 * derive the collider height from its width.
 */
using UnityEngine;

public class UISizeAnchor : MonoBehaviour {

    public bool doLog = false;

    UIBasicSprite _theSprite;
    UIPanel _thePanel;
    UITable _theTable;
    BoxCollider _theBoxCollider;
    TweenPosition _thePosTweener;

    public Vector2 localPos;
    public Vector2 spriteProp;
    public Vector2 panelProp;
    public Vector2 panelPos;
    public Vector2 tablePadding;
    public Vector2 boxColliderProp;
    public Vector2 boxColliderPos;
    public Vector2 tweenPosFromPos;
    public Vector2 tweenPosToPos;

    public UISprite spriteTarget;
    public float keepColliderRatio = 0;

    private QualityManager qualManager {
        get {return QualityManager.Instance;}
    }

	// Use this for initialization
	void Awake () {

        _theSprite = GetComponent<UIBasicSprite>();
        if(doLog) Debug.LogError("about to log");
        if(_theSprite != null) {
            // With newScreenWidth 1280 and spriteProp.x 0.5, the width becomes 640, and the int
            // cast drops any fractional pixel.
            if(spriteProp.x != 0) _theSprite.width = (int)(qualManager.newScreenWidth * spriteProp.x);
            if(spriteProp.y != 0) _theSprite.height = (int)(qualManager.newScreenHeight * spriteProp.y);
            _theSprite.Update();
        }

        _thePanel = GetComponent<UIPanel>();
        // A zero keeps the panel's current clip-region offset or its current width or height for
        // that argument.
        if(_thePanel != null) _thePanel.SetRect( (panelPos.x == 0 ? _thePanel.baseClipRegion.x : qualManager.newScreenWidth * panelPos.x), 
                                                 (panelPos.y == 0 ? _thePanel.baseClipRegion.y : qualManager.newScreenHeight * panelPos.y), 
                                                 (panelProp.x == 0 ? _thePanel.width : qualManager.newScreenWidth * panelProp.x), 
                                                 (panelProp.y == 0 ? _thePanel.height : qualManager.newScreenHeight * panelProp.y) );

        _theTable = GetComponent<UITable>();
        if(_theTable != null) _theTable.padding = new Vector2( (tablePadding.x == 0 ? _theTable.padding.x : qualManager.newScreenWidth * tablePadding.x), 
                                                               (tablePadding.y == 0 ? _theTable.padding.y : qualManager.newScreenHeight * tablePadding.y) );

        _theBoxCollider = GetComponent<BoxCollider>();
        // The size is built as a Vector2, so converting it to the collider's Vector3 size sets z
        // to 0.
        if(_theBoxCollider != null) _theBoxCollider.size = new Vector2((boxColliderProp.x == 0 ? _theBoxCollider.size.x : qualManager.newScreenWidth * boxColliderProp.x), (boxColliderProp.y == 0 ? _theBoxCollider.size.y : qualManager.newScreenHeight * boxColliderProp.y) );

        if(_theBoxCollider != null)
            _theBoxCollider.center = new Vector3(boxColliderPos.x == 0 ? _theBoxCollider.center.x : qualManager.newScreenWidth * boxColliderPos.x, (boxColliderPos.y == 0 ? _theBoxCollider.center.y : qualManager.newScreenHeight * boxColliderPos.y), _theBoxCollider.center.z);

        _thePosTweener = GetComponent<TweenPosition>();
        if(_thePosTweener != null) _thePosTweener.from = new Vector3((tweenPosFromPos.x == 0 ? _thePosTweener.from.x : qualManager.newScreenWidth * tweenPosFromPos.x), (tweenPosFromPos.y == 0 ? _thePosTweener.from.y : qualManager.newScreenHeight * tweenPosFromPos.y), _thePosTweener.from.z);
        if(_thePosTweener != null) _thePosTweener.to = new Vector3((tweenPosToPos.x == 0 ? _thePosTweener.to.x : qualManager.newScreenWidth * tweenPosToPos.x), (tweenPosToPos.y == 0 ? _thePosTweener.to.y : qualManager.newScreenHeight * tweenPosToPos.y), _thePosTweener.to.z);

        // The same zero-keeps rule applies to the local offset, and Start may later replace y when
        // spriteTarget is set.
        transform.localPosition = new Vector3(localPos.x == 0 ? transform.localPosition.x : qualManager.newScreenWidth * localPos.x, (localPos.y == 0 ? transform.localPosition.y : qualManager.newScreenHeight * localPos.y), transform.localPosition.z);
	}

    void Start(){
        if(spriteTarget!=null){
            // Puts this object's y at the target's y minus the target's localSize.y.
            transform.localPosition = new Vector3(transform.localPosition.x, spriteTarget.transform.localPosition.y - spriteTarget.localSize.y, transform.localPosition.z);
        }
        // This runs in Start, after the Awake scaling, so the width used here is already
        // screen-scaled. Any non-zero keepColliderRatio turns it on, and its value is not read
        // otherwise.
        if(_theBoxCollider != null && keepColliderRatio != 0) {
            // A width of 800 gives 800 / 4.102564 ≈ 195, plus 90, which is about 285.
            float boxColliderYSize = (_theBoxCollider.size.x / 4.102564f) + 90;
            _theBoxCollider.size = new Vector2(_theBoxCollider.size.x, boxColliderYSize);
            // Centring at minus half the height puts the collider's top edge at y 0, so it extends
            // downward from the origin.
            _theBoxCollider.center = new Vector3(_theBoxCollider.center.x, -boxColliderYSize / 2, _theBoxCollider.center.z);
        }
    }

}

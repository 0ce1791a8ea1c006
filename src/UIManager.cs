using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    public ChallengesManager M12Manager;
    public UIM20MenuManager M20Manager;
    public Transform uiRoot;
    public Camera uiCameraCamera;
    public bool UICameraEnabled { get; set; }
    public UIPanel blurPanel;                    // any Component (inferred)
    public bool isLeavingShowroom;
    public TweenAlpha loadingOverlayAlphaTween;  // any Component on a UIPanel GameObject (inferred)
    public UITexture loadingOverlayTargetTex;
    public UITexture loadingUnderlayTargetTex;
    public Transform[] replayTouches;
    public Material[] replayTouchMats;
    public float touchRecorderAlpha;
    public float touchRecorderAlphaThresh;
    public float shoeOffset;
    public void Initialize() { }
    public void InitSpotsScreen() { }
    public void SetFirstMenuTab() { }
    public void OnCloseMenuPushed() { }
    public void TryCloseMenuAfterLeaveShowroom() { }
    public void BlurPanelSetActive(bool active) { }
    public void RefreshBlurUnderlay() { }
    public void SetUnderlayTexture(Texture2D tex) { }
    public void SetLoadingPercentage(float percent, bool b) { }   // called with (0f,false) and (int num4,true)
    public void FadeLoadingOverlay(bool fadeIn) { }
    public void FadeLoadingUnderlay(bool fadeIn) { }
    public void FadeLoadingUnderlayOutWithDelay(float delay) { }
    public void FadeLoadingText(bool fadeIn) { }
    public void FadeInLoadingTextWithDelay() { }
    public void SetPlayerCurrency() { }
    public void SetPlayerEloRank() { }
    public void RefreshWhichFriendsAreInGames() { }
    public void EndPassNPlayMatch() { }
    public void ClearDisplay() { }
    public void ClearRunBrowserDisplay() { }
    public void NewDisplayItem(string counter, string mainLabel, string cleanness, bool expires = false, bool b = false) { }   // called with 3, 4 and 5 args
    public void NewRunBrowserDisplayItem(string counter, string mainLabel, string cleanness, bool expires) { }
    public void SetPreviousDisplayItem(string counter, string mainLabel, string cleanness) { }
}

using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    public Camera mainCamera;
    public Transform mainCameraTransform;
    public Transform boardTransform;
    public Transform trickTutAnimationsCharNode;
    public Transform trickTutAnimationsCamNode;
    public Transform stackedTutAnim;
    public Transform trickTutAnimsCam;
    public Transform trickTutAnimsBoard;
    public float bodySpinCatchDamp;
    public bool isNatural;
    public bool usePow;
    public bool gameTouchesActive;
    public string stanceString;
    public void Initialize() { }
    public void InitCharacter() { }
    public void StoreLoadingScreenSnapshot() { }
    public void RefreshBlur() { }
}

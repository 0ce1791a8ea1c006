/*
 * Stores a DOTween Tweener in a public field on a GameObject. This component does nothing else
 * with it.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenHolder : MonoBehaviour {

	public Tweener theTween;

}

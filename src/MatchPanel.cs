/*
 * Base panel type; its match getter returns null and its setter discards the value.
 */
using UnityEngine;

public class MatchPanel : MonoBehaviour {
	public virtual Match match {
		get {
			return null;
		}
		set {
		}
	}
}

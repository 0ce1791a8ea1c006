/*
 * Runs its onPress delegates when an enabled button goes down, not when it is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonTouchDown : UIButton {
   
	public List<EventDelegate> onPress = new List<EventDelegate>();
	void OnPress(bool isDown) {
        if (isDown && isEnabled) {
			EventDelegate.Execute(onPress);
		}
    }
}

using UnityEngine;

/// <summary>
/// Controls activating playmaker FSMs on defined events
/// </summary>
public class MainMenuButton : MonoBehaviour
{
	
	public PlayMakerFSM targetFSM;
		
	private Vector2 downPos;
	private Vector2 deltaPos;
	private bool holding;
	
	//! Finds the target FSM, disables itself if none is found
	private void OnEnable()
	{
		if(this.targetFSM == null)//user not assign any target fsm means this button is used as a standalone
		{
			this.targetFSM = this.GetComponent<PlayMakerFSM>();
		}
		if(this.targetFSM == null)
		{
			this.enabled = false;
			Debug.LogWarning("No FSM Target assigned. Disabled");
			return;
		}
	}
	
	//! Forwards the NGUI event
	/** It uses the converted enum value to map to "send event something" in playmaker */
	private void ForwardNGUIEvent(NGuiPlayMakerEventsEnum nguiEvent)
	{
		// Events are dropped while this component is disabled or has no FSM.
		if(!this.enabled || this.targetFSM == null)
		{
			return;
		}
		
		this.targetFSM.SendEvent(NGuiPlayMakerEvents.GetFsmEventEnumValue(nguiEvent));
	}
	
	private void OnPress(bool isDown)
	{
		if(isDown)
		{
			// Reads the first touch when there is one; a mouse press has none and keeps the last positions.
			if(Input.touchCount > 0) downPos = Input.touches[0].position;
			holding = true;
			Debug.LogError("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx down "+ downPos);	
		}
		else
		{
			holding = false;	
			if(Input.touchCount > 0) deltaPos = Input.touches[0].position - downPos;
			Debug.LogError("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx up "+ (downPos + deltaPos));	
		}
	}
	
	private void OnClick()
	{
		Debug.LogError("click:"+ deltaPos +" "+ (Input.touchCount > 0 ? Input.touches[0].deltaPosition : Vector2.zero));	
	}
	
	private void Update()
	{
		// Logs the first touch every frame while any touch is down.
		if(Input.touches.Length > 0)Debug.Log(Input.touches[0].position +" " + Input.touches[0].deltaPosition);
	}
}

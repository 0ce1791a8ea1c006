using UnityEngine;

/// <summary>
/// Delays an NGUI click, press or release and then forwards it to another object. Any of the three
/// events starts or restarts the timer. Update compares it in real time against delay, so
/// Time.timeScale has no effect. The message it sends is chosen by triggerType, not by the event
/// that started the wait.
/// </summary>
public class DelayedNGUIAction : MonoBehaviour {
	
	public enum Trigger{
		OnClick,
		OnPress,
		OnRelease
	};
	
	public Trigger triggerType = Trigger.OnClick;
	public GameObject target;
	public float delay;
	
	private bool _waitStarted;
	private float timeWaitStarted;
	
	void OnClick(){
		StartWait();
	}
	void OnPress(){
		StartWait();
	}
	void OnRelease(){
		StartWait();
	}
	
	void StartWait(){
		_waitStarted = true;
		timeWaitStarted = Time.realtimeSinceStartup;
	}
	
		
	float timeSinceWaitStarted{
		get{return Time.realtimeSinceStartup - timeWaitStarted;}
	}
	
	void Update () {
		if (_waitStarted){
			if (timeSinceWaitStarted >= delay){
				// _waitStarted stays true until DoAction runs and clears it.
				Invoke("DoAction", 0);
			}
		}
	}
	
	void DoAction(){
		_waitStarted = false;
		switch (triggerType){
			case Trigger.OnClick:
				target.SendMessage("OnClick");
				break;
			case Trigger.OnPress:
				target.SendMessage("OnPress");
				break;
			case Trigger.OnRelease:
				target.SendMessage("OnRelease");
				break;
		}
	}
}

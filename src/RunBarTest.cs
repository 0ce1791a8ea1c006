/*
 * Drives one run bar in a run browser, holding a Run and a category of save slot, public run or
 * friend run. The bar slides through its TweenPosition between y 0 (raised) and y -50 (lowered)
 * and is dimmed when its run has been beaten. Activating a bar marks the run active, enters the
 * run browser, stores the slot on the M50 manager, raises the bar and starts the replay.
 * Deactivating it stops any playing replay, plays the tween backwards and disables the main
 * camera. Each frame, a hovered bar becomes the manager's current bar.
 */
using UnityEngine;


public class RunBarTest : MonoBehaviour {

	public UISprite runBarSprite;
	public RunCategory runCategoryEnum;
	public string runCategory;
	
	public Color _runColor;

	public int userRunSaveSlot;

	public TweenPosition tweenPos;

	public Run _run;

	public UIM50Manager M50Manager;

	public enum RunCategory
	{
		saveSlot,
		publicRun,
		friendRun
	};
	

	public bool isSaveSlot{get{return runCategoryEnum == RunCategory.saveSlot;}}

	public bool isPublicRun{get{return runCategoryEnum == RunCategory.publicRun;}}

	public bool isFriendsRun{get{return runCategoryEnum == RunCategory.friendRun;}}


	public Color runColor
	{
		get{return _runColor;}
		set{_runColor = value;}
	}

	public Run run
	{
		get{return _run;}
		// Assigning a run immediately restyles the bar, and RefreshBeatenUI reads _run, so the
		// value must not be null.
		set{_run = value;
			RefreshBeatenUI();

		}
	}

	public bool isRunNullOrEmpty
	{
		get
		{
			if(_run == null) return true;
	
			return _run.isNullOrEmpty;
		}
	}

	public void RefreshBeatenUI ()
	{
		if(_run.hasBeenBeaten)
		{
			// Beaten runs are dimmed to 40% alpha. The other branch sets full alpha, so a bar that
			// was dimmed for an earlier run shows an unbeaten one undimmed.
			runBarSprite.color = new Color(runBarSprite.color.r,runBarSprite.color.g,runBarSprite.color.b,0.4f);
		}
		else
		{
			runBarSprite.color = new Color(runBarSprite.color.r,runBarSprite.color.g,runBarSprite.color.b,1f);
		}
	}
	

	public void ActivateRunAndBar()
	{
		if(!isRunNullOrEmpty)
		{
		    _run.active = true;
		
		    GameManager.Instance.TryEnterRunBrowser();
        }
        // The slot is recorded even when the run is empty, so selecting an empty save slot still
        // moves the manager's position.
        M50Manager.currentRunPos = userRunSaveSlot;
        SetActiveButHigh();
		
		// The replay starts only after the bar has been raised.
		if(!isRunNullOrEmpty)
		    RunManager.Instance.RunBrowserReplayStart();

        if(isSaveSlot)
            EventManager.OnUserRunSlotSelected();
	}

	public void SetActiveButHigh()
	{
		M50Manager.isTouchingARunBar = true;

		// Only the y target changes, and Play(true) runs the tween forward toward that target.
		tweenPos.to = new Vector3(tweenPos.to.x,0f,tweenPos.to.z);

		tweenPos.Play(true);
	}

	public void SetActiveButLow()
	{
		tweenPos.to = new Vector3(tweenPos.to.x,-50f,tweenPos.to.z);

		tweenPos.Play(true);
	}

	public void DeactivateRunAndBar()
	{
		if(!isRunNullOrEmpty)
		{
			if(_run.isReplayPlaying)
			{
				_run.StopRunBrowserReplay();		
			}
			
			
			if(_run != null)
				_run.active = false;
        }


        // Play(false) runs the tween backwards toward its start position.
        tweenPos.Play(false);
		
        PlayerController.Instance.mainCameraTransform.GetComponent<Camera>().enabled = false;
	}

	public void PauseReplay()
	{
		_run.PauseReplay();
	}

	public void UnPauseReplay()
	{
		_run.UnPauseReplay();
	}

	// Update is called once per frame
	void Update () {

		//hovered object has affect by the collider
		if(UICamera.hoveredObject != null && UICamera.hoveredObject == gameObject)
		{
            M50Manager.currentRunBar = this;

            if(Input.touchCount > 0)
            {
			    SetActiveButHigh();
            }
		}
		
	}

    void Awake()
    {
        // Overwrites any TweenPosition assigned in the inspector with the one on this object.
        tweenPos = GetComponent<TweenPosition>();
    }
}

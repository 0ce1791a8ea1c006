/*
 * Relays gameplay events into a PlayMaker FSM that runs a pass-and-play match, where one player
 * sets a run and another copies it. Combo results drive the setting phase, while run-complete and
 * stack events drive the copying phase. Subscriptions are added by explicit calls and removed
 * together by UnSubscribeAllEvents, which OnDisable also calls. Start, end and phase changes are
 * sent to the FSM as named events, which must match the FSM's event names.
 */
using UnityEngine;

public class PassNPlayManager : MonoBehaviour
{
	public PlayMakerFSM passNPlayFSM;

	public UITable table;

	public void SubscribeComboEvents()
	{
		EventManager.onComboCompleteE += OnComboComplete;
	}

	public void UnSubscribeComboEvents()
	{
		EventManager.onComboCompleteE -= OnComboComplete;
	}

	private void OnComboComplete(bool didSucceed)
	{
		if (didSucceed)
		{
			passNPlayFSM.Fsm.Event("OnSetRunSucceed");
		}
		else
		{
			passNPlayFSM.Fsm.Event("OnSetRunFail");
		}
	}

	public void StartPassNPlayGame()
	{
		passNPlayFSM.Fsm.Event("OnStartPassNPlayGame");
		ResetTablePositions();
	}

	/// <summary>
	/// Turning the FSM component off and on in the same call makes its disable and enable handling
	/// run back to back.
	/// </summary>
	public void EndPassNPlayGame()
	{
		UIManager.Instance.EndPassNPlayMatch();
		ResetTablePositions();
		passNPlayFSM.enabled = false;
		passNPlayFSM.enabled = true;
	}

	public void PassNPlayBeginSetRun()
	{
		passNPlayFSM.Fsm.Event("OnPassNPlaySetRun");
	}

	/// <summary>
	/// Every call adds another handler to the set run's completion event. Call UnSubscribeAllEvents
	/// before the next copy phase, or the copy result is sent to the FSM more than once.
	/// </summary>
	public void PassNPlayBeginCopyRun()
	{
		RunManager.Instance.passNPlaySetRun.onRunCompleteE += OnRunComplete;
		passNPlayFSM.Fsm.Event("OnPassNPlayCopyRun");
	}

	public void SubscribeForPNPStackEvent()
	{
		EventManager.onStackE += OnStackEvent;
	}

	/// <summary>
	/// Any stack event fails the copy run, whatever the flag says.
	/// </summary>
	private void OnStackEvent(bool didSucceed)
	{
		passNPlayFSM.Fsm.Event("OnCopyRunFail");
	}

	public void UnSubscribeAllEvents()
	{
		EventManager.onStackE -= OnStackEvent;
		UnSubscribeComboEvents();
		// Checks for a null RunManager or set run, because this also runs from OnDisable, when
		// they may already be gone.
		if (RunManager.Instance != null && RunManager.Instance.passNPlaySetRun != null)
		{
			RunManager.Instance.passNPlaySetRun.onRunCompleteE -= OnRunComplete;
		}
	}

	public void ResetTablePositions()
	{
		table.repositionNow = true;
	}

	private void OnRunComplete(bool didSucceed)
	{
		if (didSucceed)
		{
			passNPlayFSM.Fsm.Event("OnCopyRunSucceed");
		}
		else
		{
			passNPlayFSM.Fsm.Event("OnCopyRunFail");
		}
	}

	private void OnDisable()
	{
		UnSubscribeAllEvents();
	}
}

// Stands in for PlayMaker's PlayMakerFSM component. FSM graphs are engine content and are not rebuilt: the
// component's Fsm records and logs the events sent to it and holds its named variables.
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
    Fsm fsm;

    /// <summary>A copy made by Instantiate gets its own Fsm, starting from the original's variables.</summary>
    public Fsm Fsm
    {
        get
        {
            if (fsm == null || fsm.owner != this)
                fsm = new Fsm(this, fsm == null ? new FsmVariables() : fsm.Variables.Copy());
            return fsm;
        }
    }

    public FsmVariables FsmVariables { get { return Fsm.Variables; } }

    public void SendEvent(string eventName) { Fsm.Event(eventName); }
}

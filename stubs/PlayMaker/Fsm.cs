// Stands in for PlayMaker's Fsm and FsmVariables (namespace HutongGames.PlayMaker). No graph runs: Event records
// the event (lastEvent, events) and logs it; variables are created by name on first use.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class Fsm
    {
        internal readonly PlayMakerFSM owner;
        internal readonly FsmVariables Variables;
        public string lastEvent;
        public List<string> events = new List<string>();

        internal Fsm(PlayMakerFSM owner, FsmVariables variables)
        {
            this.owner = owner;
            Variables = variables;
        }

        public void Event(string fsmEventName)
        {
            lastEvent = fsmEventName;
            events.Add(fsmEventName);
            Debug.Log("FSM " + owner.name + ": event " + fsmEventName);
        }
    }

    public class FsmVariables
    {
        /// <summary>
        /// ResetGlobals replaces this instance, so an FsmVariables taken from GlobalVariables
        /// before a reset still holds the old variables.
        /// </summary>
        static FsmVariables globalVariables = new FsmVariables();
        readonly Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

        public static FsmVariables GlobalVariables { get { return globalVariables; } }

        /// <summary>Not a PlayMaker API: forgets the global variables. Hosts call it when they reset.</summary>
        public static void ResetGlobals() { globalVariables = new FsmVariables(); }

        T Get<T>(string name) where T : NamedVariable, new()
        {
            NamedVariable variable;
            if (!variables.TryGetValue(name, out variable) || !(variable is T))
                variables[name] = variable = new T();
            return (T)variable;
        }

        internal FsmVariables Copy()
        {
            FsmVariables copy = new FsmVariables();
            foreach (KeyValuePair<string, NamedVariable> pair in variables)
                copy.variables[pair.Key] = pair.Value.Copy();
            return copy;
        }

        public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
        public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
        public FsmGameObject GetFsmGameObject(string name) { return Get<FsmGameObject>(name); }
        public FsmVector3 GetFsmVector3(string name) { return Get<FsmVector3>(name); }
    }

    public abstract class NamedVariable
    {
        internal NamedVariable Copy() { return (NamedVariable)MemberwiseClone(); }
    }
    public class FsmInt : NamedVariable { public int Value { get; set; } }
    public class FsmBool : NamedVariable { public bool Value { get; set; } }
    public class FsmGameObject : NamedVariable { public GameObject Value { get; set; } }
    public class FsmVector3 : NamedVariable { public Vector3 Value { get; set; } }
}

using UnityEngine;

public class FindRail : MonoBehaviour {

	/// <summary>
	/// Copies the rail referenced by the RailPointer on the Environment-tagged object into this
	/// object's PlayMaker variable "theRail". It skips the write when either the pointer or the
	/// rail is missing.
	/// </summary>
	public void FindTheRail(){	
		RailPointer theRailPointer = GameObject.FindWithTag("Environment").GetComponent<RailPointer>();
		if (theRailPointer != null){
			GameObject theRail = theRailPointer.theRail;
			
			if (theRail != null){
				// Set theRail stored in this playmakers variable
				GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("theRail").Value = theRail;
			}
		}
	}
}

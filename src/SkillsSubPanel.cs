/*
 * Hides every object in skillPanels on Start, and ExpandPanel shows them again. OnClick does
 * nothing.
 */
using UnityEngine;

public class SkillsSubPanel : MonoBehaviour {

	public GameObject [] skillPanels;
	
	public void OnClick(){
	}
	
	void Start () {
		UnExpandPanel();
	}
	
	void ExpandPanel(){
		foreach(GameObject panel in skillPanels){
			panel.SetActive(true);
		}
	}
	
	void UnExpandPanel(){
		foreach(GameObject panel in skillPanels){
			panel.SetActive(false);
		}
	}
}

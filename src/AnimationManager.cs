/*
 * Keeps a static reference to the first instance that wakes. On each frame the space key goes
 * down, it logs and fires the flip trigger on the assigned Animator.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {

	public Animator anim;


	private static AnimationManager _instance = null;
		public static AnimationManager Instance {
				get { 
						return _instance;
				}
		}
		
		public Transform leftShoeMesh;
		public Transform rightShoeMesh;
		
		public void StartJumpAnim()
		{

		}
		
		/// <summary>
		/// Hashing the trigger name once lets Update pass an int instead of the string.
		/// </summary>
		int flipHash = Animator.StringToHash("flipTrigger");
		// Update is called once per frame
		void Update () {
			if(Input.GetKeyDown(KeyCode.Space)){
				
				Debug.Log("should flip");
				
				anim.SetTrigger(flipHash);
			}	
			}

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
}

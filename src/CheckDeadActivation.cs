/*
 * Watches CheckList and, once every listed object is inactive, sends Message to this object's
 * State_Controller and disables itself.
 */
using UnityEngine;
using Drakkar;

public class CheckDeadActivation : MonoBehaviour {
	
	public string Message = "on";
	public GameObject[] CheckList;
	
	private State_Controller sc;
	
	#region Variables
	
	private bool skipframe;
	private int numDead;
	private int i;
	
	#endregion
	
	void Awake() {
		sc = GetComponent<State_Controller>();
		numDead = CheckList.Length;
	}
	
	void OnEnable() {
	}
	
	/// <summary>
	/// The check runs only on every other frame: skipframe starts false and flips each Update, so
	/// the first frame is skipped. i counts inactive entries, and with three entries it must reach
	/// numDead, which is 3.
	/// </summary>
	void Update() {
		if(skipframe) {
			i = 0;
			
			foreach(GameObject g in CheckList) {
				i += g.activeInHierarchy ? 0 : 1;
			}
			
			if(i >= numDead) {
				sc.Get_Msg(Message, sc);
				enabled = false;
			}
		}
		
		skipframe = !skipframe;
	}
	
	void OnDrawGizmos() {
	
		foreach(GameObject g in CheckList) {
			Gizmos.color = Color.cyan;
			Gizmos.DrawLine(transform.position, g.transform.position);
		}
	}
}

/*
 * Deactivates its GameObject disableTime seconds after every enable, ready for reuse.
 */
using UnityEngine;

public class SetFalse : MonoBehaviour {

	public float disableTime;
	
	void OnEnable () {
		Invoke("setFalse", disableTime);
	}
	
	void setFalse (){
		gameObject.SetActive(false);
	}
}

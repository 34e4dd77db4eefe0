/*
 * Calling startGame enables the assigned Game component so it begins updating.
 */
using UnityEngine;

public class EnemyStart : MonoBehaviour {
	public Game gameScript;	

	public void startGame(){
		gameScript.enabled=true;
	}
}

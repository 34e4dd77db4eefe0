/*
 * Runs the title scene: creates a default save on first launch, enables Continue only once a hero
 * has been picked, and routes its buttons to scenes, store pages or quitting.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	public int[] prefs;
	private bool exitOpen;
	public UIButton continueB;
	public UISprite exitPanel;

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if(!ES2.Exists("ZenbezoDungeon")){
			// Default save: 0 gold, level 1 unlocked, one skill, no hero yet, and 1 in slots 9 to
			// 15.
			ES2.Save(new int[] {0,1,0,1,0,0,0,0,0,1,1,1,1,1,1,1}, "ZenbezoDungeon");
		}
		prefs = ES2.LoadArray<int>("ZenbezoDungeon"); //Gold,LevelNumber,characterNumber
		// prefs[4] stays 0 until a hero is picked, so there is nothing to continue.
		if(prefs[4] == 0) {
			continueB.isEnabled = false;
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(exitOpen){
				NGUITools.SetActive(exitPanel.gameObject, false);
			} else {
				NGUITools.SetActive(exitPanel.gameObject, true);
			}
			exitOpen = !exitOpen;
			audio.Play();
		}
	}
	
	public void more(){
		audio.Play();
		Application.OpenURL("market://search?q=Zenbezo+Games");
	}
	
	public void newGame(){
		audio.Play();
		Application.LoadLevel("Story");
	}
	
	public void contGame(){
		audio.Play();
		Application.LoadLevel("3Shop");
	}
	
	public void exitGame(){
		audio.Play();
		Application.Quit();
	}
	
	public void dinorun () {
		audio.Play();
		Application.OpenURL("market://details?id=com.zenbezo.dinorun");		
	}
}

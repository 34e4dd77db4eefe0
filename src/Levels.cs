/*
 * Drives the level select scene. Start loads the saved int array, opens the area panel holding the
 * highest unlocked level, and disables the buttons and hides the markers of every level above it.
 * setLevel then saves the chosen level and loads that area's battle scene.
 */
using UnityEngine;

public class Levels : MonoBehaviour {

	public int[] prefs;
	public UIButton[] buttons;
	public Transform[] levels;
	public UIButton[] areaButtons;
	public UISprite[] passed;

	void Start () {
		Time.timeScale = 1;
		prefs = ES2.LoadArray<int>("ZenbezoDungeon");
		// passed[0..35] mark the levels; 36, 37 and 38 appear once levels 1 to 12, 1 to 24 and all
		// 36 have been cleared.
		if(prefs[1] > 36){
			NGUITools.SetActive(passed[38].gameObject, true);
		}
		if(prefs[1] > 24){
			clickedArea("Area2");
			NGUITools.SetActive(passed[36].gameObject, true);
			NGUITools.SetActive(passed[37].gameObject, true);
		} else if(prefs[1] > 12) {
			clickedArea("Area1");
			NGUITools.SetActive(passed[36].gameObject, true);
		} else {
			clickedArea("Area0");
		}
		// prefs[1] is the highest unlocked level; every level above it gets a disabled button and
		// no marker.
		for (int i = 1; i < 37; i++) {
			if(prefs[1] < i) {
				areaButtons[i-1].isEnabled = false;
				NGUITools.SetActive(passed[i-1].gameObject, false);
			}
		}
		// Hides the marker of the current unlocked level, which is not yet passed; it needs
		// prefs[1] to be at least 1. Past level 36 every level is passed, and passed[36] is an area marker.
		if(prefs[1] < 37)
			NGUITools.SetActive(passed[prefs[1]-1].gameObject, false);
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			audio.Play();
			Application.LoadLevel("3Shop");
		}
	}

	/// <summary>
	/// Moves all three panels off screen to y -500 and brings only the named one back to the
	/// origin; an unknown name leaves all of them hidden.
	/// </summary>
	public void clickedArea(string s){
		levels[0].localPosition = new Vector3(0, -500, 0);
		levels[1].localPosition = new Vector3(0, -500, 0);
		levels[2].localPosition = new Vector3(0, -500, 0);
		
		switch(s){
		case "Area0":
			levels[0].localPosition = new Vector3(0, 0, 0);
			break;
		case "Area1":
			levels[1].localPosition = new Vector3(0, 0, 0);
			break;
		case "Area2":
			levels[2].localPosition = new Vector3(0, 0, 0);
			break;
		}
	}
	
	/// <summary>
	/// An unknown name keeps the previous prefs[2]. The save must come before the load, because the
	/// battle scene reads the level from it. Levels 1 to 12, 13 to 24 and 25 to 36 use separate
	/// scenes.
	/// </summary>
	public void setLevel (string s){
		audio.Play();
		switch (s){
		case "Level01":
			prefs[2] = 1;
			break;
		case "Level02":
			prefs[2] = 2;
			break;
		case "Level03":
			prefs[2] = 3;
			break;
		case "Level04":
			prefs[2] = 4;
			break;
		case "Level05":
			prefs[2] = 5;
			break;
		case "Level06":
			prefs[2] = 6;
			break;
		case "Level07":
			prefs[2] = 7;
			break;
		case "Level08":
			prefs[2] = 8;
			break;
		case "Level09":
			prefs[2] = 9;
			break;
		case "Level10":
			prefs[2] = 10;
			break;
		case "Level11":
			prefs[2] = 11;
			break;
		case "Level12":
			prefs[2] = 12;
			break;
		case "Level13":
			prefs[2] = 13;
			break;
		case "Level14":
			prefs[2] = 14;
			break;
		case "Level15":
			prefs[2] = 15;
			break;
		case "Level16":
			prefs[2] = 16;
			break;
		case "Level17":
			prefs[2] = 17;
			break;
		case "Level18":
			prefs[2] = 18;
			break;
		case "Level19":
			prefs[2] = 19;
			break;
		case "Level20":
			prefs[2] = 20;
			break;
		case "Level21":
			prefs[2] = 21;
			break;
		case "Level22":
			prefs[2] = 22;
			break;
		case "Level23":
			prefs[2] = 23;
			break;
		case "Level24":
			prefs[2] = 24;
			break;
		case "Level25":
			prefs[2] = 25;
			break;
		case "Level26":
			prefs[2] = 26;
			break;
		case "Level27":
			prefs[2] = 27;
			break;
		case "Level28":
			prefs[2] = 28;
			break;
		case "Level29":
			prefs[2] = 29;
			break;
		case "Level30":
			prefs[2] = 30;
			break;
		case "Level31":
			prefs[2] = 31;
			break;
		case "Level32":
			prefs[2] = 32;
			break;
		case "Level33":
			prefs[2] = 33;
			break;
		case "Level34":
			prefs[2] = 34;
			break;
		case "Level35":
			prefs[2] = 35;
			break;
		case "Level36":
			prefs[2] = 36;
			break;
		}
		ES2.Save<int>(prefs, "ZenbezoDungeon");
		if(prefs[2] > 24) {
			Application.LoadLevel("7area2");
		} else if(prefs[2] > 12) {
			Application.LoadLevel("6area1");	
		} else {
			Application.LoadLevel("5area0");	
		}
	}
}

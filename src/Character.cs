/*
 * Runs a hero choice screen: nextHero cycles the shown name, stats and sprite, and select resets
 * the save under one key, stores the chosen hero and stats, then loads the shop.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	
	public int[] prefs;
	
	public UI2DSprite hero;
	public Sprite[] heroSprites;
	public UILabel[] labels;
	
	public int middle=1;

	void Start () {
		prefs=ES2.LoadArray<int>("ZenbezoDungeon");
		// Index 4 is 0 in the default array that select writes, and select replaces it with the
		// hero choice.
		if(prefs[4]==0){
			NGUITools.SetActive(labels[5].gameObject, false);
					
		}
	}
	void Update (){
		if(Input.GetKeyDown(KeyCode.Escape)){
			audio.Play();
			Application.LoadLevel("1Main");
		}
	}

	public void nextHero(){

		// middle then advances past the hero just shown; case 3 sets 0 so the increment wraps it
		// to 1.
		switch(middle){
		case 1:
			labels[0].text="ROGUE";
			labels[1].text="1300";
			labels[2].text="120";
			labels[3].text="150";
			labels[4].text="180";

			hero.sprite2D=heroSprites[1];
			break;
		case 2:
			labels[0].text="AXEMAN";
			labels[1].text="1400";
			labels[2].text="180";
			labels[3].text="110";
			labels[4].text="120";

			hero.sprite2D=heroSprites[2];
			break;
		case 3:

			labels[0].text="KNIGHT";
			labels[1].text="1500";
			labels[2].text="140";
			labels[3].text="220";
			labels[4].text="100";	
			middle=0;
			hero.sprite2D=heroSprites[0];
			break;
		}			
		middle++;
		audio.Play();
		
	}

	public void select(){	
		audio.Play();
		
		// Any earlier progress under this key is replaced by a fixed default array before the
		// choice is applied.
		ES2.Delete("ZenbezoDungeon");
		ES2.Save<int>(new int[] {0,1,0,1,0,0,0,0,0,1,1,1,1,1,1,1}, "ZenbezoDungeon");
		prefs=ES2.LoadArray<int>("ZenbezoDungeon");			
		prefs[4]=middle;
		
		// Stats match what nextHero last showed, e.g. middle 2 follows ROGUE and stores 1300, 120,
		// 150, 180.
		switch(middle){
		case 1:		
			prefs[5]=1500;
			prefs[6]=140;
			prefs[7]=220;			
			prefs[8]=100;
			break;
		case 2:
			prefs[5]=1300;
			prefs[6]=120;
			prefs[7]=150;
			prefs[8]=180;
			break;

		case 3:
			prefs[5]=1400;
			prefs[6]=180;
			prefs[7]=110;			
			prefs[8]=120;			
			break;
		}
		
		
		ES2.Save<int>(prefs, "ZenbezoDungeon");	
		Application.LoadLevel("3Shop");

	}

}

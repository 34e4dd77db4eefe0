/*
 * Shop scene that sells blacksmith and jewel upgrades, keeping all progress in one int array
 * loaded from and saved to ES2 under a single key. Index 0 is the player's balance, 5–8 the stat
 * totals, 9–12 four smith levels (cap 30) and 13–15 three jewel levels (cap 11). Clicking an item
 * stores its price and code in integers; a buy method then spends the price, raises the level,
 * recomputes the price and saves. checkPrice runs after each change and enables buying only for a
 * nonzero, affordable price.
 */
using UnityEngine;

public class Shop : MonoBehaviour {

	public AudioClip buySound;
	bool windowOpen;
	public UIWidget buttonsWidget;
	public UI2DSprite background;
	/// <summary>
	/// Slot 0 holds the selected item's price, where 0 means nothing buyable. Slot 1 holds its
	/// code: 1–4 for smith items, 5–7 for jewels.
	/// </summary>
	public int[] integers;
	public UIButton[] buttons;
	public int[] prefs;
	public UISprite[] uisprites;
	public Sprite[] backSprites;
	public UILabel[] labels;

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		// Every handler indexes prefs, so this load must happen before any button is used.
		prefs = ES2.LoadArray<int>("ZenbezoDungeon");
		labels[7].text = prefs[0].ToString();
	}
	
	// Update is called once per frame
	void Update () {
		// Geri tusuna basınca
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Pencereler acikken
			if(windowOpen){
				NGUITools.SetActive(buttonsWidget.gameObject, true);
				NGUITools.SetActive(uisprites[0].gameObject, false);
				NGUITools.SetActive(uisprites[1].gameObject, false);
				background.sprite2D = backSprites[0];
				// Clearing the selection sets the price to 0, so the following checkPrice disables
				// both buy buttons.
				zeroStats();
				checkPrice();
				windowOpen = false;
			}else{
				Application.LoadLevel("1Main");
			}
			audio.Play();
		}
	}

	public void openBlacksmith(){
		audio.Play();
		NGUITools.SetActive(buttonsWidget.gameObject, false);
		NGUITools.SetActive(uisprites[0].gameObject, true);
		background.sprite2D = backSprites[1];
		UpdateStats();
		windowOpen = true;
		
		if(prefs[9] == 30 && prefs[10] == 30 && prefs[11] == 30 && prefs[12] == 30){
			labels[5].text = "MAX";
		}
		if(prefs[9] == 30)
			buttons[2].isEnabled = false;
		if(prefs[10] == 30)
			buttons[3].isEnabled = false;
		if(prefs[11] == 30)
			buttons[4].isEnabled = false;
		if(prefs[12] == 30)
			buttons[5].isEnabled = false;
		checkPrice();
	}

	public void openJewels(){
		audio.Play();
		NGUITools.SetActive(buttonsWidget.gameObject, false);
		NGUITools.SetActive(uisprites[1].gameObject, true);
		
		if(prefs[13] == 11 && prefs[14] == 11 && prefs[15] == 11){
			labels[6].text = "MAX";
		}
		background.sprite2D = backSprites[2];
		windowOpen = true;
	}

	public void goDungeons(){
		audio.Play();
		Application.LoadLevel("4Levels");
	}

	public void clickedSmithItem(string s){
		audio.Play();
		switch(s){
		case "Sword":
			setSmithLabels(string.Empty, "+ 25", string.Empty, "+ 5");
			// Price is level times a per-item rate. A Sword at level 3 costs 3 * 16 = 48; at level
			// 0 the price is 0, which checkPrice treats as not buyable.
			integers[0] = prefs[9] * 16;
			integers[1] = 1;
			break;
		case "Head":
			setSmithLabels("+ 5", "+ 5", "+ 15", string.Empty);
			integers[0] = prefs[10] * 13;
			integers[1] = 2;
			break;
		case "Body":
			setSmithLabels("+ 15", string.Empty, "+ 15", string.Empty);
			integers[0] = prefs[11] * 15;
			integers[1] = 3;
			break;
		case "Shoe":
			setSmithLabels("+ 5", string.Empty, "+ 5", "+ 20");
			integers[0] = prefs[12] * 14;
			integers[1] = 4;
			break;
		}
		labels[5].text = integers[0].ToString();
		checkPrice();
	}

	void setSmithLabels(string a, string b, string c, string d){
		labels[0].text = a;
		labels[1].text = b;
		labels[2].text = c;
		labels[3].text = d;
	}

	public void clickedJewelItem(string s){
		audio.Play();
		switch(s){
		case "Critic":
			integers[0] = prefs[13] * 57;
			integers[1] = 5;
			checkJewelUpgrade(13);
			break;
		case "Dodge":
			integers[0] = prefs[14] * 53;
			integers[1] = 6;
			checkJewelUpgrade(14);
			break;
		case "Gold":
			integers[0] = prefs[15] * 49;
			integers[1] = 7;
			checkJewelUpgrade(15);
			break;
		}
		checkPrice();
	}

	public void buySmithItem(){
		audio.PlayOneShot(buySound);
		// The balance is checked beforehand by checkPrice, which keeps the buy buttons disabled
		// when the price exceeds it.
		prefs[0] -= integers[0];
		labels[7].text = prefs[0].ToString();
		switch(integers[1]){
		case 1:
			prefs[6] += 25;
			prefs[8] += 5;
			prefs[9]++;
			// Recomputed from the new level, so the next purchase of the same item costs one rate
			// step more.
			integers[0] = prefs[9] * 16;
			checkMaxUpg(9);
			break;
		case 2:
			prefs[5] += 5;
			prefs[6] += 5;
			prefs[7] += 15;
			prefs[10]++;
			integers[0] = prefs[10] * 13;
			checkMaxUpg(10);
			break;
		case 3:
			prefs[5] += 15;
			prefs[7] += 15;
			prefs[11]++;
			integers[0] = prefs[11] * 15;
			checkMaxUpg(11);
			break;
		case 4:
			prefs[5] += 5;
			prefs[7] += 5;
			prefs[8] += 20;
			prefs[12]++;
			integers[0] = prefs[12] * 14;
			checkMaxUpg(12);
			break;
		}
		ES2.Save(prefs, "ZenbezoDungeon");
		UpdateStats();
	}

	void checkMaxUpg(int i){
		if(prefs[i] == 30){
			// Levels 9–12 map to buttons 2–5. For example, index 11 (Body) disables buttons[4],
			// the same buttons openBlacksmith disables.
			buttons[i-7].isEnabled = false;
			zeroStats();
			labels[5].text = "MAX";
		}else{
			labels[5].text = integers[0].ToString();
		}
		checkPrice();
	}

	void checkJewelUpgrade(int i){
		// At the cap the price drops to 0, so checkPrice disables buying, and only the current
		// percentage is shown.
		if(prefs[i] == 11){
			integers[0] = 0;
			labels[6].text = "MAX";	
			switch(i){
			case 13:
				labels[4].text = "Critic Chance\n%" + (prefs[13] * 2 + 3);
				break;
			case 14:
				labels[4].text = "Dodge Chance\n%" + (prefs[14] * 2 + 3);
				break;
			case 15:
				labels[4].text = "Extra Gold\n%" + (prefs[15] * 4 + 1);
				break;
			}
		}else{
			switch(i){
			case 13:
				// Shows current > next value. Critic and Dodge add 2 per level on a base of 3
				// (level 4: %11 > %13); Extra Gold adds 4 per level on a base of 1.
				labels[4].text = "Critic Chance\n%" + (prefs[13] * 2 + 3) + " > %" + ((prefs[13] + 1) * 2 + 3);
				break;
			case 14:
				labels[4].text = "Dodge Chance\n%" + (prefs[14] * 2 + 3) + " > %" + ((prefs[14] + 1) * 2 + 3);
				break;
			case 15:
				labels[4].text = "Extra Gold\n%" + (prefs[15] * 4 + 1) + " > %" + ((prefs[15] + 1) * 4 + 1);
				break;
			}
			labels[6].text = integers[0].ToString();
		}
		checkPrice();
	}

	public void buyJewelItem(){
		audio.PlayOneShot(buySound);
		prefs[0] -= integers[0];
		labels[7].text = prefs[0].ToString();
		switch(integers[1]){
		case 5:
			prefs[13]++;
			integers[0] = prefs[13] * 57;
			checkJewelUpgrade(13);
			break;
		case 6:
			prefs[14]++;
			integers[0] = prefs[14] * 53;
			checkJewelUpgrade(14);
			break;
		case 7:
			prefs[15]++;
			integers[0] = prefs[15] * 49;
			checkJewelUpgrade(15);
			break;
		}
		ES2.Save(prefs, "ZenbezoDungeon");
	}

	void checkPrice(){
		if(integers[0] == 0 || prefs[0] < integers[0]){
			buttons[0].isEnabled = false;
			buttons[1].isEnabled = false;
		}else{
			buttons[0].isEnabled = true;
			buttons[1].isEnabled = true;		
		}
	}

	void UpdateStats(){
		labels[8].text = prefs[5].ToString();
		labels[9].text = prefs[6].ToString();
		labels[10].text = prefs[7].ToString();
		labels[11].text = prefs[8].ToString();
	}

	void zeroStats(){
		labels[0].text = string.Empty;
		labels[1].text = string.Empty;
		labels[2].text = string.Empty;
		labels[3].text = string.Empty;
		labels[4].text = string.Empty;
		labels[5].text = "0";
		labels[6].text = "0";
		// Clearing the item code means a buy without a new selection matches no case and subtracts
		// a price of 0.
		integers[0] = 0;
		integers[1] = 0;	
	}
}

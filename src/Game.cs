/*
 * Runs one real-time battle scene. Awake reads the saved int array and builds the enemy for the
 * selected level with setEnemy, then the hero from saved stats. Update drives the enemy's timed
 * attacks and the skill cooldowns. Player buttons call damage and the enemy timer calls getDamage;
 * both show pooled floating labels through sendDamageEffect and end in checkEnemyHealth or
 * checkHeroHealth. A death stops all coroutines and starts gameFinished, which pays gold, may
 * unlock a skill and saves the array, while the bools flags gate who may attack and whether the
 * fight is over.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Game : MonoBehaviour {
	
	/// <summary>
	/// Moved to the local origin when a fight ends, to show the result panel.
	/// </summary>
	public Transform WinLooseTransform;
	/// <summary>
	/// Read by index: 0 pause menu open, 1 hero may attack, 2 enemy may attack, 3 fight over.
	/// </summary>
	public bool[] bools;
	/// <summary>
	/// Slots 0 and 3 already subtract a tenth of the other side's defence; slots 1 and 4 hold the
	/// last rolled hit.
	/// </summary>
	int[] integers = new int[8];
	/* 0 - characterDamage
	 * 1 - damageForAI
	 * 2 - characterHealth 
	 * 3 - aiDamage
	 * 4 - damageForCharac
	 * 5 - aiHealthMax 
	 * 6 - aiHealth 
	 * 7 - aiDefence
	 */
	public int[] prefs;
	/* 0 - gold amount
	 * 1 - passed level amount
	 * 2 - selected level amount
	 * 3 - skill amount
	 * 4 - character and hero name amount
	 * 5 - heroHealth
	 * 6 - heroDamage
	 * 7 - heroDefence
	 * 8 - heroSpeed
	 */
	float[] timersF = new float[3];
	/// <summary>
	/// The first four are the pause menu panels, played forward to open and in reverse to close.
	/// </summary>
	public TweenPosition[] tweensPos;
	/// <summary>
	/// Indexes 0 to 4 are the attack and four skill buttons, matched to cooldowns 0 to 4; index 5
	/// is disabled after a loss.
	/// </summary>
	public UIButton[] buttons;
	public UISprite[] cooldowns;
	/// <summary>
	/// Pool of floating label objects that sendDamageEffect reuses.
	/// </summary>
	public List<GameObject> damageObjects;
	public AudioClip[] sounds;
	
	/// <summary>
	/// Index 0 is the hero's health bar and 1 the enemy's, as with renderers and anims.
	/// </summary>
	public UISlider[] sliders;
	public SpriteRenderer[] renderers;
	public Sprite[] selectedCharacter;
	public Sprite[] enemyCharacter;
	public string[] heroNames;
	public UILabel[] labels;
	public Animator[] anims;
	
	/// <summary>
	/// setEnemy must run before the hero's damage is computed, because that step subtracts
	/// integers[7], the enemy defence that setEnemy stores. For example, hero damage 150 against
	/// the Brute Beast's 300 defence gives 150 - 30 = 120.
	/// </summary>
	void Awake () {
		Time.timeScale = 1;
		prefs = ES2.LoadArray<int>("ZenbezoDungeon"); //0Gold,1PassLevel,2Enemy

		// Shows one more button for each unlocked skill: with prefs[3] = 1 only buttons[0] stays,
		// and with 3 it is buttons 0 to 2.
		for (int i = 1; i < 6; i++) {
			if (prefs[3] < i) {
				NGUITools.SetActive(buttons[i-1].gameObject, false);
			}
		}
		// Each level from 1 to 36 passes a name, health, damage, defence, sprite index and the
		// seconds between attacks.
		switch (prefs[2]) {
		case 1:
			setEnemy("Zombie", 700, 60, 60, 0, 3.5f);
			break;
		case 2:
			setEnemy("Skeleton", 1420, 170, 90, 1, 3.2f);
			break;
		case 3:
			setEnemy("Brute Beast", 1200, 190, 300, 4, 2.3f);
			break;
		case 4:
			setEnemy("Axorc", 2600, 82, 350, 6, 1.3f);
			break;
		case 5:
			setEnemy("Troll", 2800, 300, 120, 3, 5f);
			break;
		case 6:
			setEnemy("Minotaur", 5100, 140, 220, 5, 2.7f);
			break;
		case 7:
			setEnemy("Skeleton", 6140, 130, 210, 1, 2.5f);
			break;
		case 8:
			setEnemy("Axorc", 6850, 320, 290, 6, 4.2f);
			break;
		case 9:
			setEnemy("Brute Beast", 7900, 200, 290, 4, 1.7f);
			break;
		case 10:
			setEnemy("Minotaur", 8200, 380, 380, 5, 3f);
			break;
		case 11:
			setEnemy("Troll", 9100, 340, 280, 3, 2.3f);
			break;
		case 12:
			setEnemy("Fallen Demon", 10000, 240, 800, 7, 1f);
			break;
		case 13:
			setEnemy("Night Terror", 8500, 170, 280, 1, 3.1f);
			break;
		case 14:
			setEnemy("Manticore", 8540, 190, 300, 2, 3.3f);
			break;
		case 15:
			setEnemy("Iron Golem", 8720, 150, 325, 3, 2f);
			break;
		case 16:
			setEnemy("Demon Horror", 9300, 210, 350, 7, 3f);
			break;
		case 17:
			setEnemy("Brute Dragon", 11850, 230, 375, 4, 3.5f);
			break;
		case 18:
			setEnemy("Chimera", 11320, 240, 200, 8, 4.5f);
			break;
		case 19:
			setEnemy("Bone Dragon", 16900, 265, 325, 5, 3.1f);
			break;
		case 20:
			setEnemy("Dinoconda", 19200, 150, 250, 6, 1f);
			break;
		case 21:
			setEnemy("Brute Dragon", 23200, 300, 400, 4, 3.2f);
			break;
		case 22:
			setEnemy("Demon Horror", 25000, 350, 450, 7, 3.4f);
			break;
		case 23:
			setEnemy("Chimera", 28000, 440, 440, 8, 3f);
			break;
		case 24:
			setEnemy("Red Dragon", 30000, 350, 750, 0, 2.2f);
			break;
		case 25:
			setEnemy("Warrior Skeleton", 26550, 540, 380, 0, 3f);
			break;
		case 26:
			setEnemy("Lizardian Warrior", 29000, 550, 400, 1, 3f);
			break;
		case 27:
			setEnemy("Valkyrie", 31100, 360, 420, 2, 0.8f);
			break;
		case 28:
			setEnemy("Howler Demon", 35590, 470, 440, 7, 1.9f);
			break;
		case 29:
			setEnemy("Devil Orc", 33000, 780, 1060, 5, 2.5f);
			break;
		case 30:
			setEnemy("Succubus", 36000, 690, 580, 3, 2.6f);
			break;
		case 31:
			setEnemy("Apollyon", 37440, 600, 680, 4, 3.1f);
			break;
		case 32:
			setEnemy("Valkyrie", 38680, 610, 500, 2, 2.2f);
			break;
		case 33:
			setEnemy("Bone Horror", 39400, 840, 680, 6, 3f);
			break;
		case 34:
			setEnemy("Devil Orc", 40000, 420, 600, 5, 1.3f);
			break;
		case 35:
			setEnemy("Howler Demon", 45400, 440, 780, 7, 2.6f);
			break;
		case 36:
			setEnemy("The Wizard", 50000, 700, 1000, 8, 1.3f);
			break;
		}

		// prefs[4] is 1-based, so character 1 uses index 0.
		renderers[0].sprite = selectedCharacter[prefs[4]-1];
		integers[2] = prefs[5];
		integers[0] = prefs[6] - integers[7] / 10;
		// Speed becomes the seconds cut from every cooldown, using int division: speed 450 gives
		// 2.
		timersF[0] = prefs[8]/200;
		labels[0].text = heroNames[prefs[4]-1];
		labels[1].text = integers[2].ToString();
		labels[2].text = "Power: " + (prefs[5]+prefs[6]+prefs[7]+prefs[8]);
	}

	/// <summary>
	/// Both sides may attack only from Start onward, after Awake has set up their stats.
	/// </summary>
	void Start () {
		bools[1] = true;
		bools[2] = true;
	}
	
	void Update () {
		// Once the fight is over nothing here runs, including the pause key and the cooldowns.
		if(!bools[3]){
			// Escape toggles the pause menu. timeScale 0 also freezes deltaTime, so the attack
			// timer and cooldowns below stop while the menu is open.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if(bools[0]){
					for (int i = 0; i < 4; i++) {
						tweensPos[i].PlayReverse();
					}
					Time.timeScale = 1;
				} else {
					for (int i = 0; i < 4; i++) {
						tweensPos[i].PlayForward();
					}
					Time.timeScale = 0;
				}
				bools[0] = !bools[0];
				audio.PlayOneShot(sounds[9]);
			}
			// The timer refills to the enemy's interval each time it passes zero, even while the
			// enemy is stunned, so a stun skips attacks instead of delaying them.
			timersF[2] -= Time.deltaTime;
			if(timersF[2] < 0){
				if(bools[2]){
					getDamage();
				}
				timersF[2] = timersF[1];
			}
			
			// Base cooldown seconds per button, in the order basic attack, Three, Stun, Steal,
			// Five.
			minusCooldown(0, 5);
			minusCooldown(1, 11);
			minusCooldown(2, 15);
			minusCooldown(3, 12);
			minusCooldown(4, 20);
		}
	}
	
	/// <summary>
	/// Both timers start at the full interval, so the first enemy attack comes one interval after
	/// load. Power adds 100 per second of interval: the Zombie gives 60 + 700 + 60 + 350 = 1170.
	/// </summary>
	public void setEnemy (string name, int health, int damage, int defense, int characterNum, float attackTimer){
		renderers[1].sprite= enemyCharacter[characterNum];
		labels[5].text = "Power: " + (damage + health + defense + attackTimer * 100);
		integers[3] = damage - prefs[7] / 10;
		integers[5] = integers[6] = health;
		timersF[2] = timersF[1] = attackTimer;
		integers[7] = defense;
		labels[3].text = name;
		labels[4].text = integers[6].ToString();
	}
	
	/// <summary>
	/// Any unknown skill name is the basic attack. The call is ignored while the hero is stunned or
	/// the fight is over.
	/// </summary>
	public void damage (string skillname){
		if(bools[1]){
			// Rolls the base damage plus up to 20% more, truncated: base 100 gives 100 to 120.
			integers[1] = integers[0] + (int) (integers[0] * UnityEngine.Random.Range(0f, 0.2f));
			switch(skillname){
			case "Three":
				buttons[1].isEnabled = false;
				cooldowns[1].fillAmount = 1;
				StartCoroutine(sendDamage(3, integers[1], 0));
				break;
			case "Stun":
				buttons[2].isEnabled = false;
				cooldowns[2].fillAmount = 1;
				// Stuns the enemy for 3 seconds; the STUN label shows no number and no health is
				// taken.
				StartCoroutine(stunned(1));
				sendDamageEffect(new Vector3(UnityEngine.Random.Range(140f, 240f),UnityEngine.Random.Range(-70f, 40f)), integers[1], 3, true); 
				break;
			case "Steal":
				buttons[3].isEnabled = false;
				cooldowns[3].fillAmount = 1;
				// Life steal hits once for 1.5 times the roll and heals the hero by the same
				// amount.
				integers[1] = (int) (integers[1] * 1.5f);
				StartCoroutine(sendDamage(1, integers[1], 0));
				// Heals up to the maximum before the slider and label show it.
				integers[2] += integers[1];
				if(integers[2] > prefs[5]){
					integers[2] = prefs[5];
				}
				sliders[0].value = (float) (integers[2]) / prefs[5];
				labels[1].text = integers[2].ToString();
				sendDamageEffect(new Vector3(UnityEngine.Random.Range(-200f, -80f),UnityEngine.Random.Range(-70f, 40f)), integers[1], 4, true); 
				break;
			case "Five":
				buttons[4].isEnabled = false;
				cooldowns[4].fillAmount = 1;
				StartCoroutine(sendDamage(5, integers[1], 0));
				break;
			default:
				buttons[0].isEnabled = false;
				cooldowns[0].fillAmount = 1;
				// Critical chance in percent is 2 per level plus 3, so level 1 succeeds on 5 of
				// the 100 possible rolls.
				if(UnityEngine.Random.Range(0, 100) < ((prefs[13] * 2) + 3)){ //CriticalLevel
					integers[1] *= 2;
					sendDamageEffect(new Vector3(UnityEngine.Random.Range(140f, 240f),UnityEngine.Random.Range(-70f, 40f)), integers[1], 1, true);             
				} else {
					sendDamageEffect(new Vector3(UnityEngine.Random.Range(140f, 240f),UnityEngine.Random.Range(-70f, 40f)), integers[1], 0, true);
				}
				integers[6] -= integers[1];
				checkEnemyHealth();
				break;
			}
		}
	}
	
	/// <summary>
	/// A single roll from 0 to 99 is checked in order: stun, then dodge, then a critical band below
	/// 10. A stun needs a roll above 105 minus half the level, so it first becomes possible at
	/// level 14 (roll 99) and covers rolls 88 to 99 at level 36. Dodge level 1 dodges rolls 0 to 4,
	/// leaving 5 to 9 as criticals.
	/// </summary>
	public void getDamage(){
		integers[4] = integers[3] + (int) (integers[3] * UnityEngine.Random.Range(0f, 0.2f));
		float randomVal = UnityEngine.Random.Range(0,100);
		if(randomVal > 105 - (prefs[2] / 2)){	//stuned
			sendDamageEffect(new Vector3(UnityEngine.Random.Range(-200f, -80f),UnityEngine.Random.Range(-70f, 40f)), 0, 3, false); 
			StartCoroutine(stunned(0));
		} else if(randomVal < ((prefs[14] * 2) + 3)){ //dodgeLevel
			sendDamageEffect(new Vector3(UnityEngine.Random.Range(-200f, -80f),UnityEngine.Random.Range(-70f, 40f)), 0, 2, false); 			
		} else {
			if(randomVal < 10){	//critical
				integers[4] *= 2;
				sendDamageEffect(new Vector3(UnityEngine.Random.Range(-200f, -80f),UnityEngine.Random.Range(-70f, 40f)), integers[4], 1, false); 
			} else {
				sendDamageEffect(new Vector3(UnityEngine.Random.Range(-200f, -80f),UnityEngine.Random.Range(-70f, 40f)), integers[4], 0, false); 
			}
			integers[2] -= integers[4];
			checkHeroHealth();
		}
	}
	
	/// <summary>
	/// Style sets the label of non-critical hits. When a hit kills the enemy, checkEnemyHealth
	/// stops all coroutines, this one included, so the remaining hits never land.
	/// </summary>
	IEnumerator sendDamage (int times, int damage, int style){
		int tempDamage;
		for (int i = 0; i < times; i++) {
			tempDamage = damage;
			if(UnityEngine.Random.Range(0, 100) < ((prefs[13] * 2) + 3)){ //CriticalLevel
				tempDamage = damage * 2;
				sendDamageEffect(new Vector3(UnityEngine.Random.Range(140f, 240f),UnityEngine.Random.Range(-70f, 40f)), tempDamage, 1, true);              
			} else {
				sendDamageEffect(new Vector3(UnityEngine.Random.Range(140f, 240f),UnityEngine.Random.Range(-70f, 40f)), damage, style, true);
			}
			integers[6] -= tempDamage;
			checkEnemyHealth();
			yield return new WaitForSeconds(0.2f);	
		}
	}
	
	/// <summary>
	/// Hero hits use x from 140 to 240 and enemy hits x from -200 to -80. Style 1 is critical, 2
	/// miss, 3 stun and 4 heal; any other style is a red number whose sound depends on b. If every
	/// pooled object is active, nothing is shown or played.
	/// </summary>
	void sendDamageEffect (Vector3 v, int damage, int style, bool b){
		for(int i = 0; i < damageObjects.Count ;i++){
			if(!damageObjects[i].activeInHierarchy){
				damageObjects[i].transform.localPosition = v;
				damageObjects[i].SetActive(true);
				UILabel label = damageObjects[i].GetComponentInChildren<UILabel>();
				switch(style){
				case 1:
					label.color = Color.magenta;
					label.text = "CRITICAL\n" + damage;
					audio.PlayOneShot(sounds[7]);
					break;
				case 2:
					label.color = Color.blue;
					label.text = "MISS";
					audio.PlayOneShot(sounds[5]);
					break;
				case 3:
					label.color = Color.cyan;
					label.text = "STUN";
					audio.PlayOneShot(sounds[4]);
					break;
				case 4:
					label.color = Color.green;
					label.text = "+" + damage + " HP";
					audio.PlayOneShot(sounds[6]);
					break;
				default:
					label.color = Color.red;
					label.text = damage.ToString();
					if(b){
						audio.PlayOneShot(sounds[0]);
					} else {
						audio.PlayOneShot(sounds[2]);
					}
					break;
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// z is 2 for a win and 1 for a loss. A win on level 10 with prefs[15] = 1 gives 30 gold plus
	/// 5% bonus, 31.5 in total, shown and added as 31.
	/// </summary>
	IEnumerator gameFinished (int z){
		// Halts both sides and marks the fight over, so stunned will no longer re-enable attacks.
		bools[2] = false;
		bools[1] = false;
		bools[3] = true;
		float gold = z * prefs[2] * 1.5f;
		float plus = (gold / 100) * ((prefs[15] * 4) + 1);
		gold += plus;
		labels[7].text = "+" + (int) gold + " GOLD";
		prefs[0] += (int) gold;
		if(z == 2){
			// Each skill unlocks once, on winning level 1, 3, 7 or 11 while the skill count
			// matches; setNewSkill raises the count, so a replay grants nothing.
			if((prefs[2] == 1)&&(prefs[3] == 1)){
				setNewSkill("%300 DAMAGE", "Three");
			}
			if((prefs[2] == 3)&&(prefs[3] == 2)){
				setNewSkill("STUN 3 SECONDS", "Stun");
			}
			if((prefs[2] == 7)&&(prefs[3] == 3)){
				setNewSkill("%150 LIFE STEAL", "Steal");
			}
			if((prefs[2] == 11)&&(prefs[3] == 4)){
				setNewSkill("%500 DAMAGE", "Five");
			}
		} else {
			buttons[5].isEnabled = false;
		}
		// The save happens before the result panel appears, so gold, unlocks and the passed level
		// raised in checkEnemyHealth are kept.
		ES2.Save<int>(prefs, "ZenbezoDungeon");
		yield return new WaitForSeconds(1.8f);	
		audio.PlayOneShot(sounds[8]);
		yield return new WaitForSeconds(0.2f);	
		WinLooseTransform.localPosition = new Vector3(0, 0, 0);
	}
	
	/// <summary>
	/// i = 1 stops the enemy's attacks and i = 0 stops the hero's. Attacks are allowed again only
	/// if the fight has not ended in the meantime.
	/// </summary>
	IEnumerator stunned (int i){
		if(i == 1){
			bools[2] = false;
		} else {
			bools[1] = false;
		}
		renderers[i].color = Color.blue;
		yield return new WaitForSeconds(3);	
		renderers[i].color = Color.white;
		if(!bools[3]){
			if(i == 1){
				bools[2] = true;
			} else {
				bools[1] = true;
			}
		}
	}

	void checkEnemyHealth (){
		if(integers[6] <= 0){
			sliders[1].value = 0f;
			labels[4].text = "0";
			anims[1].SetTrigger("Dead");
			audio.PlayOneShot(sounds[3]);
			// Unlocks the next level only when the highest unlocked one is beaten; replaying an
			// older level leaves prefs[1] unchanged.
			if(prefs[2] == prefs[1]){
				prefs[1]++;
			}
			StopAllCoroutines();
			StartCoroutine(gameFinished(2));
		} else {
			anims[1].SetTrigger("Damage");
			sliders[1].value = (float) (integers[6]) / integers[5];
			labels[4].text = integers[6].ToString();
		}
	}
	
	/// <summary>
	/// Maximum health is the saved prefs[5], the same cap that life steal uses.
	/// </summary>
	void checkHeroHealth (){
		if(integers[2] <= 0){
			sliders[0].value = 0f;
			labels[1].text = "0";
			anims[0].SetTrigger("Dead");
			audio.PlayOneShot(sounds[1]);
			StopAllCoroutines();
			labels[6].text = "YOU LOOSE";
			StartCoroutine(gameFinished(1));
		} else {
			anims[0].SetTrigger("Damage");
			sliders[0].value = (float) (integers[2]) / prefs[5];
			labels[1].text = integers[2].ToString();
		}
	}
	
	public void restartLevel(){
		audio.PlayOneShot(sounds[9]);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void goShop(){
		audio.PlayOneShot(sounds[9]);
		Application.LoadLevel("3Shop");
	}
	
	public void goLevels(){
		audio.PlayOneShot(sounds[9]);
		Application.LoadLevel("4Levels");
	}
	
	/// <summary>
	/// Saves the advanced level before loading, because the next scene reads it from the save.
	/// Levels 13 and 25 start a new area, so the player returns to level select; 37 is past the
	/// last level.
	/// </summary>
	public void nextLevel(){
		audio.PlayOneShot(sounds[9]);
		prefs[2]++;
		ES2.Save<int>(prefs, "ZenbezoDungeon");
		if(prefs[2] == 13 || prefs[2] == 25) {
			Application.LoadLevel("4Levels");
		} else if(prefs[2] == 37){
			Application.LoadLevel("End");
		} else {
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	/// <summary>
	/// The new button appears in the next fight through the check in Awake.
	/// </summary>
	void setNewSkill (string define, string icon){
		NGUITools.SetActive(cooldowns[5].gameObject, true);
		prefs[3]++;
		labels[8].text = define; 
		cooldowns[5].spriteName = icon;
	}
	
	/// <summary>
	/// Drains the overlay over timer minus the speed bonus: base 5 with bonus 2 refills in 3
	/// seconds, and the button is enabled again once the fill reaches 0.
	/// </summary>
	void minusCooldown (int number, float timer){
		cooldowns[number].fillAmount -= Time.deltaTime / (timer - timersF[0]);	
		if(cooldowns[number].fillAmount == 0 && !buttons[number].isEnabled){
			buttons[number].isEnabled = true;
		} 
	}
}

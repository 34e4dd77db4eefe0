/*
 * Keeps one persistent object that picks background music by scene index and shows an interstitial
 * ad every 180 seconds. Awake keeps the first instance across scene loads and destroys later
 * copies. Each show call destroys the previous ad and stops its polling coroutine before loading a
 * new one.
 */
using UnityEngine;
using System.Collections;

public class MenuAudio : MonoBehaviour {

	//REKLAM KODLARI
	GoogleMobileAds.Api.InterstitialAd reklamObjesi;

	//MÜZİKLER
	public AudioClip[] audioclips;
	public static MenuAudio obje=null;
	void Awake () {
	
		// Copies return early, so only the first instance starts the ad loop.
		if(obje==null){
			obje=this;
			DontDestroyOnLoad(this);
		}else if(this!=obje){
			Destroy(gameObject);
			return;
		}

		StartCoroutine("openShow");
	}

	void OnLevelWasLoaded(int level) { 
				// Scenes below 6 share the menu track, and scenes 6 to 8 each get their own; any
				// other level keeps the current clip.
				if(level<6)
		{
			if(audio.clip.name!="Menu")
			{
				audio.clip=audioclips[0];
			}
		}
		else{
			switch(level)
			{
			case 6:
				if(audio.clip.name!="Area0")
				{
					audio.clip=audioclips[1];
				}
				break;
			case 7:
				if(audio.clip.name!="Area1")
				{
					audio.clip=audioclips[2];
				}
				break;
			case 8:
				if(audio.clip.name!="Area2")
				{
					audio.clip=audioclips[3];
				}
				break;
			}
		}
		// Checking isPlaying first lets an unchanged clip continue without restarting.
		if(!audio.isPlaying)
		{
				audio.Play();
		}
	}

	IEnumerator openShow(){
		while(true)
		{
			show ();
			//180:3dk
			yield return new WaitForSeconds(180); 
		}
	}

	public void show(){
		// The previous ad and its poll give way to the new one.
		StopCoroutine("ReklamiGoster");
		if(reklamObjesi!=null)
			reklamObjesi.Destroy();
		reklamObjesi = new GoogleMobileAds.Api.InterstitialAd("YOUR_AD_UNIT_ID");
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		reklamObjesi.LoadAd(request);
		
		StartCoroutine("ReklamiGoster");
	}
	
	IEnumerator ReklamiGoster () {
		// Polls once per frame until the ad has loaded.
		while(!reklamObjesi.IsLoaded())
			yield return null;
		reklamObjesi.Show();
	}

}

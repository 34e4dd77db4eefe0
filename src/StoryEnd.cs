/*
 * Plays this object's audio and loads the scene whose name the caller passes.
 */
using UnityEngine;

public class StoryEnd : MonoBehaviour {

	public void changeLevel(string s){
		audio.Play();
		Application.LoadLevel(s);
	}

}

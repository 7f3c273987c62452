/*
 * Plays a button-click clip loaded from Resources on this object's AudioSource, but only while the
 * AudioPlaySource on the main camera reports effects as enabled.
 */
using UnityEngine;

public class PlayBtnAudio : MonoBehaviour {

	public void playBtn1(){
		if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
			GetComponent<AudioSource>().clip = Resources.Load("Sound/button") as AudioClip;
			GetComponent<AudioSource>().Play();
		}
	
	}

	public void playBtn2(){
		if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
			GetComponent<AudioSource>().clip = Resources.Load("Sound/button2") as AudioClip;
			GetComponent<AudioSource>().Play();
		}
	}

}

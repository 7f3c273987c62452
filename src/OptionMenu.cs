/*
 * Drives an options panel with three on/off switches and two sliders, keeping them in PlayerPrefs.
 * showOptions must run first. It resets the three flags to the panel's built-in look (music and
 * effects on, colour-blind off) and reads the saved values into the *Temp fields. Wherever the two
 * differ, it calls a toggle method so that knob, label and flag move together. The toggle methods
 * and slider callbacks change only the flags and the pending slider copies; confirmSettings writes
 * everything to PlayerPrefs and starts or pauses the camera's music, while declineSettings flips
 * changed switches back.
 */
using UnityEngine;

public class OptionMenu : MonoBehaviour {
	
	/// <summary>
	/// Live switch states shown on the panel; each toggle*Icon method inverts one of these and
	/// moves its knob to match.
	/// </summary>
	bool toggleMusic;
	bool toggleEffects;
	bool toggleColorBlind;

	/// <summary>
	/// Switch states read from PlayerPrefs in showOptions; declineSettings compares the live flags
	/// with these to decide which switches to flip back.
	/// </summary>
	bool toggleMusicTemp;
	bool toggleEffectsTemp;
	bool toggleColorBlindTemp;

	/// <summary>
	/// Committed slider values; the temp fields hold the unconfirmed position until confirmSettings
	/// copies them over.
	/// </summary>
	float sliderValue;
	float tempSlider;

	float currentPlayerValue;
	float tempCurrentPlayerValue;

	public void showOptions(){
		toggleMusic = true;
		toggleEffects = true;
		toggleColorBlind = false;

		// GetInt returns 0 for a missing key, so with nothing saved every switch reads as off, and
		// showOptions then flips music and effects off.
		toggleMusicTemp = (PlayerPrefs.GetInt("OptionsMusic") == 1) ? true : false;
		toggleEffectsTemp = (PlayerPrefs.GetInt("OptionsEffects") == 1) ? true : false;
		toggleColorBlindTemp = (PlayerPrefs.GetInt("OptionsColorBlind") == 1) ? true : false;

		sliderValue = PlayerPrefs.GetFloat("SliderValue");
		currentPlayerValue = PlayerPrefs.GetFloat ("CurrentPlayerValue");

		// Pushes the saved values into both sliders; a missing key reads as 0.
		GameObject.Find ("AnimationTime/Slider").GetComponent<UISlider> ().value = sliderValue;
		GameObject.Find ("CurrentPlayerTime/Slider").GetComponent<UISlider> ().value = currentPlayerValue;

		// The flag equals the panel's default look here, so calling the toggle corrects the flag
		// and animates the knob together; when they already agree only the label needs setting.
		if(toggleMusic != toggleMusicTemp){
			toggleMusicIcon();

		}else{			
			GameObject.Find("MusicOption/ToggleOutput").GetComponent<UILabel>().text = (toggleMusic)? Localization.Get("OnTxt") : Localization.Get("OffTxt");
		}
		if(toggleEffects != toggleEffectsTemp){
			toggleEffectsIcon();
		}else{
			GameObject.Find("EffectsOption/ToggleOutput").GetComponent<UILabel>().text = (toggleEffects)? Localization.Get("OnTxt") : Localization.Get("OffTxt");
		}
		if(toggleColorBlind != toggleColorBlindTemp){
			toggleColorBlindIcon();

		}else{
			GameObject.Find("ColorBlindOption/ToggleOutput").GetComponent<UILabel>().text = (toggleColorBlind)? Localization.Get("OnTxt") : Localization.Get("OffTxt");
			// Off for colour-blind is EndPos, the same spot toggleColorBlindIcon sends the knob to
			// when switching off, so this branch places the knob there as well.
			TweenPosition.Begin(GameObject.Find("OptionsPanel/ColorBlindOption/EffectsToggle/EffectsImg/EffectsToggle"),0.2f,GameObject.Find("OptionsPanel/ColorBlindOption/EffectsToggle/EffectsImg/EndPos").transform.localPosition);
		}
		// Starting the pending copies at the loaded values means confirmSettings writes the same
		// values back if the user never moves a slider.
		tempSlider = sliderValue;
		tempCurrentPlayerValue = currentPlayerValue;
	}

	/// <summary>
	/// Each call inverts the flag and tweens the knob over 0.2 s: switching off moves it to EndPos
	/// and shows OffTxt, switching on moves it to StartPos and shows OnTxt.
	/// </summary>
	public void toggleMusicIcon(){
		if(toggleMusic){
				toggleMusic = !toggleMusic;
				TweenPosition.Begin(GameObject.Find("OptionsPanel/MusicOption/MusicToggle/MusicImg/MusicToggle"), 0.2f, GameObject.Find("OptionsPanel/MusicOption/MusicToggle/MusicImg/EndPos").transform.localPosition);	
				GameObject.Find("MusicOption/ToggleOutput").GetComponent<UILabel>().text = Localization.Get("OffTxt");
		}else{
				toggleMusic = !toggleMusic;
				TweenPosition.Begin(GameObject.Find("OptionsPanel/MusicOption/MusicToggle/MusicImg/MusicToggle"), 0.2f, GameObject.Find("OptionsPanel/MusicOption/MusicToggle/MusicImg/StartPos").transform.localPosition);	
				GameObject.Find("MusicOption/ToggleOutput").GetComponent<UILabel>().text = Localization.Get("OnTxt");
		}
	}
	public void toggleEffectsIcon(){
		
		if(toggleEffects){
				toggleEffects = !toggleEffects;
				TweenPosition.Begin(GameObject.Find("OptionsPanel/EffectsOption/EffectsToggle/EffectsImg/EffectsToggle"), 0.2f, GameObject.Find("OptionsPanel/EffectsOption/EffectsToggle/EffectsImg/EndPos").transform.localPosition);	
				GameObject.Find("EffectsOption/ToggleOutput").GetComponent<UILabel>().text = Localization.Get("OffTxt");
		}else{
				toggleEffects = !toggleEffects;
				TweenPosition.Begin(GameObject.Find("OptionsPanel/EffectsOption/EffectsToggle/EffectsImg/EffectsToggle"), 0.2f, GameObject.Find("OptionsPanel/EffectsOption/EffectsToggle/EffectsImg/StartPos").transform.localPosition);	
				GameObject.Find("EffectsOption/ToggleOutput").GetComponent<UILabel>().text = Localization.Get("OnTxt");
		}
	}
	public void toggleColorBlindIcon(){

		if(toggleColorBlind){
				toggleColorBlind = !toggleColorBlind;
				TweenPosition.Begin(GameObject.Find("OptionsPanel/ColorBlindOption/EffectsToggle/EffectsImg/EffectsToggle"), 0.2f, GameObject.Find("OptionsPanel/ColorBlindOption/EffectsToggle/EffectsImg/EndPos").transform.localPosition);	
				GameObject.Find("ColorBlindOption/ToggleOutput").GetComponent<UILabel>().text = Localization.Get("OffTxt");
		}else{		
				toggleColorBlind = !toggleColorBlind;
				TweenPosition.Begin(GameObject.Find("OptionsPanel/ColorBlindOption/EffectsToggle/EffectsImg/EffectsToggle"), 0.2f, GameObject.Find("OptionsPanel/ColorBlindOption/EffectsToggle/EffectsImg/StartPos").transform.localPosition);	
				GameObject.Find("ColorBlindOption/ToggleOutput").GetComponent<UILabel>().text = Localization.Get("OnTxt");
	
		}
	}

	/// <summary>
	/// Flips colour-blind, stores every setting through confirmSettings, then loads the
	/// PlayerStaging scene, so the values are in PlayerPrefs before the scene changes.
	/// </summary>
	public void toggleColorBlindIconEndExit(){
		this.toggleColorBlindIcon ();

		this.confirmSettings ();
		
		Application.LoadLevel("PlayerStaging");
	}


	/// <summary>
	/// Slider callback; the moved value stays pending in tempSlider until confirmSettings runs.
	/// </summary>
	public void animationSider(){
		tempSlider = GameObject.Find ("AnimationTime/Slider").GetComponent<UISlider> ().value;
	}

	public void animationPlayerSider(){
		tempCurrentPlayerValue = GameObject.Find ("CurrentPlayerTime/Slider").GetComponent<UISlider> ().value;
	}

	/// <summary>
	/// Calling the toggle for each changed switch restores knob, label and flag together.
	/// </summary>
	public void declineSettings(){
		
		if(this.toggleMusic != toggleMusicTemp){
						this.toggleMusicIcon();	
		}
	
		if(this.toggleEffects != toggleEffectsTemp){
						this.toggleEffectsIcon();
		}
				
		if(this.toggleColorBlind != toggleColorBlindTemp){
						this.toggleColorBlindIcon();	
		}
		this.toggleMusic = toggleMusicTemp;
		this.toggleEffectsTemp = this.toggleEffects;
		this.toggleColorBlind = toggleColorBlindTemp;
	}

	public void confirmSettings(){
		
		// Playback changes only when the flag differs from the stored one, so confirming twice
		// does not restart the track; the main camera must carry an AudioSource.
		if(toggleMusic != toggleMusicTemp){
			toggleMusicTemp = toggleMusic;
		
			if(toggleMusic){
				Camera.main.GetComponent<AudioSource>().Play();
			}else{
				Camera.main.GetComponent<AudioSource>().Pause();
			}
		}

		sliderValue = tempSlider;
		currentPlayerValue = tempCurrentPlayerValue;

		// Both sliders are written on every confirm, even when unchanged.
		PlayerPrefs.SetFloat ("SliderValue", sliderValue);
		PlayerPrefs.SetFloat ("CurrentPlayerValue", currentPlayerValue);

		PlayerPrefs.SetInt("OptionsMusic", toggleMusic? 1 : 0);
		PlayerPrefs.SetInt("OptionsEffects", toggleEffects? 1 : 0);
		PlayerPrefs.SetInt("OptionsColorBlind", toggleColorBlind? 1 : 0);
	}
}

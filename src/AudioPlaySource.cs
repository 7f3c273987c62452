/*
 * Reports sound effects as on only when the stored OptionsEffects value is 1.
 */
using UnityEngine;

public class AudioPlaySource : MonoBehaviour {

	public bool isEffects(){
		return PlayerPrefs.GetInt("OptionsEffects") == 1;
	}
}

using UnityEngine;

public class RotateRails : MonoBehaviour {

	// the track piece is held by the player
	public bool handled;

	void OnPress(bool isPressed){
		handled = isPressed;
	}
}

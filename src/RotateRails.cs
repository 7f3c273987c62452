using UnityEngine;

public class RotateRails : MonoBehaviour {

	// the track piece is held by the player
	public bool handled;
}

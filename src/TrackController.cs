/*
 * A static getter and setter around one shared GameObject, where setting simply replaces it.
 */
using UnityEngine;

public class TrackController : MonoBehaviour {

	static GameObject currentTrack;

	public static GameObject getCurrentTrack(){
		return currentTrack;
	}

	public static void setCurrentTrack(GameObject track){
		currentTrack = track;
	}
}

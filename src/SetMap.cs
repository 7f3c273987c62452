/*
 * A click passes mapName to selectPlayerCanvas on the BackgroundImg's SaveGam, and chooseMap
 * resets the shared game state.
 */
using UnityEngine;

public class SetMap : MonoBehaviour {
	public string mapName;
	void OnClick() {
		GameObject.Find ("BackgroundImg").GetComponent<SaveGam>().selectPlayerCanvas(mapName);
	}

	public void chooseMap()
	{
		GameStateSingleton.reset();
		switch (mapName) {
		case "MAP000USA":
			break;
		case "MAP001EUROPE":
			break;
		case "PlayBtn":
			break;
		}
		
	}
}

using UnityEngine;

public class DisablePanelRoll : MonoBehaviour {

	static bool flag;

	public static bool checkFlag(){
		return flag;
	}

	public static void toggleFlag(bool value){
		flag = value;
	}

	// a finger that begins on the panel does not pan the map
	void OnPress(bool isPressed){
		if (isPressed)
			toggleFlag(true);
	}
}

using UnityEngine;

public class DisablePanelRoll : MonoBehaviour {

	static bool flag;

	public static bool checkFlag(){
		return flag;
	}

	public static void toggleFlag(bool value){
		flag = value;
	}
}

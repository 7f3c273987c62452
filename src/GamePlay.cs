using UnityEngine;

public class GamePlay : MonoBehaviour {

	// a window of the interface is open over the board
	public static bool onGui;
	public GameObject logsCanvas;
	public GameObject logsErrorCanvas;

	public void noInternetShow(){
		logsErrorCanvas.SetActive(true);
	}

	public void hideLogs(){
		logsCanvas.SetActive(false);
	}
}

using UnityEngine;

public class GamePlay : MonoBehaviour {

	// a window of the interface is open over the board
	public static bool onGui;
	public GameObject logsCanvas;
	public GameObject logsErrorCanvas;

	public void noInternetShow(){
		logsErrorCanvas.SetActive(true);
		TweenAlpha.Begin(logsErrorCanvas, 0.3f, 1f);
	}

	public void hideLogs(){
		logsCanvas.SetActive(false);
	}
}

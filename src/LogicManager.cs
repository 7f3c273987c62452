/*
 * Unity component whose onStart logs a message and runs one AIPlayground game.
 */
using UnityEngine;

public class LogicManager : MonoBehaviour {

    public void onStart()
    {
        UnityEngine.Debug.Log("START game");
        
        AIPlayground playground = new AIPlayground();
        playground.play();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

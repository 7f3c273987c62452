/*
 * Sends a feedback report to a remote endpoint: the user's description, tagged with the current
 * turn, phase and player, plus the contents of the autosave test log. sendData builds and posts
 * the form, and WaitForRequest waits for the reply. On success it closes the logs panel and shows
 * thanks; on failure it shows the error through the scene's no-internet panel.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class EmailLogs : MonoBehaviour {

	public void sendData()
	{
		GameState gameState = GameStateSingleton.getInstance ();
		string description = GameObject.Find ("LogDesciptionTxt").GetComponent<UILabel>().text + " turn-" + gameState.currentGameTurn.ToString() 
			+ " phase-" + gameState.gamePhase.ToString() + " player-" + gameState.currentPlayer.ToString();
		string filePath = GameStateSingleton.getPath () + "/AUTOSAVE_TEST.txt";
		string fileDataAsString = string.Empty;

		fileDataAsString = "Android device\n";
		// A missing log file still sends the report, with a placeholder in the log field.
		if(File.Exists(filePath))
		{
			StreamReader file = new StreamReader (filePath);
			fileDataAsString += file.ReadToEnd();
			file.Close();
		}
		else
		{
			fileDataAsString += "File not found";
		}
		string URL = "http://reports.example/steam/ci/index.php/report/send";
		WWWForm form = new WWWForm();

		form.AddField("desc", description);
		form.AddField("log", fileDataAsString);

		WWW request = new WWW(URL, form);

		// When offline the request is disposed at once and the coroutine never runs.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			GameObject.Find("LogsErrorCanvas/Sprite/Label").GetComponent<UILabel>().text = "No internet connection";
			// Scene 0 has SaveGam on BackgroundImg; other scenes go through GamePlay on the main
			// camera.
			if(Application.loadedLevel == 0)
			{
				GameObject.Find("BackgroundImg").GetComponent<SaveGam>().noInternetShow();
			}
			else
			{
				Camera.main.GetComponent<GamePlay>().noInternetShow();
			}
			request.Dispose();
			return;
		}

		StartCoroutine(WaitForRequest(request));
	}
	private IEnumerator WaitForRequest(WWW www)
	{
		// Yielding a WWW resumes the coroutine once the request has finished or failed.
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.data);
			if(Application.loadedLevelName == "PlayerStaging")
			{
				GameObject.Find("BackgroundImg").GetComponent<SaveGam>().hideLogs();
			}
			else 
			{
				Camera.main.GetComponent<GamePlay>().hideLogs();
			}
			yield return new WaitForSeconds(0.3f);
			TweenAlpha.Begin(GameObject.Find("FeedbackThanks"), 0.3f, 1.0f);

		} 
		else 
		{
			GameObject.Find("LogsErrorCanvas/Sprite/Label").GetComponent<UILabel>().text = www.error;
			if(Application.loadedLevel == 0)
			{
				GameObject.Find("BackgroundImg").GetComponent<SaveGam>().noInternetShow();
			}
			else
			{
				Camera.main.GetComponent<GamePlay>().noInternetShow();
			}
			Debug.Log("WWW Error: "+ www.error);
		}
		// Reached on both paths, so the request is always disposed.
		www.Dispose();
	}
}

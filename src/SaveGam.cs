/*
 * Controls the game-setup screens by switching the map, player, pawn and log canvases on and off.
 * It keeps the chosen map name, the player list and a static table of taken colours, all of which
 * SelectPlayerListItems reads and changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveGam : MonoBehaviour {

	public GameObject choosePawn;
	public GameObject selectMapCanvas;
	public GameObject selectPlayersCanvas;
	public GameObject logsCanvas;
	public GameObject logsErrorCanvas;
	public AudioSource audioSource;
	public List<PlayerSetupList> players = new List<PlayerSetupList>();
	// 1 = the colour colorP(i+1) is taken
	public static int[] colors = new int[6];
	public string mapName;

	/// <summary>
	/// The map name is stored before the player screen opens because SelectPlayerListItems reads it
	/// for its player limits.
	/// </summary>
	public void selectPlayerCanvas(string mapName){
		this.mapName = mapName;
		selectPlayersCanvas.SetActive(true);
	}

	public void selectPawnCanvas(){
		choosePawn.SetActive(true);
	}

	public void selectedPawnCanvas(){
		choosePawn.SetActive(false);
	}

	public void noInternetShow(){
		logsErrorCanvas.SetActive(true);
		// Fades the error canvas's alpha to 1 over 0.3 seconds.
		TweenAlpha.Begin(logsErrorCanvas, 0.3f, 1f);
	}

	public void hideLogs(){
		logsCanvas.SetActive(false);
	}

	public void backMainPage(){
		selectMapCanvas.SetActive(false);
		selectPlayersCanvas.SetActive(false);
	}
}

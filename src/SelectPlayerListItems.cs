/*
 * Builds the setup screen's player rows. Each add or remove changes the player list and colour
 * table on the SaveGam found on BackgroundImg and keeps one row object per player, so players and
 * rows stay index-aligned. Limits come from the chosen map, or 1 to 6 players when no map item is
 * found.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectPlayerListItems : MonoBehaviour {

	public GameObject playerPrefab;
	private List<GameObject> rows = new List<GameObject>();

	private SaveGam saveGam(){
		// Looked up by name on every call, so an object named BackgroundImg carrying a SaveGam
		// must exist.
		return GameObject.Find("BackgroundImg").GetComponent<SaveGam>();
	}

	public void addPlayer(PlayerSetupList player){
		List<PlayerSetupList> players = saveGam().players;
		GameMaps map = AddMapListItem.getMapItem(saveGam().mapName);
		if (players.Count >= (map == null ? 6 : map.maxPlayers))
			return;
		if (player == null) {
			// Takes the first free colour as the first 0 in colors plus 1; with colours 1 and 2
			// taken, IndexOf gives 2 and the colour is 3.
			PlayerInfo.PlayerColor color = (PlayerInfo.PlayerColor)(System.Array.IndexOf(SaveGam.colors, 0) + 1);
			// The first player gets the localized human name, and later ones are named by
			// position, e.g. the third is player3.
			if (players.Count == 0)
				player = new PlayerSetupList(Localization.Get("HumanName"), false, color);
			else
				player = new PlayerSetupList("player" + (players.Count + 1), true, color);
		}
		SaveGam.colors[(int)player.playerColor - 1] = 1;
		players.Add(player);
		GameObject row = NGUITools.AddChild(gameObject, playerPrefab);
		// The row's pos is the new player's list index, so row and player share an index.
		row.transform.Find("PlayerColor").GetComponent<PlayerPawnClickedd>().pos = players.Count - 1;
		row.transform.Find("PlayerColor/BackGroundColorImg/PlayerColorImg").GetComponent<UISprite>().spriteName = player.playerColor.ToString();
		rows.Add(row);
	}

	// -1: the last player
	public void removePlayer(int index){
		List<PlayerSetupList> players = saveGam().players;
		GameMaps map = AddMapListItem.getMapItem(saveGam().mapName);
		if (players.Count <= (map == null ? 1 : map.minPlayers))
			return;
		if (index == -1)
			index = players.Count - 1;
		// The colour is freed before removal so that addPlayer can hand it out again.
		SaveGam.colors[(int)players[index].playerColor - 1] = 0;
		players.RemoveAt(index);
		Destroy(rows[index]);
		rows.RemoveAt(index);
	}
}

/*
 * Describes one selectable map: the board it builds, its display names, player limits, icons and
 * the localization keys for its descriptions.
 */
using UnityEngine;

public class GameMaps
{
	public string assetName;
	public Board.MapType type;
	public string displayMapName;
	public string mapName;
	public int minPlayers;
	public int maxPlayers;
	public string figureName;
	public string smallIconName;
	public string mapDescriptionKey;
	public string newRulesDescriptionKey;
	// null: a free map
	public string iapID;

	public GameMaps(string assetName, Board.MapType type, string displayMapName, string mapName, int minPlayers, int maxPlayers,
		string figureName, string smallIconName, string mapDescriptionKey, string newRulesDescriptionKey){
		this.assetName = assetName;
		this.type = type;
		this.displayMapName = displayMapName;
		this.mapName = mapName;
		this.minPlayers = minPlayers;
		this.maxPlayers = maxPlayers;
		this.figureName = figureName;
		this.smallIconName = smallIconName;
		this.mapDescriptionKey = mapDescriptionKey;
		this.newRulesDescriptionKey = newRulesDescriptionKey;
	}
}

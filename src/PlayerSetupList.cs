using UnityEngine;

/// <summary>
/// Mutable record of one player's setup: name, bot flag, colour, three star values and AI kind.
/// </summary>
public class PlayerSetupList {
	
	public string playerName { get; set; }

	public bool playerBot { get; set; }

	public PlayerInfo.PlayerColor playerColor { get; set; }

	public int star0; 
	public int star1;
	public int star2;
	public AIPlayer.AIPlayerKind type;

	/// <summary>
	/// Leaves every field at its default value.
	/// </summary>
	public PlayerSetupList(){
		
	}

	/// <summary>
	/// The star fields stay 0 and type keeps the enum's default.
	/// </summary>
	public PlayerSetupList(string name, bool bot, PlayerInfo.PlayerColor color){
		playerName = name;
		playerBot = bot;
		playerColor = color;
	}
	public PlayerSetupList(string name, bool bot, PlayerInfo.PlayerColor color, int star0, int star1, int star2, AIPlayer.AIPlayerKind kind){
		playerName = name;
		playerBot = bot;
		playerColor = color;
		this.star0 = star0;
		this.star1 = star1;
		this.star2 = star2;
		this.type = kind;
	}
	
}

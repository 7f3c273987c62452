using UnityEngine;

public class ChoosePawnColor : MonoBehaviour {

	// 1..6 for the pawn sprites colorP1..colorP6, else -1
	public static int getSpriteIndex(string spriteName){
		for (int i = 1; i <= 6; i++)
			if (spriteName == ((PlayerInfo.PlayerColor)i).ToString()) return i;
		return -1;
	}
}

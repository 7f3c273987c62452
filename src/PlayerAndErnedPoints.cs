/*
 * Player number with earned points, built when a VPOrIncome move is replayed and passed to
 * upgradeIncomeLevelOrVP; the private constructor leaves both zero.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAndErnedPoints
{
    // klasa uzywana w transakcjach wybrania akcji punkty zwyciestwa lub podniesienie sily lokomotywy
    public int playerNumber;
    public int ernedPoints;// liczba zdobytych punktow zwycięstwa
    private PlayerAndErnedPoints()
    {

    }
    public PlayerAndErnedPoints(int playerNumber, int ernedPoints)
    {
        this.playerNumber = playerNumber;
        this.ernedPoints = ernedPoints;
    }
	void Start () {
	
	}
	
	void Update () {
	
	}
}

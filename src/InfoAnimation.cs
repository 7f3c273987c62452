/*
 * Start, middle and end snapshots of a player's income, victory points and money, filled by
 * PlayerInfo.
 */
using UnityEngine;

[System.Serializable]
public class InfoAnimation
{
    public int startIncome;
    public int startVP;
    public int endIncome;
    public int endVP;

    public int startMoney;
    public int middleMoney;
    public int endMoney;

	void Start () {
	
	}
	
	void Update () {
	
	}
}

using UnityEngine;

/// <summary>
/// Holds one player's points, loan and money before and after a turn, with the pawn and name, for
/// an end-of-turn summary.
/// </summary>
public class EndTurnTempData  {

	public string name;
	public string playerPawn;
	public int prevPoints;
	public int nowPoints;
	public int prevLoan;
	public int nowLoan;
	public int prevMoney;
	public int nowMoney;
	
	public EndTurnTempData()
	{
		
	}
	
	/// <summary>
	/// playerPawn comes before name in the parameters, unlike the field order.
	/// </summary>
	public EndTurnTempData(string playerPawn,string name,int prevPoints,int nowPoints,int prevLoan, int nowLoan,int prevMoney,int nowMoney)
	{
		this.name = name;
		this.prevPoints = prevPoints;
		this.nowPoints = nowPoints;
		this.prevLoan = prevLoan;
		this.nowLoan = nowLoan;
		this.prevMoney = prevMoney;
		this.nowMoney = nowMoney;
		this.playerPawn = playerPawn;
		
	}
}

/*
 * One logged player action, serialized to XML in the autosave log and replayed by
 * GameStateSingleton.makeMove. What val, x, y, specialVal1 and specialBool mean depends on
 * mooveType.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InfoMove
{
    public enum MooveType{
        Buy,
        Bid,
        SelectAction,
        Build,
        BuildCityGrowth,
        BuildUrbanization,
        MooveGoods,
        VPOrIncome,
        EndPhase,
        EndTurnBuild,
        EndTurnMove,
        EndPhaseBuild,
        EndPhaseMoveGoods,
        BuildBaronsToken
    }

    public MooveType mooveType;
    public int val;
    public int x;
    public int y;

    public int specialVal1;
    public int specialVal2;
    public bool specialBool;
    /// <summary>
    /// Direction steps of a goods path, replayed in order; only the two constructors that take
    /// arguments create the empty list.
    /// </summary>
    public List<int> directions;

    public InfoMove(MooveType mooveType,int val)
    {
        directions = new List<int>();
        this.val = val;
        this.mooveType = mooveType;
    }
    public InfoMove(MooveType mooveType,int val, int x,int y)
    {
        directions = new List<int>();
        this.val = val;
        this.mooveType = mooveType;
        this.x = x;
        this.y = y;
    }
    public InfoMove()
    {
    }

    void Start () {
	
	}
	
	void Update () {
	
	}
}

/*
 * Pairs a board hex with an integer direction; the private constructor leaves both unset.
 */
using UnityEngine;

public class HexWithDirection
{
    public BoardFieldHex hex;
    public int direction;
	void Start () {
	
	}
	
	void Update () {
	
	}
    private HexWithDirection()
    {

    }
    public HexWithDirection(BoardFieldHex initHex,int initDirection)
    {
        hex=initHex;
        direction=initDirection;
    }
}

using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BoardFieldHex
{
    public enum CityColor
    {
        None,
        Red,
        Blue,
        Yellow,
        Purple,
        Black,
        Grey // town
    }

    public int indX;
    public int indY;
    public CityColor cityColor; // None: no city or town on this hex
    public bool isHill;
    public List<CityColor> goods = new List<CityColor>();

    // the track on this hex: its tile, rotation and the owner of each part (None: not built)
    public RailTail rail;
    public int rotation;
    public PlayerInfo.PlayerColor[] partOwner = new PlayerInfo.PlayerColor[2];

    public BoardFieldHex(int x, int y)
    {
        indX = x;
        indY = y;
    }

    public bool isCityOrTown()
    {
        return cityColor != CityColor.None;
    }

    // the two edges of a part of the track on this hex
    public int[] partEdges(int part)
    {
        return rail.edges(part, rotation);
    }

    // the part of this owner that has an edge at this side, -1 if none
    public int partAtEdge(int edge, PlayerInfo.PlayerColor owner)
    {
        for (int i = 0; rail != null && i < rail.parts.Length; ++i)
        {
            if (partOwner[i] == owner && System.Array.IndexOf(partEdges(i), edge) != -1)
            {
                return i;
            }
        }
        return -1;
    }
}

using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Link
{
    public Vertex from;
    public Vertex to;
    public int fromDirection; // the edge by which the track leaves "from"
    public int toDirection; // the edge by which the track leaves "to"
    public PlayerInfo.PlayerColor owner;
    public List<BoardFieldHex> track; // the hexes between

    public Link(Vertex from, int fromDirection, Vertex to, int toDirection, PlayerInfo.PlayerColor owner, List<BoardFieldHex> track)
    {
        this.from = from;
        this.fromDirection = fromDirection;
        this.to = to;
        this.toDirection = toDirection;
        this.owner = owner;
        this.track = track;
    }

    public int directionFrom(Vertex vertex)
    {
        return vertex == from ? fromDirection : vertex == to ? toDirection : -1;
    }

    public Vertex otherEnd(Vertex vertex)
    {
        return vertex == from ? to : from;
    }
}

using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Vertex
{
    public BoardFieldHex hex; // a city or town
    public List<Link> links = new List<Link>();

    public Vertex(BoardFieldHex hex)
    {
        this.hex = hex;
    }

    // the link that leaves this vertex by that edge, null if none
    public Link linkAtDirection(int direction)
    {
        return links.Find(link => link.directionFrom(this) == direction);
    }
}

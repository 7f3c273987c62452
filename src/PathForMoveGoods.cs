/*
 * A serializable path record that starts with the given vertex and carries lists of directions and
 * links plus the goods index it belongs to.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PathForMoveGoods
{
    public List<Vertex> vertexes = new List<Vertex>();
    public List<int> directions = new List<int>();
    public List<Link> links = new List<Link>();
    public int goodInd;

    public PathForMoveGoods(Vertex start, int goodInd)
    {
        vertexes.Add(start);
        this.goodInd = goodInd;
    }
}

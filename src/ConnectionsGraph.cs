/*
 * Makes one vertex per city or town hex, scanning the board row by row, and finds a hex's vertex
 * by a linear search that returns null for any other hex.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ConnectionsGraph
{
    public Vertex[] vertexes; // one for each city or town, row by row

    public ConnectionsGraph(Board board)
    {
        List<Vertex> found = new List<Vertex>();
        for (int y = 0; y < board.hexes.GetLength(1); ++y)
        {
            for (int x = 0; x < board.hexes.GetLength(0); ++x)
            {
                if (board.hexes[x, y] != null && board.hexes[x, y].isCityOrTown())
                {
                    found.Add(new Vertex(board.hexes[x, y]));
                }
            }
        }
        vertexes = found.ToArray();
    }

    public Vertex vertexAt(BoardFieldHex hex)
    {
        return System.Array.Find(vertexes, vertex => vertex.hex == hex);
    }
}

/*
 * Builds and holds the board's connections graph, whose vertexes are the cities and towns.
 */
using UnityEngine;

[System.Serializable]
public class AIManager
{
    public ConnectionsGraph connectionsGraph;

    public AIManager(Board board)
    {
        connectionsGraph = new ConnectionsGraph(board);
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// plays the current player's step of a phase, for every kind alike
public class AIPlayer
{
    public enum AIPlayerKind
    {
        Easy1,
        Easy2,
        Agressive,
        Medium,
        Medium2,
        Hard2,
        Tutorial
    }

    private GameState gameState;

    public AIPlayer(GameState gameState)
    {
        this.gameState = gameState;
    }

    private PlayerInfo current()
    {
        return gameState.playersOrderInfo[gameState.currentPlayer];
    }

    // enough capital for 10 money
    public void playBuyCapital()
    {
        int shares = System.Math.Clamp((10 - current().moneyCount + 4) / 5, 0, System.Math.Max(0, current().maxCapitalToBuy()));
        gameState.buyCapital(gameState.currentPlayer, shares);
    }

    public void playBid()
    {
        gameState.bid(gameState.currentPlayer, 0);
    }

    // the first free card it can pay, else a free take-and-pass card
    public void playSelectActionKey()
    {
        for (int i = 0; i < 14; ++i)
        {
            GameState.ActionKeyType type = (GameState.ActionKeyType)(i % 7);
            if (gameState.selectActionKey(gameState.currentPlayer, type, i < 7).isLegal)
            {
                return;
            }
        }
    }

    // the cheapest legal tracks next to cities and its open ends, those that join two ends first;
    // without a loan unless the piece joins two ends
    public void playBuild()
    {
        PlayerInfo.PlayerColor owner = current().color;
        bool built = true;
        while (built)
        {
            var tries = from BoardFieldHex hex in gameState.board.hexes
                        where hex != null && !hex.isCityOrTown()
                        from rail in gameState.railsDictionary.railTiles
                        from rotation in Enumerable.Range(0, 6)
                        from top in new[] { true, false }
                        let edges = rail.edges(rail.part(top), rotation)
                        let joined = edges.Count(e => gameState.joinsAt(hex, e, owner))
                        where joined == 2 || (joined == 1 && current().moneyCount >= (hex.isHill ? 4 : 2))
                        orderby joined descending, hex.isHill
                        select new { hex, rail, rotation, top };
            built = tries.Any(t => gameState.buildTrack(gameState.currentPlayer, t.hex.indX, t.hex.indY, t.rail, t.top, t.rotation).isLegal);
        }
        gameState.finishBuildTrack(gameState.currentPlayer);
    }

    // every legal way of the cube from its city within the locomotive level, as edges to follow
    private void findPaths(Vertex vertex, BoardFieldHex.CityColor good, List<Vertex> visited, List<int> directions, List<List<int>> found)
    {
        if (directions.Count > 0 && vertex.hex.cityColor == good)
        {
            found.Add(new List<int>(directions));
            return;
        }
        if (directions.Count == current().locomotiveLevel)
        {
            return;
        }
        foreach (Link link in vertex.links)
        {
            Vertex next = link.otherEnd(vertex);
            if (!visited.Contains(next))
            {
                visited.Add(next);
                directions.Add(link.directionFrom(vertex));
                findPaths(next, good, visited, directions, found);
                directions.RemoveAt(directions.Count - 1);
                visited.Remove(next);
            }
        }
    }

    // a cube moved with its points settled (income in the first half of the game, victory points after), else a locomotive upgrade
    public void playMove()
    {
        bool moved = false;
        foreach (Vertex vertex in gameState.aimanager.connectionsGraph.vertexes)
        {
            for (int i = 0; i < vertex.hex.goods.Count && !moved; ++i)
            {
                List<List<int>> found = new List<List<int>>();
                findPaths(vertex, vertex.hex.goods[i], new List<Vertex> { vertex }, new List<int>(), found);
                foreach (List<int> directions in found.OrderByDescending(path => path.Count))
                {
                    gameState.moveGoodes_selectGoodToMove(vertex.hex.indX, vertex.hex.indY, i);
                    directions.ForEach(gameState.moveGoodes_addDirectionToCurrentPath);
                    if (gameState.moveGoods(gameState.currentPlayer, gameState.currentPath).isLegal)
                    {
                        moved = true;
                        break;
                    }
                }
            }
        }
        foreach (PlayerAndErnedPoints points in gameState.pendingPoints.ToList())
        {
            gameState.upgradeIncomeLevelOrVP(points, gameState.currentGameTurn > gameState.maxGameTurn / 2);
        }
        if (!moved)
        {
            gameState.upgradeLocomotiveLevel(gameState.currentPlayer);
        }
        gameState.finishMoveSupplies(gameState.currentPlayer);
    }
}

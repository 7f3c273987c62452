/*
 * Captures a game's setup and board state (map, rule variant, player order, goods on supply spaces
 * and at cities) as an XML-serializable record. LogFilesManager writes it at the head of the
 * autosave log, and the loader rebuilds a game from it before replaying the logged moves.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InfoGameState
{
    public Board.MapType mapTypeID;
    public PlayerInfo[] playersOrderInfo;
    public List<List<BoardFieldHex.CityColor>> goodsSupplySpaces;
    public List<List<BoardFieldHex.CityColor>> goodsAtCities;

    public string logFilePath;
    public bool isBaseVariant;
    public bool wasOriginalOrderRandom;

    public InfoGameState(GameState gs)
    {
        isBaseVariant = gs.isBaseRules;
        wasOriginalOrderRandom = gs.wasOriginalOrderRandom;
        /// pierwsza grupa - parametry właściwie niezmienne przez całą grę
        mapTypeID = gs.board.mapTypeID;
        // Array.Clone is shallow: reassigning slots here leaves the game's own array alone, but
        // the PlayerInfo objects stay shared.
        playersOrderInfo = (PlayerInfo[])gs.playersOrderInfo.Clone();
        /// druga grupa - parametry zmieniajace sie kazdego meczu
        goodsSupplySpaces = gs.board.goodsSupplySpaces;
        goodsAtCities = new List<List<BoardFieldHex.CityColor>>();
        for (int i = 0; i < gs.aimanager.connectionsGraph.vertexes.Length; i++)
        {
            goodsAtCities.Add(gs.aimanager.connectionsGraph.vertexes[i].hex.goods);
        }
        // A name holding '#' would break the loader, which splits the autosave text on '#'. Such
        // players get their own copy with the name replaced, so the live player keeps its name.
        for (int i = 0; i < playersOrderInfo.Length; ++i)
        {
            if (playersOrderInfo[i].name.Contains("#"))
            {
                playersOrderInfo[i] = playersOrderInfo[i].copy();
                playersOrderInfo[i].name= "?????";
            }
        }
        logFilePath = gs.logFileName;
    }
    public InfoGameState()
    {

    }
}

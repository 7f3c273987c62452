using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Xml;
#if !UNITY_WEBPLAYER
using System.Runtime.Serialization.Formatters.Binary;
#endif

public class GameStateSingleton
{
    private static string path;
    private static bool isLoading;

    static private GameState gameState = null;
    public static void resetGameState()
    {
        gameState = null;
        LogFilesManager.cleanMovesToSave();
    }
    public static void reset()
    {
        gameState = null;
        LogFilesManager.cleanMovesToSave();
    }
    public static GameState initInstance(int numberOfPlayers,Board.MapType mapType,bool isBaseVariant)
    {
        LogFilesManager.cleanMovesToSave();
        if (gameState == null)
        {
            path = getPath();
            if (mapType == Board.MapType.MAP_TUTORIAL)
            {
                initTutorial(isBaseVariant); 
            }
            else
            {
                gameState = new GameState(numberOfPlayers, mapType, isBaseVariant);
            }
        }
        else if (gameState.numberOfPlayers != numberOfPlayers)
        {
            throw new System.ApplicationException("you have already used initInstance with different numberOfPlayers");
        }
        return gameState;
    }
    public static GameState initInstance(int numberOfPlayers,bool isBaseVariant)
    {
        LogFilesManager.cleanMovesToSave();
        if (gameState == null)
        {
            path = getPath();
            gameState = new GameState(numberOfPlayers, Board.MapType.MAP_000_USA, isBaseVariant);
        }
        else if (gameState.numberOfPlayers != numberOfPlayers)
        {
            throw new System.ApplicationException("you have already used initInstance with different numberOfPlayers");
        }
        return gameState;
    }
    public static GameState initTutorial(bool isBaseVariant)
    {
        LogFilesManager.cleanMovesToSave();
        gameState = new GameState(3,Board.MapType.MAP_TUTORIAL, isBaseVariant);
        if (isBaseVariant)
        {
            gameState.wasOrderRandom(true);
            PlayerInfo player1 =gameState.playersOrderInfo[0];
            PlayerInfo player2 =gameState.playersOrderInfo[1];
            PlayerInfo player3 =gameState.playersOrderInfo[2];
            gameState.playersOrderInfo[0] = player3;
            gameState.playersOrderInfo[1] = player2;
            gameState.playersOrderInfo[2] = player1;
        }
        else
        {
            PlayerInfo player1 =gameState.playersOrderInfo[1];
            gameState.playersOrderInfo[1] =gameState.playersOrderInfo[0];
            gameState.playersOrderInfo[0] = player1;
        }
        for (int i = 0; i < 3; ++i)
        {
            gameState.playersOrderInfo[i].aiPlayerKind = AIPlayer.AIPlayerKind.Tutorial;
        }
        return gameState;
    }
    public static bool isAnyGameToContinue()
    {
        try
        {
            loadGameFromLog();
            if (gameState.currentGameTurn > gameState.maxGameTurn)
            {
                return false;
            }
            if (gameState.numberOfPlayers == 0)
            {
                return false;
            }
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }
    public static GameState getInstance()
    {
        
        if (gameState == null)
        {
            path = getPath();
            gameState = new GameState(5, Board.MapType.MAP_000_USA,true);
        }
        return gameState;
    }
    public static void saveGame()
    {
        if (gameState != null)
        {
            GameStateSingleton.Save<GameState>(gameState, "/savedRailTest_T.txt");
        }
    }
    public static void autoSaveGame(GameState gameToSave)
    {
        if (gameToSave != null)
        {
            GameStateSingleton.Save<GameState>(gameToSave, "/autosave_steam.txt");
        }
    }
    public static GameState loadAutoSavedGameContinue()
    {
        LogFilesManager.cleanMovesToSave();
        loadGameFromLog();
        return gameState;
    }
    public static void loadAutoSavedGame()
    {
        LogFilesManager.writeToLogFile("REVERT", gameState);
        LogFilesManager.cleanMovesToSave();
        loadGameFromLog();
    }
    public static  void loadGame()
    {
        gameState = GameStateSingleton.Load<GameState>("/savedRailTest_T.txt");
    }
    public static void loadGameFromLog()
    {
        LogFilesManager.cleanMovesToSave();
        isLoading = true;
        path = getPath();

        string savedPath = getPath() + "/" + "AUTOSAVE_TEST.txt";
        string gameInfoString;
        using (StreamReader sr = new StreamReader(savedPath))
        {
            gameInfoString = sr.ReadToEnd();
        }
        string[] gameInfoAndMoves = gameInfoString.Split('#');
        XmlSerializer gameInfoSer = new XmlSerializer(typeof(InfoGameState));
        XmlSerializer moveSer = new XmlSerializer(typeof(InfoMove));
        XmlReaderSettings xmlSettings = new XmlReaderSettings();
        xmlSettings.XmlResolver = null;
        InfoGameState infoGameState;
        using (var reader = XmlReader.Create(new StringReader(gameInfoAndMoves[0]), xmlSettings))
        {
            infoGameState = (InfoGameState)gameInfoSer.Deserialize(reader);
        }
        List<InfoMove> listOfMoves = new List<InfoMove>();
        for (int i = 1; i < gameInfoAndMoves.Length; ++i)
        {
            string moveString = gameInfoAndMoves[i];
            using (var reader = XmlReader.Create(new StringReader(moveString), xmlSettings))
            {
                InfoMove move = (InfoMove)moveSer.Deserialize(reader);
                listOfMoves.Add(move);
            }
        }
        loadGame(infoGameState, listOfMoves);
        isLoading = false;
    }
    public static void loadGame(InfoGameState gameInfo, List<InfoMove> infoMoves)
    {
        LogFilesManager.cleanMovesToSave();
        gameState = new GameState(gameInfo.playersOrderInfo.Length, gameInfo.mapTypeID, gameInfo.isBaseVariant);
        gameState.saveToLog = false;
        gameState.playersOrderInfo = gameInfo.playersOrderInfo;
        for (int i = 0; i < gameState.playersOrderInfo.Length; i++)
        {
            gameState.playersOrderInfo[i].setGameState(gameState);
        }
        gameState.board.goodsSupplySpaces = gameInfo.goodsSupplySpaces;
        for (int i = 0; i < gameInfo.goodsAtCities.Count; ++i)
        {
            gameState.aimanager.connectionsGraph.vertexes[i].hex.goods = gameInfo.goodsAtCities[i];
        }
        if (gameInfo.logFilePath == null)
        {
            gameInfo.logFilePath = "test.txt";
        }
        gameState.logFileName = gameInfo.logFilePath;
        gameState.fullPath = GameStateSingleton.getPath() + "/"+ gameState.logFileName;
        LogFilesManager.setLogFile(gameState.logFileName);
        gameState.wasOrderRandom(gameInfo.wasOriginalOrderRandom);
        for (int i = 0; i < infoMoves.Count; ++i)
        {
            makeMove(infoMoves[i]);
        }
        for (int i = 0; i < gameState.playersOrderInfo.Length; i++)
        {
            gameState.playersOrderInfo[i].infoAnimation = null;
        }
        gameState.saveToLog = true;
        gameState.saveGameStateToLogFired = true;
    }
    private static bool makeMove(InfoMove move)
    {
        switch(move.mooveType)
        {
            case InfoMove.MooveType.Buy:
                ErrorBuildTrack buyResult = gameState.buyCapital(gameState.currentPlayer, move.val);
                if (gameState.unBuyCapitalPlayerLeft == 0)
                {
                    gameState.endPhaseBuyCapital();
                }
                return buyResult.isLegal;
            case InfoMove.MooveType.Bid:
                if (gameState.gamePhase == GameState.GamePhase.Bid)
                {
                    ErrorBuildTrack bidResult = gameState.bid(gameState.currentPlayer, move.val);
                    if (gameState.unpassedPlayerLeft == 0)
                    {
                        gameState.endPhaseBid();
                    }
                    return bidResult.isLegal;
                }
                else
                {
                    return true;
                }
            case InfoMove.MooveType.SelectAction:
                int actionKey=move.val;
                bool isKeyTrack=actionKey<7;
                if(!isKeyTrack)
                {
                    actionKey-=3;
                }
                ErrorBuildTrack selectResult = gameState.selectActionKey(gameState.currentPlayer,(GameState.ActionKeyType)actionKey,isKeyTrack);
                if (gameState.unSelectActionTypePlayerLeft == 0)
                {
                    gameState.endPhaseSelectActionKey();
                }
                return selectResult.isLegal;
            case InfoMove.MooveType.Build:
                    RailTail rail=gameState.railsDictionary.railTiles[move.val];
                    return gameState.buildTrack(gameState.currentPlayer,move.x,move.y,rail,move.specialBool,move.specialVal1).isLegal;
            case InfoMove.MooveType.BuildCityGrowth:
                return gameState.addGoods(gameState.currentPlayer,move.x,move.y, move.val).isLegal;
            case InfoMove.MooveType.BuildBaronsToken:
                {
                    double alfa = 450 - move.val * 60;
                    double alfaRadians = alfa * System.Math.PI / 180;
                    return gameState.buildBaronsToken(gameState.currentPlayer, move.x, move.y, System.Math.Cos(alfaRadians), System.Math.Sin(alfaRadians)).isLegal;
                }
            case InfoMove.MooveType.BuildUrbanization:
                return gameState.buildCity(gameState.currentPlayer,move.x,move.y, (BoardFieldHex.CityColor)move.specialVal1,move.val).isLegal;
            case InfoMove.MooveType.EndPhase:
                    bool phaseEnded=true;
                    if (gameState.gamePhase == GameState.GamePhase.BuildTrack)
                    {
                        phaseEnded = gameState.endPhaseBuild();
                    }
                    return phaseEnded;
            case InfoMove.MooveType.EndTurnBuild:

                gameState.finishBuildTrack(gameState.currentPlayer);
               
                return true;
            case InfoMove.MooveType.MooveGoods:
                if (move.specialBool)
                {
                    gameState.upgradeLocomotiveLevel(gameState.currentPlayer);
                }
                else
                {
                    gameState.moveGoodes_selectGoodToMove(move.x, move.y, move.val);
                    for (int i = 0; i < move.directions.Count; ++i)
                    {
                        gameState.moveGoodes_addDirectionToCurrentPath(move.directions[i]);
                    }
                    return gameState.moveGoods(gameState.currentPlayer, gameState.currentPath).isLegal;
                }
                return true;
            case InfoMove.MooveType.VPOrIncome:
                    PlayerAndErnedPoints points = new PlayerAndErnedPoints(move.specialVal1, move.val);
                    return gameState.upgradeIncomeLevelOrVP(points, move.specialBool).isLegal;
            case InfoMove.MooveType.EndTurnMove:

                gameState.finishMoveSupplies(gameState.currentPlayer);
               
                return true;
            case InfoMove.MooveType.EndPhaseMoveGoods:
                gameState.endPhaseMoveGoods();

                for (int i = 0; i < gameState.numberOfPlayers; ++i)
                {
                    gameState.collectIncomeAndPayExpenses(i);
                }
                gameState.endPhaseSetUpIncomeAndPayExpense();

                return true;
            default: return true;
        }
    }

    private static void Save<T>(T objectToSave, string fileName)
    {
#if !UNITY_WEBPLAYER
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(path + fileName);
        bf.Serialize(file, objectToSave);
        file.Close();
#endif
    }
    public static string getPath()
    {
        if (path != null)
        {
            return path;
        }
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            string temp = Application.dataPath;
            temp = temp.Replace("Bundle", "Data");
            temp = temp.Replace("/private", string.Empty);

            return Application.persistentDataPath;
        }
        else
        {
            return Application.persistentDataPath;
        }
    }
    private static T Load<T>(string fileName)
    { 
#if !UNITY_WEBPLAYER
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Open(path + fileName, FileMode.Open))
        {
            return (T)bf.Deserialize(file);
        }
#else
        return default(T);
#endif
    }

    public static List<AI_Info> getAIPlayersList(Board.MapType mapType)
    {
        List<AI_Info> aiList = new List<AI_Info>();

        aiList.Add(new AI_Info(AIPlayer.AIPlayerKind.Easy1));
        aiList.Add(new AI_Info(AIPlayer.AIPlayerKind.Easy2));
        aiList.Add(new AI_Info(AIPlayer.AIPlayerKind.Agressive));
        aiList.Add(new AI_Info(AIPlayer.AIPlayerKind.Medium));
        aiList.Add(new AI_Info(AIPlayer.AIPlayerKind.Medium2));
        aiList.Add(new AI_Info(AIPlayer.AIPlayerKind.Hard2));

        return aiList;
    }
    public static AI_Info getAIPlayerDefault(Board.MapType mapType)
    {
        return new AI_Info(AIPlayer.AIPlayerKind.Easy1);
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}

/*
 * Records a game as a replayable log. saveGameStateToLog overwrites the autosave file with an XML
 * InfoGameState, and each later move is appended as '#' plus an XML InfoMove, the format
 * GameStateSingleton.loadGameFromLog splits and replays. Build moves wait in movesToSaveBuild and
 * goods moves in movesToSaveMove until their flush methods run; other moves are written at once.
 * Writes are skipped while the game's saveToLog is off, so replaying a log does not write it
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;

[System.Serializable]
public class LogFilesManager
{
    /// <summary>
    /// Always the current log name with BIS appended; read by pathForLogBis.
    /// </summary>
    static private string bisLogFileName ;
    static public string pathForAutosave()
    {
        return GameStateSingleton.getPath() + "/" + "AUTOSAVE_TEST.txt";
    }
    static public string pathForLogBis()
    {
        return GameStateSingleton.getPath() + "/" + bisLogFileName;
    }
    static public void setLogFile(string logFile)
    {
        bisLogFileName = logFile + "BIS";
    }

    /// <summary>
    /// Turns '/', space, '.', ',' and ':' from the local date and time into '_' so the name is
    /// usable as a file name, and sets the BIS name to match.
    /// </summary>
    static public string generateNewFileName()
    {
        string filePath;
        DateTime dateTime=DateTime.Now;
        filePath = dateTime.ToShortDateString().Replace("/", "_").Replace(" ", "_").Replace(".", "_").Replace(",", "_").Replace(":", "_");
        string time = dateTime.ToLongTimeString().Replace("/", "_").Replace(" ", "_").Replace(".", "_").Replace(",", "_").Replace(":", "_");
        filePath = "steamlogfile" + filePath + "__" + time;
         bisLogFileName= filePath + "BIS";
        return filePath;
    }

    /// <summary>
    /// FileMode.Create truncates the previous autosave, so this must run before the moves of the
    /// same game are appended.
    /// </summary>
    static public void saveGameStateToLog(GameState gameState)
    {
        InfoGameState info = new InfoGameState(gameState);
        XmlSerializer xml = new XmlSerializer(typeof(InfoGameState));
        using (Stream s = File.Open(pathForAutosave(), FileMode.Create))
        {
            xml.Serialize(s, info);
        }
    }
    /// <summary>
    /// Plain-text line in the game's fullPath log; it is not part of the replayed autosave.
    /// </summary>
    static public void writeToLogFile(string text, GameState gameState)
    {
        if (!gameState.saveToLog) return;
        System.IO.File.AppendAllText(gameState.fullPath, text + System.Environment.NewLine);
    }
    static private string goodsToString(List<BoardFieldHex.CityColor> goods)
    {
        string res = "(";
        for (int i = 0; i < goods.Count; ++i)
        {
            res += goods[i].ToString();
            if (i != goods.Count - 1)
            {
                res += ",";
            }
            else
            {
                res += ")";
            }
        }
        return res;
    }

    static public void writeMoveGoodsToLogFileAI(PathForMoveGoods path, GameState gameState)
    {
        if (!gameState.saveToLog) return;
        string memoryStr = "AI wants to move - ";
        System.IO.File.AppendAllText(gameState.fullPath, memoryStr + " moveGoodsPath: ");
        writeMoveGoodsPathToLogs(path, gameState);
    }

    static public void writeMoveGoodsToLogFile(PathForMoveGoods path,GameState gameState)
    {
        if (!gameState.saveToLog) return;
        string newText = "player-" + gameState.playersOrderInfo[gameState.currentPlayer].playerNumber.ToString();
        System.IO.File.AppendAllText(gameState.fullPath, newText + " moveGoodsPath: ");
        writeMoveGoodsPathToLogs(path,gameState); 
    }
    /// <summary>
    /// Writes start hex, good index and the direction digits run together, then a newline; an empty
    /// path writes nothing.
    /// </summary>
    static public void writeMoveGoodsPathToLogs(PathForMoveGoods path,GameState gameState)
    {
        if (path.vertexes.Count > 0)
        {
            string s = " start: (" + path.vertexes[0].hex.indX + "," + path.vertexes[0].hex.indY + ") goodIndex= " + path.goodInd;
            System.IO.File.AppendAllText(gameState.fullPath, s + " moveGoodsPath: ");
            for (int i = 0; i < path.directions.Count; i++)
            {
                System.IO.File.AppendAllText(gameState.fullPath, path.directions[i].ToString());
            }
            System.IO.File.AppendAllText(gameState.fullPath, System.Environment.NewLine);
        }
    }
    /// <summary>
    /// val holds the good index, x and y the start hex, directions the path; specialBool false
    /// tells the replay this is not a locomotive upgrade.
    /// </summary>
    static public void writeMoveMoveGoodsToLogFile(InfoMove.MooveType mooveType,int x,int y, GameState gameState, List<int> directions,int goodIndex)
    {
        InfoMove move = new InfoMove(InfoMove.MooveType.MooveGoods, goodIndex, x, y);
        move.specialBool=false;
        move.directions= directions;
        movesToSaveMove.Add(move);
    }

    /// <summary>
    /// Pending build-phase moves, written when writeMoveToListToSaveAndSaveList flushes them.
    /// </summary>
    static List<InfoMove> movesToSaveBuild = new List<InfoMove>();
    /// <summary>
    /// Pending goods-phase moves, written by saveWholeListMove.
    /// </summary>
    static List<InfoMove> movesToSaveMove = new List<InfoMove>();
    /// <summary>
    /// The given move goes after everything already buffered for the build phase, then the whole
    /// buffer is written.
    /// </summary>
    static public void writeMoveToListToSaveAndSaveList(InfoMove.MooveType mooveType, int val, GameState gameState)
    {
        InfoMove move = new InfoMove(mooveType, val);
        movesToSaveBuild.Add(move);
        saveWholeList(gameState);
    }

    /// <summary>
    /// EndTurnMove is held in the goods buffer so it is written after that turn's goods moves; any
    /// other type is written immediately.
    /// </summary>
    static public void writeMoveToLogFile(InfoMove.MooveType mooveType, int val, GameState gameState)
    {
        InfoMove move = new InfoMove(mooveType, val);
        if (move.mooveType == InfoMove.MooveType.EndTurnMove)
        {
            movesToSaveMove.Add(move);
        }
        else
        {
            writeMove(move, gameState);
        }
    }
    static public void writeMoveUrbanizationToLogFile(int x,int y, int whichGoods,GameState gameState, BoardFieldHex.CityColor cityColor)
    {
        InfoMove move = new InfoMove(InfoMove.MooveType.BuildUrbanization, whichGoods, x, y);
        // The city colour travels as its int value and is cast back to BoardFieldHex.CityColor on
        // replay.
        move.specialVal1 = (int)cityColor;
        movesToSaveBuild.Add(move);
    }
    static public void writeMoveUpgradeLocoToLogFile(GameState gameState)
    {
        InfoMove move = new InfoMove(InfoMove.MooveType.MooveGoods, 0);
        // specialBool true makes the replay upgrade the locomotive instead of moving goods.
        move.specialBool = true;
        movesToSaveMove.Add(move);
    }
    static public void writeMoveBuildTrackToLogFile(int x,int y,GameState gameState, RailTail railTail, bool topPart,int rotation)
    {
        // The tile is stored as its dictionary index; replay looks it up again in
        // railsDictionary.railTiles.
        int val = gameState.railsDictionary.indOfRailAtDictionary(railTail);
        InfoMove move=new InfoMove(InfoMove.MooveType.Build, val,x,y);
        move.specialVal1=rotation;
        move.specialBool=topPart;
        movesToSaveBuild.Add(move);
    }
    static public void writeMoveEndPhase(GameState gameState)
    {
         InfoMove move=new InfoMove(InfoMove.MooveType.EndPhase, 0);
        writeMove(move, gameState);
    }
    static public void writeMoveAddBaronsToken(int x, int y, int direction, GameState gameState)
    {
        // direction goes in val; replay turns it into an angle of 450 - 60*direction degrees, so
        // direction 1 gives 390, i.e. 30 degrees.
        InfoMove move = new InfoMove(InfoMove.MooveType.BuildBaronsToken, direction, x, y);
        movesToSaveBuild.Add(move);
    }
    static public void writeMoveAddGoodsToLogFile(int x, int y, int whichGoods, GameState gameState)
    {
        InfoMove move = new InfoMove(InfoMove.MooveType.BuildCityGrowth, whichGoods, x, y);
        movesToSaveBuild.Add(move);
    }

    static public void writeMoveVPOrIncome(int playerInd,int points,bool increaseVP, GameState gameState)
    {
         // On replay val and specialVal1 become PlayerAndErnedPoints, and specialBool is the
         // increaseVP flag.
         InfoMove move=new InfoMove(InfoMove.MooveType.VPOrIncome, points);
        move.specialVal1 = playerInd;
        move.specialBool=increaseVP;
        movesToSaveMove.Add(move);
    }
    /// <summary>
    /// Writes queued goods moves in order, then clears both buffers, pending build moves included.
    /// </summary>
    static public void saveWholeListMove(GameState gameState)
    {
        for (int i = 0; i < movesToSaveMove.Count; ++i)
        {
            writeMove(movesToSaveMove[i], gameState); 
        }
        cleanMovesToSave();
    }
   
    /// <summary>
    /// The last queued urbanization is written first, then the rest in order; e.g. [Build,
    /// Urbanization, Build] is written as Urbanization, Build, Build.
    /// </summary>
    static private void saveWholeList(GameState gameState)
    {
        int index = -1;
        for (int i = 0; i < movesToSaveBuild.Count; ++i)
        {
            if (movesToSaveBuild[i].mooveType == InfoMove.MooveType.BuildUrbanization)
            {
                index = i;
            }
        }
        if (index != -1)
        {
            writeMove(movesToSaveBuild[index],gameState);
            movesToSaveBuild.RemoveAt(index);
        }
        for (int i = 0; i < movesToSaveBuild.Count; ++i)
        {
            writeMove(movesToSaveBuild[i],gameState);
        }
        cleanMovesToSave();
    }
    /// <summary>
    /// Each record is '#' followed by a whole XML document, so splitting on '#' yields the game
    /// state first and then one move per piece.
    /// </summary>
    static private void writeMove(InfoMove toWrite, GameState gameState)
    {
        if (!gameState.saveToLog) return;

        System.IO.File.AppendAllText(pathForAutosave(), "#");
        XmlSerializer xml = new XmlSerializer(typeof(InfoMove));
        using (Stream s = File.Open(pathForAutosave(), FileMode.Append))
        {
            xml.Serialize(s, toWrite);

        }
    }
    /// <summary>
    /// Drops any unwritten moves; GameStateSingleton calls this before starting or loading a game
    /// so moves buffered earlier are not written into it.
    /// </summary>
    static public void cleanMovesToSave()
    {
        movesToSaveBuild = new List<InfoMove>();
        movesToSaveMove = new List<InfoMove>();
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}

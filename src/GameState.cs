using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class GameState
{
    public enum GamePhase
    {
        BuyCapital,
        Bid,
        SelectActionKey,
        BuildTrack,
        MoveGoods,
        SetUpIncomeAndPayExpense,
        GameOver
    }

    public enum ActionKeyType
    {
        FirstMove,
        FirstBuild,
        Engineer,
        Locomotive,
        Urbanization,
        CityGrowth,
        BaronsToken,
        None
    }

    private static readonly int[] actionKeyCost = { 2, 2, 4, 4, 6, 4, 4 };

    public Board board;
    public AIManager aimanager;
    public RailsDictionary railsDictionary = new RailsDictionary();
    public PlayerInfo[] playersOrderInfo;
    public int numberOfPlayers;
    public int currentPlayer;
    public bool isBaseRules;
    public int currentGameTurn;
    public int maxGameTurn;
    public GamePhase gamePhase;

    public string logFileName;
    public string fullPath;
    public bool saveToLog;
    public bool saveGameStateToLogFired;
    public bool wasOriginalOrderRandom;

    public int unBuyCapitalPlayerLeft;
    public int unpassedPlayerLeft;
    public int unSelectActionTypePlayerLeft;

    public PathForMoveGoods currentPath;
    public List<PlayerAndErnedPoints> pendingPoints = new List<PlayerAndErnedPoints>();

    private int[] turnPlaces; // bid phase: the player index at each turn place, -1 while free
    private int[] phaseOrder; // build and move phases: the player indexes in the order they play
    private int orderPosition;
    private int moveRound;
    private int buildsDone;
    private bool specialBuildUsed; // city growth, urbanization or barons token of the current builder
    private bool hasMoved;

    public GameState(int numberOfPlayers, Board.MapType mapType, bool isBaseVariant)
    {
        this.numberOfPlayers = numberOfPlayers;
        isBaseRules = isBaseVariant;
        board = new Board(mapType);
        aimanager = new AIManager(board);
        playersOrderInfo = new PlayerInfo[numberOfPlayers];
        for (int i = 0; i < numberOfPlayers; ++i)
        {
            playersOrderInfo[i] = new PlayerInfo(i + 1, this);
        }
        currentGameTurn = 1;
        maxGameTurn = numberOfPlayers <= 3 ? 10 : numberOfPlayers == 4 ? 8 : numberOfPlayers == 5 ? 7 : 6;
        logFileName = LogFilesManager.generateNewFileName();
        fullPath = GameStateSingleton.getPath() + "/" + logFileName;
        saveToLog = true;
        startTurn();
    }

    public void wasOrderRandom(bool flag)
    {
        wasOriginalOrderRandom = flag;
    }

    private void startTurn()
    {
        currentPlayer = 0;
        if (isBaseRules)
        {
            gamePhase = GamePhase.SelectActionKey;
            unSelectActionTypePlayerLeft = numberOfPlayers;
        }
        else
        {
            gamePhase = GamePhase.BuyCapital;
            unBuyCapitalPlayerLeft = numberOfPlayers;
        }
    }

    private static ErrorBuildTrack legal()
    {
        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, string.Empty);
    }

    private static ErrorBuildTrack refused(string key)
    {
        return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, SteamLocalizationManager.get(key));
    }

    // null when the player may act in this phase, else why not
    private ErrorBuildTrack refusedOutside(GamePhase phase, int player)
    {
        if (gamePhase != phase)
        {
            return refused("WrongPhaseTXT");
        }
        return player == currentPlayer ? null : refused("NotYourTurnTXT");
    }

    // the log starts with the state before the game's first logged action
    private void writeHeaderOnce()
    {
        if (saveToLog && !saveGameStateToLogFired)
        {
            LogFilesManager.saveGameStateToLog(this);
            saveGameStateToLogFired = true;
        }
    }

    private PlayerInfo player(int index)
    {
        return playersOrderInfo[index];
    }

    public ErrorBuildTrack buyCapital(int playerIndex, int howMuch)
    {
        ErrorBuildTrack error = refusedOutside(GamePhase.BuyCapital, playerIndex);
        if (error != null)
        {
            return error;
        }
        writeHeaderOnce();
        error = player(playerIndex).buyCapital(howMuch);
        if (!error.isLegal)
        {
            return error;
        }
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.Buy, howMuch, this);
        unBuyCapitalPlayerLeft--;
        currentPlayer = (playerIndex + 1) % numberOfPlayers;
        return error;
    }

    public void endPhaseBuyCapital()
    {
        gamePhase = GamePhase.Bid;
        unpassedPlayerLeft = numberOfPlayers;
        turnPlaces = Enumerable.Repeat(-1, numberOfPlayers).ToArray();
        currentPlayer = 0;
    }

    public ErrorBuildTrack bid(int playerIndex, int value)
    {
        ErrorBuildTrack error = refusedOutside(GamePhase.Bid, playerIndex);
        if (error != null)
        {
            return error;
        }
        if (value != 0 && (value <= playersOrderInfo.Max(p => p.bidedValue) || value > player(playerIndex).avalibleMoney()))
        {
            return refused("WrongBidTXT");
        }
        writeHeaderOnce();
        if (value == 0)
        {
            turnPlaces[System.Array.LastIndexOf(turnPlaces, -1)] = playerIndex;
            unpassedPlayerLeft--;
            if (unpassedPlayerLeft == 1)
            {
                int lastBidder = Enumerable.Range(0, numberOfPlayers).First(i => !turnPlaces.Contains(i));
                turnPlaces[0] = lastBidder;
                unpassedPlayerLeft = 0;
            }
        }
        else
        {
            player(playerIndex).bidedValue = value;
            player(playerIndex).hasBided = true;
        }
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.Bid, value, this);
        if (unpassedPlayerLeft > 0)
        {
            do
            {
                currentPlayer = (currentPlayer + 1) % numberOfPlayers;
            }
            while (turnPlaces.Contains(currentPlayer));
        }
        return legal();
    }

    public void endPhaseBid()
    {
        PlayerInfo[] newOrder = turnPlaces.Select(i => playersOrderInfo[i]).ToArray();
        foreach (PlayerInfo p in newOrder)
        {
            p.payMoney(p.bidedValue, isBaseRules);
            p.bidedValue = 0;
            p.hasBided = false;
        }
        playersOrderInfo = newOrder;
        gamePhase = GamePhase.SelectActionKey;
        unSelectActionTypePlayerLeft = numberOfPlayers;
        currentPlayer = 0;
    }

    public bool hasCurrentPlayerMoneyForActionKey(ActionKeyType type)
    {
        return player(currentPlayer).avalibleMoney() >= actionKeyCost[(int)type];
    }

    public ErrorBuildTrack selectActionKey(int playerIndex, ActionKeyType type, bool isKeyTrack)
    {
        ErrorBuildTrack error = refusedOutside(GamePhase.SelectActionKey, playerIndex);
        if (error != null)
        {
            return error;
        }
        if (type == ActionKeyType.None || playersOrderInfo.Any(p => p.actionKeyTypeUsed == type))
        {
            return refused("ActionKeyTakenTXT");
        }
        if (!isKeyTrack && type < ActionKeyType.Urbanization)
        {
            return refused("TakePassNotAllowedTXT");
        }
        if (isKeyTrack && !hasCurrentPlayerMoneyForActionKey(type))
        {
            return refused("NotEnoughMoneyTXT");
        }
        writeHeaderOnce();
        PlayerInfo p = player(playerIndex);
        if (isKeyTrack)
        {
            p.payMoney(actionKeyCost[(int)type], isBaseRules);
        }
        p.actionKeyType = isKeyTrack ? type : ActionKeyType.None;
        p.actionKeyTypeUsed = type;
        if (type == ActionKeyType.Locomotive)
        {
            p.locomotiveLevel = System.Math.Min(6, p.locomotiveLevel + 1);
        }
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.SelectAction, isKeyTrack ? (int)type : (int)type + 3, this);
        unSelectActionTypePlayerLeft--;
        currentPlayer = (playerIndex + 1) % numberOfPlayers;
        return legal();
    }

    // the holder of the card plays first, the others in turn order
    private void startPhaseOrder(ActionKeyType first)
    {
        List<int> order = Enumerable.Range(0, numberOfPlayers).ToList();
        int holder = order.FindIndex(i => player(i).actionKeyType == first);
        if (holder > 0)
        {
            order.RemoveAt(holder);
            order.Insert(0, holder);
        }
        phaseOrder = order.ToArray();
        orderPosition = 0;
        currentPlayer = phaseOrder[0];
    }

    public void endPhaseSelectActionKey()
    {
        gamePhase = GamePhase.BuildTrack;
        startPhaseOrder(ActionKeyType.FirstBuild);
        buildsDone = 0;
        specialBuildUsed = false;
    }

    public ErrorBuildTrack buildTrack(int playerIndex, int x, int y, RailTail rail, bool topPart, int rotation)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public ErrorBuildTrack addGoods(int playerIndex, int x, int y, int column)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public ErrorBuildTrack buildCity(int playerIndex, int x, int y, BoardFieldHex.CityColor color, int column)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public ErrorBuildTrack buildBaronsToken(int playerIndex, int x, int y, double cos, double sin)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public void finishBuildTrack(int playerIndex)
    {
        if (refusedOutside(GamePhase.BuildTrack, playerIndex) != null)
        {
            return;
        }
        writeHeaderOnce();
        LogFilesManager.writeMoveToListToSaveAndSaveList(InfoMove.MooveType.EndTurnBuild, 0, this);
        buildsDone = 0;
        specialBuildUsed = false;
        orderPosition++;
        currentPlayer = phaseOrder[orderPosition % numberOfPlayers];
    }

    // true only when every player has finished building
    public bool endPhaseBuild()
    {
        if (gamePhase != GamePhase.BuildTrack || orderPosition < numberOfPlayers)
        {
            return false;
        }
        LogFilesManager.writeMoveEndPhase(this);
        gamePhase = GamePhase.MoveGoods;
        startPhaseOrder(ActionKeyType.FirstMove);
        moveRound = 0;
        hasMoved = false;
        return true;
    }

    public void moveGoodes_selectGoodToMove(int x, int y, int goodIndex)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public void moveGoodes_addDirectionToCurrentPath(int direction)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public ErrorBuildTrack moveGoods(int playerIndex, PathForMoveGoods path)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public ErrorBuildTrack upgradeIncomeLevelOrVP(PlayerAndErnedPoints points, bool increaseVP)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public ErrorBuildTrack upgradeLocomotiveLevel(int playerIndex)
    {
        throw new System.NotImplementedException("Game rules: track, links, city growth, urbanization, barons token, moving goods");
    }

    public void finishMoveSupplies(int playerIndex)
    {
        if (refusedOutside(GamePhase.MoveGoods, playerIndex) != null)
        {
            return;
        }
        writeHeaderOnce();
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.EndTurnMove, 0, this);
        LogFilesManager.saveWholeListMove(this);
        pendingPoints.Clear();
        hasMoved = false;
        orderPosition++;
        if (orderPosition == numberOfPlayers && moveRound == 0)
        {
            moveRound = 1;
            orderPosition = 0;
        }
        currentPlayer = phaseOrder[orderPosition % numberOfPlayers];
    }

    public void endPhaseMoveGoods()
    {
        writeHeaderOnce();
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.EndPhaseMoveGoods, 0, this);
        gamePhase = GamePhase.SetUpIncomeAndPayExpense;
    }

    public void collectIncomeAndPayExpenses(int playerIndex)
    {
        PlayerInfo p = player(playerIndex);
        p.collectIncomeAndPayExpenses(isBaseRules);
        if (p.isBankrupt)
        {
            foreach (Vertex vertex in aimanager.connectionsGraph.vertexes)
            {
                foreach (Link link in vertex.links.Where(link => link.owner == p.color))
                {
                    link.owner = PlayerInfo.PlayerColor.unOwned;
                }
            }
        }
    }

    public void endPhaseSetUpIncomeAndPayExpense()
    {
        currentGameTurn++;
        if (currentGameTurn > maxGameTurn)
        {
            gamePhase = GamePhase.GameOver;
            return;
        }
        foreach (PlayerInfo p in playersOrderInfo)
        {
            p.actionKeyType = ActionKeyType.None;
            p.actionKeyTypeUsed = ActionKeyType.None;
        }
        startTurn();
    }
}

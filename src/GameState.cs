/*
 * Holds one game's rules state and checks every player action against the current phase and turn.
 * Each action returns an ErrorBuildTrack: refused with a localized message, or legal once the
 * board, the player and the log have changed. A turn runs BuyCapital and Bid (skipped under base
 * rules), then SelectActionKey, BuildTrack, MoveGoods in two rounds, and finally income and
 * expenses. Callers advance the game by calling the endPhase methods, which set the next phase,
 * its counters and who plays first. currentPlayer indexes playersOrderInfo, which endPhaseBid
 * reorders. Finished track becomes links between city vertexes, moved goods score one point per
 * owned link, and those points wait in pendingPoints until they are settled.
 */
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

    /// <summary>
    /// Action key prices indexed by ActionKeyType, so actionKeyCost[(int)Urbanization] is 6. None
    /// has no entry, and selectActionKey refuses None before any price is read.
    /// </summary>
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

    /// <summary>
    /// Counts the players still to act in the buy, bid and select phases; each successful buy, pass
    /// or selection lowers its own count.
    /// </summary>
    public int unBuyCapitalPlayerLeft;
    public int unpassedPlayerLeft;
    public int unSelectActionTypePlayerLeft;

    public PathForMoveGoods currentPath;
    /// <summary>
    /// Points earned by link owners through moved goods, one entry per player index per move,
    /// waiting for upgradeIncomeLevelOrVP.
    /// </summary>
    public List<PlayerAndErnedPoints> pendingPoints = new List<PlayerAndErnedPoints>();

    private int[] turnPlaces; // bid phase: the player index at each turn place, -1 while free
    private int[] phaseOrder; // build and move phases: the player indexes in the order they play
    /// <summary>
    /// Index into phaseOrder; it reaches numberOfPlayers once everyone has finished.
    /// </summary>
    private int orderPosition;
    /// <summary>
    /// 0 in the first move round, 1 in the second.
    /// </summary>
    private int moveRound;
    private int buildsDone;
    private bool specialBuildUsed; // city growth, urbanization or barons token of the current builder
    /// <summary>
    /// Whether the current mover has already moved goods or upgraded the locomotive this round.
    /// </summary>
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
        // Turns by player count: up to 3 players play 10, 4 play 8, 5 play 7, and more play 6.
        maxGameTurn = numberOfPlayers <= 3 ? 10 : numberOfPlayers == 4 ? 8 : numberOfPlayers == 5 ? 7 : 6;
        logFileName = LogFilesManager.generateNewFileName();
        fullPath = GameStateSingleton.getPath() + "/" + logFileName;
        saveToLog = true;
        // Runs last, once the players exist, to open the first turn.
        startTurn();
    }

    public void wasOrderRandom(bool flag)
    {
        wasOriginalOrderRandom = flag;
    }

    private void startTurn()
    {
        currentPlayer = 0;
        // Base rules start each turn at action key selection, skipping capital buying and bidding.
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
        // The phase is checked before the turn, so a call in the wrong phase is refused for that
        // reason whoever makes it.
        if (gamePhase != phase)
        {
            return refused("WrongPhaseTXT");
        }
        return player == currentPlayer ? null : refused("NotYourTurnTXT");
    }

    // the log starts with the state before the game's first logged action
    private void writeHeaderOnce()
    {
        // Called before an action changes anything, so the header holds the state just before the
        // first logged action; only the first call writes.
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
        // The player's own check can still refuse; the turn then stays with this player and
        // nothing is logged.
        error = player(playerIndex).buyCapital(howMuch);
        if (!error.isLegal)
        {
            return error;
        }
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.Buy, howMuch, this);
        unBuyCapitalPlayerLeft--;
        // The turn passes to the next index and wraps, so with 3 players player 2 hands over to
        // player 0.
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
        // A bid of 0 is a pass; any other bid must beat the highest bid so far and fit within the
        // player's available money.
        if (value != 0 && (value <= playersOrderInfo.Max(p => p.bidedValue) || value > player(playerIndex).avalibleMoney()))
        {
            return refused("WrongBidTXT");
        }
        writeHeaderOnce();
        if (value == 0)
        {
            // A passing player takes the last free place, so the first to pass plays last; with 4
            // players the first pass fills place 3.
            turnPlaces[System.Array.LastIndexOf(turnPlaces, -1)] = playerIndex;
            unpassedPlayerLeft--;
            // When one bidder is left, that player takes place 0 and bidding ends.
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
            // The turn moves on to the next player who has no place yet, so passed players are
            // skipped.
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
        // Every place must be filled here, which bidding ensures once one bidder is left. The new
        // order replaces playersOrderInfo, so player indexes from now on follow it.
        PlayerInfo[] newOrder = turnPlaces.Select(i => playersOrderInfo[i]).ToArray();
        foreach (PlayerInfo p in newOrder)
        {
            // Each player pays their own bid, and bids are reset for the next turn.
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
        // Each key may be taken once per turn, whether by key track or by take-pass, and None is
        // never a key.
        if (type == ActionKeyType.None || playersOrderInfo.Any(p => p.actionKeyTypeUsed == type))
        {
            return refused("ActionKeyTakenTXT");
        }
        // Take-pass works only for the keys from Urbanization on: Urbanization, CityGrowth and
        // BaronsToken.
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
        // A take-pass costs nothing and leaves the player with no key in play, but it still marks
        // the key as used so nobody else can take it.
        p.actionKeyType = isKeyTrack ? type : ActionKeyType.None;
        p.actionKeyTypeUsed = type;
        if (type == ActionKeyType.Locomotive)
        {
            // Locomotive raises the level by one, capped at 6.
            p.locomotiveLevel = System.Math.Min(6, p.locomotiveLevel + 1);
        }
        // The logged number is the key's value, 3 higher for a take-pass.
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.SelectAction, isKeyTrack ? (int)type : (int)type + 3, this);
        unSelectActionTypePlayerLeft--;
        currentPlayer = (playerIndex + 1) % numberOfPlayers;
        return legal();
    }

    // the holder of the card plays first, the others in turn order
    private void startPhaseOrder(ActionKeyType first)
    {
        // The order starts as 0 to n-1, where each position equals its index, and the holder is
        // moved to the front: holder 2 of 4 gives 2, 0, 1, 3. With no holder the order stays
        // unchanged.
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
        // Building starts with the FirstBuild holder, with no builds and no special build used
        // yet.
        startPhaseOrder(ActionKeyType.FirstBuild);
        buildsDone = 0;
        specialBuildUsed = false;
    }

    public ErrorBuildTrack buildTrack(int playerIndex, int x, int y, RailTail rail, bool topPart, int rotation)
    {
        ErrorBuildTrack error = refusedOutside(GamePhase.BuildTrack, playerIndex);
        if (error != null)
        {
            return error;
        }
        PlayerInfo p = player(playerIndex);
        // Three builds per turn, or four with Engineer.
        if (buildsDone >= (p.actionKeyType == ActionKeyType.Engineer ? 4 : 3))
        {
            return refused("NoMoreBuildsTXT");
        }
        BoardFieldHex hex = board.getHex(x, y);
        int part = rail.part(topPart);
        // A missing hex, a city or town, or a hex with other track is refused. A hex with the same
        // tile and rotation may take a second part, but only if that part is unowned.
        if (hex == null || hex.isCityOrTown() || (hex.rail != null && (hex.rail != rail || hex.rotation != rotation || hex.partOwner[part] != PlayerInfo.PlayerColor.None)))
        {
            return refused("CantBuildHereTXT");
        }
        int[] edges = rail.edges(part, rotation);
        // Both edges of the part must lead to a hex, and at least one must join a city or town or
        // this player's track.
        if (System.Array.Exists(edges, edge => board.neighbour(hex, edge) == null) || !System.Array.Exists(edges, edge => joinsAt(hex, edge, p.color)))
        {
            return refused("CantBuildHereTXT");
        }
        // A hill costs 4 and any other hex costs 2.
        int cost = hex.isHill ? 4 : 2;
        if (p.avalibleMoney() < cost)
        {
            return refused("NotEnoughMoneyTXT");
        }
        writeHeaderOnce();
        p.payMoney(cost, isBaseRules);
        hex.rail = rail;
        hex.rotation = rotation;
        hex.partOwner[part] = p.color;
        buildsDone++;
        LogFilesManager.writeMoveBuildTrackToLogFile(x, y, this, rail, topPart, rotation);
        // After the build, the track is followed both ways to see whether it now joins two cities
        // or towns.
        completeLink(hex, part, edges, p);
        return legal();
    }

    // the edge meets a city or town, or the open end of this player's track
    public bool joinsAt(BoardFieldHex hex, int edge, PlayerInfo.PlayerColor owner)
    {
        BoardFieldHex next = board.neighbour(hex, edge);
        // The neighbour is entered through the opposite edge, (edge + 3) % 6, so leaving by edge 1
        // enters by edge 4.
        return next != null && (next.isCityOrTown() || next.partAtEdge((edge + 3) % 6, owner) != -1);
    }

    // follows the track from a part out by an edge; the city or town where it ends, else null
    private BoardFieldHex followTrack(BoardFieldHex hex, int part, int edge, List<BoardFieldHex> track, out int lastEdge)
    {
        // Only parts with the same owner as the starting part are followed.
        PlayerInfo.PlayerColor owner = hex.partOwner[part];
        while (true)
        {
            track.Add(hex);
            lastEdge = edge;
            BoardFieldHex next = board.neighbour(hex, edge);
            // Off the board the walk returns null, and a city or town ends it; lastEdge is then
            // the edge leaving the last track hex.
            if (next == null || next.isCityOrTown())
            {
                return next;
            }
            part = next.partAtEdge((edge + 3) % 6, owner);
            if (part == -1)
            {
                return null;
            }
            int[] nextEdges = next.partEdges(part);
            // The walk leaves the next part by whichever of its edges it did not come in by.
            edge = nextEdges[0] == (edge + 3) % 6 ? nextEdges[1] : nextEdges[0];
            hex = next;
        }
    }

    // a track that reaches a second city or town becomes a link of its builder
    private void completeLink(BoardFieldHex hex, int part, int[] edges, PlayerInfo p)
    {
        List<BoardFieldHex> backward = new List<BoardFieldHex>();
        List<BoardFieldHex> forward = new List<BoardFieldHex>();
        int fromEdge, toEdge;
        BoardFieldHex fromCity = followTrack(hex, part, edges[0], backward, out fromEdge);
        BoardFieldHex toCity = followTrack(hex, part, edges[1], forward, out toEdge);
        // No link is made unless both ends reach different cities or towns.
        if (fromCity == null || toCity == null || fromCity == toCity)
        {
            return;
        }
        // Both walks start with the built hex, so the backward walk is reversed and the forward
        // one is added without its first hex. This gives the track running from the from-city to
        // the to-city.
        backward.Reverse();
        backward.AddRange(forward.Skip(1));
        Vertex from = aimanager.connectionsGraph.vertexAt(fromCity);
        Vertex to = aimanager.connectionsGraph.vertexAt(toCity);
        // The edges given are each city's edge facing the track: track entering a city by its own
        // edge 2 meets that city's edge 5.
        Link link = new Link(from, (fromEdge + 3) % 6, to, (toEdge + 3) % 6, p.color, backward);
        from.links.Add(link);
        to.links.Add(link);
        p.numberOfLinks++;
    }

    // null when the current builder holds this action and has not used a special build, else why not
    private ErrorBuildTrack refusedSpecialBuild(int playerIndex, ActionKeyType type)
    {
        ErrorBuildTrack error = refusedOutside(GamePhase.BuildTrack, playerIndex);
        // One special build per builder turn, and only with the matching key in play; special
        // builds do not count toward the track build limit.
        if (error == null && (player(playerIndex).actionKeyType != type || specialBuildUsed))
        {
            error = refused("ActionKeyNotInPlayTXT");
        }
        return error;
    }

    private bool takeSupply(BoardFieldHex hex, int column)
    {
        // A bad or empty column refuses the build and changes nothing.
        if (column < 0 || column >= board.goodsSupplySpaces.Count || board.goodsSupplySpaces[column].Count == 0)
        {
            return false;
        }
        // The whole column moves to the hex and is left empty; this counts as the special build.
        hex.goods.AddRange(board.goodsSupplySpaces[column]);
        board.goodsSupplySpaces[column].Clear();
        specialBuildUsed = true;
        return true;
    }

    public ErrorBuildTrack addGoods(int playerIndex, int x, int y, int column)
    {
        ErrorBuildTrack error = refusedSpecialBuild(playerIndex, ActionKeyType.CityGrowth);
        if (error != null)
        {
            return error;
        }
        BoardFieldHex hex = board.getHex(x, y);
        // City growth needs an existing city or town that is not grey.
        if (hex == null || !hex.isCityOrTown() || hex.cityColor == BoardFieldHex.CityColor.Grey)
        {
            return refused("CantBuildHereTXT");
        }
        writeHeaderOnce();
        if (!takeSupply(hex, column))
        {
            return refused("CantBuildHereTXT");
        }
        LogFilesManager.writeMoveAddGoodsToLogFile(x, y, column, this);
        return legal();
    }

    public ErrorBuildTrack buildCity(int playerIndex, int x, int y, BoardFieldHex.CityColor color, int column)
    {
        ErrorBuildTrack error = refusedSpecialBuild(playerIndex, ActionKeyType.Urbanization);
        if (error != null)
        {
            return error;
        }
        BoardFieldHex hex = board.getHex(x, y);
        // Urbanization turns a grey hex into a city with a colour from Red to Black.
        if (hex == null || hex.cityColor != BoardFieldHex.CityColor.Grey || color < BoardFieldHex.CityColor.Red || color > BoardFieldHex.CityColor.Black)
        {
            return refused("CantBuildHereTXT");
        }
        // Money is checked before the supply is taken, so a player short of 10 leaves the supply
        // column untouched.
        if (player(playerIndex).avalibleMoney() < 10)
        {
            return refused("NotEnoughMoneyTXT");
        }
        writeHeaderOnce();
        if (!takeSupply(hex, column))
        {
            return refused("CantBuildHereTXT");
        }
        player(playerIndex).payMoney(10, isBaseRules);
        hex.cityColor = color;
        LogFilesManager.writeMoveUrbanizationToLogFile(x, y, column, this, color);
        return legal();
    }

    public ErrorBuildTrack buildBaronsToken(int playerIndex, int x, int y, double cos, double sin)
    {
        ErrorBuildTrack error = refusedSpecialBuild(playerIndex, ActionKeyType.BaronsToken);
        if (error != null)
        {
            return error;
        }
        // The direction comes from the angle and rises as the angle falls: 90 degrees gives 0 and
        // 30 degrees gives 1. The last % 6 turns a rounded 6 into 0, as happens at 100 degrees.
        double degrees = System.Math.Atan2(sin, cos) * 180 / System.Math.PI;
        int direction = (int)System.Math.Round(((450 - degrees) / 60 % 6 + 6) % 6) % 6;
        Vertex vertex = aimanager.connectionsGraph.vertexAt(board.getHex(x, y));
        Link link = vertex == null ? null : vertex.linkAtDirection(direction);
        // Only an unowned link on that side of the city can take the token; the link then counts
        // as one of the player's links.
        if (link == null || link.owner != PlayerInfo.PlayerColor.unOwned)
        {
            return refused("CantBuildHereTXT");
        }
        writeHeaderOnce();
        link.owner = player(playerIndex).color;
        player(playerIndex).numberOfLinks++;
        specialBuildUsed = true;
        LogFilesManager.writeMoveAddBaronsToken(x, y, direction, this);
        return legal();
    }

    public void finishBuildTrack(int playerIndex)
    {
        // Ignored outside the build phase or outside this player's turn.
        if (refusedOutside(GamePhase.BuildTrack, playerIndex) != null)
        {
            return;
        }
        writeHeaderOnce();
        LogFilesManager.writeMoveToListToSaveAndSaveList(InfoMove.MooveType.EndTurnBuild, 0, this);
        buildsDone = 0;
        specialBuildUsed = false;
        orderPosition++;
        // After the last builder, orderPosition equals numberOfPlayers and the turn wraps to the
        // first player; endPhaseBuild relies on that count.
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
        // A hex without a city or town gives a path with a null start, which moveGoods refuses.
        currentPath = new PathForMoveGoods(aimanager.connectionsGraph.vertexAt(board.getHex(x, y)), goodIndex);
    }

    // follows the link that leaves the path's last vertex by that edge; none: nothing changes
    public void moveGoodes_addDirectionToCurrentPath(int direction)
    {
        Vertex last = currentPath.vertexes[currentPath.vertexes.Count - 1];
        // A null last vertex also leaves the path unchanged.
        Link link = last == null ? null : last.linkAtDirection(direction);
        if (link != null)
        {
            currentPath.links.Add(link);
            currentPath.vertexes.Add(link.otherEnd(last));
            currentPath.directions.Add(direction);
        }
    }

    public ErrorBuildTrack moveGoods(int playerIndex, PathForMoveGoods path)
    {
        ErrorBuildTrack error = refusedOutside(GamePhase.MoveGoods, playerIndex);
        if (error != null || hasMoved)
        {
            return error ?? refused("WrongPathTXT");
        }
        Vertex start = path.vertexes[0];
        // A move needs a good at the start, between 1 and locomotiveLevel links, and no vertex
        // visited twice.
        if (start == null || path.goodInd < 0 || path.goodInd >= start.hex.goods.Count || path.links.Count == 0
            || path.links.Count > player(playerIndex).locomotiveLevel || path.vertexes.Distinct().Count() != path.vertexes.Count)
        {
            return refused("WrongPathTXT");
        }
        BoardFieldHex.CityColor good = start.hex.goods[path.goodInd];
        // The good must end at a city of its own colour and pass no such city on the way, so it
        // stops at the first one.
        if (path.vertexes[path.vertexes.Count - 1].hex.cityColor != good
            || path.vertexes.Skip(1).Take(path.vertexes.Count - 2).Any(vertex => vertex.hex.cityColor == good))
        {
            return refused("WrongPathTXT");
        }
        writeHeaderOnce();
        start.hex.goods.RemoveAt(path.goodInd);
        // Each owned link earns its owner one point and unowned links earn nothing, so three links
        // owned by A, A and B give A 2 points and B 1.
        foreach (Link link in path.links.Where(link => link.owner != PlayerInfo.PlayerColor.unOwned))
        {
            // Owners are found by colour, as indexes in the current player order.
            int owner = System.Array.FindIndex(playersOrderInfo, p => p.color == link.owner);
            PlayerAndErnedPoints earned = pendingPoints.Find(points => points.playerNumber == owner);
            if (earned == null)
            {
                pendingPoints.Add(new PlayerAndErnedPoints(owner, 1));
            }
            else
            {
                earned.ernedPoints++;
            }
        }
        // Allows one move per player per round.
        hasMoved = true;
        LogFilesManager.writeMoveMoveGoodsToLogFile(InfoMove.MooveType.MooveGoods, start.hex.indX, start.hex.indY, this, path.directions, path.goodInd);
        if (player(playerIndex).isHuman)
        {
            LogFilesManager.writeMoveGoodsToLogFile(path, this);
        }
        else
        {
            LogFilesManager.writeMoveGoodsToLogFileAI(path, this);
        }
        return legal();
    }

    // settles one pending entry: its points go to victory points or to the income level
    public ErrorBuildTrack upgradeIncomeLevelOrVP(PlayerAndErnedPoints points, bool increaseVP)
    {
        // An entry matches by player index and exact points, and it is removed so each entry is
        // settled only once.
        PlayerAndErnedPoints pending = pendingPoints.Find(entry => entry.playerNumber == points.playerNumber && entry.ernedPoints == points.ernedPoints);
        if (gamePhase != GamePhase.MoveGoods || pending == null)
        {
            return refused("NoPointsTXT");
        }
        writeHeaderOnce();
        pendingPoints.Remove(pending);
        if (increaseVP)
        {
            player(points.playerNumber).victoryPoint += points.ernedPoints;
        }
        else
        {
            player(points.playerNumber).incomeLevel += points.ernedPoints;
        }
        LogFilesManager.writeMoveVPOrIncome(points.playerNumber, points.ernedPoints, increaseVP, this);
        return legal();
    }

    // instead of a move
    public ErrorBuildTrack upgradeLocomotiveLevel(int playerIndex)
    {
        ErrorBuildTrack error = refusedOutside(GamePhase.MoveGoods, playerIndex);
        // Upgrading uses up the player's move for the round and stops at level 6.
        if (error != null || hasMoved || player(playerIndex).locomotiveLevel >= 6)
        {
            return error ?? refused("LocomotiveMaxTXT");
        }
        writeHeaderOnce();
        player(playerIndex).locomotiveLevel++;
        hasMoved = true;
        LogFilesManager.writeMoveUpgradeLocoToLogFile(this);
        return legal();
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
        // Points not settled by now are dropped.
        pendingPoints.Clear();
        hasMoved = false;
        orderPosition++;
        // After the last mover of round 0 the order restarts for round 1; after round 1,
        // orderPosition stays at numberOfPlayers. With 3 players, position 3 resets to 0 once, and
        // the second time the turn wraps to the first player.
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
            // A bankrupt player loses every link to unowned; each link sits in both of its
            // vertexes' lists.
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
        // The game ends after maxGameTurn turns, and keys are not cleared on the last turn.
        if (currentGameTurn > maxGameTurn)
        {
            gamePhase = GamePhase.GameOver;
            return;
        }
        foreach (PlayerInfo p in playersOrderInfo)
        {
            // Keys are cleared so every key can be taken again next turn.
            p.actionKeyType = ActionKeyType.None;
            p.actionKeyTypeUsed = ActionKeyType.None;
        }
        startTurn();
    }
}

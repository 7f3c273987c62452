/*
 * Checks the game rules through GameStateSingleton and GameState: setup of a new game, a tutorial
 * game and a default game, then one full three-player USA turn driven phase by phase. The last
 * test also checks the autosave log that turn writes and the game ending after the final turn.
 */
using System.IO;
using Xunit;

public class GameRulesTests : GameTest
{
    [Fact]
    public void NewGameHasItsPlayersBoardAndFirstPhase()
    {
        GameState gs = GameStateSingleton.initInstance(4, Board.MapType.MAP_001_GERMANY, false);
        Assert.Equal(4, gs.playersOrderInfo.Length);
        Assert.Equal("You", gs.playersOrderInfo[0].name);
        Assert.True(gs.playersOrderInfo[0].isHuman);
        Assert.False(gs.playersOrderInfo[1].isHuman);
        Assert.Equal(Board.MapType.MAP_001_GERMANY, gs.board.mapTypeID);
        foreach (Vertex vertex in gs.aimanager.connectionsGraph.vertexes)
        {
            // Every city hex in the connection graph starts with two goods, except grey ones,
            // which start with none.
            Assert.Equal(vertex.hex.cityColor == BoardFieldHex.CityColor.Grey ? 0 : 2, vertex.hex.goods.Count);
        }
        Assert.Equal(6, gs.board.goodsSupplySpaces.Count);
        Assert.Equal(1, gs.currentGameTurn);
        Assert.Equal(8, gs.maxGameTurn);
        Assert.Equal(GameState.GamePhase.BuyCapital, gs.gamePhase);
        // Germany does not accept three players; the call throws instead of building a game.
        Assert.Throws<System.ApplicationException>(() => GameStateSingleton.initInstance(3, Board.MapType.MAP_001_GERMANY, false));

        // After reset, getInstance builds a fresh default game: five players on the USA map,
        // starting at action key selection, with no autosave file on disk.
        GameStateSingleton.reset();
        GameState byDefault = GameStateSingleton.getInstance();
        Assert.NotSame(gs, byDefault);
        Assert.Equal(5, byDefault.numberOfPlayers);
        Assert.Equal(Board.MapType.MAP_000_USA, byDefault.board.mapTypeID);
        Assert.Equal(GameState.GamePhase.SelectActionKey, byDefault.gamePhase);
        Assert.False(File.Exists(LogFilesManager.pathForAutosave()));
    }

    [Fact]
    public void TutorialReordersThreeTutorialPlayers()
    {
        GameState baseGame = GameStateSingleton.initTutorial(true);
        Assert.Equal(new[] { 3, 2, 1 }, System.Array.ConvertAll(baseGame.playersOrderInfo, p => p.playerNumber));
        Assert.True(baseGame.wasOriginalOrderRandom);
        Assert.All(baseGame.playersOrderInfo, p => Assert.Equal(AIPlayer.AIPlayerKind.Tutorial, p.aiPlayerKind));

        GameState advanced = GameStateSingleton.initTutorial(false);
        Assert.Equal(new[] { 2, 1, 3 }, System.Array.ConvertAll(advanced.playersOrderInfo, p => p.playerNumber));
        Assert.Equal(Board.MapType.MAP_TUTORIAL, advanced.board.mapTypeID);
    }

    [Fact]
    public void AdvancedTurnRunsThroughEveryPhase()
    {
        GameState gs = GameStateSingleton.initInstance(3, Board.MapType.MAP_000_USA, false);
        PlayerInfo first = gs.playersOrderInfo[0], second = gs.playersOrderInfo[1], third = gs.playersOrderInfo[2];
        // The first call, from seat 1, is refused. After seats 0, 1 and 2 buy in that order,
        // unBuyCapitalPlayerLeft reaches 0.
        Assert.False(gs.buyCapital(1, 2).isLegal);
        gs.buyCapital(0, 2);
        gs.buyCapital(1, 3);
        gs.buyCapital(2, 1);
        Assert.Equal(0, gs.unBuyCapitalPlayerLeft);
        gs.endPhaseBuyCapital();

        // Seat 0 bids 2; seat 1 may not match 2 but may raise to 3; then seats 2 and 0 pass with
        // 0. The resulting order is the 3-bidder, then the 2-bidder, then the player who passed
        // first, holding 12, 8 and 5.
        gs.bid(0, 2);
        Assert.False(gs.bid(1, 2).isLegal);
        Assert.True(gs.bid(1, 3).isLegal);
        gs.bid(2, 0);
        gs.bid(0, 0);
        Assert.Equal(0, gs.unpassedPlayerLeft);
        gs.endPhaseBid();
        Assert.Equal(new[] { second, first, third }, gs.playersOrderInfo);
        Assert.Equal(new[] { 12, 8, 5 }, System.Array.ConvertAll(gs.playersOrderInfo, p => p.moneyCount));

        // The player now in seat 0 takes Locomotive: level goes to 2 and money from 12 to 8. Seat
        // 1 is then refused the same key.
        Assert.True(gs.selectActionKey(0, GameState.ActionKeyType.Locomotive, true).isLegal);
        Assert.Equal(2, second.locomotiveLevel);
        Assert.Equal(8, second.moneyCount);
        Assert.False(gs.selectActionKey(1, GameState.ActionKeyType.Locomotive, true).isLegal);
        Assert.False(gs.selectActionKey(1, GameState.ActionKeyType.Engineer, false).isLegal);
        Assert.True(gs.selectActionKey(1, GameState.ActionKeyType.FirstBuild, true).isLegal);
        // Passing false, third's CityGrowth call is legal yet leaves the key at None and the money
        // at 5.
        Assert.True(gs.selectActionKey(2, GameState.ActionKeyType.CityGrowth, false).isLegal);
        Assert.Equal(GameState.ActionKeyType.None, third.actionKeyType);
        Assert.Equal(5, third.moneyCount);
        gs.endPhaseSelectActionKey();

        Assert.Equal(GameState.GamePhase.BuildTrack, gs.gamePhase);
        // Building starts with seat 1, and endPhaseBuild returns false until all three seats have
        // called finishBuildTrack.
        Assert.Equal(1, gs.currentPlayer);
        gs.finishBuildTrack(1);
        Assert.False(gs.endPhaseBuild());
        gs.finishBuildTrack(0);
        gs.finishBuildTrack(2);
        Assert.True(gs.endPhaseBuild());
        for (int i = 0; i < 6; ++i)
        {
            gs.finishMoveSupplies(gs.currentPlayer);
        }
        gs.endPhaseMoveGoods();
        for (int i = 0; i < 3; ++i)
        {
            gs.collectIncomeAndPayExpenses(i);
        }
        gs.endPhaseSetUpIncomeAndPayExpense();
        Assert.Equal(3, second.moneyCount);
        Assert.Equal(2, gs.currentGameTurn);
        Assert.Equal(GameState.GamePhase.BuyCapital, gs.gamePhase);
        Assert.Equal(GameState.ActionKeyType.None, second.actionKeyTypeUsed);

        // Splitting on '#' leaves the InfoGameState header in the first piece and 21 move records
        // after it. The last record is EndPhaseMoveGoods, so the income calls that follow it add
        // no record.
        string[] log = File.ReadAllText(LogFilesManager.pathForAutosave()).Split('#');
        Assert.Contains("<InfoGameState", log[0]);
        Assert.Equal(3 + 4 + 3 + 3 + 1 + 6 + 1, log.Length - 1);
        Assert.Contains("<mooveType>EndPhaseMoveGoods</mooveType>", log[log.Length - 1]);

        // Moving the turn counter to the last turn makes the next end of the income phase finish
        // the game.
        gs.currentGameTurn = gs.maxGameTurn;
        gs.endPhaseSetUpIncomeAndPayExpense();
        Assert.Equal(GameState.GamePhase.GameOver, gs.gamePhase);
    }
}

/*
 * Plays scripted turns through GameState and checks GameStateSingleton's autosave, revert and
 * binary save by comparing snapshot strings of the live and loaded states. snapshot joins each
 * player's number, money, income, victory points, links and locomotive, every city vertex's colour
 * and goods, the supply columns, and the phase, turn and current player. Two states therefore
 * match only when all of these agree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class SavedGameTests : GameTest
{
    /// <summary>
    /// The tile is read through the singleton on every access, so it always comes from the instance
    /// the test last created or loaded.
    /// </summary>
    private static RailTail straight { get { return GameStateSingleton.getInstance().railsDictionary.railTiles[0]; } }

    private static string snapshot(GameState gs)
    {
        IEnumerable<string> players = gs.playersOrderInfo.Select(p => p.playerNumber + ":" + p.moneyCount + "," + p.incomeLevel + "," + p.victoryPoint + "," + p.numberOfLinks + "," + p.locomotiveLevel);
        IEnumerable<string> cities = gs.aimanager.connectionsGraph.vertexes.Select(v => v.hex.cityColor + string.Join(",", v.hex.goods));
        IEnumerable<string> supply = gs.board.goodsSupplySpaces.Select(column => string.Join(",", column));
        return string.Join(" ", players.Concat(cities).Concat(supply)) + " " + gs.gamePhase + gs.currentGameTurn + "/" + gs.currentPlayer;
    }

    /// <summary>
    /// Selects a good, adds one direction, moves it, then spends the first pending points on income
    /// or victory points according to increaseVP. Each step is asserted legal.
    /// </summary>
    private static void move(GameState gs, int x, int y, int good, int direction, bool increaseVP)
    {
        gs.moveGoodes_selectGoodToMove(x, y, good);
        gs.moveGoodes_addDirectionToCurrentPath(direction);
        Assert.True(gs.moveGoods(gs.currentPlayer, gs.currentPath).isLegal);
        Assert.True(gs.upgradeIncomeLevelOrVP(gs.pendingPoints[0], increaseVP).isLegal);
    }

    /// <summary>
    /// Each call passes whichever player is current at that moment.
    /// </summary>
    private static void finishMoves(GameState gs, int count)
    {
        for (int i = 0; i < count; ++i)
        {
            gs.finishMoveSupplies(gs.currentPlayer);
        }
    }

    private static void endTurn(GameState gs)
    {
        gs.endPhaseMoveGoods();
        // Every player index from 0 to numberOfPlayers - 1 collects once before the income phase
        // ends.
        for (int i = 0; i < gs.numberOfPlayers; ++i)
        {
            gs.collectIncomeAndPayExpenses(i);
        }
        gs.endPhaseSetUpIncomeAndPayExpense();
    }

    [Fact]
    public void ContinuedGameEqualsThePlayedOne()
    {
        Assert.False(GameStateSingleton.isAnyGameToContinue());
        GameState gs = GameStateSingleton.initInstance(3, Board.MapType.MAP_000_USA, false);
        // Goods are placed by hand so the two moves below start from known cities.
        gs.board.getHex(2, 1).goods = new List<BoardFieldHex.CityColor> { BoardFieldHex.CityColor.Blue, BoardFieldHex.CityColor.Red };
        gs.board.getHex(2, 4).goods = new List<BoardFieldHex.CityColor> { BoardFieldHex.CityColor.Red };
        for (int i = 0; i < 3; ++i)
        {
            gs.buyCapital(i, 4);
        }
        gs.endPhaseBuyCapital();
        gs.bid(0, 1);
        gs.bid(1, 0);
        gs.bid(2, 0);
        gs.endPhaseBid();
        gs.selectActionKey(0, GameState.ActionKeyType.Engineer, true);
        gs.selectActionKey(1, GameState.ActionKeyType.CityGrowth, true);
        gs.selectActionKey(2, GameState.ActionKeyType.Urbanization, true);
        gs.endPhaseSelectActionKey();
        gs.buildTrack(0, 2, 2, straight, false, 0);
        gs.buildTrack(0, 2, 3, straight, false, 0);
        gs.buildTrack(0, 2, 5, straight, false, 0);
        gs.finishBuildTrack(0);
        Assert.True(gs.addGoods(1, 2, 6, 0).isLegal);
        gs.buildTrack(1, 3, 1, straight, false, 2);
        gs.finishBuildTrack(1);
        Assert.True(gs.buildCity(2, 5, 3, BoardFieldHex.CityColor.Black, 1).isLegal);
        gs.finishBuildTrack(2);
        gs.endPhaseBuild();
        move(gs, 2, 1, 0, 3, false);
        gs.finishMoveSupplies(0);
        Assert.True(gs.upgradeLocomotiveLevel(1).isLegal);
        finishMoves(gs, 3);
        move(gs, 2, 4, 0, 0, true);
        finishMoves(gs, 3);
        endTurn(gs);
        // One purchase into the next turn means the comparison below runs partway through
        // BuyCapital.
        gs.buyCapital(0, 1);

        Assert.True(GameStateSingleton.isAnyGameToContinue());
        Assert.Equal(snapshot(gs), snapshot(GameStateSingleton.loadAutoSavedGameContinue()));
        Assert.Equal(GameState.GamePhase.BuyCapital, gs.gamePhase);
    }

    [Fact]
    public void EndedGameIsNotToContinue()
    {
        GameState gs = GameStateSingleton.initInstance(3, Board.MapType.MAP_000_USA, true);
        // Each pass plays a turn with no builds and no moves, until the game reaches GameOver.
        while (gs.gamePhase != GameState.GamePhase.GameOver)
        {
            gs.selectActionKey(0, GameState.ActionKeyType.Urbanization, false);
            gs.selectActionKey(1, GameState.ActionKeyType.CityGrowth, false);
            gs.selectActionKey(2, GameState.ActionKeyType.BaronsToken, false);
            gs.endPhaseSelectActionKey();
            for (int i = 0; i < 3; ++i)
            {
                gs.finishBuildTrack(i);
            }
            gs.endPhaseBuild();
            finishMoves(gs, 6);
            endTurn(gs);
        }
        Assert.False(GameStateSingleton.isAnyGameToContinue());
    }

    [Fact]
    public void RevertDropsUnsavedBuilds()
    {
        GameState gs = GameStateSingleton.initInstance(3, Board.MapType.MAP_000_USA, true);
        gs.selectActionKey(0, GameState.ActionKeyType.Urbanization, false);
        gs.selectActionKey(1, GameState.ActionKeyType.CityGrowth, false);
        gs.selectActionKey(2, GameState.ActionKeyType.BaronsToken, false);
        gs.endPhaseSelectActionKey();
        gs.buildTrack(0, 2, 2, straight, false, 0);
        gs.finishBuildTrack(0);
        // Player 1 builds without calling finishBuildTrack. After loadAutoSavedGame that tile is
        // gone, player 0's finished build stays, and player 1 is still current.
        gs.buildTrack(1, 2, 3, straight, false, 0);

        GameStateSingleton.loadAutoSavedGame();
        GameState reverted = GameStateSingleton.getInstance();
        Assert.NotNull(reverted.board.getHex(2, 2).rail);
        Assert.Null(reverted.board.getHex(2, 3).rail);
        Assert.Equal(1, reverted.currentPlayer);
        Assert.Equal(-1, reverted.playersOrderInfo[0].incomeLevel);
        Assert.Equal(0, reverted.playersOrderInfo[1].incomeLevel);
        // The log of the original instance gains a REVERT entry.
        Assert.Contains("REVERT", File.ReadAllText(gs.fullPath));
    }

    [Fact]
    public void BinarySaveKeepsTheWholeState()
    {
        GameState gs = GameStateSingleton.initInstance(3, Board.MapType.MAP_000_USA, false);
        gs.buyCapital(0, 2);
        // buyCapital fills infoAnimation; endMoney of 10 after loading is two shares at five money
        // each.
        Assert.NotNull(gs.playersOrderInfo[0].infoAnimation);
        GameStateSingleton.saveGame();
        GameStateSingleton.loadGame();
        GameState loaded = GameStateSingleton.getInstance();
        Assert.NotSame(gs, loaded);
        Assert.Equal(snapshot(gs), snapshot(loaded));
        Assert.Equal(10, loaded.playersOrderInfo[0].infoAnimation.endMoney);

        GameStateSingleton.autoSaveGame(loaded);
        // autoSaveGame writes autosave_steam.txt under getPath().
        Assert.True(File.Exists(Path.Combine(GameStateSingleton.getPath(), "autosave_steam.txt")));
    }
}

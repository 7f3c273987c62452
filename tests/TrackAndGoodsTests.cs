/*
 * Checks track building, links, the CityGrowth, Urbanization and BaronsToken actions, and goods
 * movement on MAP_000_USA with three players. buildPhase makes a base game, gives player i the
 * i-th card and ends the selection phase. Tests then call GameState directly and read the board,
 * the players and aimanager's connection graph to see what each legal or refused call changed.
 */
using System;
using System.IO;
using Xunit;

public class TrackAndGoodsTests : GameTest
{
    /// <summary>
    /// Read through the singleton each time; this is the same tile as tile(gs, 0).
    /// </summary>
    private static RailTail straight { get { return GameStateSingleton.getInstance().railsDictionary.railTiles[0]; } }

    // a base game of three at its build phase, each player holding his card's power
    private static GameState buildPhase(params GameState.ActionKeyType[] cards)
    {
        GameState gs = GameStateSingleton.initInstance(3, Board.MapType.MAP_000_USA, true);
        for (int i = 0; i < 3; ++i)
        {
            gs.selectActionKey(i, cards[i], true);
        }
        gs.endPhaseSelectActionKey();
        return gs;
    }

    private static RailTail tile(GameState gs, int index)
    {
        return gs.railsDictionary.railTiles[index];
    }

    [Fact]
    public void TrackFromCityToCityBecomesALink()
    {
        GameState gs = buildPhase(GameState.ActionKeyType.Engineer, GameState.ActionKeyType.Locomotive, GameState.ActionKeyType.FirstMove);
        PlayerInfo builder = gs.playersOrderInfo[0];
        builder.moneyCount = 20;
        // (10,3) and (2,1), a hex that holds goods in other tests, both refuse track with the same
        // message.
        Assert.Equal("Track can't be built here.", gs.buildTrack(0, 10, 3, tile(gs, 0), false, 0).message);
        Assert.Equal("Track can't be built here.", gs.buildTrack(0, 2, 1, tile(gs, 0), false, 0).message);
        // The first tile forms no link. The second completes one, and together the two tiles cost
        // 6 of the 20 money.
        Assert.True(gs.buildTrack(0, 2, 2, tile(gs, 0), false, 0).isLegal);
        Assert.Equal(0, builder.numberOfLinks);
        Assert.True(gs.buildTrack(0, 2, 3, tile(gs, 0), false, 0).isLegal);
        Assert.Equal(14, builder.moneyCount);
        Assert.Equal(1, builder.numberOfLinks);
        // Vertex 0 is the red city. The link leaves it at direction 3, reaches the blue city and
        // leaves that end at direction 0.
        Vertex red = gs.aimanager.connectionsGraph.vertexes[0];
        Link link = red.linkAtDirection(3);
        Assert.Equal(builder.color, link.owner);
        Assert.Equal(BoardFieldHex.CityColor.Blue, link.otherEnd(red).hex.cityColor);
        Assert.Equal(0, link.directionFrom(link.otherEnd(red)));
    }

    [Fact]
    public void BuildsAreLimitedWithoutEngineerAndByMoneyUnderAdvancedRules()
    {
        GameState gs = GameStateSingleton.initInstance(3, Board.MapType.MAP_000_USA, false);
        for (int i = 0; i < 3; ++i)
        {
            gs.buyCapital(i, 3);
        }
        gs.endPhaseBuyCapital();
        // Bidding 0 for whoever is current, until unpassedPlayerLeft reaches 0, passes every
        // player.
        while (gs.unpassedPlayerLeft > 0)
        {
            gs.bid(gs.currentPlayer, 0);
        }
        gs.endPhaseBid();
        gs.selectActionKey(0, GameState.ActionKeyType.Locomotive, true);
        gs.selectActionKey(1, GameState.ActionKeyType.CityGrowth, false);
        gs.selectActionKey(2, GameState.ActionKeyType.BaronsToken, false);
        gs.endPhaseSelectActionKey();

        // With the Locomotive card, three tiles are allowed and the fourth is refused, leaving 3
        // of the 15 money the shares brought.
        Assert.True(gs.buildTrack(0, 2, 2, straight, false, 0).isLegal);
        Assert.True(gs.buildTrack(0, 2, 3, straight, false, 0).isLegal);
        Assert.True(gs.buildTrack(0, 3, 1, straight, false, 2).isLegal);
        Assert.Equal("You have built all the track you may this turn.", gs.buildTrack(0, 4, 2, straight, false, 2).message);
        Assert.Equal(3, gs.playersOrderInfo[0].moneyCount);
        gs.finishBuildTrack(0);
        gs.playersOrderInfo[1].moneyCount = 1;
        // Under advanced rules, player 1 with 1 money can't pay for a tile.
        Assert.Equal("You don't have enough money.", gs.buildTrack(1, 2, 5, straight, false, 0).message);
    }

    [Fact]
    public void CrossingSecondPartIsBuiltByAnotherPlayer()
    {
        GameState gs = buildPhase(GameState.ActionKeyType.FirstMove, GameState.ActionKeyType.Locomotive, GameState.ActionKeyType.Engineer);
        // Tile 3 with the flag set to true lays a crossing's first part for player 0. Player 1
        // can't lay it again as a first part or place a straight tile there. Laying tile 3 with
        // false builds the second part, which partOwner[1] records as player 1's.
        Assert.True(gs.buildTrack(0, 2, 2, tile(gs, 3), true, 0).isLegal);
        gs.finishBuildTrack(0);
        Assert.False(gs.buildTrack(1, 2, 2, tile(gs, 3), true, 0).isLegal);
        Assert.False(gs.buildTrack(1, 2, 2, tile(gs, 0), false, 0).isLegal);
        Assert.True(gs.buildTrack(1, 2, 2, tile(gs, 3), false, 0).isLegal);
        Assert.Equal(gs.playersOrderInfo[1].color, gs.board.getHex(2, 2).partOwner[1]);
    }

    [Fact]
    public void CityGrowthUrbanizationAndBaronsTokenNeedTheirCards()
    {
        GameState gs = buildPhase(GameState.ActionKeyType.CityGrowth, GameState.ActionKeyType.Urbanization, GameState.ActionKeyType.BaronsToken);
        Assert.False(gs.buildCity(0, 5, 3, BoardFieldHex.CityColor.Black, 1).isLegal);
        // Adding goods from supply column 0 to (2,1) leaves 5 goods there and column 0 empty; a
        // second addGoods by the same player is refused.
        Assert.True(gs.addGoods(0, 2, 1, 0).isLegal);
        Assert.Equal(5, gs.board.getHex(2, 1).goods.Count);
        Assert.Empty(gs.board.goodsSupplySpaces[0]);
        Assert.False(gs.addGoods(0, 2, 4, 1).isLegal);
        gs.buildTrack(0, 2, 2, straight, false, 0);
        gs.buildTrack(0, 2, 3, straight, false, 0);
        // Collecting at income -10 leaves the link just built at vertex 0 unOwned, which the
        // BaronsToken below can then claim.
        gs.playersOrderInfo[0].incomeLevel = -10;
        gs.collectIncomeAndPayExpenses(0);
        Assert.Equal(PlayerInfo.PlayerColor.unOwned, gs.aimanager.connectionsGraph.vertexes[0].linkAtDirection(3).owner);
        gs.finishBuildTrack(0);

        // The Urbanization holder can't add goods but can turn (5,3) into a black city, which gets
        // 3 goods.
        Assert.False(gs.addGoods(1, 2, 1, 1).isLegal);
        Assert.True(gs.buildCity(1, 5, 3, BoardFieldHex.CityColor.Black, 1).isLegal);
        Assert.Equal(BoardFieldHex.CityColor.Black, gs.board.getHex(5, 3).cityColor);
        Assert.Equal(3, gs.board.getHex(5, 3).goods.Count);
        gs.finishBuildTrack(1);

        // Direction d maps to 450 - 60d degrees, so d = 3 gives 270, straight down (cos 0, sin
        // -1). The point rotated a further 60 degrees is refused; the exact one claims the unowned
        // link for player 2.
        double down = (450 - 3 * 60) * Math.PI / 180;
        Assert.False(gs.buildBaronsToken(2, 2, 1, Math.Cos(down + Math.PI / 3), Math.Sin(down + Math.PI / 3)).isLegal);
        Assert.True(gs.buildBaronsToken(2, 2, 1, Math.Cos(down), Math.Sin(down)).isLegal);
        Assert.Equal(gs.playersOrderInfo[2].color, gs.aimanager.connectionsGraph.vertexes[0].linkAtDirection(3).owner);
        Assert.Equal(1, gs.playersOrderInfo[2].numberOfLinks);
    }

    [Fact]
    public void GoodsMoveAlongLinksToTheirColour()
    {
        GameState gs = buildPhase(GameState.ActionKeyType.Engineer, GameState.ActionKeyType.Locomotive, GameState.ActionKeyType.CityGrowth);
        gs.buildTrack(0, 2, 2, straight, false, 0);
        gs.buildTrack(0, 2, 3, straight, false, 0);
        gs.buildTrack(0, 2, 5, straight, false, 0);
        gs.finishBuildTrack(0);
        gs.finishBuildTrack(1);
        gs.finishBuildTrack(2);
        Assert.True(gs.endPhaseBuild());
        Assert.Equal(2, gs.playersOrderInfo[0].numberOfLinks);
        // Goods are set by hand: (2,1) holds yellow then blue, and (2,6) holds red.
        gs.board.getHex(2, 1).goods = new System.Collections.Generic.List<BoardFieldHex.CityColor> { BoardFieldHex.CityColor.Yellow, BoardFieldHex.CityColor.Blue };
        gs.board.getHex(2, 6).goods = new System.Collections.Generic.List<BoardFieldHex.CityColor> { BoardFieldHex.CityColor.Red };
        PlayerInfo mover = gs.playersOrderInfo[0];

        gs.moveGoodes_selectGoodToMove(2, 1, 0);
        gs.moveGoodes_addDirectionToCurrentPath(3);
        // The yellow good can't move one step along direction 3.
        Assert.False(gs.moveGoods(0, gs.currentPath).isLegal);
        gs.moveGoodes_selectGoodToMove(2, 1, 1);
        gs.moveGoodes_addDirectionToCurrentPath(3);
        gs.moveGoodes_addDirectionToCurrentPath(3);
        // The blue good's two steps at direction 3 are refused even with locomotive 2.
        mover.locomotiveLevel = 2;
        Assert.False(gs.moveGoods(0, gs.currentPath).isLegal);
        gs.moveGoodes_selectGoodToMove(2, 6, 0);
        gs.moveGoodes_addDirectionToCurrentPath(0);
        // The direction 1 step is not kept, so the path holds [0, 0].
        gs.moveGoodes_addDirectionToCurrentPath(1);
        gs.moveGoodes_addDirectionToCurrentPath(0);
        Assert.Equal(new[] { 0, 0 }, gs.currentPath.directions);
        // Two links need locomotive 2: level 1 is refused, while level 2 moves the red good off
        // (2,6) and earns player 0 two points.
        mover.locomotiveLevel = 1;
        Assert.False(gs.moveGoods(0, gs.currentPath).isLegal);
        mover.locomotiveLevel = 2;
        Assert.True(gs.moveGoods(0, gs.currentPath).isLegal);
        Assert.Empty(gs.board.getHex(2, 6).goods);
        Assert.Equal(2, gs.pendingPoints[0].ernedPoints);
        // Spending the points for a player who didn't earn them is refused.
        Assert.False(gs.upgradeIncomeLevelOrVP(new PlayerAndErnedPoints(1, 2), true).isLegal);
        Assert.True(gs.upgradeIncomeLevelOrVP(new PlayerAndErnedPoints(0, 2), true).isLegal);
        Assert.Equal(2, mover.victoryPoint);
        // The log at fullPath records the move with its start, good index and directions.
        Assert.Contains("player-1 moveGoodsPath:  start: (2,6) goodIndex= 0 moveGoodsPath: 00", File.ReadAllText(gs.fullPath));

        gs.finishMoveSupplies(0);
        // Once player 0 finishes moving, upgradeLocomotiveLevel raises the then-current player's
        // level to 3.
        Assert.True(gs.upgradeLocomotiveLevel(gs.currentPlayer).isLegal);
        Assert.Equal(3, gs.playersOrderInfo[gs.currentPlayer].locomotiveLevel);
    }
}

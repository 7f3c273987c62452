/*
 * Checks PlayerInfo's money rules on players made by the player helper. The helper attaches each
 * player to a fresh three-player MAP_000_USA game and sets money, income, victory points and
 * locomotive directly. The boolean passed to collectIncomeAndPayExpenses and payMoney picks base
 * rules (true) or advanced rules (false).
 */
using Xunit;

public class PlayerInfoTests : GameTest
{
    private static PlayerInfo player(int money, int income, int victoryPoints, int locomotive = 1)
    {
        PlayerInfo p = new PlayerInfo(1, GameStateSingleton.initInstance(3, Board.MapType.MAP_000_USA, true));
        p.moneyCount = money;
        p.incomeLevel = income;
        p.victoryPoint = victoryPoints;
        p.locomotiveLevel = locomotive;
        return p;
    }

    [Fact]
    public void BuyCapitalGivesFiveMoneyAShareUpToTheIncomeLimit()
    {
        PlayerInfo p = player(0, 0, 0);
        // Starting from nothing, three shares give 15 money and income -3: five money and one
        // income level per share.
        Assert.True(p.buyCapital(3).isLegal);
        Assert.Equal(15, p.moneyCount);
        Assert.Equal(-3, p.incomeLevel);

        ErrorBuildTrack refused = p.buyCapital(8);
        Assert.False(refused.isLegal);
        Assert.Equal("Your income is too low to take that many shares.", refused.message);
        Assert.Equal(15, p.moneyCount);
    }

    [Fact]
    public void BaseRulesLendAutomaticallyAndPayVictoryPointsBelowIncomeMinusTen()
    {
        // Money 2 at income -4 ends at money 3 and income -5, which fits one five-money step
        // covering the shortfall at the cost of one income level.
        PlayerInfo loan = player(2, -4, 0);
        Assert.True(loan.collectIncomeAndPayExpenses(true));
        Assert.Equal(3, loan.moneyCount);
        Assert.Equal(-5, loan.incomeLevel);

        // At income -10 the shortfall takes all 4 victory points instead. With none to take, the
        // player is bankrupt and the call returns false.
        PlayerInfo points = player(0, -10, 4);
        Assert.True(points.collectIncomeAndPayExpenses(true));
        Assert.Equal(-10, points.incomeLevel);
        Assert.Equal(0, points.victoryPoint);

        PlayerInfo bankrupt = player(0, -10, 0);
        Assert.False(bankrupt.collectIncomeAndPayExpenses(true));
        Assert.True(bankrupt.isBankrupt);
        Assert.Equal(-10, bankrupt.incomeLevel);
    }

    [Fact]
    public void AdvancedRulesPayTheLocomotiveAndTwoMoneyAVictoryPoint()
    {
        PlayerInfo income = player(1, 5, 0, 2);
        Assert.True(income.collectIncomeAndPayExpenses(false));
        Assert.Equal(4, income.moneyCount);

        // Money 0 with locomotive 3 pays 3, then 2 victory points bring in 4, ending at 1.
        PlayerInfo points = player(0, 0, 2, 3);
        Assert.True(points.collectIncomeAndPayExpenses(false));
        Assert.Equal(1, points.moneyCount);
        Assert.Equal(0, points.victoryPoint);

        PlayerInfo missing = player(0, 0, 0, 3);
        Assert.True(missing.collectIncomeAndPayExpenses(false));
        Assert.Equal(-2, missing.incomeLevel);
        Assert.Equal(0, missing.victoryPoint);

        PlayerInfo bankrupt = player(0, -10, 0, 1);
        Assert.False(bankrupt.collectIncomeAndPayExpenses(false));
        Assert.True(bankrupt.isBankrupt);
        Assert.Equal(-12, bankrupt.moneyCount);
        Assert.Equal(-10, bankrupt.incomeLevel);
    }

    [Fact]
    public void PayingAndAvailableMoneyFollowTheRules()
    {
        PlayerInfo baseRules = player(3, -2, 4);
        Assert.Equal(53, baseRules.avalibleMoney());
        // Paying 10 under base rules leaves money at 3 and drops income two levels, the same five
        // money per level as above.
        baseRules.payMoney(10, true);
        Assert.Equal(3, baseRules.moneyCount);
        Assert.Equal(-4, baseRules.incomeLevel);

        PlayerInfo advanced = player(3, -2, 4);
        Assert.Equal(3, advanced.avalibleMoney(false));
        advanced.payMoney(10, false);
        Assert.Equal(-7, advanced.moneyCount);
    }

    [Fact]
    public void ModifiedVictoryPointsCountLinksAndIncome()
    {
        PlayerInfo low = player(0, -2, 5);
        low.numberOfLinks = 3;
        Assert.Equal(4, low.calculateModyfiedVictoryPoint());
        PlayerInfo high = player(0, 5, 5);
        high.numberOfLinks = 3;
        Assert.Equal(10, high.calculateModyfiedVictoryPoint());
    }
}

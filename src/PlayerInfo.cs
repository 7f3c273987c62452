/*
 * Per-player economy and display state: money, income level, victory points, locomotive level,
 * bid, chosen action and UI canvas choices. Two rule sets share it. In base mode debt is covered
 * by loans against income, then by victory points. Otherwise debt costs victory points, then
 * income. buyCapital and payMoney record before and after values in infoAnimation for display.
 * avalibleMoney() needs gameState, which only the numbered constructor or setGameState sets.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInfo
{
    public int playerNumber;
    public PlayerColor color;

    public enum PlayerColor
    {
        None,
        colorP1,
        colorP2,
        colorP3,
        colorP4,
        colorP5,
        colorP6,
        unOwned
    }

    public PlayerColor playerPawnColor;


    // informacje wyświetlane na planszy
    public int locomotiveLevel; // Locomotive level

    public int victoryPoint;
    public int incomeLevel; // minimum -10

    public int moneyCount; // 0 - n

    public GameState.ActionKeyType actionKeyType; // which action is actually played
    public GameState.ActionKeyType actionKeyTypeUsed; // which action is actually played

    public int numberOfLinks;

    public int bidedValue;// how much money player bided (at GamePhase = Bid)

    public bool isBankrupt; // player is bankrupt (has lost the game)

    public string name;
    public bool isHuman;
    public AIPlayer.AIPlayerKind aiPlayerKind;

    public bool hasBided;

    public bool hasPlaceFirstRoundBaseMode; //player has already placed his first pawn in city (at the beggining of the game in base mode)
    public BottomTrackCanvas bottomTrackCanvas;// which part of bottom canvas is activated
    public enum BottomTrackCanvas 
    {
        None,
        Cities,
        Rails
    };

    public QuickOptionCanvas quickOptionCanvas;

    public enum QuickOptionCanvas
    {
        None,
        Points,
        Lovomotive,
        Goods,
        InclomeLevel
    };

    public int moneyNeededToBuild;
    public int param4;

    public InfoAnimation infoAnimation;

    /// <summary>
    /// The loader restores this through setGameState, since the parameterless constructor leaves it
    /// unset.
    /// </summary>
    private GameState gameState;

    /// <summary>
    /// Applies only initElements, leaving playerNumber, name, colours and gameState at their
    /// default values.
    /// </summary>
    public PlayerInfo()
    {
        initElements();
    }

    public PlayerInfo(int playerNumber,GameState gameState)
    {
        this.gameState = gameState;

        this.playerNumber = playerNumber;
        bottomTrackCanvas = BottomTrackCanvas.None;
        quickOptionCanvas = QuickOptionCanvas.None;
        // Numbers up to 6 map directly onto PlayerColor, so 0 is None and 1 is colorP1; anything
        // above 6 throws.
        if (playerNumber <= 6)
        {
            color = (PlayerColor)playerNumber;
        }
        else
        {
            throw new System.ApplicationException("gracz nei moze miec numeru wyzszego niz 6");
        }

         name = "player" + playerNumber;
        initElements();
        // Only player 1 is human; every player starts with the Hard2 AI kind.
        if (playerNumber == 1)
        {
            isHuman = true;
        }
        else
        {
            isHuman = false;
        }
        aiPlayerKind = AIPlayer.AIPlayerKind.Hard2;
        playerPawnColor = color;
        if (playerNumber == 2)
        {
            name = "Harold";
        }
        if (playerNumber == 1)
        {
            name = Localization.Get("HumanName");
        }
        if (playerNumber == 3)
        {
            name = "Brennan";
        }
        
    }
    private void initElements()
    {
        locomotiveLevel = 1;

        moneyCount = 0;
        incomeLevel = 0;
        numberOfLinks = 0;

        actionKeyType = GameState.ActionKeyType.None; // default is not choosen state
        actionKeyTypeUsed = GameState.ActionKeyType.None; // default

        bidedValue = 0;
        isBankrupt = false;

        hasPlaceFirstRoundBaseMode = false;
    }

    /// <summary>
    /// Capital can be bought down to income -10: at income 3 a player may take 13 steps.
    /// </summary>
    public int maxCapitalToBuy()
    {
        return 10+incomeLevel;
    }

    /// <summary>
    /// Each income step sold yields 5 money; e.g. income 2 and money 0, buying 4, leaves income -2
    /// and money 20. Asking for more than maxCapitalToBuy fails and changes nothing.
    /// </summary>
    public ErrorBuildTrack buyCapital(int howMuchLowerIncomeLevel)
    {
        if (howMuchLowerIncomeLevel > maxCapitalToBuy())
        {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, SteamLocalizationManager.get("NotEnoughIncomeTrackTXT"));
        }
        infoAnimation = new InfoAnimation();
        infoAnimation.startVP = victoryPoint;
        infoAnimation.endVP = victoryPoint;

        infoAnimation.startIncome = incomeLevel;

        infoAnimation.startMoney = moneyCount;

        incomeLevel -= howMuchLowerIncomeLevel;
        moneyCount += 5 * howMuchLowerIncomeLevel;
        infoAnimation.endIncome = incomeLevel;
        infoAnimation.endMoney = moneyCount;
        infoAnimation.middleMoney = moneyCount;
        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, string.Empty);
    }
    /// <summary>
    /// Returns false on bankruptcy. Base mode adds income, then covers any debt with
    /// getLoanAtBasicMode. The other mode also subtracts the locomotive level and settles debt with
    /// the loops below.
    /// </summary>
    public bool collectIncomeAndPayExpenses(bool isBaseMode)
    {
        if (isBaseMode)
        {
            moneyCount += incomeLevel;
            getLoanAtBasicMode();
            // jezeli wszedl na pole: punkty zwycięstwa, gdzie jest cena -3
            if (victoryPoint == -1) // dochody sa mniejsze niz -10, wiec mozna jeszcze sobie wystarac o pozyczke -3
            {
                moneyCount -= 3;
                if (moneyCount >= 0) // prawdziwa pozyczka
                {
                    moneyCount = 0;
                    victoryPoint = 0;
                    return true;
                }
                else // bankructwo
                {
                    return false;
                }
            }
            else if (victoryPoint < 0) // bankructwo, nalezy pozostawic minimum zerowe
            {
                incomeLevel = -10;
                numberOfLinks = 0;
                victoryPoint = 0;
                isBankrupt = true;
                return false;
            }
        }
        else
        {
            // collecting income
            moneyCount = moneyCount + incomeLevel-locomotiveLevel;
            // paying loans
            while (moneyCount < 0)
            {
                // Each 2 money of debt costs one victory point; e.g. money -3 becomes 1 after two
                // steps, costing 2 VP.
                moneyCount += 2;
                victoryPoint -= 1;
            }
            // missing victory points lower the income level
            while (victoryPoint < 0)
            {
                incomeLevel -= 1;
                victoryPoint += 1;
            }
            // income must be at least -10
            if (incomeLevel < -10)
            {
                // Income lost below -10 is kept as debt, 2 money per level; e.g. income -12 ends
                // as income -10 with money -4.
                int needToAdd = -10 - incomeLevel;
                isBankrupt = true;
                moneyCount = -2 * needToAdd;
                incomeLevel = -10;
                numberOfLinks = 0;

                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Victory points plus links, plus income/2 when income is not negative (integer division, 5
    /// gives 2), or twice a negative income (-3 gives -6).
    /// </summary>
    public int calculateModyfiedVictoryPoint()
    {
        int points= victoryPoint + numberOfLinks;
        if (incomeLevel < 0)
        {
            points += 2 * incomeLevel;
        }
        else
        {
            points += incomeLevel / 2;
        }
        return points;
    }
    /// <summary>
    /// The score is weighted by 1000, income by 10, and the enum value of the action used is added
    /// last.
    /// </summary>
    public int calculateModyfiedVictoryPointExtra()
    {
        int victoryPoints = 1000 * calculateModyfiedVictoryPoint();
        victoryPoints += 10 * incomeLevel;
        victoryPoints += (int)actionKeyTypeUsed;
        return victoryPoints;
    }
    /// <summary>
    /// Base mode also counts money obtainable by loans: 5 for each income step above -10 and 5 for
    /// every 2 victory points; e.g. money 3, income 0, VP 5 gives 3+50+10 = 63.
    /// </summary>
    public int avalibleMoney(bool isBaseMode)
    {
        if (isBaseMode)
        {
            return moneyCount + 5 * (incomeLevel + 10) + (victoryPoint / 2) * 5;
        }
        else
        {
            return moneyCount;
        }
    }
    public int avalibleMoney()
    {
        return avalibleMoney(gameState.isBaseRules);
    }

    /// <summary>
    /// Always returns true. In base mode a shortfall becomes loans; otherwise money may go negative
    /// until collectIncomeAndPayExpenses settles it. middleMoney is the balance after any loan but
    /// before paying.
    /// </summary>
    public bool payMoney(int howMany,bool isBaseMode)
    {
        infoAnimation = new InfoAnimation();
        infoAnimation.startVP = victoryPoint;
        infoAnimation.startIncome = incomeLevel;

        infoAnimation.startMoney = moneyCount;
        if (isBaseMode)
        {
            moneyCount -= howMany;
            getLoanAtBasicMode();
        }
        else
        {
            moneyCount -= howMany;
        }

        infoAnimation.endVP = victoryPoint;
        infoAnimation.endIncome = incomeLevel;
        infoAnimation.endMoney = moneyCount;

        infoAnimation.middleMoney=infoAnimation.endMoney+howMany;
        return true;
    }
    /// <summary>
    /// Each 5 money of debt is a loan costing 1 income; below -10 each income step is bought back
    /// for 2 VP. E.g. money -7 takes two loans, ending at money 3 and income 2 lower.
    /// </summary>
    private void getLoanAtBasicMode()
    {
        // pojedyncze pozyczki po 5 monet za -1 dochodu
        // ponizej -10 dochodu kazdy poziom kosztuje 2 punkty zwyciestwa
        while (moneyCount < 0)
        {
            moneyCount += 5;
            this.incomeLevel -= 1;
        }
        while (incomeLevel < -10)
        {
            incomeLevel += 1;
            victoryPoint -= 2;
        }
    }

    /// <summary>
    /// MemberwiseClone is shallow, so infoAnimation and gameState stay shared with the original.
    /// </summary>
    public PlayerInfo copy()
    {
        return (PlayerInfo)MemberwiseClone();
    }

    public void setGameState(GameState gs)
    {
        gameState=gs;
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}

/*
 * Plays a whole default game with every player computer-controlled. It calls the AI once per
 * player in each phase, closes each phase itself, and logs each player's final score.
 */
using UnityEngine;

// plays the default game with every player an AI, as makeMove drives the phases
public class AIPlayground
{
    public void play()
    {
        GameStateSingleton.reset();
        GameState gameState = GameStateSingleton.getInstance();
        foreach (PlayerInfo player in gameState.playersOrderInfo)
        {
            player.isHuman = false;
        }
        AIPlayer ai = new AIPlayer(gameState);
        int players = gameState.numberOfPlayers;
        while (gameState.gamePhase != GameState.GamePhase.GameOver)
        {
            Debug.Log("Turn " + gameState.currentGameTurn);
            if (!gameState.isBaseRules)
            {
                for (int i = 0; i < players; ++i)
                {
                    ai.playBuyCapital();
                }
                gameState.endPhaseBuyCapital();
                while (gameState.unpassedPlayerLeft > 0)
                {
                    ai.playBid();
                }
                gameState.endPhaseBid();
            }
            for (int i = 0; i < players; ++i)
            {
                ai.playSelectActionKey();
            }
            gameState.endPhaseSelectActionKey();
            for (int i = 0; i < players; ++i)
            {
                ai.playBuild();
            }
            gameState.endPhaseBuild();
            // Two moves per player, because the move phase runs two rounds.
            for (int i = 0; i < 2 * players; ++i)
            {
                ai.playMove();
            }
            gameState.endPhaseMoveGoods();
            for (int i = 0; i < players; ++i)
            {
                // Income is settled by index, in the player order left after the bids.
                gameState.collectIncomeAndPayExpenses(i);
            }
            gameState.endPhaseSetUpIncomeAndPayExpense();
        }
        foreach (PlayerInfo player in gameState.playersOrderInfo)
        {
            Debug.Log(player.name + ": " + player.calculateModyfiedVictoryPoint());
        }
    }
}

/*
 * Plays a whole default game through LogicManager and checks how it ends, what its autosave log
 * holds, and that a replay from that log reaches the same scores; then checks which AI kinds the
 * setup screen offers for the USA map.
 */
using System.Linq;
using Xunit;

public class AITests : GameTest
{
    [Fact]
    public void PlaygroundPlaysTheDefaultGameToItsEndAndTheLogReplaysIt()
    {
        // The test expects a single onStart call on a fresh LogicManager to run the whole game, so
        // GameOver is already reached on the next line.
        new UnityEngine.GameObject("LogicManager", typeof(LogicManager)).GetComponent<LogicManager>().onStart();
        GameState played = GameStateSingleton.getInstance();
        Assert.Equal(GameState.GamePhase.GameOver, played.gamePhase);
        Assert.Contains(played.aimanager.connectionsGraph.vertexes, v => v.links.Count > 0);
        Assert.Contains("<int>", System.IO.File.ReadAllText(LogFilesManager.pathForAutosave()));
        int[] scores = played.playersOrderInfo.Select(p => p.calculateModyfiedVictoryPoint()).ToArray();

        // Scores are read before this call because loading replaces the singleton instance; equal
        // scores after the load show that the replay reached the same result.
        GameStateSingleton.loadGameFromLog();
        Assert.NotSame(played, GameStateSingleton.getInstance());
        Assert.Equal(scores, GameStateSingleton.getInstance().playersOrderInfo.Select(p => p.calculateModyfiedVictoryPoint()));
    }

    [Fact]
    public void SetupScreenListsTheSixAIKinds()
    {
        Assert.Equal(new[] { AIPlayer.AIPlayerKind.Easy1, AIPlayer.AIPlayerKind.Easy2, AIPlayer.AIPlayerKind.Agressive, AIPlayer.AIPlayerKind.Medium, AIPlayer.AIPlayerKind.Medium2, AIPlayer.AIPlayerKind.Hard2 },
            GameStateSingleton.getAIPlayersList(Board.MapType.MAP_000_USA).Select(ai => ai.kind));
        Assert.Equal(AIPlayer.AIPlayerKind.Easy1, GameStateSingleton.getAIPlayerDefault(Board.MapType.MAP_000_USA).kind);
    }
}

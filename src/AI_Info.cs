/*
 * Keeps the AI player kind given at construction.
 */
using UnityEngine;

public class AI_Info
{
    public AIPlayer.AIPlayerKind kind;

    public AI_Info(AIPlayer.AIPlayerKind kind)
    {
        this.kind = kind;
    }
}

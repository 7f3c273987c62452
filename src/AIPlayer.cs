using UnityEngine;

public class AIPlayer
{
    public enum AIPlayerKind
    {
        Easy1,
        Easy2,
        Agressive,
        Medium,
        Medium2,
        Hard2,
        Tutorial
    }
}

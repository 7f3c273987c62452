using UnityEngine;

public class AIPlayground
{
    public void play()
    {
        throw new System.NotImplementedException("AI players and the AI playground started by LogicManager.onStart");
    }
}

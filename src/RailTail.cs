using UnityEngine;

[System.Serializable]
public class RailTail
{
    // each part joins two edges of the hex (0 up, clockwise); a crossing has two parts
    public int[][] parts;

    public RailTail(params int[][] parts)
    {
        this.parts = parts;
    }
}

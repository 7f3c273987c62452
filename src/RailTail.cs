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

    // the crossing's first part on top, otherwise its second; the only part of other tiles
    public int part(bool topPart)
    {
        return parts.Length == 2 && !topPart ? 1 : 0;
    }

    // the two edges of a part once the tile is turned by the rotation
    public int[] edges(int part, int rotation)
    {
        return new int[] { (parts[part][0] + rotation) % 6, (parts[part][1] + rotation) % 6 };
    }
}

/*
 * Mutable integer pair of x and y, set by the constructor.
 */
using UnityEngine;

public class Pair
{
    public int x;
    public int y;
    public Pair(int x,int y)
    {
        this.x = x;
        this.y = y;
    }
}

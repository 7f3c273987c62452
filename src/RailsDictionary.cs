/*
 * A fixed table of four rail tile shapes, each built from int pairs, where a tile's position in
 * the array serves as its index.
 */
using UnityEngine;

[System.Serializable]
public class RailsDictionary
{
    public RailTail[] railTiles = new RailTail[]
    {
        new RailTail(new int[] { 0, 3 }), // straight
        new RailTail(new int[] { 0, 2 }), // gentle curve
        new RailTail(new int[] { 0, 1 }), // sharp curve
        new RailTail(new int[] { 0, 3 }, new int[] { 1, 4 }) // crossing
    };

    public int indOfRailAtDictionary(RailTail railTail)
    {
        // Array.IndexOf compares entries with Equals and gives -1 when none matches.
        return System.Array.IndexOf(railTiles, railTail);
    }
}

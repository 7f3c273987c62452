/*
 * Builds a hex board from a text map with one character per hex. A space leaves no hex, ^ marks a
 * hill, and characters from a fixed set make cities or towns; the coloured ones are seeded with
 * two random goods. Six goods supply columns of three random goods are dealt as well. getHex and
 * neighbour find hexes by column and row, using offsets that depend on whether the column is even
 * or odd.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Board
{
    public enum MapType
    {
        MAP_TUTORIAL,
        MAP_000_USA,
        MAP_001_GERMANY,
        MAP_002_SCOTLAND,
        MAP_003_CARCASSONNE
    }

    public MapType mapTypeID;
    public List<List<BoardFieldHex.CityColor>> goodsSupplySpaces;
    public BoardFieldHex[,] hexes;

    private static readonly System.Random random = new System.Random();
    // neighbour offsets (dx, dy) of direction 0..5 for even and odd columns
    private static readonly int[,] evenColumn = { { 0, -1 }, { 1, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { -1, -1 } };
    private static readonly int[,] oddColumn = { { 0, -1 }, { 1, 0 }, { 1, 1 }, { 0, 1 }, { -1, 1 }, { -1, 0 } };

    public Board(MapType mapType)
    {
        mapTypeID = mapType;
        // Trailing whitespace is cut so a final newline adds no empty row, and each row's \r is
        // cut below so CRLF files read the same.
        string[] rows = ((TextAsset)Resources.Load("Maps/" + mapType, typeof(TextAsset))).text.TrimEnd().Split('\n');
        int width = 0;
        foreach (string row in rows)
        {
            width = System.Math.Max(width, row.TrimEnd('\r').Length);
        }
        // The array is as wide as the longest row; spaces and the cells past the end of shorter
        // rows stay null.
        hexes = new BoardFieldHex[width, rows.Length];
        for (int y = 0; y < rows.Length; ++y)
        {
            string row = rows[y].TrimEnd('\r');
            for (int x = 0; x < row.Length; ++x)
            {
                if (row[x] == ' ')
                {
                    continue;
                }
                BoardFieldHex hex = new BoardFieldHex(x, y);
                hex.isHill = row[x] == '^';
                hex.cityColor = cityColorOf(row[x]);
                if (hex.cityColor != BoardFieldHex.CityColor.None && hex.cityColor != BoardFieldHex.CityColor.Grey)
                {
                    hex.goods = randomGoods(2);
                }
                hexes[x, y] = hex;
            }
        }
        goodsSupplySpaces = new List<List<BoardFieldHex.CityColor>>();
        for (int i = 0; i < 6; ++i)
        {
            goodsSupplySpaces.Add(randomGoods(3));
        }
    }

    private static BoardFieldHex.CityColor cityColorOf(char c)
    {
        // The character's place in RBYPKT plus one is the colour's value, so B gives 2; any other
        // character gives None.
        int index = "RBYPKT".IndexOf(c);
        return index == -1 ? BoardFieldHex.CityColor.None : (BoardFieldHex.CityColor)(index + 1);
    }

    private static List<BoardFieldHex.CityColor> randomGoods(int count)
    {
        List<BoardFieldHex.CityColor> goods = new List<BoardFieldHex.CityColor>();
        for (int i = 0; i < count; ++i)
        {
            // Next's upper bound is exclusive, hence the +1, so Black can be drawn too.
            goods.Add((BoardFieldHex.CityColor)random.Next((int)BoardFieldHex.CityColor.Red, (int)BoardFieldHex.CityColor.Black + 1));
        }
        return goods;
    }

    // null off the board
    public BoardFieldHex getHex(int x, int y)
    {
        if (x < 0 || y < 0 || x >= hexes.GetLength(0) || y >= hexes.GetLength(1))
        {
            return null;
        }
        return hexes[x, y];
    }

    public BoardFieldHex neighbour(BoardFieldHex hex, int direction)
    {
        // Direction d and (d + 3) % 6 are opposite: from (2, 5), direction 1 reaches (3, 4), and
        // from there direction 4 leads back.
        int[,] offsets = hex.indX % 2 == 0 ? evenColumn : oddColumn;
        return getHex(hex.indX + offsets[direction, 0], hex.indY + offsets[direction, 1]);
    }
}

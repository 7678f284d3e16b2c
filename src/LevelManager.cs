using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the board: maxCols by maxRows squares, rows running down the screen, each with a piece of a random
/// colour. Other scripts reach it through THIS.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager THIS;

    public int maxCols = 8;
    public int maxRows = 8;
    public int colorLimit = 5;
    public bool DragBlocked;
    public Boost ActivatedBoost;
    public GameObject SpiralEffectPrefab;
    public Square[] LastRaw;
    // The rocket starts just below column 0 of the last row and flies up it.
    public float[] rocketXPos = { 0 };
    public float rocketYPos = -1;
    Square[,] squares;

    void Awake()
    {
        THIS = this;
        squares = new Square[maxCols, maxRows];
        LastRaw = new Square[maxCols];
        for (int row = 0; row < maxRows; row++)
        {
            for (int col = 0; col < maxCols; col++)
            {
                Square square = new GameObject("Square").AddComponent<Square>();
                square.col = col;
                square.row = row;
                square.transform.position = new Vector3(col, -row, 0);
                square.item = new GameObject("Item").AddComponent<Item>();
                square.item.square = square;
                square.item.transform.position = square.transform.position;
                square.item.GenColor();
                squares[col, row] = square;
            }
        }
        for (int col = 0; col < maxCols; col++)
            LastRaw[col] = squares[col, maxRows - 1];
    }

    public Square GetSquare(int col, int row)
    {
        if (col < 0 || col >= maxCols || row < 0 || row >= maxRows)
            return null;
        return squares[col, row];
    }

    /// <summary>
    /// The items on the squares around the square, inside the board; an empty square gives a null entry.
    /// </summary>
    public List<Item> GetItemsAround(Square square)
    {
        List<Item> items = new List<Item>();
        for (int col = square.col - 1; col <= square.col + 1; col++)
        {
            for (int row = square.row - 1; row <= square.row + 1; row++)
            {
                Square around = GetSquare(col, row);
                if (around != null && around != square)
                    items.Add(around.item);
            }
        }
        return items;
    }

    /// <summary>
    /// Up to count different random regular pieces, not awakened, that no flower has taken yet.
    /// </summary>
    public List<Item> GetRandomItems(int count)
    {
        List<Item> free = new List<Item>();
        foreach (Square square in squares)
        {
            if (square.item != null && square.item.currentType == ItemType.REGULAR && square.item.nextType == ItemsTypes.NONE
                && !square.item.awaken)
                free.Add(square.item);
        }
        List<Item> items = new List<Item>();
        while (items.Count < count && free.Count > 0)
        {
            int i = Random.Range(0, free.Count);
            items.Add(free[i]);
            free.RemoveAt(i);
        }
        return items;
    }

    /// <summary>
    /// The items of the column from the top row down, without empty squares.
    /// </summary>
    public List<Item> GetColumn(int col)
    {
        List<Item> items = new List<Item>();
        for (int row = 0; row < maxRows; row++)
        {
            if (squares[col, row].item != null)
                items.Add(squares[col, row].item);
        }
        return items;
    }

    /// <summary>
    /// Destroys every run of three or more pieces of one colour in a row or a column.
    /// </summary>
    public void FindMatches()
    {
        HashSet<Item> matched = new HashSet<Item>();
        foreach (Square square in squares)
        {
            AddRun(matched, square, 1, 0);
            AddRun(matched, square, 0, 1);
        }
        foreach (Item item in matched)
            item.DestroyItem();
    }

    void AddRun(HashSet<Item> matched, Square start, int colStep, int rowStep)
    {
        List<Item> run = new List<Item>();
        for (Square square = start; square != null && square.item != null && (run.Count == 0 || square.item.color == run[0].color);
            square = GetSquare(square.col + colStep, square.row + rowStep))
            run.Add(square.item);
        if (run.Count >= 3)
            matched.UnionWith(run);
    }

    public IEnumerator FindMatchDelay()
    {
        yield return new WaitForSeconds(0.2f);
        FindMatches();
    }
}

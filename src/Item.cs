using UnityEngine;

/// <summary>
/// A piece on the board: its square, its colour and its kind.
/// </summary>
public class Item : MonoBehaviour
{
    public Square square;
    public int color;
    public ItemType currentType = ItemType.REGULAR;
    public ItemsTypes nextType = ItemsTypes.NONE;
    public bool awaken;

    /// <summary>
    /// A new random colour from the level's colour count, never exceptColor, and never the current colour
    /// when notCurrentColor.
    /// </summary>
    public void GenColor(int exceptColor = -1, bool notCurrentColor = false)
    {
        int newColor;
        do
            newColor = Random.Range(0, LevelManager.THIS.colorLimit);
        while (newColor == exceptColor || (notCurrentColor && newColor == color));
        color = newColor;
    }

    /// <summary>
    /// The piece becomes the kind that nextType names.
    /// </summary>
    public void ChangeType()
    {
        currentType = (ItemType)nextType;
        nextType = ItemsTypes.NONE;
    }

    public void DestroyItem(bool forced = false)
    {
        square.item = null;
        Destroy(gameObject);
    }
}

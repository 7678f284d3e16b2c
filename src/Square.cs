/*
 * One board cell: its column, its row and the piece on it.
 */
using UnityEngine;

public class Square : MonoBehaviour
{
    public Item item;
    public int col;
    public int row;
}

/// <summary>
/// The kind of a piece. The older scripts call a regular coloured piece color.
/// </summary>
public enum ItemType
{
    REGULAR,
    color = REGULAR,
    HORIZONTAL_STRIPED,
    VERTICAL_STRIPED
}

/// <summary>
/// The kind a piece is to become; the special kinds have the values of ItemType's.
/// </summary>
public enum ItemsTypes
{
    NONE,
    HORIZONTAL_STRIPED,
    VERTICAL_STRIPED
}

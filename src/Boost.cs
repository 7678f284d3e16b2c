public enum BoostType
{
    Random_color,
    Bomb
}

/// <summary>
/// The boost the player activated.
/// </summary>
public class Boost
{
    public BoostType type;
}

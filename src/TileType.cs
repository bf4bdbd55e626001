/// <summary>
/// The value of a cell; the level editor paints the selected index as the value.
/// </summary>
public enum TileType
{
    Empty = 0,
    Wall,
    Hearth,
    Start,
    Exit
}

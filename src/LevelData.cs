/// <summary>
/// One level: the cells row by row with x fastest, cell (x, y) at x + y * SizeX, each a TileType.
/// A struct, so a mutated copy leaves the stored level as it is.
/// </summary>
public struct LevelData
{
    public int SizeX;
    public int SizeY;
    public int[] FieldData;
}

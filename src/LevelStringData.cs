/// <summary>
/// A level as the XML database stores it: FieldData holds the cells as ints joined by single spaces.
/// </summary>
public class LevelStringData
{
    public int SizeX;
    public int SizeY;
    public string FieldData;
}

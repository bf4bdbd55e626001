/*
 * Drives the level editor (scene 0) through Host, a new one per test because xUnit builds the
 * class once per test, passing it commands such as tap, click, set, button and show and reading
 * back the printed text. Boards print top row first inside a border of #, with . for empty, # for
 * a wall, o for a heart, S for the start and E for the exit.
 */
using System.Text.RegularExpressions;

// Scene 0 through the host. Level 1 is 5 x 4 cells, cell (x, y) at pixel (262 + 139 x, 608 + 139 y):
// start (0, 0), hearts (1, 0) and (4, 2), a wall at (0, 2), the exit at (4, 3).
public class EditorTests
{
    private const string Level1 = "#######\n#....E#\n##...o#\n#.....#\n#So...#\n#######\n";
    /// <summary>
    /// Prefab 1 paints walls. A click at (401, 747) hits cell (1, 1), because 401 = 262 + 139 and
    /// 747 = 608 + 139.
    /// </summary>
    private const string PickWall = "tap LevelEditorWindow.SetPrefabIdx 1";

    private readonly Host host = new Host();

    /// <summary>
    /// Non-greedy with Singleline, so . crosses line breaks and each match is exactly one LevelData
    /// element.
    /// </summary>
    private static List<string> Levels(string database) => Regex.Matches(database, "<LevelData>.*?</LevelData>", RegexOptions.Singleline).Select(m => m.Value).ToList();

    [Fact]
    public void EditorOpensFromTheGame()
    {
        string output = host.Game("show", "tap GameplayWindow.LoadEditorScene", "show");

        Host.InOrder(output, "[EditorPanel]", "[LevelEditorWindow]", "buttons: add 1 2 3 ", " 69 70\n");
    }

    [Fact]
    public void EditorOpensTheStoredLevelOfTheOnePlayed()
    {
        host.Game("tap GameplayWindow.LoadLevel 70");
        // Level 70 is stored as index 15, shown on button 16, so the board the editor opens first
        // must equal that button's board.
        List<string> boards = Host.Boards(host.Editor("show", "button 16", "show"));

        Assert.Equal(boards[1], boards[0]);
        Assert.NotEqual(Level1, boards[0]);
    }

    [Fact]
    public void AnEmptyDatabaseGetsOneBlankLevel()
    {
        File.Delete(host.Database);
        string output = host.Editor("show");

        Assert.Equal("##########\n" + string.Concat(Enumerable.Repeat("#........#\n", 8)) + "##########\n", Host.Boards(output)[0]);
        Assert.Contains("buttons: add 1\n", output);
        Assert.Single(Levels(File.ReadAllText(host.Database)));
    }

    [Fact]
    public void ClickPaintsTheCellAndNothingOutsideTheBoard()
    {
        // (123, 608) falls in column -1, and (262, 1164) falls in row 4 of a board whose rows run
        // 0 to 3, so only (1, 1) changes.
        string output = host.Editor(PickWall, "click 401 747", "click 123 608", "click 262 1164", "show");

        Assert.Equal("#######\n#....E#\n##...o#\n#.#...#\n#So...#\n#######\n", Host.Boards(output)[0]);
    }

    [Fact]
    public void StartAndExitStayUnique()
    {
        // Placing the start on the heart at (1, 0) clears the old start at (0, 0), and placing the
        // exit at (2, 1) clears the one at (4, 3).
        string output = host.Editor("tap LevelEditorWindow.SetPrefabIdx 3", "click 401 608", "tap LevelEditorWindow.SetPrefabIdx 4", "click 540 747", "show");

        Assert.Equal("#######\n#.....#\n##...o#\n#..E..#\n#.S...#\n#######\n", Host.Boards(output)[0]);
    }

    [Fact]
    public void ResizeKeepsTheOverlappingCells()
    {
        string output = host.Editor("set LevelEditorWindow.XSlider 3", "set LevelEditorWindow.YSlider 5", "tap LevelEditorWindow.OnSizeChange", "show");

        // A 3 x 5 board keeps columns 0 to 2 of rows 0 to 3, which drops the heart at (4, 2) and
        // the exit, and adds a blank top row.
        Assert.Equal("#####\n#...#\n#...#\n##..#\n#...#\n#So.#\n#####\n", Host.Boards(output)[0]);
        Host.InOrder(output, "X Size = 3", "Y Size = 5");
    }

    [Fact]
    public void OpenAnotherLevelThenReloadItDroppingUnsavedPaint()
    {
        List<string> boards = Host.Boards(host.Editor("button 3", "show", PickWall, "click 236 573", "show", "tap LevelEditorWindow.LoadLevel", "show"));

        Assert.Equal(8, boards[0].Split('\n')[0].Length);
        Assert.NotEqual(boards[0], boards[1]);
        Assert.Equal(boards[0], boards[2]);
    }

    [Fact]
    public void AddAppendsABlankLevelAndSavesIt()
    {
        string output = host.Editor("tap LevelListPanel.AddLevelButtonPressed", "show");

        Host.InOrder(output, "#........#", "X Size = 8", "Y Size = 8", " 70 71\n");
        Assert.Equal(71, Levels(File.ReadAllText(host.Database)).Count);
    }

    [Fact]
    public void SaveWritesThePaintedLevel()
    {
        host.Editor(PickWall, "click 401 747", "tap LevelEditorWindow.SaveLevel");

        // Cells are saved row by row from y = 0, at index x + 5 y, with 0 empty, 1 wall, 2 heart,
        // 3 start and 4 exit, so the new wall is the 1 at index 6.
        Assert.Contains("<FieldData>3 2 0 0 0 0 1 0 0 0 1 0 0 0 2 0 0 0 0 4</FieldData>", Levels(File.ReadAllText(host.Database))[0]);
    }

    [Fact]
    public void RelocateMovesTheLevelAndSaves()
    {
        List<string> levels = Levels(File.ReadAllText(host.Database));
        host.Editor("set LevelEditorWindow.NewLevelNumField 3", "tap LevelEditorWindow.Relocate");

        string moved = levels[0];
        levels.RemoveAt(0);
        levels.Insert(2, moved);
        Assert.Equal(levels, Levels(File.ReadAllText(host.Database)));
    }

    [Fact]
    public void RelocationOutOfRangeIsRefused()
    {
        string database = File.ReadAllText(host.Database);
        // 71 is past the 70 stored levels, so nothing is written.
        string output = host.Editor("set LevelEditorWindow.NewLevelNumField 71", "tap LevelEditorWindow.Relocate");

        Assert.Contains("Incorrect relocation index.", output);
        Assert.Equal(database, File.ReadAllText(host.Database));
    }

    [Fact]
    public void PlayOpensTheGameOnTheEditedLevel()
    {
        string output = host.Editor(PickWall, "click 401 747", "tap LevelEditorWindow.PlayLevel", "show");

        Assert.Equal("#######\n#....E#\n##...o#\n#.#...#\n#Po...#\n#######\n", Host.Boards(output)[0]);
        Assert.Contains("LevelText: LEVEL 1", output);
    }
}

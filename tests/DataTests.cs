/*
 * Checks the game's data rules directly: how level numbers past 69 map onto stored levels and are
 * rotated or mirrored, relocating and saving the XML levels database, editing and saving the
 * per-stage level files, and the rewarded-video skip callback. The file tests first call
 * DataFolder to point Application.dataPath at a fresh temporary folder, then write the XML that
 * the game code reads from its Resources subfolder.
 */
using UnityEngine;

// The rules under the jobs, through the game's own classes in this process. The database and the
// stage files read Application.dataPath, so these run one after another in this class.
public class DataTests
{
    /// <summary>
    /// Builds a whole database file with one 1 x 2 level per argument, each argument being its
    /// FieldData text. The database test compares the saved file to this string exactly, so its
    /// spacing, line breaks and namespace declarations must match what Save writes.
    /// </summary>
    private static string Xml(params string[] levels) =>
        "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<LevelsDatabase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n  <StringData>\n"
        + string.Concat(levels.Select(l => $"    <LevelData>\n      <SizeX>1</SizeX>\n      <SizeY>2</SizeY>\n      <FieldData>{l}</FieldData>\n    </LevelData>\n"))
        + "  </StringData>\n</LevelsDatabase>";

    private static string DataFolder()
    {
        string folder = Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        // The folder is deleted only when the test process exits, so each call's folder stays
        // until then.
        AppDomain.CurrentDomain.ProcessExit += (_, _) => Directory.Delete(folder, true);
        return Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources")).FullName;
    }

    [Fact]
    public void LevelIndicesPast69WrapInto15To69()
    {
        // Indices up to 69 stay as they are, and higher ones cycle through the 55 indices 15 to
        // 69, so 70 gives 15, 124 gives 69 and 125 starts again at 15.
        Assert.Equal(new[] { 0, 15, 16, 69, 15, 16, 69, 15 }, new[] { 0, 15, 16, 69, 70, 71, 124, 125 }.Select(FieldMutator.TrueLevelIndex));
    }

    [Fact]
    public void MutationRotatesThenReflectsANonSquareField()
    {
        // 3 x 2, cell (x, y) at x + 3 y:  y1: 3 4 5 / y0: 0 1 2
        var stored = new LevelData { SizeX = 3, SizeY = 2, FieldData = new[] { 0, 1, 2, 3, 4, 5 } };

        LevelData rotated = FieldMutator.MutateField(70, stored);
        LevelData reflected = FieldMutator.MutateField(125, stored);

        // Rotated 2 x 3, new (i, j) is old (j, 1 - i); then mirrored along x.
        Assert.Equal((2, 3), (rotated.SizeX, rotated.SizeY));
        // Traced: new (0, 0) is old (0, 1) = 3, and new (1, 0) is old (0, 0) = 0. The mirror then
        // swaps each pair, giving 0 3 1 4 2 5.
        Assert.Equal(new[] { 3, 0, 4, 1, 5, 2 }, rotated.FieldData);
        Assert.Equal((2, 3), (reflected.SizeX, reflected.SizeY));
        Assert.Equal(new[] { 0, 3, 1, 4, 2, 5 }, reflected.FieldData);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, stored.FieldData);
    }

    [Fact]
    public void DatabaseLoadsRelocatesAndSavesInTheSameFormat()
    {
        string file = Path.Combine(DataFolder(), "database.xml");
        File.WriteAllText(file, Xml("3 4", "0 1", "2 2"));

        // Moves the first level, 3 4, to index 2, and the other two shift up.
        LevelsDatabase.Instance.Relocate(0, 2);
        LevelsDatabase.Instance.Save();

        Assert.Equal(new[] { 0, 1 }, LevelsDatabase.Instance.GetLevel(0).FieldData);
        Assert.Equal(Xml("0 1", "2 2", "3 4"), File.ReadAllText(file));
    }

    [Fact]
    public void StageFilesLoadChangeAndSave()
    {
        string resources = DataFolder();
        var stage = new System.Xml.Serialization.XmlSerializer(typeof(XmlLevels));
        for (int i = 0; i < 2; i++)
        {
            using var writer = File.Create(Path.Combine(resources, $"levels_{i}.xml"));
            // The collection initializer adds to the list the new XmlLevels already holds rather
            // than assigning a new list.
            stage.Serialize(writer, new XmlLevels { list = { new XmlLevel { map = i + "a" }, new XmlLevel { map = i + "b" } } });
        }
        XmlLevelsProc levels = XmlLevelsProc.Instance();

        Assert.True(levels.KillLevel(0, 0));
        levels.AddLevel(1, new XmlLevel { map = "1c" });
        Assert.True(levels.SetLevel(new XmlLevel { map = "1B" }, 1, 1));
        Assert.False(levels.SetLevel(new XmlLevel(), 1, 3));
        Assert.Equal(3, levels.CalcLevelGlobal(1, 2));
        levels.Save();

        Assert.Equal(new[] { "0b" }, levels.Load(0).list.Select(l => l.map));
        Assert.Equal(new[] { "1a", "1B", "1c" }, levels.Load(1).list.Select(l => l.map));
        Assert.Null(levels.GetLevel(2, 0));
    }

    [Fact]
    public void RewardedVideoClosedWithoutItsRewardDoesNotSkip()
    {
        ADs.Init(ADType.All);
        int skips = 0;
        Action<IronSourcePlacement> reward = IronSourceEvents.onRewardedVideoAdRewardedEvent;

        // With the rewarded event cleared, the video gives no reward and the skip callback does
        // not run. Restoring the event lets the same call run it once.
        IronSourceEvents.onRewardedVideoAdRewardedEvent = null;
        ADs.ShowRewardedVideo(_ => skips++);
        Assert.Equal(0, skips);

        IronSourceEvents.onRewardedVideoAdRewardedEvent = reward;
        ADs.ShowRewardedVideo(_ => skips++);
        Assert.Equal(1, skips);
    }
}

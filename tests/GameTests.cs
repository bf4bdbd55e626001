// Scene 1 through the host. Level 1 (5 x 4): start (0, 0), hearts (1, 0) and (4, 2), a wall at
// (0, 2), the exit at (4, 3); swiping right, then up, finishes it.
public class GameTests
{
    private const string Right = "drag 300 900 800 900", Left = "drag 800 900 300 900", Up = "drag 500 600 500 1200";
    /// <summary>
    /// Rows print top first, so y counts up from the bottom. Start (0, 0) is the P in the last row,
    /// heart (1, 0) is next to it, wall (0, 2) is the extra # in the second row, and heart (4, 2)
    /// sits under the exit E at (4, 3).
    /// </summary>
    private const string Level1 = "#######\n#....E#\n##...o#\n#.....#\n#Po...#\n#######\n";

    /// <summary>
    /// Each test gets a new Host and so a fresh folder, while repeated Game calls within one test
    /// share saved settings.
    /// </summary>
    private readonly Host host = new Host();

    [Fact]
    public void PlayLevelBuildsTheBoardTextsAnalyticsAndBanner()
    {
        string output = host.Game("show");

        Assert.Equal(Level1, Host.Boards(output)[0]);
        Host.InOrder(output, "IronSource: banner at BOTTOM", "FB event LEVEL_START day=0 level=0", "LevelText: LEVEL 1", "HeartCounter: 0 / 2");
    }

    [Fact]
    public void SwipeSlidesUntilAWallWithSoundAndVibration()
    {
        // Up from (0, 0) passes (0, 1) and stops because (0, 2) is a wall, leaving the heart at
        // (1, 0) in place.
        string output = host.Game(Up, "show");

        Assert.Equal("#######\n#....E#\n##...o#\n#P....#\n#.o...#\n#######\n", Host.Boards(output)[0]);
        Host.InOrder(output, "sound move", "vibrate");
    }

    [Fact]
    public void BlockedSwipeDoesNothing()
    {
        // Left from (0, 0) hits the border at once, so no move happens and nothing is played.
        string output = host.Game(Left, "show");

        Assert.Equal(Level1, Host.Boards(output)[0]);
        Assert.DoesNotContain("sound move", output);
        Assert.DoesNotContain("vibrate", output);
    }

    [Fact]
    public void PassingAHeartCountsIt()
    {
        // Right slides over the heart at (1, 0), collecting it on the way to (4, 0).
        string output = host.Game(Right, "show");

        Assert.Equal("#######\n#....E#\n##...o#\n#.....#\n#....P#\n#######\n", Host.Boards(output)[0]);
        Host.InOrder(output, "sound heart", "sound move", "HeartCounter: 1 / 2");
    }

    [Fact]
    public void StoppingNextToTheExitWithAHeartLeftDoesNothing()
    {
        // Up stops at (0, 1) and Right reaches (4, 1). Up then collects (4, 2) and stops against
        // the exit, but the heart at (1, 0) is still left.
        string output = host.Game(Up, Right, Up, "show");

        Assert.Equal("#######\n#....E#\n##...P#\n#.....#\n#.o...#\n#######\n", Host.Boards(output)[0]);
        Assert.Contains("HeartCounter: 1 / 2", output);
        Assert.DoesNotContain("sound win", output);
        Assert.DoesNotContain("[FinishWindow]", output);
    }

    [Fact]
    public void StoppingNextToTheExitWithEveryHeartFinishes()
    {
        // Right collects (1, 0) and Up collects (4, 2), reaching the exit with 2 / 2.
        string output = host.Game(Right, Up, "show");

        Host.InOrder(output, "sound win", "FB event LEVEL_COMPL day=0 level=0", "IronSource: interstitial", "[FinishWindow]", "LevelCompleteText: LEVEL 1 COMPLETED");
        Assert.DoesNotContain("[LevelPanel]", output);
    }

    [Fact]
    public void NextPreviousAndRestartNeverGoBelowTheFirstLevel()
    {
        // LoadLevel steps relative to the current level: -1 from level 2 goes to 1, and a second
        // -1 stays at level 0. Restart then undoes the Right swipe.
        string output = host.Game(Right, "tap UIManager.NextLevel", "show", "tap GameplayWindow.LoadLevel -1", "tap GameplayWindow.LoadLevel -1",
            Right, "tap GameplayWindow.RestartLevel", "show");

        Host.InOrder(output, "LevelText: LEVEL 2", "LEVEL_START day=0 level=0", "LEVEL_START day=0 level=0", "LevelText: LEVEL 1");
        Assert.Equal(Level1, Host.Boards(output)[1]);
    }

    [Fact]
    public void Level71PlaysStoredLevel16Rotated()
    {
        // Starting at level 0, a step of 15 reaches level 16 and a further 55 reaches level 71.
        List<string> boards = Host.Boards(host.Game("tap GameplayWindow.LoadLevel 15", "show", "tap GameplayWindow.LoadLevel 55", "show"));

        string[] stored = boards[0].Split('\n', StringSplitOptions.RemoveEmptyEntries);
        int width = stored[0].Length;
        // Row r of the expected board is column width - 1 - r of the stored one, read top to
        // bottom, which is a quarter turn counterclockwise.
        string rotated = string.Concat(Enumerable.Range(0, width).Select(r => new string(stored.Select(row => row[width - 1 - r]).ToArray()) + "\n"));
        Assert.Equal(rotated, boards[1]);
        // A non-square board makes sure the rotation really changes the shape.
        Assert.NotEqual(stored.Length, width);
    }

    [Fact]
    public void RewardedVideoSkipsTheLevel()
    {
        string output = host.Game("tap GameplayWindow.SkipLevel", "show");

        Host.InOrder(output, "IronSource: rewarded video", "FB event LEVEL_SKIP day=0 level=0", "FB event REWARDED_OK day=0", "LevelText: LEVEL 2");
    }

    [Fact]
    public void SettingsMuteSoundsAndVibrationAcrossStarts()
    {
        // Settings are opened, both mute toggles set and the panel closed, all in one run.
        string first = host.Game("tap UIManager.OnSettingsClick", "show", "set UIProc.m_SFXToggle true", "set UIProc.m_VibroToggle true",
            "tap UIManager.DisableSettings", "show");
        // The second run reuses the folder, so saved mutes must show as on and silence the Up
        // swipe.
        string second = host.Game("tap UIManager.OnSettingsClick", "show", Up);

        Host.InOrder(first, "[SettingsPanel]", "MuteSounds: off", "MuteVibration: off", "[LevelPanel]", "[LevelPanel]");
        // Closing the panel must not reopen it, so it appears only once.
        Assert.Equal(first.IndexOf("[SettingsPanel]"), first.LastIndexOf("[SettingsPanel]"));
        Host.InOrder(second, "MuteSounds: on", "MuteVibration: on");
        Assert.DoesNotContain("sound move", second);
        Assert.DoesNotContain("vibrate", second);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Assert.Contains("open URL https://play.google.com/store/apps/details?id=", host.Game("tap UIProc.onClickRate"));
    }
}

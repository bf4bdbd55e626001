/*
 * Starts the compiled host as a separate dotnet process for each call, writing the commands to its
 * standard input and returning everything it printed. Every run of one Host shares a temporary
 * folder that holds a copied level database and, through XDG_DATA_HOME, the saved preferences.
 * Boards and InOrder then pick results out of that text.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the host as a user does, with a data folder of its own holding a copy of the level
/// database, and PlayerPrefs in that folder too.
/// </summary>
public class Host
{
    /// <summary>
    /// The folder is made once per instance and removed only when the test process exits.
    /// </summary>
    public readonly string Folder = Directory.CreateTempSubdirectory().FullName;

    public Host()
    {
        AppDomain.CurrentDomain.ProcessExit += (_, _) => Directory.Delete(Folder, true);
        Directory.CreateDirectory(Path.Combine(Folder, "Resources"));
        string repo = AppContext.BaseDirectory;
        // Climbs parent directories from the build output until one contains the source database.
        while (!File.Exists(Path.Combine(repo, "src/Resources/database.xml")))
            repo = Path.GetDirectoryName(repo);
        File.Copy(Path.Combine(repo, "src/Resources/database.xml"), Database);
    }

    public string Database => Path.Combine(Folder, "Resources/database.xml");

    public string Game(params string[] commands) => Run(1, commands);
    public string Editor(params string[] commands) => Run(0, commands);

    /// <summary>
    /// Scene 1 is the game and 0 the editor, passed before the data folder.
    /// </summary>
    private string Run(int scene, string[] commands)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add(scene.ToString());
        start.ArgumentList.Add(Folder);
        start.Environment["XDG_DATA_HOME"] = Folder;
        using Process host = Process.Start(start);
        // The trailing newline ends the last command, and closing input lets the host finish.
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        // Output is read fully before waiting so a full pipe cannot block the child.
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    /// <summary>The boards that `show` printed, in order.</summary>
    public static List<string> Boards(string output) =>
        Regex.Matches(output, @"^(#[#.oSEP]*#\n)+", RegexOptions.Multiline).Select(m => m.Value).ToList();

    public static void InOrder(string output, params string[] texts)
    {
        int at = 0;
        foreach (string text in texts)
        {
            // Searching from just past the previous match forces order, so a repeated text must
            // occur twice.
            at = output.IndexOf(text, at);
            Assert.True(at >= 0, $"'{text}' not in its place in:\n{output}");
            at += text.Length;
        }
    }
}

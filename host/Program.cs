// The start: it does the engine's part and no more. `dotnet run --project host [scene] [data folder]`
// opens scene 1 (the game) or scene 0 (the level editor) with Application.dataPath at the data
// folder (default src/), runs frames, and reads the commands of the README from standard input
// until the input ends. PlayerPrefs are kept in the user's local application data folder.
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Application.dataPath = Path.GetFullPath(args.Length > 1 ? args[1] : "src");
Application.isEditor = true;
string prefsFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
PlayerPrefs.FilePath = Path.Combine(prefsFolder, "sliding-maze-playerprefs.txt");

SceneManager.BuildSettings.Add(("LevelEditor", Scenes.Editor));
SceneManager.BuildSettings.Add(("Game", Scenes.Game));
SceneManager.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 1);
Commands.Run("wait 1");

for (string line; (line = Console.ReadLine()) != null;)
    Commands.Run(line);

/*
 * Editor controller linking LevelsDatabase, FieldManager and the level list UI. Levels are
 * converted between the database's flat arrays, x varying fastest, and FieldManager's
 * two-dimensional grid; SetCurrentLevel writes the grid back, appending it when CurrentLevelIdx is
 * past the end, and LoadLevel rebuilds the field and reinitialises LevelEditorWindow. Nothing
 * reaches disk until Save is called.
 */
using UnityEngine;
using UnityEngine.UI;                   

public class LevelEditor : MonoBehaviour
{
    public static LevelEditor Instance;

    public LevelListPanel ListPanel;

    public static int CurrentLevelIdx;

    private void OnEnable()
    {
        Instance = this;
    }

    private void Start()
    {
        LoadDatabase();

        // Starts on the stored level that the current Stats level maps to; an empty database gets
        // a new 8x8 level at index 0 instead.
        CurrentLevelIdx = FieldMutator.TrueLevelIndex(Stats.Instance.level);

        if (LevelsDatabase.Instance.LevelsNum() == 0)
        {
            AddLevel();
            CurrentLevelIdx = 0;
        }

        LoadLevel(CurrentLevelIdx);
    }

    private void LoadDatabase()
    {
        ListPanel.BuildTable(LevelsDatabase.Instance.LevelsNum());
    }
    
    public void SaveCurrentLevel()
    {
        SetCurrentLevel();

        LevelsDatabase.Instance.Save();
    }
    private void SetCurrentLevel()
    {
        Vector2Int size = FieldManager.GetFieldSize();
        int sizeX = size.x, sizeY = size.y;
        int[,] fieldData = FieldManager.GetFieldData();

        int[] levelData = new int[sizeX * sizeY];
        for (int i = 0; i < sizeX; i++)
        {
            for (int j = 0; j < sizeY; j++)
            {
                levelData[i + j * sizeX] = fieldData[i, j];
            }
        }

        LevelData data = new LevelData { SizeX = sizeX, SizeY = sizeY, FieldData = levelData };
        // AddLevel sets the index equal to the count, which makes this branch append.
        if (CurrentLevelIdx >= LevelsDatabase.Instance.LevelsNum())
        {
            LevelsDatabase.Instance.AddLevel(data);
        }
        else
        {
            LevelsDatabase.Instance.SetLevel(CurrentLevelIdx, data);
        }
    }

    public void LoadCurrentLevel()
    {
        LoadLevel(CurrentLevelIdx);
    }
    public void LoadLevel(int levelIdx)
    {
        CurrentLevelIdx = levelIdx;
        LoadDatabase();

        LevelData data = LevelsDatabase.Instance.GetLevel(CurrentLevelIdx);
        int sizeX = data.SizeX, sizeY = data.SizeY;
        Vector2Int fieldSize = new Vector2Int(sizeX, sizeY);

        int[,] fieldData = new int[sizeX, sizeY];
        int[] levelData = data.FieldData;
        for (int i = 0; i < sizeX; i++)
        {
            for (int j = 0; j < sizeY; j++)
            {
                fieldData[i, j] = levelData[i + j * sizeX];
            }
        }
        
        FieldManager.Instance.SetFieldData(fieldData, fieldSize);
        FieldManager.Instance.BuildField();

        LevelEditorWindow.Instance.InitEditor();
    }
    // Создаёт новый;
    public void AddLevel()
    {
        // An index equal to the count marks an unsaved new level, so the save below appends it.
        CurrentLevelIdx = LevelsDatabase.Instance.LevelsNum();

        FieldManager.Instance.InitEmpty(Vector2Int.one * 8);
        FieldManager.Instance.BuildField();

        LevelEditorWindow.Instance.InitEditor();

        SaveCurrentLevel();
        LoadDatabase();
    }
    public void RelocateCurrentLevel(int newIdx)
    {
        // newIdx is one-based: with five levels, 1 to 5 are valid and 5 moves the level to index
        // 4.
        if (newIdx < 1 || newIdx > LevelsDatabase.Instance.LevelsNum())
        {
            Debug.Log("Incorrect relocation index.");
            return;
        }

        // The grid is stored first so unsaved edits move with the level.
        SetCurrentLevel();

        LevelsDatabase.Instance.Relocate(CurrentLevelIdx, newIdx - 1);
        CurrentLevelIdx = newIdx - 1;

        LevelsDatabase.Instance.Save();
    }

    public static void PlayLevel()
    {
        // LoadFieldData reads Stats.level, so this selects the edited level for play; saving first
        // makes the edits available there.
        Stats.Instance.level = CurrentLevelIdx;
        Instance.SaveCurrentLevel();
        
        SceneLoader.LoadScene(1);
    }
}

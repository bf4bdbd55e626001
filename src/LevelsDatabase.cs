/*
 * Keeps every level in memory as LevelData and persists them as XML. The Instance getter creates
 * the database on first use and loads the Resources text asset named database; Save turns each
 * grid into a space-separated string and serialises the list to Resources/database.xml under
 * Application.dataPath. Changes made through SetLevel, AddLevel or Relocate stay in memory until
 * Save.
 */
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Root element of the XML file; each level is an element holding its size and a string of cell
/// values.
/// </summary>
[XmlRoot("LevelsDatabase")]
public class XmlLevelsBase
{
    [XmlArray("StringData"), XmlArrayItem("LevelData")]
    public List<LevelStringData> StringData = new List<LevelStringData>();
}

// интерфейс работы с базой данных уровней;
public class LevelsDatabase
{
    static string dataPath = Application.dataPath;

    private const string fullPath = "Resources/database.xml";
    private const string fileName = "database";

    private static LevelsDatabase instance;
    public static LevelsDatabase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelsDatabase();
                instance.Load(fileName);
            }
            return instance;
        }
    }

    List<LevelData> Data = new List<LevelData>();
    XmlLevelsBase _levelBase = new XmlLevelsBase();

    public void Save(string path = fullPath)
    {
        _levelBase.StringData.Clear();

        foreach (var item in Data)
        {
            LevelStringData sData = new LevelStringData {SizeX = item.SizeX, SizeY = item.SizeY, FieldData = string.Join(" ",item.FieldData) };
            _levelBase.StringData.Add(sData);
        }

        path = Path.Combine(dataPath, path);

        // FileMode.Create replaces any existing file.
        FileStream stream = new FileStream(path, FileMode.Create);
        XmlSerializer serializer = new XmlSerializer(typeof(XmlLevelsBase));
        serializer.Serialize(stream, _levelBase);
        stream.Close();
    }

    void Load(string path = fileName)
    {
        TextAsset _xml = (TextAsset)Resources.Load(path, typeof(TextAsset));

        // When the asset is missing the list stays empty, which LevelEditor answers by creating a
        // first level.
        if (_xml != null)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(XmlLevelsBase));
            using (StringReader reader = new StringReader(_xml.text))
            {
                _levelBase = serializer.Deserialize(reader) as XmlLevelsBase;
            }

            DataFill();
        }
    }
    void DataFill()
    {
        Data.Clear();
        foreach (var item in _levelBase.StringData)
        {
            LevelData lData = new LevelData { SizeX = item.SizeX, SizeY = item.SizeY };

            // Each space-separated token becomes one cell; Convert.ToInt32 throws on a token that
            // is not a number.
            string[] chars = item.FieldData.Split(' ');
            lData.FieldData = new int[chars.Length];
            for (int i = 0; i < chars.Length; i++)
            {
                lData.FieldData[i] = Convert.ToInt32(chars[i]);
            }
            Data.Add(lData);
        }
    }

    public void Relocate(int oldIndex, int newIndex)
    {
        // newIndex applies after removal: moving index 0 to 2 in [A, B, C, D] gives [B, C, A, D].
        LevelData tmp = Data[oldIndex];
        Data.RemoveAt(oldIndex);
        Data.Insert(newIndex, tmp);
    }

    public LevelData GetLevel(int levelIdx)
    {
        return Data[levelIdx];
    }
    public void SetLevel(int levelIdx, LevelData levelData)
    {
        Instance.Data[levelIdx] = levelData;
    }
    public void AddLevel(LevelData levelData)
    {
        Instance.Data.Add(levelData);
    }

    public int LevelsNum()
    {
        return Data.Count;
    }
}

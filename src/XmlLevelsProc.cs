/*
 * Keeps level maps grouped in stages, one XML file per stage named levels_N. A lazily created
 * singleton loads stages 0, 1, 2 and so on, up to 99, stopping at the first one missing. For each
 * stage it prefers a file in the project's Resources folder on disk over the bundled Resources
 * asset. The accessors read and edit the in-memory lists, and Save writes every stage back to
 * disk.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class XmlLevel
{
    /// <summary>
    /// Each level is stored as a single attribute holding its map string.
    /// </summary>
    [XmlAttribute("map")]
    public string map;
}

[XmlRoot("xml")]
public class XmlLevels
{
    [XmlArray("levels"), XmlArrayItem("level")]
    public List<XmlLevel> list = new List<XmlLevel>();
}


public class XmlLevelsProc
{
    private static XmlLevelsProc _instance;
    private List<XmlLevels> m_listLevels = new List<XmlLevels>();

    private XmlLevelsProc()
    {
        // Loading stops at the first gap, so a missing levels_2 also hides levels_3 and later.
        for(int i = 0; i < 99; i++)
        {
            XmlLevels lvl = Load(i);
            if (lvl == null)
                break;
            m_listLevels.Add(lvl);
        }
    }

    /// <summary>
    /// The first call constructs the instance and loads all stages.
    /// </summary>
    static public XmlLevelsProc Instance()
    {
        if( _instance == null )
        {
            _instance = new XmlLevelsProc();
        }
        return _instance;
    }

    public int GetNumStages()
    {
        return m_listLevels.Count;
    }

    public int GetNumLevelsInStage(int stage)
    {
        if(stage >= 0 && stage < m_listLevels.Count)
        {
            return m_listLevels[stage].list.Count;
        }
        
        return 0;
    }

    public XmlLevel GetLevel(int stage, int index)
    {
        // An out-of-range stage or index returns null instead of a level.
        if ( stage < m_listLevels.Count && index < m_listLevels[stage].list.Count && stage >= 0 && index >= 0)
        {
            return m_listLevels[stage].list[index];
        }

        return null;
    }

    /// <summary>
    /// Removes one level, shifting later levels in that stage down by one. Returns false when
    /// either coordinate is out of range.
    /// </summary>
    public bool KillLevel(int stage, int index)
    {
        if (stage < m_listLevels.Count && index < m_listLevels[stage].list.Count && stage >= 0 && index >= 0)
        {
            m_listLevels[stage].list.RemoveAt(index);
            return true;
        }

        return false;
    }

    public void AddLevel(int stage, XmlLevel lvl)
    {
        // stage must be an existing stage index; the level is appended at the end of that stage.
        m_listLevels[stage].list.Add(lvl);
    }

    public bool SetLevel(XmlLevel lvl, int stage, int index)
    {
        if (stage < m_listLevels.Count && index < m_listLevels[stage].list.Count)
        {
            m_listLevels[stage].list[index] = lvl;
            return true;
        }

        return false;
    }

    public int CalcLevelGlobal(int stage, int level)
    {
        // The global index adds the sizes of all earlier stages. With stages of 10 and 8 levels,
        // stage 2 level 3 gives 3 + 10 + 8 = 21.
        int out_lvl = level;

        for (int i = 0; i < stage; i++)
        {
            out_lvl += GetNumLevelsInStage(i);
        }

        return out_lvl;
    }

    public XmlLevels Load(int stage)
    {

        XmlLevels out_levels = null;

        string p = Application.dataPath + "/Resources/levels_" + stage.ToString() + ".xml";
        // A file on disk takes priority over the Resources asset of the same name, so levels
        // written by Save are the ones loaded next time.
        if (File.Exists(p))
        {
            string s = File.ReadAllText(p);
            XmlSerializer xml = new XmlSerializer(typeof(XmlLevels));

            using (StringReader reader = new StringReader(s))
            {
                out_levels = xml.Deserialize(reader) as XmlLevels;
            }

        } else
        {
            // Resources.Load takes the asset name without its extension.
            var textAsset = Resources.Load("levels_" + stage.ToString(), typeof(TextAsset)) as TextAsset;

            if (textAsset != null)
            {
                XmlSerializer xml = new XmlSerializer(typeof(XmlLevels));
                using (StringReader reader = new StringReader(textAsset.text))
                {
                    out_levels = xml.Deserialize(reader) as XmlLevels;
                }
            }

        }

        return out_levels;
    }

    public void Save( )
    {

        string path = Application.dataPath + "/Resources/";

        for (int i = 0; i < m_listLevels.Count; i++)
        {
            // FileMode.Create overwrites any existing file. Stages are written by list index, so
            // file numbers match the load order.
            FileStream st = new FileStream(path + "levels_" + i.ToString() + ".xml", FileMode.Create);
            XmlSerializer serializer = new XmlSerializer(typeof(XmlLevels));
            serializer.Serialize(st, m_listLevels[i]);
            st.Close();
        }
    }
}

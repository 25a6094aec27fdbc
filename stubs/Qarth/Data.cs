// Stand-in for the Qarth framework: save data (JSON through LitJson under the data folder) and
// tables (tab-separated text, a header row and then one row a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

namespace Qarth
{
    public class DataDirtyRecorder
    {
        internal bool m_IsDirty;

        public void SetDirty()
        {
            m_IsDirty = true;
        }
    }

    public class IDataClass
    {
        DataDirtyRecorder m_Recorder;

        internal DataDirtyRecorder recorder { get { return m_Recorder; } }

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public void SetDataDirty()
        {
            if (m_Recorder != null)
            {
                m_Recorder.SetDirty();
            }
        }

        public virtual void InitWithEmptyData()
        {
        }

        public virtual void OnDataLoadFinish()
        {
        }
    }

    /// <summary>
    /// Holds the one saved object of type T; it is set before OnDataLoadFinish runs, so that the
    /// object can reach itself through data while it finishes loading.
    /// </summary>
    public class DataClassHandler<T> where T : IDataClass, new()
    {
        static T s_Data;

        static DataClassHandler()
        {
            Player.RegisterReset(() => s_Data = null);
        }

        public static T data { get { return s_Data; } }

        static string path { get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); } }

        public void Load()
        {
            if (File.Exists(path))
            {
                s_Data = JsonMapper.ToObject<T>(File.ReadAllText(path));
            }
            else
            {
                s_Data = new T();
                s_Data.InitWithEmptyData();
            }
            s_Data.OnDataLoadFinish();
        }

        public static void Save()
        {
            if (s_Data == null)
            {
                return;
            }
            File.WriteAllText(path, JsonMapper.ToJson(s_Data));
            if (s_Data.recorder != null)
            {
                s_Data.recorder.m_IsDirty = false;
            }
        }

        /// <summary>
        /// Saves each second while the data is dirty, and when the app pauses or quits.
        /// </summary>
        public void EnableAutoSave()
        {
            TMonoSingleton<Timer>.S.Post2Really(SaveIfDirty, 1, -1);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationPauseChange, OnAppEvent);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationQuit, OnAppEvent);
        }

        static void SaveIfDirty(int count)
        {
            if (s_Data != null && s_Data.recorder != null && s_Data.recorder.m_IsDirty)
            {
                Save();
            }
        }

        static void OnAppEvent(int key, params object[] param)
        {
            Save();
        }
    }

    public class TDTableMetaData
    {
        public TDTableMetaData(Action<byte[]> onParse, string tableName)
        {
            this.onParse = onParse;
            this.tableName = tableName;
        }

        public Action<byte[]> onParse { get; private set; }

        public string tableName { get; private set; }
    }

    public class DataStreamReader
    {
        readonly List<string[]> m_Rows = new List<string[]>();
        int m_Row = 1;
        int m_Field = -1;

        public DataStreamReader(byte[] data)
        {
            foreach (string line in Encoding.UTF8.GetString(data).Split('\n'))
            {
                string row = line.TrimEnd('\r');
                if (row.Trim().Length > 0)
                {
                    m_Rows.Add(row.Split('\t'));
                }
            }
        }

        public int GetRowCount()
        {
            return Math.Max(0, m_Rows.Count - 1);
        }

        /// <summary>
        /// For each column of the header row, its number in the given field map, or -1.
        /// </summary>
        public int[] GetFieldIndex(Dictionary<string, int> fields)
        {
            string[] header = m_Rows.Count > 0 ? m_Rows[0] : new string[0];
            int[] index = new int[header.Length];
            for (int i = 0; i < header.Length; i++)
            {
                int value;
                index[i] = fields.TryGetValue(header[i].Trim(), out value) ? value : -1;
            }
            return index;
        }

        /// <summary>
        /// The next column of the current row, or -1 at its end, after which the next row begins.
        /// </summary>
        public int MoreFieldOnRow()
        {
            m_Field++;
            if (m_Row < m_Rows.Count && m_Field < m_Rows[m_Row].Length && m_Field < m_Rows[0].Length)
            {
                return m_Field;
            }
            m_Row++;
            m_Field = -1;
            return -1;
        }

        public string ReadString()
        {
            return m_Rows[m_Row][m_Field];
        }

        public int ReadInt()
        {
            string text = ReadString().Trim();
            return text.Length == 0 ? 0 : int.Parse(text);
        }

        public bool ReadBool()
        {
            string text = ReadString().Trim().ToLowerInvariant();
            return text == "true" || text == "1";
        }
    }

    public static class TDLanguageTable
    {
        static readonly Dictionary<string, string> s_Texts = new Dictionary<string, string>();
        static readonly TDTableMetaData s_MetaData = new TDTableMetaData(Parse, "language");

        public static TDTableMetaData metaData { get { return s_MetaData; } }

        static void Parse(byte[] data)
        {
            s_Texts.Clear();
            DataStreamReader reader = new DataStreamReader(data);
            int[] index = reader.GetFieldIndex(new Dictionary<string, int> { { "Key", 0 }, { "Value", 1 } });
            for (int i = 0; i < reader.GetRowCount(); i++)
            {
                string key = null;
                string value = null;
                int field;
                while ((field = reader.MoreFieldOnRow()) >= 0)
                {
                    if (index[field] == 0)
                    {
                        key = reader.ReadString();
                    }
                    else if (index[field] == 1)
                    {
                        value = reader.ReadString();
                    }
                }
                if (key != null)
                {
                    s_Texts[key] = value ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// The text for the key, or the key itself when the table has none.
        /// </summary>
        public static string Get(string key)
        {
            string value;
            return key != null && s_Texts.TryGetValue(key, out value) ? value : key;
        }

        public static string GetFormat(string key, params object[] args)
        {
            return string.Format(Get(key), args);
        }
    }

    public class TDPurchase
    {
        public string serviceKey { get; set; }
    }
}

// Stand-in for NGUI's Localization and UILocalize (the NGUI plug-in is not available here): reads the
// CSV text asset "Localization" (header KEY,Language1,...; quoted values may hold commas and "" escapes).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> mDictionary;
    static string[] mLanguages;
    static int mLanguageIndex;

    public static string[] knownLanguages
    {
        get { Load(); return mLanguages; }
    }

    public static string language
    {
        get { Load(); return mLanguages.Length > 0 ? mLanguages[mLanguageIndex] : null; }
        set
        {
            // The chosen language is kept in memory only, where NGUI also saves it in PlayerPrefs.
            Load();
            int i = System.Array.IndexOf(mLanguages, value);
            if (i < 0 || i == mLanguageIndex) return;
            mLanguageIndex = i;
            foreach (UILocalize loc in Object.FindObjectsOfType(typeof(UILocalize)))
                if (loc.isActiveAndEnabled) loc.OnLocalize();
        }
    }

    public static string Get(string key)
    {
        Load();
        string[] vals;
        if (key != null && mDictionary.TryGetValue(key, out vals))
        {
            string s = mLanguageIndex < vals.Length ? vals[mLanguageIndex] : null;
            return string.IsNullOrEmpty(s) && vals.Length > 0 ? vals[0] : s;
        }
        return key;
    }

    public static string Format(string key, params object[] parameters) { return string.Format(Get(key), parameters); }

    static void Load()
    {
        if (mDictionary != null) return;
        mDictionary = new Dictionary<string, string[]>();
        mLanguages = new string[0];
        // NGUI loads "Localization"; the data file here is Localization.csv.txt, the asset "Localization.csv".
        var asset = Resources.Load<TextAsset>("Localization");
        if (asset == null) asset = Resources.Load<TextAsset>("Localization.csv");
        if (asset == null) return;
        var rows = ReadCsv(asset.text);
        if (rows.Count == 0) return;
        mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        for (int r = 1; r < rows.Count; r++)
        {
            var row = rows[r];
            if (row.Count < 2 || string.IsNullOrEmpty(row[0])) continue;
            mDictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
        }
    }

    static List<List<string>> ReadCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') cell.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(Cell(cell)); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(Cell(cell));
                rows.Add(row);
                row = new List<string>();
            }
            else cell.Append(c);
        }
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(Cell(cell));
            rows.Add(row);
        }
        return rows;
    }

    static string Cell(StringBuilder cell)
    {
        var s = cell.ToString().Replace("\\n", "\n");
        cell.Clear();
        return s;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    bool mStarted;

    void OnEnable()
    {
        if (mStarted) OnLocalize();
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    internal void OnLocalize()
    {
        // Only a UILabel on the same object is updated, where NGUI's UILocalize also handles
        // sprites.
        var label = GetComponent<UILabel>();
        if (label == null) return;
        if (string.IsNullOrEmpty(key)) key = label.text;
        if (!string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
    }
}

// Stand-in for I2 Localization's LocalizationManager: terms and languages read from the CSV language source; the chosen
// language is kept in the game's data folder for the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // Resources/I2Languages.csv: a Key column, then one column a language (the first is the fallback).
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        static string current;
        static string Saved => Path.Combine(Application.persistentDataPath, "language.txt");

        public static event Action OnLocalizeEvent;

        public static string CurrentLanguage
        {
            get { Load(); return current; }
            set
            {
                Load();
                if (value == current || !languages.Contains(value)) return;
                File.WriteAllText(Saved, current = value);
                Localize.LocalizeAll();
                OnLocalizeEvent?.Invoke();
            }
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true) { Load(); return new List<string>(languages); }

        // An empty cell falls back to the first language, a missing term to its key. No language here reads right to left.
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            Load();
            if (Term == null || !terms.TryGetValue(Term, out string[] row)) return Term;
            int i = languages.IndexOf(overrideLanguage ?? current);
            return i >= 0 && i < row.Length && row[i].Length > 0 ? row[i] : row[0];
        }

        static void Load()
        {
            if (terms != null) return;
            var rows = ParseCsv(Resources.Load<TextAsset>("I2Languages").text);
            languages = rows[0].GetRange(1, rows[0].Count - 1);
            terms = new Dictionary<string, string[]>();
            for (int r = 1; r < rows.Count; r++)
                terms[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
            current = File.Exists(Saved) && languages.Contains(File.ReadAllText(Saved)) ? File.ReadAllText(Saved) : languages[0];
        }
        /// <summary>A fresh start reads the language source and the kept language again.</summary>
        internal static void Reset() => terms = null;

        // RFC 4180: fields split by commas, quoted fields may hold commas, line breaks and doubled quotes.
        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    row.Add(field.ToString()); field.Clear();
                    rows.Add(row); row = new List<string>();
                }
                else field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
            return rows;
        }
    }
}

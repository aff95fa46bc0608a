// Stand-in for the gudusoft.gsqlparser library, which can't be had here: the format options that
// the package reads and writes, kept in a plain key=value file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace gudusoft.gsqlparser.Units
{
    public class TFmtOpt
    {
        public TDbVendor DbVendor = TDbVendor.dbvmssql;
        public TOutputFmt OutputFmt = TOutputFmt.ofmtSql;
        public string DictionaryFile = "";
        public int MarginNum = 80;
        public TStringList mssql_customized_keywords = new TStringList(), mssql_customized_nonkeywords = new TStringList();
        public TStringList oracle_customized_keywords = new TStringList(), oracle_customized_nonkeywords = new TStringList();
        public TStringList db2_customized_keywords = new TStringList(), db2_customized_nonkeywords = new TStringList();
        public TStringList mysql_customized_keywords = new TStringList(), mysql_customized_nonkeywords = new TStringList();
        public TStringList access_customized_keywords = new TStringList(), access_customized_nonkeywords = new TStringList();

        /// <summary>Not saved: it names the file that the others are saved in.</summary>
        [NonSerialized]
        public string ConfigFile = "";

        private IEnumerable<FieldInfo> options()
        {
            foreach (FieldInfo f in GetType().GetFields())
                if (!f.IsNotSerialized) yield return f;
        }

        public void SaveConfig()
        {
            var lines = new List<string>();
            foreach (FieldInfo f in options())
            {
                object v = f.GetValue(this);
                string text = v is TStringList l ? string.Join(",", l.Words) : Convert.ToString(v);
                lines.Add(f.Name + "=" + text);
            }
            File.WriteAllLines(ConfigFile, lines);
        }

        /// <summary>A missing file, or a key that is not in it, keeps the value held now.</summary>
        public void ReadConfig()
        {
            if (!File.Exists(ConfigFile)) return;
            foreach (string line in File.ReadAllLines(ConfigFile))
            {
                int eq = line.IndexOf('=');
                FieldInfo f = eq > 0 ? GetType().GetField(line.Substring(0, eq).Trim()) : null;
                if (f == null || f.IsNotSerialized) continue;
                string text = line.Substring(eq + 1).Trim();
                if (f.FieldType == typeof(TStringList)) ((TStringList)f.GetValue(this)).Text = text;
                else if (f.FieldType.IsEnum) f.SetValue(this, Enum.Parse(f.FieldType, text));
                else f.SetValue(this, Convert.ChangeType(text, f.FieldType));
            }
        }
    }

    public static class lzbasetype
    {
        public static TFmtOpt gFmtOpt = new TFmtOpt();
    }
}

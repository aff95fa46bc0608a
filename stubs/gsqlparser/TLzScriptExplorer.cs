// Stand-in for the gudusoft.gsqlparser library, which can't be had here: the tables and columns
// that a script's statements use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace gudusoft.gsqlparser
{
    public class TLzScriptExplorer
    {
        public List<TSqlStatement> sqlstatements;
        private List<string> tables = new List<string>();
        private List<string> columns = new List<string>();

        public TLzScriptExplorer(object owner)
        {
        }

        public void AnalyzeScript()
        {
            foreach (TSqlStatement st in sqlstatements)
            {
                tables.AddRange(st.Tables.Select(t => t.FullName));
                foreach (TObjectName c in st.Columns)
                {
                    TTableRef table = st.TableOf(c);
                    columns.Add(table != null ? table.FullName + "." + c.Last.Text : c.FullName);
                }
            }
        }

        public void FlattenDBList()
        {
            tables = tables.Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(t => t, StringComparer.OrdinalIgnoreCase).ToList();
            columns = columns.Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(c => c, StringComparer.OrdinalIgnoreCase).ToList();
        }

        public string getObjectInfoInList()
        {
            return string.Join("\r\n", new[] { "Tables:" }.Concat(tables).Concat(new[] { "Columns:" }).Concat(columns));
        }
    }
}

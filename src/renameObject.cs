using System;
using System.Collections.Generic;
using System.Linq;

using gudusoft.gsqlparser;
using static gudusoft.gsqlparser.Units.lzbasetype;

namespace GuduSoft.ppforvs
{
    /// <summary>
    /// Renames a table or a column in SQL text, read through the parser's tokens for the vendor in
    /// gFmtOpt. Only the renamed names change; spacing, comments, strings and case stay.
    /// </summary>
    class renameObject
    {
        public string msg = "";
        private string sqltext;
        private List<TSqlStatement> statements;
        private SortedDictionary<int, KeyValuePair<int, string>> changes = new SortedDictionary<int, KeyValuePair<int, string>>();

        public renameObject(string sqltext)
        {
            this.sqltext = sqltext;
            TGSqlParser parser = new TGSqlParser(gFmtOpt.DbVendor);
            parser.SqlText.Text = sqltext;
            parser.Parse();
            statements = parser.SqlStatements;
        }

        /// <summary>
        /// True where the table reference is the table named by [schema.]name; a schema is only
        /// compared when one is given.
        /// </summary>
        private static bool isTable(TTableRef table, string schema, string name)
        {
            return table.Last.NameIs(name) && (schema == null || (table.BeforeLast != null && table.BeforeLast.NameIs(schema)));
        }

        private void change(TSourceToken from, TSourceToken to, string text)
        {
            changes[from.Pos] = new KeyValuePair<int, string>(to.Pos + to.Text.Length - from.Pos, text);
        }

        /// <summary>
        /// source and target are "table" or "schema.table". Where neither names a schema, a
        /// reference keeps the schema it had; else its schema and name become the target.
        /// </summary>
        public int renameTable(string source, string target)
        {
            string[] src = source.Split('.'), tgt = target.Split('.');
            string schema = src.Length > 1 ? src[src.Length - 2] : null, name = src[src.Length - 1];
            bool keepSchema = src.Length == 1 && tgt.Length == 1;
            foreach (TSqlStatement st in statements)
            {
                foreach (TTableRef table in st.Tables.Where(t => isTable(t, schema, name)))
                {
                    change(keepSchema || table.BeforeLast == null ? table.Last : table.BeforeLast, table.Last, target);
                }
                foreach (TObjectName column in st.Columns)
                {
                    TTableRef table = st.TableOf(column);
                    if (table != null && column.BeforeLast != null && isTable(table, schema, name) && column.BeforeLast.NameIs(name))
                    {
                        change(column.BeforeLast, column.BeforeLast, tgt[tgt.Length - 1]);
                    }
                }
            }
            msg = changes.Count > 0
                ? string.Format("Renamed table {0} to {1}: {2} name(s) changed.", source, target, changes.Count)
                : string.Format("Table {0} not found, nothing renamed.", source);
            return changes.Count;
        }

        /// <summary>
        /// source is "schema.tablename.column" or "tablename.column", target is "column". The column
        /// is renamed where its qualifier is the table's name or alias, and unqualified where the
        /// table is the statement's only one.
        /// </summary>
        public int renameColumn(string source, string target)
        {
            string[] src = source.Split('.');
            if (src.Length < 2)
            {
                msg = "Enter the source column like this: schema.tablename.column or tablename.column";
                return 0;
            }
            string schema = src.Length > 2 ? src[src.Length - 3] : null, table = src[src.Length - 2], name = src[src.Length - 1];
            foreach (TSqlStatement st in statements)
            {
                foreach (TObjectName column in st.Columns.Where(c => c.Last.NameIs(name)))
                {
                    TTableRef owner = st.TableOf(column);
                    if (owner != null && isTable(owner, schema, table))
                    {
                        change(column.Last, column.Last, target);
                    }
                }
            }
            msg = changes.Count > 0
                ? string.Format("Renamed column {0} to {1}: {2} name(s) changed.", source, target, changes.Count)
                : string.Format("Column {0} not found, nothing renamed.", source);
            return changes.Count;
        }

        public string getModifiedText()
        {
            string text = sqltext;
            foreach (var c in changes.Reverse())
            {
                text = text.Remove(c.Key, c.Value.Key).Insert(c.Key, c.Value.Value);
            }
            return text;
        }
    }
}

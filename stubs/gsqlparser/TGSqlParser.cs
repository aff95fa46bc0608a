// Stand-in for the gudusoft.gsqlparser library, which can't be had here: a tokenizer that follows
// each vendor's rules, statements with their tables and columns, a formatter and an XML tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace gudusoft.gsqlparser
{
    public enum TDbVendor { dbvaccess, dbvdb2, dbvmysql, dbvmssql, dbvoracle, dbvmdx }

    /// <summary>ofmtSql is formatted SQL, the default.</summary>
    public enum TOutputFmt { ofmtSql, ofmtAst, ofmtDependsAndObjectInfoInList, ofmtCs, ofmtVb }

    public class TStringList
    {
        public string Text = "";

        /// <summary>The words of Text, split at blanks, line breaks, commas and semicolons.</summary>
        public string[] Words
        {
            get { return Text.Split(new[] { ' ', '\t', '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries); }
        }

        internal bool Has(string word)
        {
            return Words.Contains(word, StringComparer.OrdinalIgnoreCase);
        }
    }

    public enum TTokenKind { Ident, QuotedIdent, Number, String, Comment, Operator, Delimiter }

    public class TSourceToken
    {
        public TTokenKind Kind;
        public string Text;
        /// <summary>Offset in the parsed text; Line and Col are 1-based.</summary>
        public int Pos, Line, Col;
        public bool IsKeyword;

        /// <summary>The name without its quotes.</summary>
        public string Name
        {
            get { return Kind == TTokenKind.QuotedIdent && Text.Length > 1 ? Text.Substring(1, Text.Length - 2) : Text; }
        }

        public bool IsName
        {
            get { return Kind == TTokenKind.QuotedIdent || (Kind == TTokenKind.Ident && !IsKeyword); }
        }

        public bool Is(string text)
        {
            return string.Equals(Text, text, StringComparison.OrdinalIgnoreCase);
        }

        public bool NameIs(string name)
        {
            return string.Equals(Name, name, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>A dotted name: [database.][schema.]table, or [[schema.]table.]column.</summary>
    public class TObjectName
    {
        public List<TSourceToken> Parts = new List<TSourceToken>();
        public TSourceToken Last { get { return Parts[Parts.Count - 1]; } }
        public TSourceToken BeforeLast { get { return Parts.Count > 1 ? Parts[Parts.Count - 2] : null; } }
        public string FullName { get { return string.Join(".", Parts.Select(p => p.Text)); } }
    }

    public class TTableRef : TObjectName
    {
        public TSourceToken Alias;
    }

    public class TSqlStatement
    {
        public List<TSourceToken> Tokens = new List<TSourceToken>();
        public List<TTableRef> Tables = new List<TTableRef>();
        public List<TObjectName> Columns = new List<TObjectName>();

        /// <summary>select, insert, update, delete, create or other.</summary>
        public string Kind
        {
            get
            {
                TSourceToken first = Tokens.FirstOrDefault(t => t.Kind != TTokenKind.Comment);
                string word = first == null ? "" : first.Text.ToLowerInvariant();
                return new[] { "select", "insert", "update", "delete", "create" }.Contains(word) ? word : "other";
            }
        }

        /// <summary>The table a column belongs to: through its qualifier, the alias or name of a table;
        /// unqualified, the statement's only table. Null where there is none.</summary>
        public TTableRef TableOf(TObjectName column)
        {
            TSourceToken q = column.BeforeLast, schema = column.Parts.Count > 2 ? column.Parts[column.Parts.Count - 3] : null;
            if (q == null) return Tables.Count == 1 ? Tables[0] : null;
            return Tables.FirstOrDefault(t => t.Alias != null && t.Alias.NameIs(q.Name))
                ?? Tables.FirstOrDefault(t => t.Last.NameIs(q.Name) && (schema == null || (t.BeforeLast != null && t.BeforeLast.NameIs(schema.Name))));
        }

        static readonly string[] tableKeywords = { "FROM", "JOIN", "UPDATE", "INTO", "TABLE" };

        /// <summary>
        /// Tables and columns are found here by a scan of the token sequence, taking the names that
        /// follow FROM, JOIN, UPDATE, INTO and TABLE as tables and most other names as columns,
        /// rather than from the statement's parse tree as the library does.
        /// </summary>
        internal void Analyze()
        {
            List<TSourceToken> toks = Tokens.Where(t => t.Kind != TTokenKind.Comment).ToList();
            bool expectTable = false, inFromList = false;
            for (int i = 0; i < toks.Count; i++)
            {
                TSourceToken t = toks[i];
                if (t.IsKeyword && tableKeywords.Any(t.Is))
                {
                    expectTable = true;
                    inFromList = t.Is("FROM");
                    continue;
                }
                if (!t.IsName)
                {
                    expectTable = inFromList = inFromList && t.Is(",");
                    continue;
                }
                var name = expectTable ? new TTableRef() : new TObjectName();
                TSourceToken before = i > 0 ? toks[i - 1] : null;
                name.Parts.Add(t);
                while (i + 2 < toks.Count && toks[i + 1].Is(".") && toks[i + 2].IsName)
                {
                    name.Parts.Add(toks[i + 2]);
                    i += 2;
                }
                TSourceToken next = i + 1 < toks.Count ? toks[i + 1] : null;
                if (expectTable)
                {
                    var table = (TTableRef)name;
                    if (next != null && next.Is("AS") && next.IsKeyword && i + 2 < toks.Count) next = toks[++i + 1];
                    if (next != null && next.IsName) { table.Alias = next; i++; }
                    Tables.Add(table);
                    expectTable = false;
                }
                else if (next != null && (next.Is("(") || (next.Is(".") && i + 2 < toks.Count && toks[i + 2].Is("*"))))
                {
                    // a function's name, or table.*
                }
                else if (before == null || !before.Is("AS"))
                {
                    Columns.Add(name);
                }
            }
        }
    }

    public class TGSqlParser
    {
        public TStringList SqlText = new TStringList();
        public TStringList FormattedSqlText = new TStringList();
        public TStringList customized_keywords = new TStringList();
        public TStringList customized_nonkeywords = new TStringList();
        public List<TSqlStatement> SqlStatements = new List<TSqlStatement>();
        public string ErrorMessages = "";
        public string XmlText = "";

        private readonly TDbVendor vendor;
        private readonly List<string> errors = new List<string>();

        /// <summary>
        /// This stub knows only these words as keywords, plus a handful per vendor in
        /// vendorKeywords, while the library's lexer has each vendor's full keyword set; any other
        /// reserved word is taken here as a plain name.
        /// </summary>
        static readonly HashSet<string> keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT", "FROM", "WHERE", "GROUP", "BY", "HAVING", "ORDER", "UNION", "ALL", "INSERT", "INTO",
            "VALUES", "UPDATE", "SET", "DELETE", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS",
            "ON", "AS", "AND", "OR", "NOT", "NULL", "IS", "IN", "EXISTS", "BETWEEN", "LIKE", "DISTINCT",
            "CASE", "WHEN", "THEN", "ELSE", "END", "ASC", "DESC", "CREATE", "TABLE", "VIEW", "INDEX", "DROP",
            "ALTER", "ADD", "PRIMARY", "KEY", "FOREIGN", "REFERENCES", "DEFAULT", "CONSTRAINT", "UNIQUE",
            "WITH", "INT", "INTEGER", "CHAR", "VARCHAR", "DATE", "DECIMAL", "NUMERIC" };

        static readonly Dictionary<TDbVendor, string[]> vendorKeywords = new Dictionary<TDbVendor, string[]> {
            { TDbVendor.dbvmssql, new[] { "TOP", "NOLOCK", "IDENTITY", "NVARCHAR", "DATETIME" } },
            { TDbVendor.dbvoracle, new[] { "ROWNUM", "SYSDATE", "VARCHAR2", "NUMBER", "CONNECT", "PRIOR", "START" } },
            { TDbVendor.dbvmysql, new[] { "LIMIT", "AUTO_INCREMENT", "ENGINE" } },
            { TDbVendor.dbvdb2, new[] { "FETCH", "FIRST", "ROWS", "ONLY" } },
            { TDbVendor.dbvaccess, new[] { "TOP" } },
            { TDbVendor.dbvmdx, new[] { "MEMBER", "COLUMNS", "ROWS", "NON", "EMPTY" } } };

        /// <summary>Keywords that begin a clause on a new line, at the statement's outer level.</summary>
        static readonly HashSet<string> clauseStarts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT", "FROM", "WHERE", "GROUP", "HAVING", "ORDER", "UNION", "INSERT", "VALUES", "UPDATE",
            "SET", "DELETE", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS" };

        /// <summary>Words that stay on the line of the clause keyword before them.</summary>
        static readonly HashSet<string> clauseJoiners = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "GROUP", "ORDER", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "INSERT", "UNION", "DELETE" };

        public TGSqlParser(TDbVendor v)
        {
            vendor = v;
        }

        private bool IsKeyword(string word)
        {
            return (keywords.Contains(word) || vendorKeywords[vendor].Contains(word, StringComparer.OrdinalIgnoreCase)
                || customized_keywords.Has(word)) && !customized_nonkeywords.Has(word);
        }

        private List<TSourceToken> Tokenize(string s)
        {
            var list = new List<TSourceToken>();
            bool brackets = vendor == TDbVendor.dbvmssql || vendor == TDbVendor.dbvaccess || vendor == TDbVendor.dbvmdx;
            int i = 0, line = 1, lineStart = 0;
            while (i < s.Length)
            {
                char c = s[i], next = i + 1 < s.Length ? s[i + 1] : '\0';
                int start = i;
                TTokenKind kind;
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    if (c == '\n') { line++; lineStart = i; }
                    continue;
                }
                var tok = new TSourceToken { Pos = start, Line = line, Col = start - lineStart + 1 };
                if ((c == '-' && next == '-') || (c == '#' && vendor == TDbVendor.dbvmysql))
                {
                    i = s.IndexOf('\n', i);
                    if (i < 0) i = s.Length;
                    if (s[i - 1] == '\r') i--;
                    kind = TTokenKind.Comment;
                }
                else if (c == '/' && next == '*')
                {
                    int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? s.Length : end + 2;
                    if (end < 0) AddError(tok, "unterminated comment");
                    kind = TTokenKind.Comment;
                }
                else if (c == '\'' || c == '"' || (c == '`' && vendor == TDbVendor.dbvmysql) || (c == '[' && brackets))
                {
                    char close = c == '[' ? ']' : c;
                    for (i++; i < s.Length; i++)
                    {
                        if (s[i] != close) continue;
                        if (i + 1 < s.Length && s[i + 1] == close) { i++; continue; }
                        break;
                    }
                    if (i >= s.Length) AddError(tok, c == '\'' ? "unterminated string" : "unterminated quoted identifier");
                    else i++;
                    kind = c == '\'' ? TTokenKind.String : TTokenKind.QuotedIdent;
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(next)))
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                    kind = TTokenKind.Number;
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#' || c == '$')
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || "_@#$".IndexOf(s[i]) >= 0)) i++;
                    kind = TTokenKind.Ident;
                }
                else
                {
                    i += new[] { "<=", ">=", "<>", "!=", "||", ":=" }.Contains(s.Substring(i, Math.Min(2, s.Length - i))) ? 2 : 1;
                    kind = c == ';' ? TTokenKind.Delimiter : TTokenKind.Operator;
                }
                tok.Kind = kind;
                tok.Text = s.Substring(start, i - start);
                tok.IsKeyword = kind == TTokenKind.Ident && IsKeyword(tok.Text);
                if (vendor == TDbVendor.dbvmssql && tok.Is("GO") && s.Substring(lineStart, start - lineStart).Trim() == ""
                    && (s.IndexOf('\n', i) < 0 ? s.Substring(i) : s.Substring(i, s.IndexOf('\n', i) - i)).Trim() == "")
                    tok.Kind = TTokenKind.Delimiter;
                for (int k = start; k < i; k++)
                    if (s[k] == '\n') { line++; lineStart = k + 1; }
                list.Add(tok);
            }
            return list;
        }

        private void AddError(TSourceToken at, string what)
        {
            errors.Add(string.Format("Line {0}, column {1}: {2}", at.Line, at.Col, what));
        }

        /// <summary>Splits SqlText into statements and builds XmlText; returns the number of errors.</summary>
        public int Parse()
        {
            // Only token-level faults count as errors in this stub: unterminated comments, strings
            // and quoted identifiers, and unbalanced parentheses. The library's parser also
            // reports statements that break the vendor's grammar.
            errors.Clear();
            SqlStatements = new List<TSqlStatement>();
            var open = new Stack<TSourceToken>();
            var statement = new TSqlStatement();
            foreach (TSourceToken t in Tokenize(SqlText.Text))
            {
                if (t.Is("(")) open.Push(t);
                else if (t.Is(")") && open.Count == 0) AddError(t, "unbalanced parenthesis )");
                else if (t.Is(")")) open.Pop();
                if (t.Kind != TTokenKind.Delimiter) statement.Tokens.Add(t);
                else if (statement.Tokens.Count > 0) { SqlStatements.Add(statement); statement = new TSqlStatement(); }
            }
            if (statement.Tokens.Count > 0) SqlStatements.Add(statement);
            foreach (TSourceToken t in open.Reverse()) AddError(t, "unbalanced parenthesis (");
            ErrorMessages = string.Join("\r\n", errors);

            var root = new XElement("sqlscript");
            foreach (TSqlStatement st in SqlStatements)
            {
                st.Analyze();
                root.Add(new XElement("statement", new XAttribute("type", st.Kind),
                    Clauses(st).Select(c => new XElement("clause", new XAttribute("type", ClauseName(c)), Join(c)))));
            }
            XmlText = root.ToString();
            return errors.Count;
        }

        private static List<List<TSourceToken>> Clauses(TSqlStatement st)
        {
            var clauses = new List<List<TSourceToken>> { new List<TSourceToken>() };
            TSourceToken prev = null;
            int depth = 0;
            for (int k = 0; k < st.Tokens.Count; k++)
            {
                TSourceToken t = st.Tokens[k];
                TSourceToken next = st.Tokens.Skip(k + 1).FirstOrDefault(n => n.Kind != TTokenKind.Comment);
                bool starts = depth == 0 && prev != null && t.IsKeyword && clauseStarts.Contains(t.Text)
                    && !(clauseJoiners.Contains(prev.Text) && prev.IsKeyword)
                    && !(new[] { "LEFT", "RIGHT", "FULL" }.Any(t.Is) && (next == null || !(next.Is("JOIN") || next.Is("OUTER"))));
                if (starts) clauses.Add(new List<TSourceToken>());
                clauses[clauses.Count - 1].Add(t);
                if (t.Is("(")) depth++;
                if (t.Is(")")) depth--;
                if (t.Kind != TTokenKind.Comment) prev = t;
            }
            return clauses;
        }

        private static string ClauseName(List<TSourceToken> clause)
        {
            var words = new List<string>();
            foreach (TSourceToken t in clause.Where(t => t.Kind != TTokenKind.Comment))
            {
                if (!t.IsKeyword || (words.Count > 0 && !clauseJoiners.Contains(words[words.Count - 1]))) break;
                words.Add(t.Text.ToLowerInvariant());
            }
            return words.Count == 0 ? "other" : string.Join(" ", words);
        }

        /// <summary>Keywords upper case, one space between tokens, none before , ) . ; or after ( .</summary>
        private static string Join(List<TSourceToken> tokens)
        {
            var sb = new StringBuilder();
            TSourceToken prev = null;
            foreach (TSourceToken t in tokens)
            {
                if (prev != null && prev.Kind == TTokenKind.Comment && !prev.Text.StartsWith("/*"))
                    sb.Append("\r\n");
                else if (prev != null && !(new[] { ",", ")", ".", ";" }.Contains(t.Text) || prev.Text == "(" || prev.Text == "."))
                    sb.Append(' ');
                sb.Append(t.IsKeyword ? t.Text.ToUpperInvariant() : t.Text);
                prev = t;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Formatting here reads none of the options in lzbasetype.gFmtOpt, such as MarginNum. It
        /// only starts a new line before each outer clause keyword and joins tokens with single
        /// spaces, whereas the library's formatter lays SQL out according to those options.
        /// </summary>
        private static string Format(TSqlStatement st)
        {
            string text = string.Join("\r\n", Clauses(st).Select(Join));
            TSourceToken last = st.Tokens[st.Tokens.Count - 1];
            if (st.Tokens.All(t => t.Kind == TTokenKind.Comment)) return text;
            return text + (last.Kind == TTokenKind.Comment && !last.Text.StartsWith("/*") ? "\r\n;" : ";");
        }

        /// <summary>Fills FormattedSqlText in the given format and returns the number of errors; on
        /// errors FormattedSqlText holds the input unchanged.</summary>
        public int ppv3(TOutputFmt fmt)
        {
            int n = Parse();
            string sql = string.Join("\r\n\r\n", SqlStatements.Select(Format));
            string code = sql.EndsWith(";") ? sql.Substring(0, sql.Length - 1) : sql;
            if (n > 0)
                sql = SqlText.Text;
            else if (fmt == TOutputFmt.ofmtCs)
                sql = ToCode(code, "string sql = ", "+ ", "", ";", s => s.Replace("\\", "\\\\").Replace("\"", "\\\""));
            else if (fmt == TOutputFmt.ofmtVb)
                sql = ToCode(code, "Dim sql As String = ", "& ", " _", "", s => s.Replace("\"", "\"\""));
            else if (fmt == TOutputFmt.ofmtAst)
                sql = XmlText;
            else if (fmt == TOutputFmt.ofmtDependsAndObjectInfoInList)
            {
                var explorer = new TLzScriptExplorer(null) { sqlstatements = SqlStatements };
                explorer.AnalyzeScript();
                explorer.FlattenDBList();
                sql = explorer.getObjectInfoInList();
            }
            FormattedSqlText.Text = sql;
            return n;
        }

        /// <summary>One string literal a line, each but the last ending with a blank and the
        /// continuation mark, the next starting with the concatenation operator. The SQL's last
        /// semicolon is left out, as a command's text in code has none.</summary>
        private static string ToCode(string sql, string head, string concat, string more, string end, Func<string, string> escape)
        {
            string[] lines = sql.Split(new[] { "\r\n" }, StringSplitOptions.None);
            return string.Join("\r\n", lines.Select((l, k) => k == lines.Length - 1
                ? (k == 0 ? head : concat) + "\"" + escape(l) + "\"" + end
                : (k == 0 ? head : concat) + "\"" + escape(l + " ") + "\"" + more));
        }
    }
}

/*
 * Runs the formatting and conversion commands on a document and compares the result with Host.Doc,
 * which turns \r\n into \n. Each test uses Host.Start, so the options are new apart from what its
 * configure action sets.
 */
using System;
using gudusoft.gsqlparser;
using Xunit;

namespace tests
{
    public class FormatTests
    {
        [Fact]
        public void FormatSelectedIndentsUnderTheSelectionAndNeedsASelection()
        {
            using (var host = Host.Start("-- q\r\nx = select a,b from t where a=1"))
            {
                var status = new System.Collections.Generic.List<string>();
                // Every status text is recorded, so that both the warning and the final message
                // can be checked in order.
                host.Status.TextChanged += (s, e) => status.Add(host.Status.Text);
                host.Select(0, 0);
                Host.Run(host, 257);
                // With nothing selected, the warning and the done message both appear, and the
                // text is left as it was.
                Assert.Equal(new[] { "No SQL Selected", "Format sql done!" }, status);
                Assert.Equal("-- q\nx = select a,b from t where a=1", Host.Doc(host));

                // Offset 10 skips "-- q\r\nx = " (4 + 2 + 4 characters), so the selection starts
                // at select; the later lines are then indented by 4, the column where the
                // selection starts.
                host.Select(10, host.Document.Length - 10);
                Host.Run(host, 257);
                Assert.Equal("-- q\nx = SELECT a, b\n    FROM t\n    WHERE a = 1;", Host.Doc(host));
            }
        }

        [Fact]
        public void FormatAllInEachOutputFormat()
        {
            const string sql = "select e.name from emp e; update dept set name='x' where id=2";
            using (var host = Host.Start(sql))
            {
                Host.Run(host, 258);
                // Each statement is ended with a semicolon, and the two are separated by a blank
                // line.
                Assert.Equal("SELECT e.name\nFROM emp e;\n\nUPDATE dept\nSET name = 'x'\nWHERE id = 2;", Host.Doc(host));
            }
            using (var host = Host.Start(sql, o => o.OutputFmt = TOutputFmt.ofmtAst))
            {
                Host.Run(host, 258);
                string doc = Host.Doc(host);
                // The AST output is appended as XML after the original text rather than replacing
                // it.
                Assert.StartsWith(sql + "\n<sqlscript>", doc);
                Assert.Contains("<statement type=\"update\">", doc);
                Assert.Contains("<clause type=\"where\">WHERE id = 2</clause>", doc);
            }
            using (var host = Host.Start(sql, o => o.OutputFmt = TOutputFmt.ofmtDependsAndObjectInfoInList))
            {
                Host.Run(host, 258);
                // The alias e resolves to emp, and the tables and columns are listed in sorted
                // order.
                Assert.Equal(sql + "\nTables:\ndept\nemp\nColumns:\ndept.id\ndept.name\nemp.name", Host.Doc(host));
            }
        }

        [Fact]
        public void SyntaxErrorKeepsTheTextAndListsTheErrors()
        {
            using (var host = Host.Start("select (a from t where b = 'x"))
            {
                Host.Run(host, 258);
                Assert.Equal("select (a from t where b = 'x", Host.Doc(host));
                Assert.True(host.Output.Visible);
                // Columns are 1-based: the open parenthesis is column 8 and the quote is column
                // 28. The later error is listed first.
                Assert.Equal("Line 1, column 28: unterminated string\nLine 1, column 8: unbalanced parenthesis (\n", host.Output.Text.Replace("\r\n", "\n"));

                host.Document = "select 1";
                Host.Run(host, 258);
                // A run without errors hides the output pane again.
                Assert.False(host.Output.Visible);
            }
        }

        [Fact]
        public void SqlToCSharpAndBack()
        {
            using (var host = Host.Start("select \"a\\b\" from t where x='y'"))
            {
                host.Select(0, host.Document.Length);
                Host.Run(host, 259);
                // Each formatted line becomes a quoted piece with a trailing space, joined by +.
                // Double quotes and backslashes are escaped.
                Assert.Equal("string sql = \"SELECT \\\"a\\\\b\\\" \"\n+ \"FROM t \"\n+ \"WHERE x = 'y'\";", Host.Doc(host));
                Host.Run(host, 261);
                // Converting back removes the quoting and the joins but keeps the formatted line
                // breaks.
                Assert.Equal("SELECT \"a\\b\"\nFROM t\nWHERE x = 'y'", Host.Doc(host));
            }
        }

        [Fact]
        public void SqlToVbAndBack()
        {
            using (var host = Host.Start("select \"a\" from t where x='y'"))
            {
                host.Select(0, host.Document.Length);
                Host.Run(host, 260);
                // VB doubles the quotes and joins the lines with & and the _ continuation.
                Assert.Equal("Dim sql As String = \"SELECT \"\"a\"\" \" _\n& \"FROM t \" _\n& \"WHERE x = 'y'\"", Host.Doc(host));
                Host.Run(host, 262);
                Assert.Equal("SELECT \"a\"\nFROM t\nWHERE x = 'y'", Host.Doc(host));
            }
        }

        [Fact]
        public void EachVendorQuotesCommentsAndEndsStatementsItsOwnWay()
        {
            using (var host = Host.Start("select [order details].id from [order details] -- x\r\nGO\r\nselect `a` # b"))
            {
                Host.Run(host, 258);
                // With the default options, brackets keep "order details" as one name, GO ends the
                // first statement after its comment, and backticks are split apart.
                Assert.Equal("SELECT [order details].id\nFROM [order details] -- x\n;\n\nSELECT ` a ` # b;", Host.Doc(host));
            }
            using (var host = Host.Start("select `order details`.id, [a] from t # x", o => o.DbVendor = TDbVendor.dbvmysql))
            {
                Host.Run(host, 258);
                // With MySQL the roles swap: backticks hold together and brackets are split. The
                // semicolon goes on a new line because the line ends in a # comment.
                Assert.Equal("SELECT `order details`.id, [ a ]\nFROM t # x\n;", Host.Doc(host));
            }
        }

        [Fact]
        public void CustomisedKeywordListsAddAndRemoveKeywords()
        {
            using (var host = Host.Start("select date, foo from t", o => { o.mssql_customized_keywords.Text = "foo"; o.mssql_customized_nonkeywords.Text = "date"; }))
            {
                Host.Run(host, 258);
                // foo is uppercased as an added keyword, while date is left lowercase because it
                // was removed.
                Assert.Equal("SELECT date, FOO\nFROM t;", Host.Doc(host));
            }
        }
    }
}

/*
 * Exercises renaming, both through the rename dialog and directly on renameObject. Fill returns a
 * step for Host.Run that fills the source and target boxes, then clicks OK.
 */
using System;
using GuduSoft.ppforvs;
using gudusoft.gsqlparser;
using gudusoft.gsqlparser.Units;
using Xunit;

namespace tests
{
    public class RenameTests
    {
        private static Func<System.Windows.Forms.Form, Action> Fill(string source, string target)
        {
            return Host.On<FrmRenameDBObject>(f => { Host.Set(f, "textSource", source); Host.Set(f, "textTarget", target); Host.Click(f, "buttonOk"); });
        }

        [Fact]
        public void RenameTableInEveryStatementAndItsQualifiers()
        {
            using (var host = Host.Start("select Emp.id from emp where emp.id > 1;\r\nupdate dbo.emp set name = 'emp' -- emp\r\n"))
            {
                Host.Run(host, 263, Fill("emp", "staff"));
                // Matching ignores case and covers dbo.emp, giving 3 names in the first statement
                // plus 1 in the second for 4. The string literal and the comment are left
                // unchanged.
                Assert.Equal("select staff.id from staff where staff.id > 1;\nupdate dbo.staff set name = 'emp' -- emp\n", Host.Doc(host));
                Assert.Equal("Renamed table emp to staff: 4 name(s) changed.\n", host.Output.Text.Replace("\r\n", "\n"));
            }
        }

        [Fact]
        public void RenameColumnThroughItsAlias()
        {
            using (var host = Host.Start("select e.id, d.id from emp e join dept d on e.id = d.emp_id"))
            {
                Host.Run(host, 264, Fill("emp.id", "emp_id"));
                // e.id changes in both places because e is an alias of emp. d.id stays, because d
                // is dept.
                Assert.Equal("select e.emp_id, d.id from emp e join dept d on e.emp_id = d.emp_id", Host.Doc(host));
            }
        }

        [Fact]
        public void EmptyFieldIsReportedAndNothingRenamed()
        {
            string message = null;
            using (var host = Host.Start("select id from emp"))
            {
                // The steps run in order: a blank source, then the message box it raises, then the
                // dialog offered again, which must be cancelled for the command to end.
                Host.Run(host, 263, Fill(" ", "staff"), Host.OnMessage(m => message = m),
                    Host.On<FrmRenameDBObject>(f => Host.Click(f, "buttonCancel")));
                Assert.Equal("Source table name can not be empty!", message);
                Assert.Equal("select id from emp", Host.Doc(host));
            }
        }

        [Fact]
        public void RenameRules()
        {
            // Set explicitly because lzbasetype.gFmtOpt is shared and this test bypasses
            // Host.Start, which resets it.
            lzbasetype.gFmtOpt.DbVendor = TDbVendor.dbvmssql;
            var ro = new renameObject("select * from dbo.emp, hr.emp where hr.emp.id = 1");
            // The schema-qualified source renames only hr.emp, in both places, and leaves dbo.emp
            // alone.
            Assert.Equal(2, ro.renameTable("hr.emp", "hr.staff"));
            Assert.Equal("select * from dbo.emp, hr.staff where hr.staff.id = 1", ro.getModifiedText());

            ro = new renameObject("select * from emp");
            // An unknown table returns 0, sets msg and leaves the text unchanged.
            Assert.Equal(0, ro.renameTable("dept", "x"));
            Assert.Equal("Table dept not found, nothing renamed.", ro.msg);
            Assert.Equal("select * from emp", ro.getModifiedText());

            ro = new renameObject("select id from emp");
            // A column without a table qualifier is rejected with 0 and a usage message.
            Assert.Equal(0, ro.renameColumn("id", "x"));
            Assert.Equal("Enter the source column like this: schema.tablename.column or tablename.column", ro.msg);
        }
    }
}

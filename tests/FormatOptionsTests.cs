/*
 * Drives the format options dialog through the command that opens it, choosing values in its combo
 * boxes, then checks both the options in lzbasetype.gFmtOpt and the files written under Host's
 * temporary settings folder. Choose finds a combo box by name anywhere in the form's control tree
 * and sets its selected item. A restart keeps the saved settings, which lets the first test check
 * that the saved choice is read back over values set in memory.
 */
using System.IO;
using System.Windows.Forms;
using gudusoft.gsqlparser;
using gudusoft.gsqlparser.Units;
using GuduSoft.ppforvs;
using Xunit;

namespace tests
{
    public class FormatOptionsTests
    {
        private static void Choose(FmtOptionsForm f, string combo, object item)
        {
            ((ComboBox)f.Controls.Find(combo, true)[0]).SelectedItem = item;
        }

        [Fact]
        public void ChosenVendorAndOutputFormatAreUsedAndReadBackOnTheNextStart()
        {
            const string sql = "select `a b` from t";
            string preview = null;
            using (var host = Host.Start(sql))
            {
                Host.Run(host, 265, Host.On<FmtOptionsForm>(f =>
                {
                    Choose(f, "comboVendor", TDbVendor.dbvmysql);
                    Choose(f, "comboOutputFmt", TOutputFmt.ofmtDependsAndObjectInfoInList);
                    // The preview is read before OK closes the form, while its controls still
                    // exist.
                    preview = f.Controls.Find("textPreview", true)[0].Text;
                    Host.Click(f, "buttonOk");
                }));
                // The preview shows sample SQL over dept and emp rather than the document, and
                // keeps \r\n because it does not pass through Host.Doc.
                Assert.StartsWith("Tables:\r\ndept\r\nemp\r\nColumns:\r\ndept.id\r\n", preview);
                Host.Run(host, 258);
                // `a b` stays one quoted column in the list, which holds only if the MySQL vendor
                // chosen above is in effect.
                Assert.Equal(sql + "\nTables:\nt\nColumns:\nt.`a b`", Host.Doc(host));
            }

            // Different values are put in memory so that the asserts after Restart, which does not
            // reset gFmtOpt, pass only if the saved file is read.
            lzbasetype.gFmtOpt.DbVendor = TDbVendor.dbvmssql;
            lzbasetype.gFmtOpt.OutputFmt = TOutputFmt.ofmtSql;
            using (var host = Host.Restart(sql))
            {
                Assert.Equal(TDbVendor.dbvmysql, lzbasetype.gFmtOpt.DbVendor);
                Assert.Equal(TOutputFmt.ofmtDependsAndObjectInfoInList, lzbasetype.gFmtOpt.OutputFmt);
            }
        }

        [Fact]
        public void NewTemplateIsCreatedOnOkAndCancelChangesNothing()
        {
            using (var host = Host.Start("select 1"))
            {
                Host.Run(host, 265, Host.On<FmtOptionsForm>(f =>
                {
                    Choose(f, "comboVendor", TDbVendor.dbvoracle);
                    // Typing a new name into the template box is what makes OK create mine.ini and
                    // record it in the ini file.
                    Host.Set(f, "comboTemplate", "mine");
                    Host.Click(f, "buttonOk");
                }));
                Assert.True(File.Exists(Host.TemplateDir + "\\mine.ini"));
                Assert.Contains("mine.ini", File.ReadAllText(Host.IniFile));
                Assert.Contains("DbVendor=dbvoracle", File.ReadAllText(Host.TemplateDir + "\\mine.ini"));

                Host.Run(host, 265, Host.On<FmtOptionsForm>(f =>
                {
                    Choose(f, "comboVendor", TDbVendor.dbvdb2);
                    Host.Set(f, "comboTemplate", "default");
                    // Cancel must discard both the vendor change and the switch back to the
                    // default template.
                    Host.Click(f, "buttonCancel");
                }));
                Assert.Equal(TDbVendor.dbvoracle, lzbasetype.gFmtOpt.DbVendor);
                Assert.Contains("mine.ini", File.ReadAllText(Host.IniFile));
            }
        }
    }
}

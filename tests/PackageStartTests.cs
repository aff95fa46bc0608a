/*
 * Starts the package with no saved settings and checks that it registers ten command ids, builds
 * one menu of ten items, and writes a default template that the ini file points to. A MySQL
 * template with an extra keyword is then saved over that default, and a restart formats with both.
 */
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using gudusoft.gsqlparser;
using gudusoft.gsqlparser.Units;
using GuduSoft.ppforvs;
using Xunit;

namespace tests
{
    public class PackageStartTests
    {
        [Fact]
        public void StartRegistersCommandsSavesTemplateAndUsesItsVendorAndKeywords()
        {
            using (var host = Host.Start(""))
            {
                var mcs = (IMenuCommandService)((System.IServiceProvider)host.Package).GetService(typeof(IMenuCommandService));
                foreach (int id in new[] { 257, 258, 259, 260, 261, 262, 263, 264, 265, 272 })
                    Assert.NotNull(mcs.FindCommand(new CommandID(GuidList.guidPackageCmdSetppforvs, id)));
                Assert.Equal(10, host.MenuBar.Items.Cast<System.Windows.Forms.ToolStripMenuItem>().Single().DropDownItems.Count);
                Assert.Contains("layoutTemplates\\default.ini", File.ReadAllText(Host.IniFile));
                Assert.True(File.Exists(Host.TemplateDir + "\\default.ini"));
            }

            var saved = new TFmtOpt { ConfigFile = Host.TemplateDir + "\\default.ini", DbVendor = TDbVendor.dbvmysql };
            saved.mysql_customized_keywords.Text = "foo";
            saved.SaveConfig();
            // Memory is reset, so the vendor and the foo keyword can only come from the saved
            // template.
            lzbasetype.gFmtOpt = new TFmtOpt();
            using (var host = Host.Restart("select `a b`, foo from t"))
            {
                Host.Run(host, 258);
                Assert.Equal("SELECT `a b`, FOO\nFROM t;", Host.Doc(host));
            }
        }
    }
}

/*
 * Lets the user edit the global format options in gFmtOpt: the database vendor, the output format
 * and the layout template. On load, the vendor and output-format lists are filled from their enums
 * and the template list from the .ini files in the template folder, and then the current gFmtOpt
 * is shown. Each change of vendor or output format formats a fixed sample query with the package's
 * parser for that vendor and shows the result read-only. OK writes the two lists into gFmtOpt
 * after any template switch, then saves it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using gudusoft.gsqlparser;
using gudusoft.gsqlparser.Units;
using static gudusoft.gsqlparser.Units.lzbasetype;

namespace GuduSoft.ppforvs
{
    public partial class FmtOptionsForm : Form
    {
        ppforvs cn;
        private string previewsql = "select e.id, d.name from emp e inner join dept d on e.deptid = d.id where e.id > 10 order by d.name";
        private string templatefile;

        public FmtOptionsForm(ppforvs c)
        {
            cn = c;
            InitializeComponent();
        }

        private void FmtOptionsForm_Load(object sender, EventArgs e)
        {
            comboVendor.Items.AddRange(Enum.GetValues(typeof(TDbVendor)).Cast<object>().ToArray());
            comboOutputFmt.Items.AddRange(Enum.GetValues(typeof(TOutputFmt)).Cast<object>().ToArray());
            foreach (string file in Directory.GetFiles(ppforvs.thisapptemplatedir, "*.ini"))
            {
                comboTemplate.Items.Add(Path.GetFileNameWithoutExtension(file));
            }
            templatefile = new MyIniManager(ppforvs.thisappinifile).getTemplateFile();
            // Backslashes become slashes so the file name is found whichever separator the saved
            // path uses on this platform; for example, dir\default.ini gives default. With no
            // saved setting the text is empty.
            comboTemplate.Text = Path.GetFileNameWithoutExtension(templatefile.Replace('\\', '/'));
            showOptions(gFmtOpt);
        }

        private string getTemplatePath()
        {
            return ppforvs.thisapptemplatedir + "\\" + comboTemplate.Text.Trim() + ".ini";
        }

        private void showOptions(TFmtOpt opt)
        {
            // The items are boxed enum values, so setting SelectedItem picks the equal item, and
            // each set that changes the selection raises preview_Changed.
            comboVendor.SelectedItem = opt.DbVendor;
            comboOutputFmt.SelectedItem = opt.OutputFmt;
        }

        /// <summary>
        /// The chosen template is only shown here; it is read into gFmtOpt on OK, so Cancel
        /// changes nothing.
        /// </summary>
        private void comboTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            TFmtOpt opt = new TFmtOpt();
            opt.ConfigFile = getTemplatePath();
            opt.ReadConfig();
            showOptions(opt);
        }

        private void preview_Changed(object sender, EventArgs e)
        {
            // Both lists need a selection. While showOptions sets the vendor first, the output
            // format is still empty, so the preview waits for the second event.
            if (comboVendor.SelectedItem == null || comboOutputFmt.SelectedItem == null) return;
            TGSqlParser parser = cn.getParserByVendor((TDbVendor)comboVendor.SelectedItem);
            parser.SqlText.Text = previewsql;
            parser.ppv3((TOutputFmt)comboOutputFmt.SelectedItem);
            textPreview.Text = parser.FormattedSqlText.Text;
        }

        /// <summary>
        /// Another template is read into gFmtOpt first; a new name is created in the template
        /// folder by SaveConfig.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The path is compared as a plain string with the one saved. An empty box keeps the
            // current template, and only a different path switches to another one.
            if (comboTemplate.Text.Trim().Length > 0 && getTemplatePath() != templatefile)
            {
                templatefile = getTemplatePath();
                gFmtOpt.ConfigFile = templatefile;
                gFmtOpt.ReadConfig();
                new MyIniManager(ppforvs.thisappinifile).setTemplateFile(templatefile);
            }
            // These are set after any template read, so the dialog's choices override the values
            // in the template file before it is saved.
            gFmtOpt.DbVendor = (TDbVendor)comboVendor.SelectedItem;
            gFmtOpt.OutputFmt = (TOutputFmt)comboOutputFmt.SelectedItem;
            gFmtOpt.SaveConfig();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

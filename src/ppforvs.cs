/*
 * A Visual Studio package that adds SQL tools to the editor: formatting, turning SQL into C# or VB
 * code and back, and renaming tables or columns in the active document's text. On load it
 * registers menu commands, reads formatting options from per-user files into the shared gFmtOpt,
 * and checks a license key. Each editing command gets the active TextDocument, may select all of
 * it, and passes the selected text to a parser or converter. It then replaces the selection with
 * the result, re-indented to the selection's starting column. One cached parser per database
 * vendor is picked through _dbvendor, which startup and the options dialog both refresh from
 * gFmtOpt. Messages go to a dedicated Output window pane, which is cleared and hidden before each
 * edit.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;

using EnvDTE;

using gudusoft.gsqlparser;
using gudusoft.gsqlparser.Units;
using static gudusoft.gsqlparser.Units.lzbasetype;



namespace GuduSoft.ppforvs
{
    /// <summary>
    /// The package auto-loads in the no-solution UI context, so Initialize runs when Visual Studio
    /// starts rather than on first command use. The menu resource supplies the command table that
    /// the IDs in Initialize refer to.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration("#110", "#112", "1.0", IconResourceID = 400)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [Guid(GuidList.guidPkgppforvs)]
    [ProvideAutoLoad(UIContextGuids80.NoSolution)]
    public sealed class ppforvs : Microsoft.VisualStudio.Shell.Package
    {
        /// <summary>
        /// Object kinds set on the rename dialog and compared in renameobjectname to choose between
        /// renameTable and renameColumn.
        /// </summary>
        public static int dbobjecttype_table = 1;
        public static int dbobjecttype_column = 2;
        /// <summary>
        /// Set only by checkuserkey; while it is false, each editing command may show the purchase
        /// prompt.
        /// </summary>
        private bool isfullversion = false;
		/// <summary>
		/// The per-user folders are built from the APPDATA environment variable;
		/// loadbeautifieroption creates them in order, parent first.
		/// </summary>
		private static string appdatadir = System.Environment.GetEnvironmentVariable("appdata");
		private static string companydir = appdatadir + "\\examplesoft";
		private static string thisappdir = companydir + "\\sqlppforvs";
		public static string thisapptemplatedir = thisappdir + "\\layoutTemplates";
		/// <summary>
		/// Settings file that MyIniManager reads to find the current layout template.
		/// </summary>
		public static string thisappinifile = thisappdir + "\\sqlppforvs.xml";
		/// <summary>
		/// Fallback template, used when the settings file names a template that does not exist.
		/// </summary>
		private static string thisappDefaultTemplate = thisapptemplatedir + "\\default.ini";

        /// <summary>
        /// Parser cache with one slot per vendor, filled lazily by both sqlparser and
        /// getParserByVendor. Because they share these fields, both hand out the same instance for
        /// a given vendor.
        /// </summary>
        private TGSqlParser _accessparser = null;
        private TGSqlParser _db2parser = null;
        private TGSqlParser _mysqlparser = null;
        private TGSqlParser _mssqlparser = null;
        private TGSqlParser _oracleparser = null;
        private TGSqlParser _mdxparser = null;
        /// <summary>
        /// Vendor that the sqlparser property uses to pick a cached parser; it is copied from
        /// gFmtOpt.DbVendor at startup and after the options dialog closes.
        /// </summary>
        private TDbVendor _dbvendor;
        /// <summary>
        /// Old and new object names for the next rename, set through setRenameDBObject and read by
        /// renameobjectname.
        /// </summary>
        private string renameSourceText = "";
        private string renameTargetText = "";
        private static readonly string buynowurl = "http://www.sqlprinter.example/sqlpp_guarantee.php?ref=vs";
        /// <summary>
        /// Text and caption of the trial prompt that the editing commands show while isfullversion
        /// is false.
        /// </summary>
        private readonly string c_mymessage = "Trial version of SQL Pretty Printer Add-in, Buy Now with 60 days money-back guarantee!";
        private readonly string c_mycaption = "Trial Version Message";
        public ppforvs()
        {
            
        }

        protected override void Initialize()
        {
            // base.Initialize runs first so that GetService can return the menu command service
            // below.
            base.Initialize();
            // Add our command handlers for menu (commands must exist in the .vsct file)
            
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            // Without the command service no menu commands are registered, but options and the
            // license key are still loaded below.
            if (null != mcs)
            {
                // Create the command for the menu item.
                CommandID menuCommandID = new CommandID(GuidList.guidPackageCmdSetppforvs, 265);
                // IDs 257 to 265 and 272 each map to exactly one callback. Changing a number here
                // without changing the menu resource breaks the link between that menu item and
                // its handler.
                MenuCommand menuItem = new MenuCommand(new EventHandler(formatOptionsMenuItemCallback), menuCommandID);
                mcs.AddCommand(menuItem);


                // Create the command for the menu item.
                CommandID menuCommandID2 = new CommandID(GuidList.guidPackageCmdSetppforvs, 258);
                MenuCommand menuItem2 = new MenuCommand(new EventHandler(formatAllMenuItemCallback), menuCommandID2);
                mcs.AddCommand(menuItem2);

                // Create the command for the menu item.
                CommandID menuCommandID3 = new CommandID(GuidList.guidPackageCmdSetppforvs, 257);
                MenuCommand menuItem3 = new MenuCommand(new EventHandler(formatSelectedMenuItemCallback), menuCommandID3);
                mcs.AddCommand(menuItem3);


                CommandID menuCommandID4 = new CommandID(GuidList.guidPackageCmdSetppforvs, 259);
                MenuCommand menuItem4 = new MenuCommand(new EventHandler(toCSharpMenuItemCallback), menuCommandID4);
                mcs.AddCommand(menuItem4);


                CommandID menuCommandID5 = new CommandID(GuidList.guidPackageCmdSetppforvs, 260);
                MenuCommand menuItem5 = new MenuCommand(new EventHandler(toVBMenuItemCallback), menuCommandID5);
                mcs.AddCommand(menuItem5);

                CommandID menuCommandID6 = new CommandID(GuidList.guidPackageCmdSetppforvs, 261);
                MenuCommand menuItem6 = new MenuCommand(new EventHandler(csharpToSqlMenuItemCallback), menuCommandID6);
                mcs.AddCommand(menuItem6);


                CommandID menuCommandID7 = new CommandID(GuidList.guidPackageCmdSetppforvs, 262);
                MenuCommand menuItem7 = new MenuCommand(new EventHandler(vbToSqlMenuItemCallback), menuCommandID7);
                mcs.AddCommand(menuItem7);

                CommandID menuCommandID8 = new CommandID(GuidList.guidPackageCmdSetppforvs, 263);
                MenuCommand menuItem8 = new MenuCommand(new EventHandler(renameTableMenuItemCallback), menuCommandID8);
                mcs.AddCommand(menuItem8);


                CommandID menuCommandID9 = new CommandID(GuidList.guidPackageCmdSetppforvs, 264);
                MenuCommand menuItem9 = new MenuCommand(new EventHandler(renameColumnMenuItemCallback), menuCommandID9);
                mcs.AddCommand(menuItem9);

                CommandID menuCommandID10 = new CommandID(GuidList.guidPackageCmdSetppforvs, 272);
                MenuCommand menuItem10 = new MenuCommand(new EventHandler(aboutAddinMenuItemCallback), menuCommandID10);
                mcs.AddCommand(menuItem10);

            }

            // Options are read before the key check. Both methods swallow their own exceptions, so
            // a failure in either does not stop the package from loading.
            loadbeautifieroption();
            checkuserkey();
        }






        private void formatOptionsMenuItemCallback(object sender, EventArgs e)
        {
            try
            {
                // The dialog receives this package. After it closes, _dbvendor is refreshed, so
                // the next command parses with the vendor now set in the global options.
                FmtOptionsForm fmtOptionsForm = new FmtOptionsForm(this);
                fmtOptionsForm.ShowDialog();
                _dbvendor = lzbasetype.gFmtOpt.DbVendor;
            }
            catch (Exception ex)
            {
                // Shared pattern: an exception in a command is shown in a message box with its
                // full text instead of reaching Visual Studio.
                System.Windows.Forms.MessageBox.Show(ex.ToString(), ex.Source);
            }

        }

        private void formatAllMenuItemCallback(object sender, EventArgs e)
        {
            try
            {
                // true selects the whole document before formatting; false formats only the
                // current selection.
                PrettyPrint(true);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), ex.Source);
            }

        }


        private void formatSelectedMenuItemCallback(object sender, EventArgs e)
        {
            try
            {
                PrettyPrint(false);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), ex.Source);
            }
        }





        private void toCSharpMenuItemCallback(object sender, EventArgs e)
        {
            // false keeps the user's selection; 1 asks toLang for C# output and 2 for VB output.
            toLang(false, 1);
        }

        private void toVBMenuItemCallback(object sender, EventArgs e)
        {
            toLang(false, 2);
        }


        private void csharpToSqlMenuItemCallback(object sender, EventArgs e)
        {
            // Same numbering as toLang: 1 reads C# code and 2 reads VB code, and the result is
            // SQL.
            fromLang(false, 1);
        }

        private void vbToSqlMenuItemCallback(object sender, EventArgs e)
        {
            fromLang(false, 2);
        }

        private void renameTableMenuItemCallback(object sender, EventArgs e)
        {
            renametable(true);
        }

        private void renameColumnMenuItemCallback(object sender, EventArgs e)
        {
            renamecolumn(true);
        }

        private void aboutAddinMenuItemCallback(object sender, EventArgs e)
        {
            showaboutdialog();
        }



        /// <summary>
        /// Loads formatting options into the global gFmtOpt. On first run it creates the per-user
        /// folders and a default template, and it copies the vendor's custom keyword lists to the
        /// active parser.
        /// </summary>
        private void loadbeautifieroption()
        {
            // Every exception is swallowed, so a failure part-way leaves gFmtOpt with whatever was
            // read before it.
            try
            {
                MyIniManager ini;
                string sKeyWordFile;

                // Each level is created separately: the company folder, then the application
                // folder, then the templates folder.
                if (!Directory.Exists(companydir))
                {
                    Directory.CreateDirectory(companydir);
                }

                if (!Directory.Exists(thisappdir))
                {
                    Directory.CreateDirectory(thisappdir);
                }

                if (!Directory.Exists(thisapptemplatedir))
                {
                    Directory.CreateDirectory(thisapptemplatedir);
                }

                ini = new MyIniManager(thisappinifile);

                sKeyWordFile = ini.getTemplateFile();
                // When the named template is missing, the default path is stored in the settings
                // file and the current in-memory options are saved there. That creates the default
                // template, so ReadConfig below has a file to read.
                if (!File.Exists(sKeyWordFile))
                {
                    sKeyWordFile = thisappDefaultTemplate;
                    ini.setTemplateFile(sKeyWordFile);
                    gFmtOpt.ConfigFile = sKeyWordFile;
                    gFmtOpt.SaveConfig();
                }

                gFmtOpt.ConfigFile = sKeyWordFile;
                gFmtOpt.ReadConfig();

                // A missing dictionary file is replaced by english.dic in the folder of this
                // package's assembly, and the new path is saved into the template.
                if (!File.Exists(gFmtOpt.DictionaryFile))
                {

                    string MyFilePath = GetAssemblyLocalPathFrom(typeof(ppforvs));
                    // Example: a path C:\x\pkg\ppforvs.dll is cut at its last separator to
                    // C:\x\pkg, giving C:\x\pkg\english.dic.
                    MyFilePath = MyFilePath.Substring(0, MyFilePath.LastIndexOf(Path.DirectorySeparatorChar)) + "\\english.dic";
                    gFmtOpt.DictionaryFile = MyFilePath;
                    gFmtOpt.SaveConfig();
                }

                // Set after the template is read, so this value overrides whatever the template
                // holds.
                gFmtOpt.MarginNum = 99;
                _dbvendor = gFmtOpt.DbVendor;

                // The lists go to the parser that sqlparser returns for the _dbvendor set just
                // above. Vendors without a case here, such as MDX, leave that parser's lists
                // unchanged.
                switch (gFmtOpt.DbVendor)
                {
                    case TDbVendor.dbvmssql:
                        sqlparser.customized_keywords = gFmtOpt.mssql_customized_keywords;
                        sqlparser.customized_nonkeywords = gFmtOpt.mssql_customized_nonkeywords;
                        break;
                    case TDbVendor.dbvoracle:
                        sqlparser.customized_keywords = gFmtOpt.oracle_customized_keywords;
                        sqlparser.customized_nonkeywords = gFmtOpt.oracle_customized_nonkeywords;
                        break;
                    case TDbVendor.dbvdb2:
                        sqlparser.customized_keywords = gFmtOpt.db2_customized_keywords;
                        sqlparser.customized_nonkeywords = gFmtOpt.db2_customized_nonkeywords;
                        break;
                    case TDbVendor.dbvmysql:
                        sqlparser.customized_keywords = gFmtOpt.mysql_customized_keywords;
                        sqlparser.customized_nonkeywords = gFmtOpt.mysql_customized_nonkeywords;
                        break;
                    case TDbVendor.dbvaccess:
                        sqlparser.customized_keywords = gFmtOpt.access_customized_keywords;
                        sqlparser.customized_nonkeywords = gFmtOpt.access_customized_nonkeywords;
                        break;
                }




            }
            catch (Exception)
            {
            }
        }

        private string GetAssemblyLocalPathFrom(System.Type type)
        {
            // Assembly.CodeBase is a file URI; LocalPath turns it into a file-system path with
            // escapes removed.
            return new Uri(type.Assembly.CodeBase, UriKind.Absolute).LocalPath;
        }



        private void showaboutdialog()
        {
            sqlppforvsAboutBox aboutBox = new sqlppforvsAboutBox();
            aboutBox.ShowDialog();
            // checkuserkey runs again after the box closes, so isfullversion reflects whatever key
            // is stored at that moment.
            checkuserkey();
        }

        private void checkuserkey()
		{
            // Reset first, so that any exception while loading or checking the key leaves the
            // package in trial mode.
            isfullversion = false;
			try{
				solratec myuserkey=new solratec();

				myuserkey.loaduserkey();

                // Only a true result from checkkey, after loaduserkey, turns on full-version mode.
                isfullversion = myuserkey.checkkey();
				
			}
			catch(Exception){}
		}

        /// <summary>
        /// Renames a table or column in the editor text, using the names stored by
        /// setRenameDBObject. The text is replaced only when at least one occurrence was renamed,
        /// but the message from renameObject is always written to the output pane.
        /// </summary>
        private void renameobjectname(int dbobjecttype, bool isrenameall)
        {
            string hintmsg = "";
            try
            {
                EnvDTE.TextDocument txtSel = null;

                try
                {
                    // An ArgumentException from this lookup is ignored and leaves txtSel null,
                    // which ends the command quietly just as a missing active document does.
                    EnvDTE.Document activeDocument = ((EnvDTE.DTE)(GetService(typeof(EnvDTE.DTE)))).ActiveDocument;

                    if (activeDocument != null)
                    {
                        txtSel = activeDocument.Object("TextDocument") as EnvDTE.TextDocument;
                    }
                }
                catch (ArgumentException)
                {

                }
                if (txtSel == null) return;


                if (isrenameall)
                {
                    // In whole-document mode everything is selected first, so the later Delete and
                    // Insert replace the whole text.
                    txtSel.Selection.SelectAll();
                }
                else
                {
                    if (txtSel.Selection.IsEmpty)
                    {
                        this.SetStatusBarText("No SQL Selected");
                        return;
                    }

                }

                string indentsql;
                string FormattedSqlText;
                int startCharPos = 0;
                indentsql = "";
                // DisplayColumn is 1-based. It is kept so that every line after the first can be
                // indented to the column where the selection starts.
                startCharPos = txtSel.Selection.TopPoint.DisplayColumn;



                // This is checked separately because whole-document mode skips the IsEmpty test,
                // and an empty document reaches this point with no text.
                if (txtSel.Selection.Text.Length == 0)
                {
                    this.SetStatusBarText("No SQL Input!");
                    return;
                }

                FormattedSqlText = "";
                gFmtOpt.MarginNum = 99;//tempary, for crash issue 
                this.SetStatusBarText("Rename DB object...");

                renameObject ro = new renameObject(txtSel.Selection.Text);
                int renamed = 0;
                if (dbobjecttype == ppforvs.dbobjecttype_table)
                {
                    // Returns the number of renamed occurrences; 0 leaves the editor text
                    // untouched.
                    renamed = ro.renameTable(this.renameSourceText, renameTargetText);
                }
                else if (dbobjecttype == ppforvs.dbobjecttype_column)
                {
                    renamed = ro.renameColumn(this.renameSourceText, renameTargetText);
                }
                
                    hintmsg = ro.msg;

                if (renamed > 0)
                {
                    FormattedSqlText = ro.getModifiedText();
                }

                // Next(1, 20) yields 1 to 19, so the values 17, 18 and 19 show the prompt: 3
                // chances in 19 per command in trial mode.
                if ((!isfullversion) && (new System.Random().Next(1, 20) > 16))
                {
                    string mymessage = c_mymessage ;
                    string mycaption = c_mycaption ;
                    System.Windows.Forms.MessageBoxButtons choice = System.Windows.Forms.MessageBoxButtons.YesNo;
                    if (System.Windows.Forms.MessageBox.Show(mymessage, mycaption, choice) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Yes hands the purchase address to the shell, which opens it in the
                        // default handler.
                        System.Diagnostics.Process.Start(buynowurl);
                    }
                }
                // Clears and hides the output pane from any earlier command before the new text or
                // message is written.
                closeOutputWin();

                if (renamed>0)
                {
                    // The selection is removed, and the new text is then inserted at the same
                    // place.
                    txtSel.Selection.Delete(-1);

                    if (startCharPos > 1)
                    {
                        // Example: a selection starting at display column 5 gets 4 spaces after
                        // every CRLF, so the following lines line up with the first line, which
                        // already sits at column 5. Lines ending in a bare LF are not re-indented.
                        indentsql = indentsql.PadLeft(startCharPos - 1, ' ');
                        FormattedSqlText = FormattedSqlText.Replace("\r\n", "\r\n" + indentsql);
                    }
                    // ContainNewText leaves the inserted text selected, so a following command
                    // acts on the result.
                    txtSel.Selection.Insert(FormattedSqlText, (int)vsInsertFlags.vsInsertFlagsContainNewText);
                }

                // Written even when nothing was renamed, so the user always sees the rename
                // message.
                SetOutputWinText(hintmsg);


            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), ex.Source);
            }
        }
        /// <summary>
        /// Public setter for the names that renameobjectname reads; the rename dialogs receive this
        /// package instance.
        /// </summary>
        public void setRenameDBObject(string pSourceText, string pTargetText)
        {
            renameSourceText = pSourceText;
            renameTargetText = pTargetText;

        }
        private void renametable(bool isrenameall)
        {
            // The dialog's object type tells it which kind of name is entered. Renaming runs only
            // if the dialog returns OK, and it is always passed true, so it covers the whole
            // document.
            FrmRenameDBObject frm = new FrmRenameDBObject(this);
            frm.dbobjecttype = ppforvs.dbobjecttype_table;
            if (frm.ShowDialog()==System.Windows.Forms.DialogResult.OK)
            {
                renameobjectname(dbobjecttype_table, true);
            }
           
        }
        private void renamecolumn(bool isrenameall)
        {
            FrmRenameDBObject frm = new FrmRenameDBObject(this);
            frm.dbobjecttype = ppforvs.dbobjecttype_column;
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                renameobjectname(dbobjecttype_column, true);
            }

        }




        /// <summary>
        /// Writes to the IDE status bar; later status text replaces earlier text.
        /// </summary>
        internal void SetStatusBarText(string hintmsg)
        {
            ((EnvDTE.DTE)(GetService(typeof(EnvDTE.DTE)))).StatusBar.Text = hintmsg;
        }



        /// <summary>
        /// Shows a message in the Output window pane named Pane1sql, creating the pane on first
        /// use. It stops the window from auto-hiding and activates it, so the message stays
        /// visible.
        /// </summary>
        internal void SetOutputWinText(string hintmsg)
        {
            EnvDTE80.DTE2 dteObject = (EnvDTE80.DTE2)(GetService(typeof(EnvDTE.DTE)));
            EnvDTE.OutputWindow outputWindow = dteObject.ToolWindows.OutputWindow;
            outputWindow.Parent.AutoHides = false;
            outputWindow.Parent.Activate();
            OutputWindowPane win = null;
            try
            {
                // Item throws when no pane has that name, and the catch creates it, so later calls
                // reuse one pane.
                win = outputWindow.OutputWindowPanes.Item("Pane1sql");
            }
            catch (Exception)
            {

                win = outputWindow.OutputWindowPanes.Add("Pane1sql");
            }

            if (win != null)
            {
                win.Activate();
                // The pane is cleared first, so it holds only the latest message.
                win.Clear();
                win.OutputString(hintmsg + "\n");
            }
            else
            {

                System.Windows.Forms.MessageBox.Show(hintmsg);
            }
        }

        /// <summary>
        /// Empties the Pane1sql pane, creating it when missing, and hides the Output tool window.
        /// </summary>
        internal void closeOutputWin()
        {
            EnvDTE80.DTE2 dteObject = (EnvDTE80.DTE2)(GetService(typeof(EnvDTE.DTE)));
            EnvDTE.OutputWindow outputWindow = dteObject.ToolWindows.OutputWindow;
            OutputWindowPane win = null;
            try
            {
                win = outputWindow.OutputWindowPanes.Item("Pane1sql");
            }
            catch (Exception)
            {

                win = outputWindow.OutputWindowPanes.Add("Pane1sql");
            }

            if (win != null)
            {
                win.Clear();
                outputWindow.Parent.Visible = false;
            }

        }

        /// <summary>
        /// Formats SQL in the active document, either the selection or the whole text, according to
        /// gFmtOpt.OutputFmt, and reports parser errors in the output pane.
        /// </summary>
        private void PrettyPrint(bool isformatall)
        {
            
            try
            {


                EnvDTE.TextDocument txtSel = null;

                try
                {
                    EnvDTE.Document activeDocument = ((EnvDTE.DTE)(GetService(typeof(EnvDTE.DTE)))).ActiveDocument;

                    if (activeDocument != null)
                    {
                        txtSel = activeDocument.Object("TextDocument") as EnvDTE.TextDocument;
                    }
                }
                catch (ArgumentException)
                {

                }
                if (txtSel == null) return;


                if (isformatall)
                {
                    txtSel.Selection.SelectAll();
                }
                else
                {
                    if (txtSel.Selection.IsEmpty)
                    {
                        this.SetStatusBarText("No SQL Selected");
                        return;
                    }

                }

                string indentsql;
                string FormattedSqlText;
                int startCharPos=0;
                int retvalue=0;
                indentsql = "";
                // Read before the text is replaced; it is used for the re-indent below.
                startCharPos = txtSel.Selection.TopPoint.DisplayColumn;



                sqlparser.SqlText.Text = txtSel.Selection.Text;
                if (sqlparser.SqlText.Text.Length == 0)
                {
                    this.SetStatusBarText("No SQL Input!");
                    return;
                }

                FormattedSqlText = "";
                gFmtOpt.MarginNum = 99;//tempary, for crash issue 
                this.SetStatusBarText("Formatting sql...");

                // In AST mode the original SQL is kept, and when parsing succeeds the parser's XML
                // tree is appended after a newline. On failure the original text goes back
                // unchanged.
                if (gFmtOpt.OutputFmt==TOutputFmt.ofmtAst )
                {
                    FormattedSqlText = txtSel.Selection.Text ;

                    retvalue = sqlparser.Parse();
                    if (retvalue==0)
                    {
                        FormattedSqlText = FormattedSqlText + System.Environment.NewLine + sqlparser.XmlText ;
                    }
                }
				else if (gFmtOpt.OutputFmt == TOutputFmt.ofmtDependsAndObjectInfoInList  )
                {
                    // Dependency mode also keeps the SQL, and appends a flattened list of the
                    // database objects that TLzScriptExplorer finds in the parsed statements.
                    FormattedSqlText = txtSel.Selection.Text;
                    retvalue = sqlparser.Parse();

                    TLzScriptExplorer D1;

                    if (retvalue == 0)
                    {
                        D1 = new TLzScriptExplorer(null);
                        D1.sqlstatements = sqlparser.SqlStatements;
                        D1.AnalyzeScript();
                        D1.FlattenDBList();

                        FormattedSqlText = FormattedSqlText + System.Environment.NewLine + D1.getObjectInfoInList();
                    }
                }
                else
                {
                    // Every other output format goes through ppv3, whose formatted text replaces
                    // the selection; a non-zero retvalue means the parser reported errors.
                    retvalue = sqlparser.ppv3(gFmtOpt.OutputFmt);
                    FormattedSqlText = sqlparser.FormattedSqlText.Text ;
                }

                if ((!isfullversion) && (new System.Random().Next(1, 20) > 16))
                {
                    string mymessage = c_mymessage ;
                    string mycaption = c_mycaption ;
                    System.Windows.Forms.MessageBoxButtons choice = System.Windows.Forms.MessageBoxButtons.YesNo;
                    if (System.Windows.Forms.MessageBox.Show(mymessage, mycaption, choice) == System.Windows.Forms.DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(buynowurl);
                    }
                }
                closeOutputWin();
                // An empty result leaves the editor text as it was.
                if (FormattedSqlText.Length>0)
                {
                    txtSel.Selection.Delete(-1);

                    if (startCharPos > 1)
                    {
                        indentsql = indentsql.PadLeft(startCharPos - 1, ' ');
                        FormattedSqlText = FormattedSqlText.Replace("\r\n", "\r\n" + indentsql);
                    }
                    
                    
                    
                    
                    txtSel.Selection.Insert(FormattedSqlText, (int)vsInsertFlags.vsInsertFlagsContainNewText);

                }
                // Errors are reported after the text is written, into the pane that closeOutputWin
                // just cleared.
                if (retvalue != 0)
                {
                    SetOutputWinText(sqlparser.ErrorMessages);
                }


            }
           
           catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), ex.Source);
            }
            finally
            {
                // The finally block runs on every exit, including the early returns above, so this
                // text is what remains in the status bar.
                this.SetStatusBarText("Format sql done!");

            }
        }


        /// <summary>
        /// Turns the selected SQL into C# or VB source by calling ppv3 with ofmtCs or ofmtVb, and
        /// replaces the selection with the result.
        /// </summary>
        private void toLang(bool isformatall,int lang)
        {
            try
            {


                EnvDTE.TextDocument txtSel = null;

                try
                {
                    EnvDTE.Document activeDocument = ((EnvDTE.DTE)(GetService(typeof(EnvDTE.DTE)))).ActiveDocument;

                    if (activeDocument != null)
                    {
                        txtSel = activeDocument.Object("TextDocument") as EnvDTE.TextDocument;
                    }
                }
                catch (ArgumentException)
                {

                }
                if (txtSel == null) return;


                if (isformatall)
                {
                    txtSel.Selection.SelectAll();
                }
                else
                {
                    if (txtSel.Selection.IsEmpty)
                    {
                        this.SetStatusBarText("No SQL Selected");
                        return;
                    }

                }

                string indentsql;
                string FormattedSqlText;
                int startCharPos = 0;
                int retvalue = 0;
                indentsql = "";
                startCharPos = txtSel.Selection.TopPoint.DisplayColumn;



                sqlparser.SqlText.Text = txtSel.Selection.Text;
                if (sqlparser.SqlText.Text.Length == 0)
                {
                    this.SetStatusBarText("No SQL Input!");
                    return;
                }

                FormattedSqlText = "";
                gFmtOpt.MarginNum = 99;//tempary, for crash issue 
				this.SetStatusBarText("Converting sql...");
                if (lang == 1)
                {
                    retvalue = sqlparser.ppv3(TOutputFmt.ofmtCs);
                }
                else if (lang == 2)
                {
                    retvalue = sqlparser.ppv3(TOutputFmt.ofmtVb);
                }

                FormattedSqlText = sqlparser.FormattedSqlText.Text;
                

                if ((!isfullversion) && (new System.Random().Next(1, 20) > 16))
                {
                    string mymessage = c_mymessage ;
                    string mycaption = c_mycaption ;
                    System.Windows.Forms.MessageBoxButtons choice = System.Windows.Forms.MessageBoxButtons.YesNo;
                    if (System.Windows.Forms.MessageBox.Show(mymessage, mycaption, choice) == System.Windows.Forms.DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(buynowurl );
                    }
                }
                closeOutputWin();

                // Unlike PrettyPrint, this replaces the selection without checking the length of
                // the result.
                txtSel.Selection.Delete(-1);

                if (startCharPos > 1)
                {
                    indentsql = indentsql.PadLeft(startCharPos - 1, ' ');
                    FormattedSqlText = FormattedSqlText.Replace("\r\n", "\r\n" + indentsql);
                }




                txtSel.Selection.Insert(FormattedSqlText, (int)vsInsertFlags.vsInsertFlagsContainNewText);


                // Parser errors are shown only after the converted text has been inserted.
                if (retvalue != 0)
                {
                    SetOutputWinText(sqlparser.ErrorMessages);
                }
            }

            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), ex.Source);
            }
            finally
            {
                this.SetStatusBarText("Done!");

            }
        }



        /// <summary>
        /// Converts C# or VB code in the selection back to SQL with TLzLangConverter and replaces
        /// the selection. No parser is used, so nothing is written to the error pane.
        /// </summary>
        private void fromLang(bool isformatall, int lang)
        {
            try
            {


                EnvDTE.TextDocument txtSel = null;

                try
                {
                    EnvDTE.Document activeDocument = ((EnvDTE.DTE)(GetService(typeof(EnvDTE.DTE)))).ActiveDocument;

                    if (activeDocument != null)
                    {
                        txtSel = activeDocument.Object("TextDocument") as EnvDTE.TextDocument;
                    }
                }
                catch (ArgumentException)
                {

                }
                if (txtSel == null) return;


                if (isformatall)
                {
                    txtSel.Selection.SelectAll();
                }
                else
                {
                    if (txtSel.Selection.IsEmpty)
                    {
                        this.SetStatusBarText("No Text Selected");
                        return;
                    }

                }

                string indentsql;
                string FormattedSqlText;
                int startCharPos = 0;
                indentsql = "";
                startCharPos = txtSel.Selection.TopPoint.DisplayColumn;


                if (txtSel.Selection.Text.Length == 0)
                {
                    this.SetStatusBarText("No input text!");
                    return;
                }



                FormattedSqlText = "";
                // A new converter is created for each call, with a null argument, as
                // TLzScriptExplorer is in PrettyPrint.
                TLzLangConverter langconvert=new TLzLangConverter (null);
				this.SetStatusBarText("Converting language to sql...");
                if (lang == 1)
                {
                    FormattedSqlText = langconvert.DoFromCSharp(txtSel.Selection.Text);
                }
                else if (lang == 2)
                {
                    FormattedSqlText = langconvert.DoFromVb (txtSel.Selection.Text);
                }


                if ((!isfullversion) && (new System.Random().Next(1, 20) > 16))
                {
                    string mymessage = c_mymessage ;
                    string mycaption = c_mycaption ;

                    System.Windows.Forms.MessageBoxButtons choice = System.Windows.Forms.MessageBoxButtons.YesNo;
                    if (System.Windows.Forms.MessageBox.Show(mymessage, mycaption, choice) == System.Windows.Forms.DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(buynowurl);
                    }
                }
                closeOutputWin();
                txtSel.Selection.Delete(-1);

                if (startCharPos > 1)
                {
                    indentsql = indentsql.PadLeft(startCharPos - 1, ' ');
                    FormattedSqlText = FormattedSqlText.Replace("\r\n", "\r\n" + indentsql);
                }




                txtSel.Selection.Insert(FormattedSqlText, (int)vsInsertFlags.vsInsertFlagsContainNewText);
            }
            
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), ex.Source);
            }
            finally
            {
                this.SetStatusBarText("Done!");

            }
        }




        /// <summary>
        /// Public access to the vendor parser cache. It creates a parser on the first request for a
        /// vendor and returns that same instance afterwards; vendors without a slot fall back to an
        /// MS SQL parser.
        /// </summary>
        public TGSqlParser getParserByVendor(TDbVendor v)
        {
            switch (v)
            {
                case TDbVendor.dbvaccess:
                    if (_accessparser == null)
                    {
                        _accessparser = new TGSqlParser(v);
                    }
                    return _accessparser;
                
                case TDbVendor.dbvdb2:
                    if (_db2parser == null)
                    {
                        _db2parser = new TGSqlParser(v);
                    }
                    return _db2parser;
                    
                case TDbVendor.dbvmysql:
                    if (_mysqlparser == null)
                    {
                        _mysqlparser = new TGSqlParser(v);
                    }
                    return _mysqlparser;
                    
                case TDbVendor.dbvmssql:
                    if (_mssqlparser == null)
                    {
                        _mssqlparser = new TGSqlParser(v);
                    }
                    return _mssqlparser;
                    
                case TDbVendor.dbvoracle:
                    if (_oracleparser == null)
                    {
                        _oracleparser = new TGSqlParser(v);
                    }
                    return _oracleparser;
                    
                case TDbVendor.dbvmdx:
                    if (_mdxparser == null)
                    {
                        _mdxparser = new TGSqlParser(v);
                    }
                    return _mdxparser;
                    
                // The default branch shares the MS SQL slot, so an unknown vendor and dbvmssql get
                // the same parser.
                default:
                    if (_mssqlparser == null)
                    {
                        _mssqlparser = new TGSqlParser(TDbVendor.dbvmssql);
                    }
                    return _mssqlparser;
                    
            }

        }

        /// <summary>
        /// Parser used by the editing commands, chosen by _dbvendor through the same lazy cache as
        /// getParserByVendor.
        /// </summary>
        private TGSqlParser sqlparser
        {
            get
            {
                switch (_dbvendor)
                {
                    case TDbVendor.dbvaccess:
                        if (_accessparser == null)
                        {
                            _accessparser = new TGSqlParser(_dbvendor);
                        }
                        return _accessparser;
                        

                    case TDbVendor.dbvdb2:
                        if (_db2parser == null)
                        {
                            _db2parser = new TGSqlParser(_dbvendor);
                        }
                        return _db2parser;
                        

                    case TDbVendor.dbvmysql:
                        if (_mysqlparser == null)
                        {
                            _mysqlparser = new TGSqlParser(_dbvendor);
                        }
                        return _mysqlparser;
                        

                    case TDbVendor.dbvmssql:
                        if (_mssqlparser == null)
                        {
                            _mssqlparser = new TGSqlParser(_dbvendor);
                        }
                        return _mssqlparser;
                        

                    case TDbVendor.dbvoracle:
                        if (_oracleparser == null)
                        {
                            _oracleparser = new TGSqlParser(_dbvendor);
                        }
                        return _oracleparser;
                        

                    case TDbVendor.dbvmdx:
                        if (_mdxparser == null)
                        {
                            _mdxparser = new TGSqlParser(_dbvendor);
                        }
                        return _mdxparser;
                        

                    default:
                        if (_mssqlparser == null)
                        {
                            _mssqlparser = new TGSqlParser(TDbVendor.dbvmssql);
                        }
                        return _mssqlparser;
                        
                }
            }
        }




    }
}

// A plain stand-in of Visual Studio, the host that loads the package: one editor window that is
// the active document, the package's commands in a menu read from ppforvs.vsct, a status bar and
// an output pane. It sites the real package as IVsPackage.SetSite does and runs its commands.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.VisualStudio.Shell;
using GuduSoft.ppforvs;
using Members = System.Collections.Generic.Dictionary<string, System.Func<object[], object>>;

namespace VsHost
{
    public class HostForm : Form
    {
        private readonly TextBox Editor = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, WordWrap = false, HideSelection = false };
        public readonly TextBox Output = new TextBox { Multiline = true, Dock = DockStyle.Bottom, Height = 120, ReadOnly = true, Visible = false };
        public readonly ToolStripStatusLabel Status = new ToolStripStatusLabel();
        public readonly MenuStrip MenuBar = new MenuStrip();
        public readonly ppforvs Package = new ppforvs();
        private readonly List<string> panes = new List<string>();

        /// <summary>
        /// The document and its selection. The editor box shows them, mapped by line and column, as
        /// Mono's TextBox counts its offsets its own way on text of several lines.
        /// </summary>
        private string document = "";
        private int selectionStart, selectionLength;
        private bool viewChanged, showing;

        public HostForm(string text)
        {
            Text = "VsHost";
            Size = new System.Drawing.Size(800, 600);
            Document = text;
            Editor.TextChanged += (s, e) => viewChanged |= !showing;
            Editor.MouseUp += (s, e) => viewChanged = true;
            Editor.KeyUp += (s, e) => viewChanged = true;
            var statusStrip = new StatusStrip();
            statusStrip.Items.Add(Status);
            Controls.AddRange(new Control[] { Editor, Output, statusStrip, MenuBar });
            MainMenuStrip = MenuBar;

            ((IServiceContainer)Package).AddService(typeof(EnvDTE.DTE), CreateDte());
            // The package gets only a DTE service added to its own container, and its protected
            // Initialize is called through reflection. Visual Studio instead sites it through
            // SetSite with its full service provider, so services that Visual Studio would supply
            // are not available in this stub.
            typeof(Package).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Package, null);
            LoadMenu(Path.Combine(Path.GetDirectoryName(new Uri(typeof(ppforvs).Assembly.CodeBase).LocalPath), "ppforvs.vsct"));
        }

        /// <summary>One "SQL" menu: a button's text, its guid and id through the table's symbols.</summary>
        private void LoadMenu(string vsct)
        {
            XNamespace ns = "http://schemas.microsoft.com/VisualStudio/2005-10-18/CommandTable";
            XElement table = XDocument.Load(vsct).Root;
            var sql = new ToolStripMenuItem("SQL");
            foreach (XElement button in table.Descendants(ns + "Button"))
            {
                XElement guidSymbol = table.Descendants(ns + "GuidSymbol").First(g => (string)g.Attribute("name") == (string)button.Attribute("guid"));
                XElement idSymbol = guidSymbol.Elements(ns + "IDSymbol").First(s => (string)s.Attribute("name") == (string)button.Attribute("id"));
                var command = new CommandID(new Guid((string)guidSymbol.Attribute("value")),
                    int.Parse(((string)idSymbol.Attribute("value")).Substring(2), NumberStyles.HexNumber));
                sql.DropDownItems.Add((string)button.Descendants(ns + "ButtonText").First(), null, (s, e) => Run(command));
            }
            MenuBar.Items.Add(sql);
        }

        public string Document
        {
            get { return document; }
            set { document = value; Select(0, 0); }
        }

        public void Select(int start, int length)
        {
            selectionStart = start;
            selectionLength = length;
            showing = true;
            Editor.Select(0, 0);
            Editor.Text = document;
            int from = ViewIndex(start), to = ViewIndex(start + length);
            Editor.Select(from, to - from);
            showing = viewChanged = false;
        }

        private int LineStart(int index)
        {
            return index == 0 ? 0 : document.LastIndexOf('\n', index - 1) + 1;
        }

        private int ViewIndex(int index)
        {
            return Editor.GetFirstCharIndexFromLine(document.Take(index).Count(c => c == '\n')) + index - LineStart(index);
        }

        private int DocumentIndex(int viewIndex)
        {
            int line = 0, lineStart = 0;
            while (line + 1 < Editor.Lines.Length && Editor.GetFirstCharIndexFromLine(line + 1) <= viewIndex)
            {
                line++;
                lineStart = document.IndexOf('\n', lineStart) + 1;
            }
            return Math.Min(document.Length, lineStart + viewIndex - Editor.GetFirstCharIndexFromLine(line));
        }

        /// <summary>What the user typed or selected in the editor box since it last showed the document.</summary>
        private void ReadView()
        {
            if (!viewChanged) return;
            document = Editor.Text;
            selectionStart = DocumentIndex(Editor.SelectionStart);
            selectionLength = Math.Min(Editor.SelectedText.Length, document.Length - selectionStart);
        }

        public void Run(CommandID command)
        {
            ReadView();
            var mcs = (IMenuCommandService)((IServiceProvider)Package).GetService(typeof(IMenuCommandService));
            mcs.FindCommand(command).Invoke();
        }

        /// <summary>The DTE object and those it hands out, each answering only what the package calls.</summary>
        private object CreateDte()
        {
            Func<object[], object> show = a => Output.Visible = true;
            object pane = ComObject.Create(new Members {
                { "Activate", show },
                { "Clear", a => { Output.Clear(); return null; } },
                { "OutputString", a => { Output.AppendText(((string)a[0]).Replace("\r\n", "\n").Replace("\n", "\r\n")); return null; } } },
                typeof(EnvDTE.OutputWindowPane));
            object outputPanes = ComObject.Create(new Members {
                { "Item", a => panes.Contains(a[0]) ? pane : throw new ArgumentException("No pane " + a[0]) },
                { "Add", a => { panes.Add((string)a[0]); return pane; } } },
                typeof(EnvDTE.OutputWindowPanes));
            // Setting AutoHides is accepted and ignored in this stub, unlike Visual Studio, where
            // it changes whether the tool window auto-hides.
            object window = ComObject.Create(new Members {
                { "set_AutoHides", a => null },
                { "Activate", show },
                { "set_Visible", a => Output.Visible = (bool)a[0] } },
                typeof(EnvDTE.Window));
            object outputWindow = ComObject.Create(new Members { { "get_Parent", a => window }, { "get_OutputWindowPanes", a => outputPanes } },
                typeof(EnvDTE.OutputWindow));
            object toolWindows = ComObject.Create(new Members { { "get_OutputWindow", a => outputWindow } }, typeof(EnvDTE80.ToolWindows));
            object statusBar = ComObject.Create(new Members { { "get_Text", a => Status.Text }, { "set_Text", a => Status.Text = (string)a[0] } },
                typeof(EnvDTE.StatusBar));

            // 1-based column of the selection's start on its line
            object topPoint = ComObject.Create(new Members {
                { "get_DisplayColumn", a => selectionStart - LineStart(selectionStart) + 1 } },
                typeof(EnvDTE.VirtualPoint));
            object selection = ComObject.Create(new Members {
                { "get_Text", a => document.Substring(selectionStart, selectionLength) },
                { "get_IsEmpty", a => selectionLength == 0 },
                { "SelectAll", a => { Select(0, document.Length); return null; } },
                { "get_TopPoint", a => topPoint },
                { "Delete", a => { document = document.Remove(selectionStart, selectionLength); Select(selectionStart, 0); return null; } },
                { "Insert", a => { document = document.Insert(selectionStart, (string)a[0]); Select(selectionStart, ((string)a[0]).Length); return null; } } },
                typeof(EnvDTE.TextSelection));
            object textDocument = ComObject.Create(new Members { { "get_Selection", a => selection } }, typeof(EnvDTE.TextDocument));
            object activeDocument = ComObject.Create(new Members { { "Object", a => (string)a[0] == "TextDocument" ? textDocument : null } },
                typeof(EnvDTE.Document));
            return ComObject.Create(new Members {
                { "get_ActiveDocument", a => activeDocument },
                { "get_StatusBar", a => statusBar },
                { "get_ToolWindows", a => toolWindows } },
                typeof(EnvDTE.DTE), typeof(EnvDTE80.DTE2));
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new HostForm(args.Length > 0 ? File.ReadAllText(args[0]) : ""));
        }
    }
}

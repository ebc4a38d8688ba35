/*
 * Tests of the designer, most of them run against the one workspace that DesignerFixture starts
 * for the "Designer" collection, so what a test changes stays for the tests after it. The
 * pad-visibility and language tests put back what they change, while the config pads one test adds
 * stay in the workspace. Texts are looked up by id in the table the fixture copied at start, so
 * assertions follow whichever language was loaded then. The layout test starts PortalBuilder.exe
 * twice under mono as a separate process and closes its window through X11, as a window manager
 * would. Two tests build a WorkspaceLayout or a ConfigPadsTree in a form of their own.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CalriVio.Services;
using Microsoft.Win32;
using PortalBuilder.IDE;
using Xunit;

namespace Tests
{
    [Collection("Designer")]
    public class DesignerTests
    {
        private readonly DesignerFixture m_Designer;

        public DesignerTests(DesignerFixture designer)
        {
            m_Designer = designer;
        }

        private string Text(string id)
        {
            // A Hashtable gives null for an id it does not hold, so a missing text shows up as
            // null rather than as an exception.
            return (string)m_Designer.Texts[id];
        }

        private ToolStripMenuItem MainMenu(string id)
        {
            // Single throws when no top-level menu, or more than one, carries the text.
            return m_Designer.Workspace.MainForm.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == Text(id));
        }

        [Fact]
        public void StartOpensTheWindowWithPropertiesPadMenusToolbarAndStatusBar()
        {
            Form form = m_Designer.Workspace.MainForm;
            // A text equal to its own id would mean the ids were echoed back instead of texts
            // being loaded.
            Assert.NotEqual("STR_EDIT", Text("STR_EDIT"));
            string[] menus = form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
            // Filtering keeps the menus' order, so the four must appear in this order, though
            // other menus may sit between them.
            Assert.Equal(new[] { Text("STR_EDIT"), Text("STR_VIEW"), Text("STR_TOOLS_MENU"), Text("STR_HELP") },
                menus.Where(text => text == Text("STR_EDIT") || text == Text("STR_VIEW") || text == Text("STR_TOOLS_MENU") || text == Text("STR_HELP")));

            IPadContent pad = m_Designer.Workspace.GetPadContent("PropertyGridPad");
            Assert.True(m_Designer.Workspace.WorkspaceLayout.IsPadVisible(pad));
            Assert.Equal(Text("STR_PROPERTIES_PAD"), pad.Title);

            IToolBarService toolbars = (IToolBarService)ixraNorServices.Services.GetService(typeof(IToolBarService));
            // The standard toolbar is picked out as the only tool strip in the host with exactly
            // nine items.
            ToolStrip toolbar = toolbars.HostControl.Controls.OfType<ToolStrip>().Single(strip => strip.Items.Count == 9);
            // A null stands for the separator on both sides; every other item is matched by
            // tooltip, in order.
            Assert.Equal(new[] { "STR_OPEN", "STR_SAVE", "STR_SAVE_ALL", null, "STR_ELEMENT_CUT", "STR_ELEMENT_COPY", "STR_PASTE", "STR_UNDO", "STR_REDO" }.Select(id => id == null ? null : Text(id)),
                toolbar.Items.Cast<ToolStripItem>().Select(item => item is ToolStripSeparator ? null : item.ToolTipText));
            Assert.True(form.Contains(toolbar));

            // The status text is compared with a fixed English string, not one taken from Texts.
            Assert.Equal("Ready.", form.Controls.OfType<StatusStrip>().Single().Items[0].Text);
        }

        [Fact]
        public void ClosingWritesLayoutAndMementoAndTheNextStartReadsThemBack()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string layout = Path.Combine(dir, "Workspacelayout.config");
            // Both files are deleted first, so the first run has to create them; File.Delete does
            // nothing for a file that is not there.
            File.Delete(layout);
            File.Delete(Path.Combine(dir, "Memento.xml"));
            StartAndClose(dir);
            Assert.True(File.Exists(Path.Combine(dir, "Memento.xml")));

            XmlDocument document = new XmlDocument();
            document.Load(layout);
            // The user moved the pad to the left and widened the pads on the right before closing.
            ((XmlElement)document.SelectSingleNode("//*[@PersistString='PropertyGridPad']")).SetAttribute("DockState", "DockLeft");
            ((XmlElement)document.SelectSingleNode("//Area[@DockState='DockRight']")).SetAttribute("Width", "321");
            document.Save(layout);
            StartAndClose(dir);
            document.Load(layout);
            // The edited values survive only if the second start read them from the file and its
            // close wrote them again; a start that ignored the file would write its own state
            // back.
            Assert.Equal("DockLeft", ((XmlElement)document.SelectSingleNode("//*[@PersistString='PropertyGridPad']")).GetAttribute("DockState"));
            Assert.Equal("321", ((XmlElement)document.SelectSingleNode("//Area[@DockState='DockRight']")).GetAttribute("Width"));
        }

        private static void StartAndClose(string dir)
        {
            // Windows titled "Workspace" that are already open are excluded, so only the new
            // process's window is picked.
            var before = X11.Windows("Workspace");
            // The path is quoted so that a folder name with spaces stays one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "PortalBuilder.exe") + "\"");
            start.UseShellExecute = false;
            using (Process designer = Process.Start(start))
            {
                IntPtr window = IntPtr.Zero;
                // Polls every 100 ms, at most 600 times (about 60 seconds), and stops early once
                // the window appears or the process has exited.
                for (int i = 0; i < 600 && window == IntPtr.Zero && !designer.HasExited; i++)
                {
                    Thread.Sleep(100);
                    window = X11.Windows("Workspace").Except(before).FirstOrDefault();
                }
                Assert.NotEqual(IntPtr.Zero, window);
                X11.Close(window);
                // WaitForExit returns false after 60 seconds without an exit; a clean close must
                // also end with exit code 0.
                Assert.True(designer.WaitForExit(60000));
                Assert.Equal(0, designer.ExitCode);
            }
        }

        /// <summary>
        /// A layout in a window of its own, its pad shown before the window as at start: the
        /// splitter beside the pads is there and resizes them, and a pad hidden when the window
        /// closes is disposed with it.
        /// </summary>
        [Fact]
        public void SplitterBesideThePadsResizesThemAndAHiddenPadIsDisposedWithTheWindow()
        {
            IPadContent pad = new obleRix.PropertyGridPad.ucPropertyGridPad();
            Form padForm;
            using (Form window = new Form { Size = new Size(1000, 700) })
            {
                obleRix.Workspace.WorkspaceLayout layout = new obleRix.Workspace.WorkspaceLayout();
                window.Controls.Add(layout);
                layout.ShowPad(pad);
                window.Show();
                padForm = (Form)pad.Control.Parent;
                // The pad's form, its tab, the area's tabs and the area.
                Control area = padForm.Parent.Parent.Parent;
                // The area's parent is the dock panel, where the area's splitter is docked to the
                // same side as the area.
                Splitter splitter = area.Parent.Controls.OfType<Splitter>().Single(s => s.Dock == area.Dock);
                Assert.True(splitter.Visible);
                int width = area.Width;
                // Dragging from x 1 to x -39 moves the splitter 40 pixels to the left; the
                // expected width + 40 holds for an area docked on the right.
                PageDesignerTests.Mouse(splitter, "Down", MouseButtons.Left, 1, 50);
                PageDesignerTests.Mouse(splitter, "Move", MouseButtons.Left, -39, 50);
                PageDesignerTests.Mouse(splitter, "Up", MouseButtons.Left, -39, 50);
                Assert.Equal(width + 40, area.Width);

                // The hidden pad's form is no longer in any tab, so only the layout's ownership of
                // it can get it disposed when the window closes.
                layout.HidePad(pad);
                window.Close();
            }
            Assert.True(padForm.IsDisposed);
        }

        [Fact]
        public void ViewMenuHidesAndShowsThePad()
        {
            IPadContent pad = m_Designer.Workspace.GetPadContent("PropertyGridPad");
            ToolStripMenuItem view = MainMenu("STR_VIEW");
            // The pad's item in the View menu is found by the pad's name, not by a text id.
            ToolStripMenuItem item = view.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == pad.PadName);

            view.ShowDropDown();
            Assert.True(item.Checked);
            item.PerformClick();
            Assert.False(m_Designer.Workspace.WorkspaceLayout.IsPadVisible(pad));

            view.ShowDropDown();
            Assert.False(item.Checked);
            // The second click shows the pad again, leaving the shared workspace as the other
            // tests expect it.
            item.PerformClick();
            Assert.True(m_Designer.Workspace.WorkspaceLayout.IsPadVisible(pad));
        }

        [Fact]
        public void ConfigPadsTreeShowsTheWorkspacesSettingsPagesAndAFolderChoosesItsFirstPage()
        {
            CBaseConfigPad editor = new CBaseConfigPad("Editor", 1);
            m_Designer.Workspace.AddConfigPad("Config\\General\\Editor\\", editor);
            // Neither config pad is removed afterwards, so both stay in the shared workspace.
            m_Designer.Workspace.AddConfigPad("Config\\Top", new CBaseConfigPad("Top", 0));
            using (Form window = new Form())
            {
                ConfigPadsTree tree = new ConfigPadsTree();
                window.Controls.Add(tree);
                window.Show();
                tree.BuildConfigTree(m_Designer.Workspace.ConfigPads);
                // The pad registered under Config\General\Editor\ gives the top node
                // "Config\General\", and the one at Config\Top gives a node named "Top".
                Assert.Equal(new[] { "Config\\General\\", "Top" }, tree.Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Equal("Editor", ((ConfigPadNode)tree.Nodes[0].Nodes.Cast<TreeNode>().Single()).iConfigPad.Title);

                IConfigPad chosen = null;
                tree.SelectedConfigPadChanged += (sender, e) => chosen = tree.SelectedConfigPad;
                // Selecting the folder node must raise SelectedConfigPadChanged with the folder's
                // first page, the very editor object.
                tree.SelectedNode = tree.Nodes[0];
                Assert.Same(editor, chosen);
            }
        }

        [Fact]
        public void ToolsLanguageListsTheLanguagesAndTheChosenOneHoldsFromTheNextStart()
        {
            ToolStripMenuItem languages = MainMenu("STR_TOOLS_MENU").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == Text("STR_LANGUAGE"));
            Assert.Equal(new[] { "Македонски", "English" }, languages.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));

            string current = cydeNex.Language.Language.Name;
            // The stored language choice is kept, or null when there is none, so the finally block
            // can put it back.
            object chosen = Registry.GetValue(@"HKEY_CURRENT_USER\Software\ZalmeDor\CalriVio", "Language", null);
            try
            {
                // The first unchecked item is a language other than the one in use, so choosing it
                // is a real change.
                ToolStripMenuItem choice = languages.DropDownItems.OfType<ToolStripMenuItem>().First(i => !i.Checked);
                choice.PerformClick();
                Assert.Equal(new[] { choice }, languages.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Checked));

                // The next start: the workspace is made again and loads the chosen language.
                using (Form next = (Form)Activator.CreateInstance(m_Designer.Workspace.GetType()))
                {
                    Assert.Equal(choice.Text, cydeNex.Language.Language.DisplayName);
                    // The expected text of STR_EDIT depends on which of the two languages was
                    // chosen.
                    Assert.Equal(choice.Text == "English" ? "Edit" : "Уреди", cydeNex.Language.GetString("STR_EDIT"));
                }
            }
            finally
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\ZalmeDor\CalriVio\"))
                {
                    // When no value was stored before, it is deleted again, and DeleteValue with
                    // false does not throw if it is already gone.
                    if (chosen == null)
                        key.DeleteValue("Language", false);
                    else
                        key.SetValue("Language", chosen);
                }
                // The language in use before the test is loaded again by its recorded name.
                cydeNex.Language.Load(current);
            }
        }
    }
}

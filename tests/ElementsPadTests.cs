/*
 * Drives the Elements pad of the shared workspace as a user would, against the library the
 * designer uses. Context menus are opened by calling the tree's protected OnNodeMouseClick and
 * then found among the tool strips that ToolStripManager tracks. Label edits are typed into the
 * tree's private edit box, drops are made through OnDragDrop, and a timer answers each modal
 * window a step opens. The constructor records the root's children, and Dispose deletes every root
 * node added since then, so folders and elements a test makes inside a new folder go with that
 * folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalriVio.Elements;
using CalriVio.Model;
using CalriVio.Page;
using CalriVio.Services;
using PortalBuilder.IDE;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Elements pad of the designer started by the fixture, on the library the designer uses
    /// (the code names no other place for it): what a test adds at the root goes again at its end.
    /// </summary>
    [Collection("Designer")]
    public class ElementsPadTests : IDisposable
    {
        private readonly DesignerFixture m_Designer;
        private readonly IElementsPad m_Pad;
        private readonly CustomTreeView m_Tree;
        private readonly CustomTreeNode m_Root;
        private readonly ILibraryService m_Library;
        /// <summary>
        /// xUnit makes a new instance for each test, so this snapshot is taken just before each
        /// test and compared in its Dispose.
        /// </summary>
        private readonly List<CustomTreeNode> m_Before;

        public ElementsPadTests(DesignerFixture designer)
        {
            m_Designer = designer;
            m_Pad = (IElementsPad)designer.Workspace.GetPadContent("ElementsPad");
            designer.Workspace.WorkspaceLayout.ActivatePad(m_Pad);
            m_Tree = m_Pad.Control.Controls.OfType<CustomTreeView>().Single();
            m_Root = (CustomTreeNode)m_Tree.Nodes[0];
            m_Library = (ILibraryService)ixraNorServices.Services.GetService(typeof(ILibraryService));
            m_Before = m_Root.Nodes.Cast<CustomTreeNode>().ToList();
        }

        public void Dispose()
        {
            // The new nodes are copied to an array first, because each deletion changes the root's
            // node collection.
            foreach (CustomTreeNode node in m_Root.Nodes.Cast<CustomTreeNode>().Except(m_Before).ToArray())
            {
                if (node.IsVurtualDirectory)
                    m_Pad.DeleteVirtualDir(node);
                else
                    m_Pad.DeleteElement(node);
            }
        }

        private string Text(string id)
        {
            return (string)m_Designer.Texts[id];
        }

        private static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            // Single throws when no menu item, or more than one, carries the text, so a wrong text
            // fails at once.
            return items.OfType<ToolStripMenuItem>().Single(item => item.Text == text);
        }

        /// <summary>Right-clicks the node and clicks the item of the menu shown.</summary>
        private void Click(TreeNode node, params string[] texts)
        {
            MethodInfo click = typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
            // A right click at the node's top-left corner is what makes the pad show its context
            // menu.
            click.Invoke(m_Tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, node.Bounds.X, node.Bounds.Y) });
            // The menu service shows the menu it builds without keeping it: it is found among the
            // tool strips the toolkit knows.
            IList<WeakReference> strips = (IList<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The list holds weak references, and OfType drops the null targets of collected
            // strips; exactly one visible context menu must be found.
            ContextMenuStrip menu = strips.Select(strip => strip.Target).OfType<ContextMenuStrip>().Single(strip => strip.Visible);
            try
            {
                ToolStripItemCollection items = menu.Items;
                // Every text but the last opens a submenu, and the last item is clicked:
                // Click(folder, add-element text, clock text + "...") opens the add-element
                // submenu and clicks the clock item.
                for (int i = 0; i < texts.Length - 1; i++)
                    items = Item(items, texts[i]).DropDownItems;
                Item(items, texts[texts.Length - 1]).PerformClick();
            }
            finally
            {
                // The menu is closed and disposed even when an item is not found, so the next
                // Click still finds only one visible context menu.
                menu.Close();
                menu.Dispose();
            }
        }

        private CustomTreeNode Node(TreeNode parent, string text)
        {
            return parent.Nodes.Cast<CustomTreeNode>().Single(node => node.Text == text);
        }

        private static CInfoElementDescriptor Descriptor(TreeNode node)
        {
            return (CInfoElementDescriptor)node.Tag;
        }

        private CustomTreeNode New(string kind)
        {
            List<CustomTreeNode> before = m_Root.Nodes.Cast<CustomTreeNode>().ToList();
            // Main menu items for making an element carry the kind's text followed by "...".
            Item(Item(m_Designer.Workspace.MainForm.MainMenuStrip.Items, Text("STR_ELEMENTS")).DropDownItems, Text(kind) + "...").PerformClick();
            // Single also checks that the click added exactly one node at the root.
            return m_Root.Nodes.Cast<CustomTreeNode>().Except(before).Single();
        }

        private CustomTreeNode NewFolder(CustomTreeNode parent)
        {
            List<CustomTreeNode> before = parent.Nodes.Cast<CustomTreeNode>().ToList();
            Click(parent, Text("STR_ADD_DIR"));
            return parent.Nodes.Cast<CustomTreeNode>().Except(before).Single();
        }

        /// <summary>
        /// Runs the action while a hand at the screen answers each window that it opens.
        /// </summary>
        private static void Answering(Func<Form, bool> answer, Action action)
        {
            // A Windows Forms timer ticks on the UI thread, so it keeps firing while a modal
            // dialog runs its own message loop inside the action; disposing it at the end stops
            // it.
            using (Timer hand = new Timer())
            {
                hand.Interval = 50;
                hand.Tick += delegate
                {
                    // The open forms are copied first because closing one changes
                    // Application.OpenForms; returning false leaves a window open for the answer
                    // to close itself.
                    foreach (Form window in Application.OpenForms.Cast<Form>().Where(form => form.Visible && form.Modal).ToArray())
                        if (answer(window))
                            window.Close();
                };
                hand.Start();
                action();
            }
        }

        /// <summary>The user types the name into the label being edited and presses Enter.</summary>
        private void Type(TreeNode node, string name)
        {
            // The label edit must already have begun, started by the rename item just clicked.
            Assert.True(node.IsEditing);
            TextBox box = (TextBox)typeof(TreeView).GetField("edit_text_box", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_Tree);
            box.Text = name;
            // EndEdit(false) commits the edit rather than cancelling it, as Enter does.
            node.EndEdit(false);
        }

        [Fact]
        public void LibraryFoldersAndElementsOfEachKindAreMadeRenamedAndDeletedThroughThePad()
        {
            Click(m_Root, Text("STR_ADD_DIR"));
            CustomTreeNode folder = m_Root.Nodes.Cast<CustomTreeNode>().Except(m_Before).Single();
            Click(folder, Text("STR_RENAME_DIR"));
            Type(folder, "Pad test folder");
            Assert.Equal("Pad test folder", folder.Text);

            // The elements' menu makes one of each kind at the root, a folder's menu one in it.
            ToolStripMenuItem elements = Item(m_Designer.Workspace.MainForm.MainMenuStrip.Items, Text("STR_ELEMENTS"));
            // The elements menu offers eight kinds, and clicking each one makes one element at the
            // root.
            Assert.Equal(8, elements.DropDownItems.Count);
            foreach (ToolStripMenuItem kind in elements.DropDownItems)
                kind.PerformClick();
            Click(folder, Text("STR_ADD_ELEMENT"), Text("STR_ELEMENT_CLOCK") + "...");

            // Only new elements at the root are counted, so the clock made inside the folder is
            // left out of the eight.
            List<CustomTreeNode> made = m_Root.Nodes.Cast<CustomTreeNode>().Except(m_Before).Where(node => !node.IsVurtualDirectory).ToList();
            Assert.Equal(new[] { "ucClock", "ucImage", "ucInfoSequence", "ucRSS", "ucSlideShow", "ucText", "ucVideo", "ucWebPage" },
                made.Select(node => Descriptor(node).Type).OrderBy(type => type));
            foreach (CustomTreeNode node in made)
                Assert.Equal(Descriptor(node).Type, m_Library.GetElement(Descriptor(node).FileName).Type);
            CustomTreeNode clock = folder.Nodes.Cast<CustomTreeNode>().Single();
            // The element file saved for the clock records the folder's GUID as its VirtualDirID.
            Assert.Equal(folder.GUID, ((IInfoBaseModel)CInfoBaseModel.Load(Descriptor(clock).FileName)).VirtualDirID);

            Click(clock, Text("STR_ELEMENT_RENAME"));
            Type(clock, "Pad test clock");
            Assert.Equal("Pad test clock", clock.Text);
            string file = Descriptor(clock).FileName;
            // The expected path is built from the file's own grandparent, so this checks that both
            // the file and the folder holding it were renamed after the element.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(file)), "Pad test clock", "Pad test clock.isel"), file);
            Assert.Equal("Pad test clock", m_Library.GetElement(file).ModelName);

            Click(made[0], Text("STR_ELEMENT_DELETE"));
            Assert.False(File.Exists(Descriptor(made[0]).FileName));
            // A node taken out of its tree has a null TreeView, which shows the deleted element is
            // gone from the pad.
            Assert.Null(made[0].TreeView);

            Click(folder, Text("STR_DELETE_DIR"));
            // Deleting the folder also deletes the element file inside it.
            Assert.False(File.Exists(file));
            Assert.DoesNotContain(folder, m_Root.Nodes.Cast<TreeNode>());
        }

        [Fact]
        public void AnOpenedElementIsEditedInItsSettingsDialogAndKeptInTheLibrary()
        {
            CustomTreeNode clock = New("STR_ELEMENT_CLOCK");
            bool shown = false;
            Answering(window =>
            {
                PropertyGrid grid = window.Controls.OfType<PropertyGrid>().Single();
                // The dialog counts as shown only when it is the element settings form editing
                // this clock.
                shown = window is frmElementConfig && ((ucClock)grid.SelectedObject).ModelName == clock.Text;
                // The property is set through its descriptor, the way the property grid sets it.
                TypeDescriptor.GetProperties(grid.SelectedObject)["ShowDate"].SetValue(grid.SelectedObject, false);
                window.Controls.OfType<Panel>().SelectMany(panel => panel.Controls.OfType<CalriVio.IDEControls.ucOKButton>()).Single().PerformClick();
                // The OK button closes the dialog itself, so the answer returns false.
                return false;
            }, () => Click(clock, Text("STR_ELEMENT_OPEN")));

            Assert.True(shown);
            using (ucClock kept = (ucClock)m_Library.GetElement(Descriptor(clock).FileName))
            {
                Assert.False(kept.ShowDate);
                // ShowTime is still true, so settings that were not touched keep their values.
                Assert.True(kept.ShowTime);
            }
        }

        [Fact]
        public void ANameAlreadyInUseIsRefusedWithAWarning()
        {
            CustomTreeNode first = New("STR_ELEMENT_TEXT"), second = New("STR_ELEMENT_TEXT");
            CustomTreeNode folder = NewFolder(m_Root), other = NewFolder(m_Root);
            // The second element's file, its name and the other folder's name are kept, so the
            // refused renames can be checked against them.
            string file = Descriptor(second).FileName, name = second.Text, folderName = other.Text;
            List<string> warnings = new List<string>();
            Answering(window =>
            {
                warnings.Add(window.Text);
                // Each warning is recorded by its title and closed, which lets the refused edit
                // end.
                return true;
            }, () =>
            {
                Click(second, Text("STR_ELEMENT_RENAME"));
                Type(second, first.Text);
                Click(other, Text("STR_RENAME_DIR"));
                Type(other, folder.Text);
            });

            // Each of the two refused renames, one for an element and one for a folder, must raise
            // exactly one warning.
            Assert.Equal(new[] { Text("STR_CALRIVIO_WARNING"), Text("STR_CALRIVIO_WARNING") }, warnings);
            Assert.Equal(name, second.Text);
            Assert.Equal(name, m_Library.GetElement(file).ModelName);
            Assert.Equal(folderName, other.Text);
            // The library is asked with the first name upper-cased and must still know it.
            Assert.True(m_Library.ElementNameExists(first.Text.ToUpperInvariant()));
        }

        [Fact]
        public void FoldersWithTheirSubfoldersAndElementsAreThereAfterARestartAndGoWithTheFolder()
        {
            CustomTreeNode folder = NewFolder(m_Root);
            CustomTreeNode subfolder = NewFolder(folder);
            Click(subfolder, Text("STR_ADD_ELEMENT"), Text("STR_ELEMENT_TEXT") + "...");
            string file = Descriptor(subfolder.Nodes[0]).FileName;

            // The next start reads the library from its folder again.
            LibraryService restarted = new LibraryService();
            // SuppressFinalize keeps the finalizer of this extra instance from running when it is
            // collected.
            GC.SuppressFinalize(restarted);
            // The folder is found again by its GUID, not by its name.
            CustomTreeNode folderAgain = restarted.GetElementsVirtualDirs().Nodes.Cast<CustomTreeNode>().Single(node => node.GUID == folder.GUID);
            CustomTreeNode subfolderAgain = (CustomTreeNode)folderAgain.Nodes.Cast<CustomTreeNode>().Single();
            Assert.Equal(new[] { folder.Text, subfolder.Text }, new[] { folderAgain.Text, subfolderAgain.Text });
            Assert.True(subfolderAgain.IsVurtualDirectory);
            Assert.Equal(subfolder.GUID, subfolderAgain.GUID);
            // The element the second service reads back still points to the subfolder by its GUID.
            Assert.Equal(subfolder.GUID, restarted.GetElements().Single(element => element.FileName == file).VirtualDirID);

            Click(folder, Text("STR_DELETE_DIR"));
            // Deleting the top folder also deletes the element file two levels down.
            Assert.False(File.Exists(file));
        }

        /// <summary>Drops the node at the point of the target control, as the mouse does.</summary>
        private static void Drop(TreeNode node, Control target, Point at)
        {
            // DragEventArgs carries screen coordinates, so the point given relative to the target
            // is converted first.
            at = target.PointToScreen(at);
            MethodInfo drop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic);
            drop.Invoke(target, new object[] { new DragEventArgs(new DataObject(node), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
        }

        private void Drop(TreeNode node, TreeNode target)
        {
            // A point 2 pixels inside the target node's top-left corner lands on that node.
            Drop(node, m_Tree, new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
        }

        [Fact]
        public void AnElementDraggedIntoAFolderStaysThereAndAFolderDroppedOntoItselfStaysPut()
        {
            CustomTreeNode folder = NewFolder(m_Root);
            CustomTreeNode text = New("STR_ELEMENT_TEXT");
            Drop(text, folder);
            Assert.Same(folder, text.Parent);
            Assert.Equal(folder.GUID, ((IInfoBaseModel)CInfoBaseModel.Load(Descriptor(text).FileName)).VirtualDirID);

            Drop(folder, folder);
            // A folder dropped onto itself keeps its place at the root.
            Assert.Same(m_Root, folder.Parent);
        }

        [Fact]
        public void AnElementIsInsertedIntoTheOpenPageByInsertAndByDraggingItOntoThePage()
        {
            IPageDesigner designer = (IPageDesigner)oXModelDesignerFactory.Factory.Create("ucPage");
            designer.NewPage();
            m_Designer.Workspace.ShowWindowContent(designer);
            try
            {
                ucPage page = (ucPage)designer.Model;
                CustomTreeNode text = New("STR_ELEMENT_TEXT");
                Click(text, Text("STR_ELEMENT_INSERT"));
                // The same element is placed on the page twice: once by the menu and once by a
                // drop at (150, 90).
                Drop(text, page, new Point(150, 90));

                // The element inserted through the menu is expected at (10, 10), the dropped one
                // at the drop point.
                Assert.Equal(new[] { new Point(10, 10), new Point(150, 90) }, page.Elements.Select(element => element.ModelPosition).OrderBy(point => point.X));
                Assert.All(page.Elements, element => Assert.Equal(text.Text, element.ModelName));
                Assert.All(page.Elements, element => Assert.Same(page, element.LayoutControl.Parent));
            }
            finally
            {
                // The page is marked unchanged and its window is closed even when an assertion
                // fails, so later tests find no page left open.
                designer.IsDirty = false;
                designer.WorkspaceWindow.CloseWindow(false);
            }
        }
    }
}

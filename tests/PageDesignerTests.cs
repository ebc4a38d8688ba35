/*
 * UI tests that drive a running page designer through its real toolbar, menus, context menus,
 * dialogs, property grid and mouse and key handlers. They check the page model, its controls and
 * the files on disk. xUnit passes in a DesignerFixture that supplies the workspace and the text
 * table. The tests open pages with NewPage, and Dispose closes the last one unsaved. Modal dialogs
 * are answered by a WinForms timer started before the click that opens them, and protected input
 * handlers are called by reflection. Texts are looked up by id, so the assertions hold in
 * whichever language is loaded.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalriVio.Elements;
using CalriVio.Elements.Factory;
using CalriVio.Model;
using CalriVio.Page;
using CalriVio.Services;
using PortalBuilder.Base;
using PortalBuilder.Base.Factory;
using PortalBuilder.IDE;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the Designer collection with the other tests, so no two of them touch the workspace
    /// at the same time.
    /// </summary>
    [Collection("Designer")]
    public class PageDesignerTests : IDisposable
    {
        private readonly DesignerFixture m_Designer;
        /// <summary>
        /// The page last opened or activated by a test, which Dispose closes.
        /// </summary>
        private IPageDesigner m_Page;

        public PageDesignerTests(DesignerFixture designer)
        {
            m_Designer = designer;
        }

        /// <summary>The page of a test is closed without being saved.</summary>
        public void Dispose()
        {
            // A page the test already closed has no window left, so there is nothing to do.
            if (m_Page != null && m_Page.WorkspaceWindow != null)
            {
                // Clearing IsDirty first keeps the close from asking to save. That question would
                // otherwise block on a dialog nobody answers.
                m_Page.IsDirty = false;
                m_Page.WorkspaceWindow.CloseWindow(false);
            }
        }

        /// <summary>
        /// Toolbar tips and menu labels are matched through the fixture's text table, not through
        /// literal strings.
        /// </summary>
        private string Text(string id)
        {
            return (string)m_Designer.Texts[id];
        }

        /// <summary>A new page shown in the designer, as the one it starts with.</summary>
        private IPageDesigner NewPage()
        {
            // The designer is created by type name, and NewPage gives it an empty page model.
            m_Page = (IPageDesigner)oXModelDesignerFactory.Factory.Create("ucPage");
            m_Page.NewPage();
            m_Designer.Workspace.ShowWindowContent(m_Page);
            // Pumps pending messages so the new window is active before the check that follows.
            Application.DoEvents();
            Assert.Same(m_Page, m_Designer.Workspace.ActivWindow.WindowContent);
            return m_Page;
        }

        private static IInfoElement Make(string type)
        {
            return oXFactory<IInfoElement, CInfoElementBuilder>.Factory.Create(type);
        }

        /// <summary>An image element showing pic.png of its library folder's Data.</summary>
        private static IInfoImage Picture()
        {
            // Each picture gets its own library folder, so elements never share a picture file.
            string library = Dirs.New();
            Directory.CreateDirectory(Path.Combine(library, "Data"));
            using (Bitmap bitmap = new Bitmap(40, 30))
                bitmap.Save(Path.Combine(library, "Data", "pic.png"));
            IInfoImage image = (IInfoImage)Make("ucImage");
            image.ModelDirectory = library;
            // ImagePath holds only the file name; the folder comes from ModelDirectory plus Data,
            // as the later file checks assume.
            image.ImagePath = "pic.png";
            return image;
        }

        private static ucPage Page(IPageDesigner designer)
        {
            // The designer's model is the page control itself, which gives access to its elements
            // and child controls.
            return (ucPage)designer.Model;
        }

        private ToolStripItem Button(string id)
        {
            IToolBarService toolbars = (IToolBarService)ixraNorServices.Services.GetService(typeof(IToolBarService));
            // Searches every tool strip on the host control. Single fails the test when no item or
            // more than one item has the tooltip.
            return toolbars.HostControl.Controls.OfType<ToolStrip>().SelectMany(strip => strip.Items.Cast<ToolStripItem>()).Single(item => item.ToolTipText == Text(id));
        }

        /// <summary>An entry of a main menu, enabled or not as its menu opens.</summary>
        private ToolStripItem Menu(string menu, string id)
        {
            // The top-level menu is matched by its translated label. Opening and closing its
            // drop-down refreshes the entries before one is picked.
            ToolStripMenuItem parent = m_Designer.Workspace.MainForm.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == Text(menu));
            parent.ShowDropDown();
            ToolStripItem entry = parent.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == Text(id));
            parent.HideDropDown();
            return entry;
        }

        /// <summary>An entry of a context menu built for its owner and opened, as a right click does.</summary>
        private static ToolStripItem ContextMenu(string path, object owner, string text)
        {
            IMenuService menus = (IMenuService)ixraNorServices.Services.GetService(typeof(IMenuService));
            // Showing the menu and closing it again runs the popup, which updates Enabled. The
            // items stay in the strip after Close.
            ContextMenuStrip menu = menus.BuildContexMenu(path, owner);
            menu.Show(Point.Empty);
            menu.Close();
            return menu.Items.Cast<ToolStripItem>().Single(item => item.Text == text);
        }

        /// <summary>
        /// The user answering the next dialog titled title: a file name typed, if any, then the
        /// button pressed.
        /// </summary>
        private static IDisposable Answer(string title, string button, string fileName = null)
        {
            // A WinForms timer ticks on the UI thread, so it keeps running inside the message loop
            // of a modal dialog opened by the click that follows.
            Timer hand = new Timer();
            hand.Interval = 50;
            hand.Tick += delegate
            {
                // LastOrDefault takes the most recently opened visible form that carries the
                // title.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Visible && form.Text == title);
                if (dialog == null)
                    return;
                // The timer is stopped before acting, so each timer answers only one dialog.
                hand.Stop();
                if (fileName != null)
                    dialog.Controls.OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            };
            hand.Start();
            // Returning the timer as IDisposable lets a using block stop and free it, including
            // when the dialog never appeared.
            return hand;
        }

        /// <summary>A click on an entry, which the user can make only while it is enabled.</summary>
        private static void Click(ToolStripItem item)
        {
            // The item's text becomes the failure message, which shows which entry was disabled.
            Assert.True(item.Enabled, item.Text);
            item.PerformClick();
        }

        internal static void Mouse(Control control, string what, MouseButtons button, int x, int y)
        {
            // Calls Control's protected OnMouse handler whose name ends in what (Down, Move, Up or
            // Click) with one press at x,y. The handlers run as they do for real input.
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        private static void Key(Control control, Keys key)
        {
            // Only OnKeyUp is raised, so these tests reach only handlers that react to a key being
            // released.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        [Fact]
        public void NewPageIsMarkedWhileChangedSavedAskedForOnCloseAndOpenedFromTheToolbar()
        {
            IPageDesigner start = m_Designer.Workspace.WindowContents.OfType<IPageDesigner>().First();
            // The workspace starts out with a new-page designer titled by STR_NEW_PAGE.
            Assert.Equal(Text("STR_NEW_PAGE"), start.WorkspaceWindow.Title);

            IPageDesigner designer = NewPage();
            bool titled = false, closing = false;
            designer.WorkspaceWindow.TitleChanged += delegate { titled = true; };
            designer.WorkspaceWindow.WindowClosing += delegate { closing = true; };
            // Inserting an element marks the page changed, which appends "*" to the title and
            // raises TitleChanged.
            designer.InsertElement(Picture());
            Assert.Equal(Text("STR_NEW_PAGE") + "*", designer.WorkspaceWindow.Title);
            Assert.True(titled);
            string file = Path.Combine(Dirs.New(), "Promo.ispg");
            // The answer timer starts before the click, because Save on a page with no file opens
            // the Save As dialog modally.
            using (Answer("Save As", "Save", file))
                Click(Button("STR_SAVE"));
            Assert.True(File.Exists(file));
            // The page saved into its folder takes its elements' files into the Data beside it.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(file), "Data", "pic.png")));
            // After saving, the star is gone and Save stays disabled until the next change.
            Assert.Equal(Text("STR_NEW_PAGE"), designer.WorkspaceWindow.Title);
            Assert.False(Button("STR_SAVE").Enabled);

            designer.InsertElement(Make("ucClock"));
            // The page now has a file, so Save All saves it without a dialog.
            Click(Button("STR_SAVE_ALL"));
            Assert.False(designer.IsDirty);

            // Changed again, closed and not saved.
            designer.InsertElement(Make("ucText"));
            // Answering No to the warning closes the window and discards the text added since the
            // last save.
            using (Answer(Text("STR_CALRIVIO_WARNING"), "No"))
                designer.WorkspaceWindow.CloseWindow(false);
            Assert.True(closing);
            Assert.DoesNotContain(designer, m_Designer.Workspace.WindowContents.Cast<IWindowContent>());

            using (Answer("Open", "Open", file))
                Click(Button("STR_OPEN"));
            // The opened page becomes the active window and the one Dispose will close.
            m_Page = (IPageDesigner)m_Designer.Workspace.ActivWindow.WindowContent;
            Assert.Equal(file, m_Page.Model.ModelFileName);
            // Only the image and the clock were saved. The text added later was discarded by the
            // No answer.
            Assert.Equal(new[] { "ucImage", "ucClock" }, Page(m_Page).Elements.Select(e => e.Type));
            Assert.Same(Page(m_Page), Page(m_Page).Elements.First().LayoutControl.Parent);
            // Loaded elements take the file's folder as ModelDirectory, which is where
            // Data/pic.png was copied.
            Assert.Equal(Path.GetDirectoryName(file), Page(m_Page).Elements.First().ModelDirectory);
            Assert.False(m_Page.IsDirty);
        }

        [Fact]
        public void OpeningAFileThatIsNoPageShowsTheErrorAndOpensNoTab()
        {
            IPageDesigner designer = NewPage();
            string file = Path.Combine(Dirs.New(), "bad.ispg");
            File.WriteAllText(file, "not a page");
            // The window count is kept so the test can show that the failed open added no tab.
            int windows = m_Designer.Workspace.WindowContents.Count;
            // Two timers answer two dialogs in turn: first the Open dialog, then the error box
            // raised by the bad file.
            using (Answer("Open", "Open", file))
            using (Answer(Text("STR_CALRIVIO_ERROR"), "OK"))
                Click(Button("STR_OPEN"));
            Assert.Equal(windows, m_Designer.Workspace.WindowContents.Count);
            // The page that was open before stays active and is not disposed.
            Assert.Same(designer, m_Designer.Workspace.ActivWindow.WindowContent);
            Assert.False(Page(designer).IsDisposed);
        }

        [Fact]
        public void ElementsAreMovedOrderedCutCopiedPastedDeletedAndUndoneFromTheEditMenuAndToolbar()
        {
            IPageDesigner designer = NewPage();
            ucPage page = Page(designer);
            IInfoElement text = Make("ucText"), clock = Make("ucClock");
            text.ModelPosition = new Point(10, 10);
            clock.ModelPosition = new Point(200, 100);
            designer.InsertElement(text);
            designer.InsertElement(clock);

            // The first of the page's elements is the one in front, as the player shows them.
            Click(ContextMenu("CalriVio\\Elements\\ContextMenu\\Elements\\", text, Text("STR_SEND_TO_BACK")));
            Assert.Equal(new[] { clock, text }, page.Elements);
            Assert.Equal(1, page.Controls.GetChildIndex(text.LayoutControl));
            Click(ContextMenu("CalriVio\\Elements\\ContextMenu\\Elements\\", text, Text("STR_BRING_TO_FRONT")));
            Assert.Equal(new[] { text, clock }, page.Elements);
            Assert.Equal(0, page.Controls.GetChildIndex(text.LayoutControl));

            // The clock dragged by the mouse, then put back by Undo and moved again by Redo.
            Control face = clock.LayoutControl;
            // The press is at (5,5) and the drag ends at (25,15), an offset of (20,10). The clock
            // therefore moves from (200,100) to (220,110).
            Mouse(face, "Down", MouseButtons.Left, 5, 5);
            Mouse(face, "Move", MouseButtons.Left, 25, 15);
            Mouse(face, "Up", MouseButtons.Left, 25, 15);
            // Pressing on an element also selects it.
            Assert.Same(clock, designer.SelectedElement);
            Assert.Equal(new Point(220, 110), clock.ModelPosition);
            // Undo from the Edit menu and Redo from the toolbar act on the same history.
            Click(Menu("STR_EDIT", "STR_UNDO"));
            Assert.Equal(new Point(200, 100), clock.ModelPosition);
            Click(Button("STR_REDO"));
            Assert.Equal(new Point(220, 110), clock.ModelPosition);

            Click(Menu("STR_EDIT", "STR_ELEMENT_COPY"));
            // Paste appends a third element of the same type under a new name, placed on the same
            // page.
            Click(Menu("STR_EDIT", "STR_PASTE"));
            Assert.Equal(3, page.Elements.Count);
            IInfoElement pasted = page.Elements.Last();
            Assert.Equal("ucClock", pasted.Type);
            Assert.NotEqual(clock.ModelName, pasted.ModelName);
            Assert.Same(page, pasted.LayoutControl.Parent);

            // Cut from the toolbar, the Delete key on the other one, Delete from the Edit menu.
            designer.SelectedElement = pasted;
            // Cut removes the pasted copy and leaves the original two in their order.
            Click(Button("STR_ELEMENT_CUT"));
            Assert.Equal(new[] { text, clock }, page.Elements);
            designer.SelectedElement = text;
            Key(text.LayoutControl, Keys.Delete);
            Assert.Equal(new[] { clock }, page.Elements);
            designer.SelectedElement = clock;
            Click(Menu("STR_EDIT", "STR_DELETE"));
            Assert.Empty(page.Elements);
            // A deleted element's control is taken off the page but kept, so Undo can put the same
            // control back.
            Assert.Null(text.LayoutControl.Parent);

            Click(Button("STR_UNDO"));
            Click(Button("STR_UNDO"));
            // The check sorts by type, so it holds whichever order Undo restores clock and text
            // in.
            Assert.Equal(new[] { clock, text }, page.Elements.OrderBy(e => e.Type == "ucText"));
            Assert.Same(page, text.LayoutControl.Parent);
            // The page stays dirty after the undos, since it differs from its saved state.
            Assert.True(designer.IsDirty);

            // An element brought back is selected and deleted again as before.
            Mouse(text.LayoutControl, "Down", MouseButtons.Left, 5, 5);
            // Selecting the text with the mouse clears the clock's selection.
            Assert.False(clock.IsElementSelected());
            Key(text.LayoutControl, Keys.Delete);
            Assert.Equal(new[] { clock }, page.Elements);
        }

        [Fact]
        public void UndoAndRedoBringBackTheLiveElementWithItsPictureAndPasteCopiesThePictureToTheOtherPage()
        {
            // The designer page is opened last, so it is the active one. The other page is the
            // paste target, which Dispose does not close.
            IPageDesigner other = NewPage(), designer = NewPage();
            ucPage page = Page(designer);
            IInfoImage image = Picture();
            designer.InsertElement(image);
            designer.Undo();
            // Undo and Redo of the insertion must bring back the same live control, not a disposed
            // one.
            designer.Redo();
            Assert.False(image.LayoutControl.IsDisposed);
            Assert.Same(page, image.LayoutControl.Parent);

            designer.SelectedElement = image;
            designer.Delete();
            designer.Undo();
            // Deleting the element and undoing the delete leaves its picture in the page's Data
            // folder.
            Assert.True(File.Exists(Path.Combine(page.ModelDirectory, "Data", image.ImagePath)));

            designer.SelectedElement = image;
            designer.Copy();
            // Pasting through the other page's context menu, with that page as owner, targets it
            // and not the active page.
            Click(ContextMenu("CalriVio\\Page\\ContextMenu\\", Page(other), Text("STR_PASTE")));
            IInfoImage pasted = (IInfoImage)Page(other).Elements.Single();
            // The pasted image's file is expected in the other page's own Data folder.
            Assert.True(File.Exists(Path.Combine(Page(other).ModelDirectory, "Data", pasted.ImagePath)));
            // This page is not m_Page, so the test closes it here without saving.
            other.IsDirty = false;
            other.WorkspaceWindow.CloseWindow(false);
        }

        private PropertyGrid Grid()
        {
            // Finds the properties pad by name and the one PropertyGrid inside it.
            return ((Control)m_Designer.Workspace.GetPadContent("PropertyGridPad")).Controls.OfType<PropertyGrid>().Single();
        }

        /// <summary>A value typed into the grid's row labelled label.</summary>
        private static void Edit(PropertyGrid grid, string label, object value)
        {
            // Climbs from the selected row to the root, so rows in every category can be searched.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            GridItem item = Find(root, label);
            object[] args = { value, null };
            // SetValue is called through reflection, and it must return true. Its second, out
            // argument carries the error text used as the failure message.
            Assert.True((bool)item.GetType().GetMethod("SetValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(item, args), (string)args[1]);
        }

        private static GridItem Find(GridItem item, string label)
        {
            // Searches depth first and returns the first row with the label, or null when there is
            // none.
            if (item.Label == label)
                return item;
            return item.GridItems.Cast<GridItem>().Select(child => Find(child, label)).FirstOrDefault(found => found != null);
        }

        [Fact]
        public void PropertiesPadEditsThePageAndTheSelectedElement()
        {
            IPageDesigner designer = NewPage();
            ucPage page = Page(designer);
            PropertyGrid grid = Grid();
            // With nothing selected, the grid shows the page.
            Assert.Same(page, grid.SelectedObject);
            Edit(grid, "Name", "Promo");
            // Renaming marks the page changed, so the title becomes the new name with a star.
            Assert.Equal("Promo*", designer.WorkspaceWindow.Title);
            Edit(grid, "Size", new Size(800, 600));
            Edit(grid, "Background Color 1", Color.Red);
            Edit(grid, "Background Color Gradient", GradientModeEnum.Vertical);
            DateTime end = new DateTime(2030, 1, 2, 3, 4, 5);
            Edit(grid, "End Time", end);
            Edit(grid, "Zoom", 50.0);
            Assert.Equal(new Size(800, 600), page.PageSize);
            Assert.Equal(Color.Red, page.BackgroundColor1);
            Assert.Equal(GradientModeEnum.Vertical, page.BackGradient);
            Assert.Equal(end, page.EndTime);
            // At zoom 50 the shown control is half the page size, so 800 by 600 becomes 400 by
            // 300.
            Assert.Equal(new Size(400, 300), page.Size);
            // The gradient spans the page as it is now shown.
            System.Drawing.Drawing2D.LinearGradientBrush back = (System.Drawing.Drawing2D.LinearGradientBrush)typeof(ucPage)
                .GetField("m_BackBrush", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            Assert.Equal(new SizeF(400, 300), back.Rectangle.Size);

            IInfoElement text = Make("ucText");
            designer.InsertElement(text);
            // Pressing on the text selects it, and the grid switches to the text.
            Mouse(text.LayoutControl, "Down", MouseButtons.Left, 5, 5);
            Assert.Same(text, grid.SelectedObject);
            Edit(grid, "Background Color 1", Color.Blue);
            Assert.Equal(Color.Blue, text.BackgroundColor1);

            // A click on the page itself, inside its 400 by 300 shown area, brings the page back
            // into the grid.
            Mouse(page, "Click", MouseButtons.Left, 390, 290);
            Assert.Same(page, grid.SelectedObject);
        }

        [Fact]
        public void PreviewShowsThePageFullScreenFromItsContextMenuAndToolsAndEscReturns()
        {
            IPageDesigner designer = NewPage();
            ucPage page = Page(designer);
            // Zoom 50 is set so the test can check that the preview shows 100 and that leaving it
            // restores 50.
            designer.SetZoom(50);
            // The page's normal parent is kept to check that the page returns to it.
            Control host = page.Parent;
            // The same checks run for the page's context-menu entry and for the Tools menu entry.
            foreach (ToolStripItem preview in new[] { ContextMenu("CalriVio\\Page\\ContextMenu\\", page, Text("STR_PREVIEW")), Menu("STR_TOOLS_MENU", "STR_PREVIEW") })
            {
                Click(preview);
                // The preview moves the page into a form covering its screen, plays it and shows
                // it at full size.
                frmFullScreen full = Application.OpenForms.OfType<frmFullScreen>().Single();
                Assert.Same(full, page.Parent);
                Assert.Equal(Screen.FromControl(full).Bounds, full.Bounds);
                Assert.True(page.Play);
                Assert.Equal(100, page.Zoom);

                // Esc closes the form. DoEvents lets the close finish before the page's parent,
                // play state and zoom are checked.
                Key(full, Keys.Escape);
                Application.DoEvents();
                Assert.Empty(Application.OpenForms.OfType<frmFullScreen>());
                Assert.Same(host, page.Parent);
                Assert.False(page.Play);
                Assert.Equal(50, page.Zoom);
            }
        }
    }
}

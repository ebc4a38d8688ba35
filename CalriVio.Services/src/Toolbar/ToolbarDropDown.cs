/*
 * Turns an IToolbarDropDown command into a drop-down button with one menu item per sub-command.
 * Clicking an item runs that sub-command, stores it as the owner's ActivCommand, and then the
 * button raises ActivCommandChanged. The button and each item listen to their own command's
 * PropertyChanged to re-localize text and refresh images. Check marks are recalculated from the
 * owner's ActivCommand each time the list opens.
 */
using System;
using System.Windows.Forms;
using System.Text;
using PortalBuilder.IDE;
namespace CalriVio.Services.Toolbar{
    /// <summary>
    /// Drop-down button holding one item per command; picking an item makes it the owner's active
    /// command and raises ActivCommandChanged.
    /// </summary>
    public class ToolbarDropDown : ToolStripDropDownButton {
        private IToolbarDropDown m_Command;
        /// <summary>
        /// Raised with this button as sender and empty arguments, so handlers must read
        /// ActivCommand to learn which item was chosen.
        /// </summary>
        public event EventHandler ActivCommandChanged;
        public ToolbarDropDown(IToolbarDropDown command): base(command.Name, command.Image) {
            m_Command = command;
            
            DisplayStyle = ToolStripItemDisplayStyle.Image;
            Name = cydeNex.Language.GetString(m_Command.Name);
            ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);

            Image = command.Image;
            // Subscribes only after the first image is set, so the button starts with the
            // drop-down's own image, not the active command's, until the first PropertyChanged.
            command.PropertyChanged += new EventHandler(m_Command_PropertyChanged);
            if (Image == null)
                Image = IDEHelper.GetImageFromResources("Edit.png", GetType().Assembly);
            ToolbarDropDownItem menuItem;
            // Items keep the order of m_Command.Commands, and each one gets the owner so its click
            // can set the active command.
            foreach (IToolBarCommand c in m_Command.Commands) {
                menuItem = new ToolbarDropDownItem(c, m_Command);
                DropDownItems.Add(menuItem);
                // All items share one handler, which ignores the sender, since the choice is
                // already stored on the owner.
                menuItem.Click += new EventHandler(item_Click);
            }
            
        }
        void item_Click(object sender, EventArgs e) {
            if (ActivCommandChanged != null)
                ActivCommandChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Refreshes check marks each time the list opens so only the current active command
        /// appears checked.
        /// </summary>
        protected override void OnDropDownOpened(EventArgs e) {
            base.OnDropDownOpened(e);
            // Every drop-down item here is a ToolbarDropDownItem; adding any other item type would
            // make this cast fail.
            foreach (ToolbarDropDownItem item in DropDownItems) {
                // This is a reference comparison on the interface, so when ActivCommand is null no
                // item is checked.
                if (item.Command == this.ActivCommand) {
                    item.Checked = true;
                }
                else { 
                    item.Checked  =false;
                }
            }
        }
        void m_Command_PropertyChanged(object sender, EventArgs e) {
            Name = cydeNex.Language.GetString(m_Command.Name);
            ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);
            // Image preference: active command's image, then the drop-down's own image, then
            // Edit.png.
            if (m_Command.ActivCommand != null) {
                Image = m_Command.ActivCommand.Image;
                if (Image == null)
                    Image = m_Command.Image;
            }
            else {
                Image = m_Command.Image;
            }
            if (Image == null)
                Image = IDEHelper.GetImageFromResources("Edit.png", GetType().Assembly);
        }
        /// <summary>
        /// Reads through to the owner on every call, so the value is never stale after an item
        /// click.
        /// </summary>
        public IToolBarCommand ActivCommand {
            get {
                return m_Command.ActivCommand;
            }
        }
        public IToolBarCommand Command {
            get {
                return m_Command;
            }
        }
        public class ToolbarDropDownItem:ToolStripMenuItem{
            private IToolBarCommand m_Command;
            private IToolbarDropDown m_Owner;
            public ToolbarDropDownItem(IToolBarCommand command, IToolbarDropDown owner)
                : base(command.Name, command.Image) {
                m_Command = command;
                m_Command.PropertyChanged += new EventHandler(m_Command_PropertyChanged);
                DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                ToolTipText = command.ToolTip;
                m_Owner = owner;
            }
            /// <summary>
            /// Unhooks from the command's event if the item is finalized without disposal, and
            /// clears the image and text while the item is still alive.
            /// </summary>
            ~ToolbarDropDownItem() {
                if (!IsDisposed) {
                    Image = null;
                    this.Text = null;
                }
                if (m_Command != null) {
                    m_Command.PropertyChanged -= new EventHandler(m_Command_PropertyChanged);
                    m_Command = null;
                }
            }
            /// <summary>
            /// Name is set twice, and the localized value wins; Text, which ImageAndText shows, is
            /// not refreshed here.
            /// </summary>
            void m_Command_PropertyChanged(object sender, EventArgs e) {
                Image = m_Command.Image;
                Name = m_Command.Name;
                Enabled = m_Command.IsEnabled;
                Name = cydeNex.Language.GetString(m_Command.Name);
                ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);
            }
            /// <summary>
            /// Runs the command before making it active, then lets the base raise Click, so
            /// item_Click sees the new active command.
            /// </summary>
            protected override void OnClick(EventArgs e) {
                // m_Command can be null after the finalizer has run.
                if (m_Command != null) {
                    m_Command.Run();
                }
                // If Run throws, this line and base.OnClick are skipped, so the active command
                // stays the same and no ActivCommandChanged is raised.
                m_Owner.ActivCommand = m_Command;
                base.OnClick(e);
            }
            public IToolBarCommand Command {
                get {
                    return m_Command;
                }
            }
        }
    }
}

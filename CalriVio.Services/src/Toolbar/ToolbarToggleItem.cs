/*
 * Wraps a toggle command in a tool strip check button and keeps the two in step: the constructor
 * subscribes to the command's PropertyChanged and copies its state at once, and Dispose
 * unsubscribes. A click lets the button flip its own check, clears the other toggle buttons in the
 * shared item collection when it ends up checked, and then runs the command.
 */
using System;
using System.Windows.Forms;
using PortalBuilder.IDE;
namespace CalriVio.Services.Toolbar {
    /// <summary>
    /// Check button of a toggle command. The toggles of one tool strip act as a group: checking
    /// one unchecks its sibling toggles in the strip's items, then runs its command.
    /// </summary>
    public class ToolbarToggleItem : ToolStripButton {
        private IToolbarToggle m_Command;
        private ToolStripItemCollection m_Siblings;
        public ToolbarToggleItem(IToolbarToggle command, ToolStripItemCollection siblings) : base(command.Name, command.Image) {
            m_Command = command;
            m_Siblings = siblings;
            m_Command.PropertyChanged += new EventHandler(m_Command_PropertyChanged);
            DisplayStyle = ToolStripItemDisplayStyle.Image;
            CheckOnClick = true;
            // Called once here so the button starts with the translated name and the chosen image,
            // not the raw name and image passed to the base constructor.
            m_Command_PropertyChanged(this, EventArgs.Empty);
        }
        protected override void Dispose(bool disposing) {
            if (m_Command != null) {
                // After this, m_Command is null, so a later click skips Run.
                m_Command.PropertyChanged -= new EventHandler(m_Command_PropertyChanged);
                m_Command = null;
            }
            base.Dispose(disposing);
        }
        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            // base.OnClick has already flipped Checked through CheckOnClick, so this reads the new
            // state. Unchecking the checked toggle leaves the siblings alone but still runs the
            // command.
            if (Checked) {
                foreach (ToolStripItem item in m_Siblings) {
                    if (item != this && item is ToolbarToggleItem) {
                        ((ToolbarToggleItem)item).Checked = false;
                    }
                }
            }
            if (m_Command != null) {
                m_Command.Run();
            }
        }
        void m_Command_PropertyChanged(object sender, EventArgs e) {
            Enabled = m_Command.IsEnabled;
            Name = cydeNex.Language.GetString(m_Command.Name);
            ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);
            // The ActivCommand's image wins when both it and its image exist. With no image at
            // all, Edit.png from this assembly's resources is used.
            Image = m_Command.ActivCommand != null && m_Command.ActivCommand.Image != null ? m_Command.ActivCommand.Image : m_Command.Image;
            if (Image == null)
                Image = IDEHelper.GetImageFromResources("Edit.png", GetType().Assembly);
        }
    }
}

/*
 * Checkable toolbar button kept in two-way sync with an IToolbarCheckBox command. A click toggles
 * Checked, which is copied to the command before the command runs. A PropertyChanged from the
 * command copies its state back, along with the localized name, the tooltip and the image.
 */
using System;
using System.Windows.Forms;
using PortalBuilder.IDE;
namespace CalriVio.Services.Toolbar {
    public class CheckBoxCommandToolStrip : ToolStripButton {
        private IToolbarCheckBox m_Command;
        /// <summary>
        /// Set while one side is being copied to the other, so the change event this causes neither
        /// copies the value back nor runs the command.
        /// </summary>
        private bool InternalCheck;
        public CheckBoxCommandToolStrip(IToolbarCheckBox command) : base(command.Name, command.Image) {
            m_Command = command;

            Name = cydeNex.Language.GetString(m_Command.Name);
            ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);

            Image = command.Image;
            Checked = m_Command.Checked;
            command.PropertyChanged += new EventHandler(m_Command_PropertyChanged);
            CheckOnClick = true;
            CheckedChanged += new EventHandler(CheckBoxCommandToolStrip_CheckedChanged);
            DisplayStyle = ToolStripItemDisplayStyle.Image;
            if (Image == null)
                Image = IDEHelper.GetImageFromResources("Edit.png", GetType().Assembly);
        }
        /// <summary>
        /// A change made from m_Command_PropertyChanged returns at once, so the command runs only
        /// for user toggles. During a click, the flag also keeps the command's PropertyChanged from
        /// writing Checked back while the command's own Checked is being set.
        /// </summary>
        void CheckBoxCommandToolStrip_CheckedChanged(object sender, EventArgs e) {
            if (InternalCheck) {
                return;
            }
            InternalCheck = true;
            m_Command.Checked = Checked;
            InternalCheck = false;
            m_Command.Run();
        }
        void m_Command_PropertyChanged(object sender, EventArgs e) {
            Name = cydeNex.Language.GetString(m_Command.Name);
            ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);

            Image = m_Command.Image;
            if (!InternalCheck) {
                InternalCheck = true;
                Checked = m_Command.Checked;
                InternalCheck = false;
            }
            if (Image == null)
                Image = IDEHelper.GetImageFromResources("Edit.png", GetType().Assembly);
        }

        protected override void Dispose(bool disposing) {
            if (m_Command != null) {
                m_Command.PropertyChanged -= new EventHandler(m_Command_PropertyChanged);
            }
            base.Dispose(disposing);
        }

        public IToolbarCheckBox Command {
            get {
                return m_Command;
            }
        }

    }
}

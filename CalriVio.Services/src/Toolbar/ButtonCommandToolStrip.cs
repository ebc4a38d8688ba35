/*
 * Toolbar button bound to an IToolbarButton command. It mirrors the command's image, enabled
 * state, localized name and tooltip, refreshes them whenever the command raises PropertyChanged,
 * and runs the command on click. The built-in Edit.png image from this assembly is used whenever
 * the command supplies none. Dispose and the finalizer both unhook the handler, so the command
 * stops referencing the button.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using PortalBuilder.IDE;
using CalriVio;
namespace CalriVio.Services.Toolbar {
    public class ButtonCommandToolStrip : ToolStripButton {
        private IToolbarButton m_Command;

        public ButtonCommandToolStrip(IToolbarButton command): base(command.Name,command.Image) {
            m_Command = command;
            m_Command.PropertyChanged += new EventHandler(m_Command_PropertyChanged);
            DisplayStyle = ToolStripItemDisplayStyle.Image;
            Enabled = command.IsEnabled;
            if (Image == null) {
                Image = IDEHelper.GetImageFromResources("Edit.png", GetType().Assembly);
            }
            ToolTipText = command.ToolTip;
            // The handler is called once here so the localized name and tooltip apply from the
            // start, not only after the first change.
            m_Command_PropertyChanged(this, EventArgs.Empty);

        }

        ~ButtonCommandToolStrip() {
            if (!IsDisposed) {
                Image = null;
                this.Text = null;
            }
            if (m_Command != null) {
                m_Command.PropertyChanged -= new EventHandler(m_Command_PropertyChanged);
                m_Command = null;
            }
        }

        protected override void Dispose(bool disposing) {
            Image = null;
            this.Text = null;
            if (m_Command != null) {
                m_Command.PropertyChanged -= new EventHandler(m_Command_PropertyChanged);
                m_Command = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            if (m_Command != null) {
                m_Command.Run();
            }
        }
        /// <summary>
        /// Name is set from the raw command name and then overwritten with its localized string, so
        /// only the localized value stays.
        /// </summary>
        void m_Command_PropertyChanged(object sender, EventArgs e) {
            Image = m_Command.Image;
            Name = m_Command.Name;
            Enabled = m_Command.IsEnabled;
            Name = cydeNex.Language.GetString(m_Command.Name);
            ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);
            if (Image == null)
                Image = IDEHelper.GetImageFromResources("Edit.png", GetType().Assembly);
        }
    }
}

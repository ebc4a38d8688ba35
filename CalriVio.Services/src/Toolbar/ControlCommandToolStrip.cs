/*
 * Hosts the control supplied by an IToolbarControl command inside the toolbar and runs the command
 * when the control is clicked. On each PropertyChanged it refreshes the enabled state, localized
 * name and tooltip, and sets the built-in Edit.png image.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PortalBuilder.IDE;
namespace CalriVio.Services.Toolbar {
    public class ControlCommandToolStrip:ToolStripControlHost {
        private Control m_Control;
        private IToolbarControl m_Command;
        public ControlCommandToolStrip(IToolbarControl command): this(command, command.Control) {
        }

        /// <summary>
        /// The command's Control is read once and passed in, so the same instance is hosted, stored
        /// in m_Control and given the click handler.
        /// </summary>
        private ControlCommandToolStrip(IToolbarControl command, Control control):base(control,command.Name) {
            m_Command = command;
            m_Command.PropertyChanged += new EventHandler(m_Command_PropertyChanged);
            m_Control = control;
            ToolTipText = command.ToolTip;
            m_Control.Click += new EventHandler(m_Control_Click);
        }

        void m_Control_Click(object sender, EventArgs e) {
            if (m_Command != null) {
                m_Command.Run();
            }
        }

        ~ControlCommandToolStrip() {
            
        }
        void m_Command_PropertyChanged(object sender, EventArgs e) {
            Enabled = m_Command.IsEnabled;
            Name = m_Command.Name;
            Image = IDEHelper.GetImageFromResources("Edit.png", GetType().Assembly);
            Name = cydeNex.Language.GetString(m_Command.Name);
            ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);
        }
    }
}

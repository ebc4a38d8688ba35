/*
 * Drop-down toolbar button for an IToolbarMenu. Each child command of the menu becomes a nested
 * menu item, and both levels follow their command's PropertyChanged to refresh the image, enabled
 * state, localized name and tooltip. Clicking the button runs the menu command itself, and
 * clicking a child runs that child. The finalizers unhook the handlers.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PortalBuilder.IDE;
namespace CalriVio.Services.Toolbar{
    public class MenuCommandToolStrip : ToolStripDropDownButton {
        IToolbarMenu m_MenuCommand;
        public MenuCommandToolStrip(IToolbarMenu menuCommand):base(menuCommand.Name,menuCommand.Image) {
            m_MenuCommand = menuCommand;
            m_MenuCommand.PropertyChanged += new EventHandler(m_MenuCommand_PropertyChanged);
            // A null ToolBarCommands leaves the drop-down empty. The children are read only here,
            // so commands added to the menu later do not appear.
            if (menuCommand.ToolBarCommands != null) {
                foreach (IToolBarCommand command in menuCommand.ToolBarCommands) {
                    DropDownItems.Add(new MenuCommandToolItemStrip(command));
                }
            }
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            // Text keeps the raw command name given to the base constructor, and this tooltip
            // stays unlocalized until the first PropertyChanged.
            ToolTipText = menuCommand.ToolTip;

        }
        ~MenuCommandToolStrip() {
            if (m_MenuCommand != null) {
                m_MenuCommand.PropertyChanged -= new EventHandler(m_MenuCommand_PropertyChanged);
                m_MenuCommand = null;
            }
        }
        void m_MenuCommand_PropertyChanged(object sender, EventArgs e) {
            Image = m_MenuCommand.Image;
            Enabled = m_MenuCommand.IsEnabled;
            Name = cydeNex.Language.GetString(m_MenuCommand.Name);
            ToolTipText = cydeNex.Language.GetString(m_MenuCommand.ToolTip);
        }
        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            if (m_MenuCommand != null) {
                m_MenuCommand.Run();
            }
        }
        /// <summary>
        /// Nested item for one child command. Any command type is accepted and treated as a plain
        /// item that runs its command, without the per-interface choice CommandToolStrip makes.
        /// </summary>
        public class MenuCommandToolItemStrip: ToolStripMenuItem {
            IToolBarCommand m_Command;
            public MenuCommandToolItemStrip(IToolBarCommand command): base(command.Name, command.Image) {
                m_Command = command;
                m_Command.PropertyChanged += new EventHandler(m_Command_PropertyChanged);
                DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                ToolTipText = command.ToolTip;
            }
            ~MenuCommandToolItemStrip() {
                if (!IsDisposed) {
                    Image = null;
                    this.Text = null;
                }
                if (m_Command != null) {
                    m_Command.PropertyChanged -= new EventHandler(m_Command_PropertyChanged);
                    m_Command = null;
                }
            }
            void m_Command_PropertyChanged(object sender, EventArgs e) {
                Image = m_Command.Image;
                Name = m_Command.Name;
                Enabled = m_Command.IsEnabled;
                Name = cydeNex.Language.GetString(m_Command.Name);
                ToolTipText = cydeNex.Language.GetString(m_Command.ToolTip);
            }
            protected override void OnClick(EventArgs e) {
                base.OnClick(e);
                if (m_Command != null) {
                    m_Command.Run();
                }
            }
        }
    }
}

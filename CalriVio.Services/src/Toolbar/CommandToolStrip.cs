/*
 * Toolbar built from an IToolBarCommandProvider. The provider constructor adds one item per
 * command and picks the item class by the toolbar interface the command implements. The strip is
 * docked left and drawn with a professional renderer that uses a custom color table. On dispose it
 * detaches all items and then disposes them itself.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using PortalBuilder.IDE;
using CalriVio.IDEControls;
namespace CalriVio.Services.Toolbar {
    public class CommandToolStrip : ToolStrip {
        private IContainer components;
        private IToolBarCommandProvider m_ToolBarCommandProvider;
        protected override void Dispose(bool disposing) {
            m_ToolBarCommandProvider = null;
            // The items are copied out and cleared first, so base.Dispose finds an empty
            // collection and the loop below does the item disposal.
            ToolStripItem[] items = new ToolStripItem[Items.Count];
            Items.CopyTo(items, 0);
            Items.Clear();
            if (disposing && components != null) {
                components.Dispose();
            }
            // The items are disposed with the strip, so their finalizers, which reset images,
            // never run once the graphics are gone.
            if (disposing) {
                foreach (ToolStripItem item in items) {
                    item.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            this.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.RenderMode = ToolStripRenderMode.Professional;
            this.ResumeLayout(false);

        }
        #endregion
        public CommandToolStrip() {
            InitializeComponent();
            Dock = DockStyle.Left;
            Height = 25;
            Renderer = new ToolStripProfessionalRenderer(new CustomColorTable());

        }
        public CommandToolStrip(IToolBarCommandProvider commandProvider)
            : this() {
            m_ToolBarCommandProvider = commandProvider;
            // Commands are added in the provider's order, so the toolbar order follows that
            // sequence.
            foreach (IToolBarCommand command in commandProvider.ToolBarCommands) {
                AddCommand(command);
            }
        }
        ~CommandToolStrip() {
            m_ToolBarCommandProvider = null;
            if (!IsDisposed) {
                Items.Clear();
            }
        }
        /// <summary>
        /// Checks the interfaces in a fixed order and uses the first match, so a command
        /// implementing both IToolbarButton and IToolbarMenu becomes a button. A command matching
        /// none of them is ignored without error.
        /// </summary>
        public void AddCommand(IToolBarCommand command) {
            if (command is IToolbarButton) {
                AddButton(command as IToolbarButton);
                return;
            }
            if (command is IToolbarMenu) {
                AddMenu(command as IToolbarMenu);
                return;
            }
            if (command is IToolbarCheckBox) {
                AddCheckBox(command as IToolbarCheckBox);
                return;
            }
            if (command is IToolbarControl) {
                AddControl(command as IToolbarControl);
                return;
            }
            if (command is IToolbarDropDown) {
                AddDropDown(command as IToolbarDropDown);
                return;
            }
            if (command is IToolbarToggle) {
                AddToggle(command as IToolbarToggle);
                return;
            }
            if (command is IToolbarSeparator) {
                AddSeparator(command as IToolbarSeparator);
                return;
            }
        }
        private void AddButton(IToolbarButton toolBarCommand) {
            Items.Add(new ButtonCommandToolStrip(toolBarCommand));
        }
        private void AddMenu(IToolbarMenu menuCommand) {
            Items.Add(new MenuCommandToolStrip(menuCommand));
        }
        private void AddCheckBox(IToolbarCheckBox checkCommand) {
            Items.Add(new CheckBoxCommandToolStrip(checkCommand));
        }
        private void AddControl(IToolbarControl controlCommand) {
            Items.Add(new ControlCommandToolStrip(controlCommand));
        }
        private void AddDropDown(IToolbarDropDown command) {
            Items.Add(new ToolbarDropDown(command));
        }
        private void AddToggle(IToolbarToggle command) {
            // The toggle item receives the strip's Items collection as well as its command.
            Items.Add(new ToolbarToggleItem(command, Items));
        }
        private void AddSeparator(IToolbarSeparator command) {
            // The separator command itself is not passed to the item.
            Items.Add(new SeperatorCommandToolStrip());
        }
    }
}

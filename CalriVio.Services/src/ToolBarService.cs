using System.Collections.Generic;
using System.Windows.Forms;
using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services.Toolbar;
namespace CalriVio.Services {
    /// <summary>
    /// Tool strips keyed by toolbar id. Strips added before HostControl is set wait and are put
    /// into the host when it is set; later ones go there at once.
    /// </summary>
    public class ToolBarService : AbstractService, IToolBarService {
        private Dictionary<string, CommandToolStrip> m_ToolBars = new Dictionary<string, CommandToolStrip>();
        private Control m_HostControl;

        public ToolBarService() { }
        public override void InitilizeService(ConfigCollection config) {
            base.InitilizeService(config);
            m_IsInitalized = true;
        }
        #region IToolBarService Members
        public void AddToolBar(string toolBarID, IToolBarCommand[] toolBarCommands) {
            CommandToolStrip toolStrip = new CommandToolStrip();
            foreach (IToolBarCommand command in toolBarCommands) {
                toolStrip.AddCommand(command);
            }
            AddToolStrip(toolBarID, toolStrip);
        }
        /// <summary>
        /// Adds the command to the toolbar of that id, which is made when there is none.
        /// </summary>
        public void Add(string toolBarID, IToolBarCommand toolBarCommand) {
            if (!m_ToolBars.ContainsKey(toolBarID)) {
                AddToolStrip(toolBarID, new CommandToolStrip());
            }
            m_ToolBars[toolBarID].AddCommand(toolBarCommand);
        }
        public void Add(IToolBarCommandProvider commandProvider) {
            AddToolStrip(commandProvider.ToolBarID, new CommandToolStrip(commandProvider));
        }
        public void Remove(string toolBarID) {
            CommandToolStrip toolStrip;
            if (m_ToolBars.TryGetValue(toolBarID, out toolStrip)) {
                m_ToolBars.Remove(toolBarID);
                if (toolStrip.Parent != null) {
                    toolStrip.Parent.Controls.Remove(toolStrip);
                }
                toolStrip.Dispose();
            }
        }
        public Control HostControl {
            get {
                return m_HostControl;
            }
            set {
                m_HostControl = value;
                if (m_HostControl != null) {
                    foreach (CommandToolStrip toolStrip in m_ToolBars.Values) {
                        m_HostControl.Controls.Add(toolStrip);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// A toolbar added again under the same id replaces the old one.
        /// </summary>
        private void AddToolStrip(string toolBarID, CommandToolStrip toolStrip) {
            Remove(toolBarID);
            m_ToolBars.Add(toolBarID, toolStrip);
            if (m_HostControl != null) {
                m_HostControl.Controls.Add(toolStrip);
            }
        }
    }
}

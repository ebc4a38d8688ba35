using System.Windows.Forms;
namespace CalriVio.Services.Toolbar {
    /// <summary>
    /// Separator line that a toolbar separator command stands for.
    /// </summary>
    public class SeperatorCommandToolStrip : ToolStripSeparator {
        public SeperatorCommandToolStrip() {
        }
    }
}

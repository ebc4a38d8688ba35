/*
 * Swaps the property grid's toolbar renderer for a professional renderer colored by
 * CustomColorTable.
 */
using System.Windows.Forms;

namespace CalriVio.IDEControls
{
    public class CustomPropertyGrid : PropertyGrid
    {
        public CustomPropertyGrid()
        {
            base.ToolStripRenderer = new ToolStripProfessionalRenderer(new CustomColorTable());
        }
    }
}

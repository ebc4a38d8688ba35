using System.Windows.Forms;

namespace CalriVio.IDEControls
{
    /// <summary>
    /// Colour table of the designer's tool strips, menus and property grid.
    /// </summary>
    public class CustomColorTable : ProfessionalColorTable
    {
        public CustomColorTable()
        {
            UseSystemColors = false;
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace CalriVio.Default
{
    /// <summary>
    /// A page that shows an error message in place of a page that failed to load.
    /// </summary>
    public class ucErrorPage : UserControl
    {
        private Label lblError = new Label();

        public ucErrorPage(string message)
        {
            BackColor = Color.Black;
            lblError.Dock = DockStyle.Fill;
            lblError.ForeColor = Color.White;
            lblError.TextAlign = ContentAlignment.MiddleCenter;
            lblError.Text = message;
            Controls.Add(lblError);
        }
    }
}

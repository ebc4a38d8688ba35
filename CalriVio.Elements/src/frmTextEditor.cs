/*
 * Shows a caller's string in a rich text box for editing, with localized title and button
 * captions; the caller reads the edited string back through GetEditorText.
 */
#region

using System.Windows.Forms;
using CalriVio.Services;

#endregion

namespace CalriVio.Elements
{
	public partial class frmTextEditor : Form
	{
		#region Constructor

		public frmTextEditor(string Text)
		{
			this.InitializeComponent();

			this.ucOKButton1.Text = cydeNex.Language.GetString("STR_OK");
			this.ucCancelButton1.Text = cydeNex.Language.GetString("STR_CANCEL");

			this.Text = cydeNex.Language.GetString("STR_TEXT_EDITOR");

			// The parameter Text hides Form.Text, so the box gets the argument while this.Text
			// above sets the caption.
			this.richTextBox1.Text = Text;
		}

		#endregion

		#region Methods

		public string GetEditorText()
		{
			return this.richTextBox1.Text;
		}

		#endregion

        private void richTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
			// Only a carriage return typed while the box has focus is marked handled; other keys
			// pass through.
			if (e.KeyChar == '\r' && this.richTextBox1.Focused)
				e.Handled = true;
        }
	}
}

/*
 * Shows one element in a dialog beside a categorized property grid bound to it, so each grid edit
 * repaints the element at once. The constructor moves the element into the preview panel and sizes
 * the dialog to fit it. Closing unbinds the grid and takes the element out of the panel again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalriVio.IDEControls;
using CalriVio.Services;

namespace CalriVio.Elements
{
    /// <summary>
    /// The element's settings dialog (ShowConfig, a double-click): the element itself on the left
    /// and its settings in a property grid, with the editors of its kind, on the right. The
    /// element is handed back to its owner when the dialog closes.
    /// </summary>
    public class frmElementConfig : Form
    {
        private readonly ucElementBase m_Element;
        private Panel m_Preview;
        private PropertyGrid m_Properties;
        private Panel m_Buttons;
        private ucOKButton m_OK;
        private ucCancelButton m_Cancel;

        public frmElementConfig(ucElementBase Element)
        {
            m_Element = Element;
            InitializeComponent();
            Text = string.Format("{0} ({1})", Element.ModelName, Element.DisplayName);
            m_OK.Text = cydeNex.Language.GetString("STR_OK");
            m_Cancel.Text = cydeNex.Language.GetString("STR_CANCEL");

            Element.Location = new Point(10, 10);
            m_Preview.Controls.Add(Element);
            m_Properties.SelectedObject = Element;
            Size screen = Screen.PrimaryScreen.WorkingArea.Size;
            // Fits the element and the grid within the screen less 40 px. A 500×300 element on a
            // 1920×1040 working area gives a width of min(1880, 520+320) = 840 and a height of
            // min(1000, 400+36) = 436.
            ClientSize = new Size(Math.Min(screen.Width - 40, Math.Max(300, Element.Width + 20) + m_Properties.Width),
                Math.Min(screen.Height - 40, Math.Max(400, Element.Height + 20) + m_Buttons.Height));
        }

        /// <summary>The element is drawn again after each change made in the grid.</summary>
        private void Changed(object sender, PropertyValueChangedEventArgs e)
        {
            m_Element.Invalidate(true);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_Properties.SelectedObject = null;
            // Detaches the element so it no longer belongs to this form's controls and is not
            // disposed with them.
            m_Preview.Controls.Remove(m_Element);
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            m_Preview = new Panel();
            m_Properties = new PropertyGrid();
            m_Buttons = new Panel();
            m_OK = new ucOKButton();
            m_Cancel = new ucCancelButton();
            SuspendLayout();

            m_Preview.AutoScroll = true;
            m_Preview.BackColor = Color.FromArgb(64, 64, 64);
            m_Preview.Dock = DockStyle.Fill;

            m_Properties.Dock = DockStyle.Right;
            m_Properties.Width = 320;
            m_Properties.ToolbarVisible = false;
            m_Properties.PropertySort = PropertySort.Categorized;
            m_Properties.PropertyValueChanged += new PropertyValueChangedEventHandler(Changed);

            m_Buttons.Dock = DockStyle.Bottom;
            m_Buttons.Height = 36;
            m_OK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_OK.Size = new Size(88, 23);
            m_OK.Location = new Point(m_Buttons.Width - 188, 7);
            m_Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_Cancel.Size = new Size(88, 23);
            m_Cancel.Location = new Point(m_Buttons.Width - 94, 7);
            m_Buttons.Controls.Add(m_OK);
            m_Buttons.Controls.Add(m_Cancel);

            AcceptButton = m_OK;
            CancelButton = m_Cancel;
            BackColor = Color.FromArgb(215, 215, 215);
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(m_Preview);
            Controls.Add(m_Properties);
            Controls.Add(m_Buttons);
            ResumeLayout(false);
        }
    }
}

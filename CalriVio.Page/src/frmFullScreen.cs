/*
 * Shows one control borderless and maximized on a black form. The constructor detaches the control
 * from its parent, places it at the origin, hides the cursor and maximizes. Closing, which Escape
 * triggers through KeyPreview, restores the window state and shows the cursor. It then puts the
 * control back at its old location, or disposes it if it had no parent.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalriVio.Page
{
    public partial class frmFullScreen : Form
    {
        Control m_OldParent = null;
        Control m_Control = null;
        object m_Tag = null;
        System.Drawing.Point m_OldPosition = new System.Drawing.Point();
        FormState formState = new FormState();

        public frmFullScreen(Control ctrl)
        {
            InitializeComponent();
            m_OldParent = ctrl.Parent;
            m_Control = ctrl;
            m_OldPosition = ctrl.Location;
            
            // A control without a parent skips removal here, and closing then disposes it instead
            // of returning it.
            if (m_OldParent != null)
            {
                m_OldParent.Controls.Remove(ctrl);
            }

            ctrl.Location = new System.Drawing.Point(0, 0);
            this.Controls.Add(ctrl);

            // Paired with Cursor.Show in OnFormClosing, so the cursor stays hidden only while this
            // form is open.
            System.Windows.Forms.Cursor.Hide();

            formState.Maximize(this);
        }

        public object Tag
        {
            set { m_Tag = value; }
            get { return m_Tag; }
        }

        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
        {
            formState.Restore(this);

            base.OnFormClosing(e);

            System.Windows.Forms.Cursor.Show();

            if (m_Control != null)
            {
                this.Controls.Remove(m_Control);
 
                if (m_OldParent != null)
                {
                    m_Control.Location = m_OldPosition;
                    m_OldParent.Controls.Add(m_Control);
                }
                else
                {
                    m_Control.Dispose();
                }
                // Clearing both fields makes any later closing call skip the restore block.
                m_Control = null;
                m_OldParent = null;
            }
        }

        private void frmFullScreen_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                this.Close();
        }

    }
}

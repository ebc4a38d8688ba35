/*
 * Edits a working list of element and duration pairs for a sequence and writes it back only when
 * the dialog closes with OK. The constructor fills a menu of element kinds from the factory and
 * copies the sequence's pairs into m_Items. Every edit changes m_Items and then rebuilds the list
 * box through FillList, which also restores the selection. Selecting a row loads its duration into
 * the number box, and changing the box writes the new value into that row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalriVio.Elements.Factory;
using CalriVio.IDEControls;
using CalriVio.Model;
using CalriVio.Services;
using PortalBuilder.Base.Factory;

namespace CalriVio.Elements
{
    /// <summary>
    /// The sequence's elements and their durations (seconds), in showing order. Add makes a new
    /// element of a kind from the element factory; a double-click opens the chosen element's own
    /// settings. On OK the list is written back into the sequence's Elements.
    /// </summary>
    public class frmSequenceCreate : Form
    {
        private readonly IInfoSequence m_Sequence;
        private readonly List<CInfoElementDuration> m_Items = new List<CInfoElementDuration>();
        private ListBox m_List;
        private NumericUpDown m_Duration;
        private Label m_DurationLabel;
        private Button m_Add, m_Remove, m_Up, m_Down;
        private ContextMenuStrip m_Kinds;
        private ucOKButton m_OK;
        private ucCancelButton m_Cancel;

        public frmSequenceCreate(IInfoSequence Sequence)
        {
            m_Sequence = Sequence;
            InitializeComponent();
            Text = cydeNex.Language.GetString("STR_ELEMENT_SEQUENCE");
            m_Add.Text = cydeNex.Language.GetString("STR_ADD_ELEMENT");
            m_Remove.Text = cydeNex.Language.GetString("STR_DELETE");
            m_Up.Text = cydeNex.Language.GetString("STR_MOVE_UP");
            m_Down.Text = cydeNex.Language.GetString("STR_MOVE_DOWN");
            m_DurationLabel.Text = cydeNex.Language.GetString("STR_DURATION");
            m_OK.Text = cydeNex.Language.GetString("STR_OK");
            m_Cancel.Text = cydeNex.Language.GetString("STR_CANCEL");

            // Each menu item carries its builder in Tag, which Kind_Click reads back.
            foreach (CInfoElementBuilder builder in oXFactory<IInfoElement, CInfoElementBuilder>.Factory.GetAllBulders())
            {
                // The sequence holds no other sequence.
                if (builder.ElementDescription.Type != typeof(ucInfoSequence).Name)
                    m_Kinds.Items.Add(builder.ElementDescription.DisplayName, null, Kind_Click).Tag = builder;
            }
            foreach (CInfoElementDuration item in Sequence.Elements)
            {
                CInfoElementDuration copy = new CInfoElementDuration();
                // The pair is copied but the element object is shared, so settings changed through
                // a double-click act on the sequence's element whatever the dialog result; only
                // durations and order stay apart until OK.
                copy.Element = item.Element;
                copy.Duration = item.Duration;
                m_Items.Add(copy);
            }
            FillList(0);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // The sequence's list is cleared and refilled in place with the working pairs.
                m_Sequence.Elements.Clear();
                foreach (CInfoElementDuration item in m_Items)
                    m_Sequence.Elements.Add(item);
            }
            base.OnFormClosed(e);
        }

        private void FillList(int Selected)
        {
            m_List.Items.Clear();
            foreach (CInfoElementDuration item in m_Items)
                m_List.Items.Add(string.Format("{0} ({1}), {2} s", item.Element.ModelName, item.Element.DisplayName, item.Duration));
            // Clamps the selection to the last row, and an empty list gives -1, meaning no
            // selection. After removing row 2 of 3, Min(2, 1) selects row 1.
            m_List.SelectedIndex = Math.Min(Selected, m_Items.Count - 1);
        }

        private void Kind_Click(object sender, EventArgs e)
        {
            CInfoElementBuilder builder = (CInfoElementBuilder)((ToolStripItem)sender).Tag;
            CInfoElementDuration item = new CInfoElementDuration();
            item.Element = ((IBaseBuilder<IInfoElement>)builder).Build();
            // The number counts all rows, not just rows of this kind: with two rows present, the
            // new element gets its kind's display name followed by 3.
            item.Element.ModelName = builder.ElementDescription.DisplayName + " " + (m_Items.Count + 1);
            item.Element.ModelDirectory = m_Sequence.ModelDirectory;
            m_Items.Add(item);
            FillList(m_Items.Count - 1);
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            int index = m_List.SelectedIndex;
            if (index < 0)
                return;
            m_Items.RemoveAt(index);
            FillList(index);
        }

        private void Move_Click(object sender, EventArgs e)
        {
            int index = m_List.SelectedIndex;
            int to = sender == m_Up ? index - 1 : index + 1;
            if (index < 0 || to < 0 || to >= m_Items.Count)
                return;
            CInfoElementDuration item = m_Items[index];
            m_Items.RemoveAt(index);
            m_Items.Insert(to, item);
            FillList(to);
        }

        private void List_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_Duration.Enabled = m_List.SelectedIndex >= 0;
            // Durations above the box's Maximum are shown as the Maximum. That value change then
            // reaches Duration_ValueChanged and writes the lower value into the row.
            if (m_List.SelectedIndex >= 0)
                m_Duration.Value = Math.Min(m_Duration.Maximum, m_Items[m_List.SelectedIndex].Duration);
        }

        private void Duration_ValueChanged(object sender, EventArgs e)
        {
            int index = m_List.SelectedIndex;
            // The equality test stops the loop in which FillList reselects the row, the
            // reselection sets the box, and the box change calls this handler again.
            if (index < 0 || m_Items[index].Duration == (int)m_Duration.Value)
                return;
            m_Items[index].Duration = (int)m_Duration.Value;
            FillList(index);
        }

        private void List_DoubleClick(object sender, EventArgs e)
        {
            if (m_List.SelectedIndex >= 0)
            {
                m_Items[m_List.SelectedIndex].Element.ShowConfig();
                // Rebuilds the rows so that a name changed in the settings dialog shows.
                FillList(m_List.SelectedIndex);
            }
        }

        private void InitializeComponent()
        {
            m_List = new ListBox();
            m_Duration = new NumericUpDown();
            m_DurationLabel = new Label();
            m_Add = new Button();
            m_Remove = new Button();
            m_Up = new Button();
            m_Down = new Button();
            m_Kinds = new ContextMenuStrip();
            m_OK = new ucOKButton();
            m_Cancel = new ucCancelButton();
            SuspendLayout();

            m_List.Location = new Point(12, 12);
            m_List.Size = new Size(300, 264);
            m_List.SelectedIndexChanged += new EventHandler(List_SelectedIndexChanged);
            m_List.DoubleClick += new EventHandler(List_DoubleClick);
            m_DurationLabel.Location = new Point(324, 12);
            m_DurationLabel.Size = new Size(140, 18);
            m_Duration.Location = new Point(324, 32);
            m_Duration.Size = new Size(140, 20);
            m_Duration.Maximum = 86400;
            m_Duration.ValueChanged += new EventHandler(Duration_ValueChanged);
            Button[] buttons = { m_Add, m_Remove, m_Up, m_Down };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(324, 70 + i * 27);
                buttons[i].Size = new Size(140, 23);
            }
            m_Add.Click += delegate { m_Kinds.Show(m_Add, new Point(0, m_Add.Height)); };
            m_Remove.Click += new EventHandler(Remove_Click);
            m_Up.Click += new EventHandler(Move_Click);
            m_Down.Click += new EventHandler(Move_Click);
            m_OK.Location = new Point(282, 290);
            m_OK.Size = new Size(88, 23);
            m_Cancel.Location = new Point(376, 290);
            m_Cancel.Size = new Size(88, 23);

            AcceptButton = m_OK;
            CancelButton = m_Cancel;
            BackColor = Color.FromArgb(215, 215, 215);
            ClientSize = new Size(476, 325);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] { m_List, m_DurationLabel, m_Duration, m_Add, m_Remove, m_Up, m_Down, m_OK, m_Cancel });
            ResumeLayout(false);
        }
    }
}

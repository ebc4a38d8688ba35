/*
 * Edits an ordered list of image file names, kept relative to the model's Data folder, with a
 * preview of the selected one. Added pictures are copied into Data at once and their names noted
 * in m_Added. Removed names go to m_Removed, and their files stay until the dialog closes. On
 * close an OK result deletes the removed files, any other result deletes the added copies, and
 * GetImagePaths returns the names in list order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalriVio.IDEControls;
using CalriVio.Services;

namespace CalriVio.Elements
{
    /// <summary>
    /// The slide show's images: their files in the model's Data folder, in showing order. Add
    /// copies the chosen pictures into Data (under a free name); on OK the removed ones are deleted
    /// from Data, on Cancel the added ones.
    /// </summary>
    public class frmSelectImages : Form
    {
        private readonly string m_DataDir;
        private readonly List<string> m_Added = new List<string>();
        private readonly List<string> m_Removed = new List<string>();
        private ListBox m_List;
        private PictureBox m_Picture;
        private Button m_Add, m_Remove, m_Up, m_Down;
        private ucOKButton m_OK;
        private ucCancelButton m_Cancel;

        public frmSelectImages(string[] ImagePaths, string ModelDir)
        {
            m_DataDir = Path.Combine(ModelDir, "Data");
            InitializeComponent();
            Text = cydeNex.Language.GetString("STR_ELEMENT_SLIDESHOW");
            m_Add.Text = cydeNex.Language.GetString("STR_ADD");
            m_Remove.Text = cydeNex.Language.GetString("STR_DELETE");
            m_Up.Text = cydeNex.Language.GetString("STR_MOVE_UP");
            m_Down.Text = cydeNex.Language.GetString("STR_MOVE_DOWN");
            m_OK.Text = cydeNex.Language.GetString("STR_OK");
            m_Cancel.Text = cydeNex.Language.GetString("STR_CANCEL");
            if (ImagePaths != null)
                m_List.Items.AddRange(ImagePaths);
        }

        public string[] GetImagePaths()
        {
            string[] paths = new string[m_List.Items.Count];
            m_List.Items.CopyTo(paths, 0);
            return paths;
        }

        /// <summary>Copies the files into the Data folder and lists them at the end.</summary>
        private void AddImages(string[] Files)
        {
            Directory.CreateDirectory(m_DataDir);
            foreach (string file in Files)
            {
                // The target name comes from GetIfFileNameExists, and only its file name part is
                // listed and noted, so entries stay relative to Data.
                string dest = ucElementBase.GetIfFileNameExists(Path.Combine(m_DataDir, Path.GetFileName(file)));
                File.Copy(file, dest);
                m_Added.Add(Path.GetFileName(dest));
                m_List.Items.Add(Path.GetFileName(dest));
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ShowPicture(null);
            // Closing by the title bar or Escape counts as not OK, so the copies made in this
            // session are deleted then too. A picture added and removed again is deleted either
            // way.
            foreach (string name in DialogResult == DialogResult.OK ? m_Removed : m_Added)
                File.Delete(Path.Combine(m_DataDir, name));
            base.OnFormClosed(e);
        }

        private void Add_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Title = cydeNex.Language.GetString("STR_SELECT_IMAGE");
                dialog.Filter = cydeNex.Language.GetString("STR_IMAGE_FILES") + " |*.bmp;*.jpg;*.jpeg;*.png;*.gif|"
                    + cydeNex.Language.GetString("STR_ALL_FILES") + " (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddImages(dialog.FileNames);
            }
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            int index = m_List.SelectedIndex;
            if (index < 0)
                return;
            m_Removed.Add((string)m_List.Items[index]);
            m_List.Items.RemoveAt(index);
            // Keeps the selection at the same place or on the new last entry. Removing index 2 of
            // 3 selects index 1, and removing the only entry sets -1, which clears the preview.
            m_List.SelectedIndex = Math.Min(index, m_List.Items.Count - 1);
        }

        private void Move_Click(object sender, EventArgs e)
        {
            int index = m_List.SelectedIndex;
            int to = sender == m_Up ? index - 1 : index + 1;
            // Index -1 (nothing selected) or a move past either end does nothing; for example, Up
            // on index 0 gives to = -1.
            if (index < 0 || to < 0 || to >= m_List.Items.Count)
                return;
            object item = m_List.Items[index];
            m_List.Items.RemoveAt(index);
            m_List.Items.Insert(to, item);
            m_List.SelectedIndex = to;
        }

        private void List_SelectedIndexChanged(object sender, EventArgs e)
        {
            string file = m_List.SelectedItem == null ? null : Path.Combine(m_DataDir, (string)m_List.SelectedItem);
            // A name whose file is missing in Data shows no picture instead of failing.
            ShowPicture(file != null && File.Exists(file) ? file : null);
        }

        private void ShowPicture(string file)
        {
            if (m_Picture.Image != null)
                m_Picture.Image.Dispose();
            m_Picture.Image = null;
            if (file != null)
            {
                // The picture is copied into a new Bitmap and the loaded image is disposed, so the
                // file is not held open and can be deleted on close.
                using (Image image = Image.FromFile(file))
                    m_Picture.Image = new Bitmap(image);
            }
        }

        private void InitializeComponent()
        {
            m_List = new ListBox();
            m_Picture = new PictureBox();
            m_Add = new Button();
            m_Remove = new Button();
            m_Up = new Button();
            m_Down = new Button();
            m_OK = new ucOKButton();
            m_Cancel = new ucCancelButton();
            SuspendLayout();

            m_List.Location = new Point(12, 12);
            m_List.Size = new Size(240, 264);
            m_List.SelectedIndexChanged += new EventHandler(List_SelectedIndexChanged);
            m_Picture.Location = new Point(264, 12);
            m_Picture.Size = new Size(200, 150);
            m_Picture.SizeMode = PictureBoxSizeMode.Zoom;
            m_Picture.BorderStyle = BorderStyle.FixedSingle;
            Button[] buttons = { m_Add, m_Remove, m_Up, m_Down };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(264, 172 + i * 27);
                buttons[i].Size = new Size(200, 23);
            }
            m_Add.Click += new EventHandler(Add_Click);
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
            Controls.AddRange(new Control[] { m_List, m_Picture, m_Add, m_Remove, m_Up, m_Down, m_OK, m_Cancel });
            ResumeLayout(false);
        }
    }
}

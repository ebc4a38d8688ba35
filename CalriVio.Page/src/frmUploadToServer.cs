/*
 * A dialog that picks a destination folder, saves the given page and writes a zip of the page file
 * and its neighbouring Data folder into that folder. The constructor fills the combo box from
 * ServerFolders.Load. AddFolder writes the whole combo list back through a new ServerFolders
 * whenever a folder is chosen or typed, so the stored list follows the combo box. btnSend_Click
 * checks the folder, saves the page (asking for a file name when it has none) and packs it. The
 * dialog closes with OK only once ZipFiles has returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CalriVio.Model;
using CalriVio.Services;
using CalriVio.ZipLib;

namespace CalriVio.Page
{
    /// <summary>
    /// Sends a page to a server folder: the folder is chosen from ServerFolders or added (and kept
    /// for the next run); the page is saved and packed with its Data folder as
    /// &lt;folder&gt;\&lt;page name&gt;.zip.
    /// </summary>
    public class frmUploadToServer : Form
    {
        private IInfoPage m_Page;
        private ComboBox cmbFolders = new ComboBox();
        private Button btnAddFolder = new Button();
        private Button btnSend = new Button();
        private Button btnCancel = new Button();

        public frmUploadToServer(IInfoPage page)
        {
            m_Page = page;
            Text = cydeNex.Language.GetString("STR_SEND_TO_SERVER");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(420, 80);

            cmbFolders.Name = "cmbFolders";
            cmbFolders.SetBounds(10, 12, 310, 21);
            btnAddFolder.Name = "btnAddFolder";
            btnAddFolder.Text = cydeNex.Language.GetString("STR_ADD_FOLDER") + "...";
            btnAddFolder.SetBounds(330, 11, 80, 23);
            btnAddFolder.Click += new EventHandler(btnAddFolder_Click);
            btnSend.Name = "btnSend";
            btnSend.Text = cydeNex.Language.GetString("STR_SEND");
            btnSend.SetBounds(244, 46, 80, 23);
            btnSend.Click += new EventHandler(btnSend_Click);
            btnCancel.Text = cydeNex.Language.GetString("STR_CANCEL");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(330, 46, 80, 23);
            Controls.AddRange(new Control[] { cmbFolders, btnAddFolder, btnSend, btnCancel });
            AcceptButton = btnSend;
            CancelButton = btnCancel;

            foreach (string folder in ServerFolders.Load())
                cmbFolders.Items.Add(folder);
            // The first stored folder is proposed; with none stored the text stays empty and Send
            // warns until a folder is added or typed.
            if (cmbFolders.Items.Count > 0)
                cmbFolders.SelectedIndex = 0;
        }

        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    AddFolder(dlg.SelectedPath);
            }
        }

        private void AddFolder(string folder)
        {
            if (!cmbFolders.Items.Contains(folder))
                cmbFolders.Items.Add(folder);
            cmbFolders.SelectedItem = folder;

            // The stored list is rebuilt from the combo items and saved in full, so its order
            // matches the combo box, with new folders at the end.
            ServerFolders serverFolders = new ServerFolders();
            foreach (string item in cmbFolders.Items)
                serverFolders.Folders.Add(item);
            serverFolders.Save();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Text is read rather than SelectedItem, so a path typed into the box also counts; an
            // empty or missing folder keeps the dialog open.
            string folder = cmbFolders.Text;
            if (folder == string.Empty || !Directory.Exists(folder))
            {
                MessageBox.Show(this, cydeNex.Language.GetString("STR_SELECT_SERVER_FOLDER"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!cmbFolders.Items.Contains(folder))
                AddFolder(folder);

            string fileName = m_Page.ModelFileName;
            // A page never saved has no file name; cancelling the Save dialog leaves the form open
            // and nothing written.
            if (fileName == string.Empty)
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Filter = ucPageDesigner.PAGE_FILTER;
                    dlg.FileName = m_Page.ModelName;
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return;
                    fileName = dlg.FileName;
                }
            }
            m_Page.Save(fileName);

            string pageFolder = Path.GetDirectoryName(fileName);
            // Entries are relative to the page's folder: for a page saved as Tour.ispg in folder
            // P, with P\Data present, the zip holds Tour.ispg and Data.
            List<string> items = new List<string>();
            items.Add(Path.GetFileName(fileName));
            if (Directory.Exists(Path.Combine(pageFolder, "Data")))
                items.Add("Data");
            // With an empty ModelName the file name is used, so Tour.ispg becomes Tour.zip in the
            // chosen folder.
            string name = m_Page.ModelName != string.Empty ? m_Page.ModelName : Path.GetFileNameWithoutExtension(fileName);
            ZipUtil.ZipFiles(pageFolder, items.ToArray(), Path.Combine(folder, name + ".zip"));

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

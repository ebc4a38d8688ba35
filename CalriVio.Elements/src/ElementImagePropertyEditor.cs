using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CalriVio.Model;
using CalriVio.Services;

using CalriVio.IDEControls.FileAPI;

namespace CalriVio.Elements
{
    /// <summary>
    /// This class represents an editor for a property containing an image.
    /// </summary>
    public class ElementImagePropertyEditor : UITypeEditor
    {
        public ElementImagePropertyEditor()
        {
        }

        /// <summary>
        /// Gets the style of this editor.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <returns>A value indicating the style of this editor.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show a button that opens the dialog.
            return UITypeEditorEditStyle.Modal;
        }
     
        /// <summary>
        /// Edits, using a modal dialog box, the value of the specified object using the editor
        /// style provided by <see cref="GetEditStyle(ITypeDescriptorContext)"/>.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">A <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should return the same object
        /// it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService eSvc = null;
            if (provider != null)
            {
                eSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }
            if (eSvc == null)
            {
                // Without the editor service no dialog can be shown, so null is returned.
                return null;
            }
            
            if (context.Instance != null)
            {
                try
                {                 
                    OpenFileDialog fileDialog = new OpenFileDialog();
                    fileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                    fileDialog.Multiselect = false;
                    fileDialog.Title = cydeNex.Language.GetString("STR_SELECT_IMAGE");
                    StringBuilder imageFilter = new StringBuilder();
                    imageFilter.Append(cydeNex.Language.GetString("STR_IMAGE_FILES"));
                    // Filter entries are "description|pattern" pairs separated by '|'.
                    imageFilter.Append(" |*.bmp;*.jpg;*.jpeg;*.png;*.gif|");
                    imageFilter.Append(cydeNex.Language.GetString("STR_ALL_FILES"));
                    imageFilter.Append(" (*.*)|*.*");
                    fileDialog.Filter = imageFilter.ToString();
                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        FileInfo fi = new FileInfo(fileDialog.FileName);
                        string dataDirectory = string.Empty;
                        if (context.Instance is IInfoBaseModel)
                        {
                            dataDirectory = Path.Combine(((IInfoBaseModel)context.Instance).ModelDirectory, "Data");
                        }
                        string destFile = Path.Combine(dataDirectory, fi.Name);
                        if (!Directory.Exists(dataDirectory))
                        {
                            Directory.CreateDirectory(dataDirectory);
                        }
                        if (File.Exists(destFile))
                        {
                            // A numeric suffix is added whenever the name is taken, so the copy
                            // never overwrites another file. The old image deleted further down
                            // can therefore never be the file just copied.
                            destFile = GetNextImageName(destFile);
                        }
                        IntPtr handle = IntPtr.Zero;
                        // The parent window, when there is one, owns any dialog the shell copy
                        // shows. Otherwise no owner window is passed.
                        if (context.Instance is Control && ((Control)context.Instance).Parent != null)
                        {
                            handle = ((Control)context.Instance).Parent.Handle;
                        }
                        // FOF_NOCONFIRMATION stops the shell from asking the user before the copy.
                        if (API.APIFileOperation(API.FosFunction.FO_COPY, new string[] { fileDialog.FileName }, new string[] { destFile }, handle, API.FofFlags.FOF_NOCONFIRMATION))
                        {
                            // The image path is changed only when the edited property is ImagePath
                            // on an image element. Any other element gets its background image
                            // replaced instead.
                            if (context.Instance is IInfoImage && context.PropertyDescriptor.Name == "ImagePath")
                            {
                                if (((IInfoImage)context.Instance).ImagePath != string.Empty)
                                {
                                    IInfoImage imageElement = (IInfoImage)context.Instance;
                                    string existingFile = Path.Combine(imageElement.ModelDirectory, "Data", imageElement.ImagePath);
                                    // The path is cleared before the old file is deleted, so the
                                    // element never points at a removed file. This runs only after
                                    // the new copy has succeeded.
                                    imageElement.ImagePath = string.Empty;
                                    if (File.Exists(existingFile))
                                    {
                                        File.Delete(existingFile);
                                    }
                                }
                                ((IInfoImage)context.Instance).ImagePath = new FileInfo(destFile).Name;
                                // The model is saved only when its file already exists on disk; an
                                // unsaved model keeps the change in memory only.
                                if (File.Exists(((IInfoImage)context.Instance).ModelFileName))
                                {
                                    ((IInfoImage)context.Instance).Save(((IInfoImage)context.Instance).ModelFileName);
                                }
                            }
                            else if (context.Instance is IInfoElement)
                            {
                                if (((IInfoElement)context.Instance).BackgroundImagePath != string.Empty)
                                {
                                    IInfoElement imageElement = (IInfoElement)context.Instance;
                                    string existingFile = Path.Combine(imageElement.ModelDirectory, "Data", imageElement.BackgroundImagePath);
                                    imageElement.BackgroundImagePath = string.Empty;
                                    if (File.Exists(existingFile))
                                    {
                                        File.Delete(existingFile);
                                    }
                                }
                                ((IInfoElement)context.Instance).BackgroundImagePath = new FileInfo(destFile).Name;
                                if (File.Exists(((IInfoElement)context.Instance).ModelFileName))
                                {
                                    ((IInfoElement)context.Instance).Save(((IInfoElement)context.Instance).ModelFileName);
                                }
                            }
                        }
                    }
                    fileDialog.Dispose();
                    fileDialog = null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, cydeNex.Language.GetString("STR_CALRIVIO_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // The new path is written straight onto the instance; the value it now holds is
            // returned, so the grid leaves it there.
            return context.Instance != null ? context.PropertyDescriptor.GetValue(context.Instance) : value;
        }

        /// <summary>
        /// Returns the first free name in the same folder, formed as "name N.ext" with N counting
        /// from 1. For example, if "Data\logo.png" exists, this tries "Data\logo 1.png", then
        /// "Data\logo 2.png", and so on. The suffix is always added, even on the first try.
        /// </summary>
        private string GetNextImageName(string FileName)
        {
            FileInfo fi = new FileInfo(FileName);
            string dir = fi.Directory.FullName;
            string originalName = Path.GetFileNameWithoutExtension(fi.Name);
            string extension = fi.Extension;
            string newFileName = FileName;
            //Search for the index on the file name
            int index = 1;
            do
            {
                newFileName = Path.Combine(dir, string.Format("{0} {1}{2}", originalName, index, extension));
                ++index;
            } while (File.Exists(newFileName));
            return newFileName;
        }
    }
}

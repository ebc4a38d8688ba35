/*
 * Edits the video path from the property grid through a modal file dialog. The chosen file is
 * copied into the model's Data folder, and it is renamed with a number if that name is taken. Only
 * after a successful copy is the element's previous video file removed and VideoPath set to the
 * bare file name of the copy. GetNextFileName supplies the numbered name.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using CalriVio.Model;
using CalriVio.Services;

namespace CalriVio.Elements
{
    public class ElementVideoPropertyEditor : UITypeEditor
    {
        public ElementVideoPropertyEditor() : base() { }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return (UITypeEditorEditStyle.Modal);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = null;

            if (provider != null)
            {
                edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }

            if (edSvc == null)
            {
                return (null);
            }

            if (context.Instance != null)
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Multiselect = false;
                ofd.Title = cydeNex.Language.GetString("STR_SELECT_VIDEO");
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(cydeNex.Language.GetString("STR_VIDEO_FILES"));
                sb.Append(@" |*.avi;*.mpeg;*.mpg;*.xvid;*.dv;*.mjpeg;*.vob;*.mp4;*.divx|");
                sb.Append(cydeNex.Language.GetString("STR_ALL_FILES"));
                sb.Append(@" (*.*)|*.*");
                ofd.Filter = sb.ToString();
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    System.IO.FileInfo info = new System.IO.FileInfo(ofd.FileName);

                    // When the instance is not a model, ModelDir stays empty and the copy target
                    // is the bare file name, which resolves against the process's current
                    // directory.
                    string ModelDir = string.Empty;

                    if (context.Instance is IInfoBaseModel)
                    {
                        ModelDir = System.IO.Path.Combine((context.Instance as IInfoBaseModel).ModelDirectory, "Data");
                    }

                    string DestFileName = System.IO.Path.Combine(ModelDir, info.Name);
                    if (ModelDir != string.Empty && System.IO.Directory.Exists(ModelDir) == false)
                    {
                        System.IO.Directory.CreateDirectory(ModelDir);
                    }
                    // Numbering before the copy keeps an existing file, which may be the element's
                    // current video, from being overwritten; that older file is removed further
                    // down.
                    if (System.IO.File.Exists(DestFileName) == true)
                    {
                        DestFileName = GetNextFileName(DestFileName);
                    }

                    // The parent's window handle, when there is a parent, is passed as the owner
                    // window to the file operation; otherwise the zero handle is passed.
                    IntPtr ownerHandle = IntPtr.Zero;
                    if (context.Instance is Control && (context.Instance as Control).Parent != null)
                    {
                        ownerHandle = (context.Instance as Control).Parent.Handle;
                    }

                    bool Result = IDEControls.FileAPI.API.APIFileOperation(IDEControls.FileAPI.API.FosFunction.FO_COPY, new string[] { ofd.FileName }, new string[] { DestFileName }, ownerHandle, IDEControls.FileAPI.API.FofFlags.FOF_NOCONFIRMATION);
                    // A failed copy leaves the element unchanged.
                    if ((Result == true) && (context.Instance is IInfoVideo))
                    {
                        if ((context.Instance as IInfoVideo).VideoPath != string.Empty)
                        {
                            IInfoVideo video = context.Instance as IInfoVideo;
                            string Dir = System.IO.Path.Combine(video.ModelDirectory, "Data");
                            string SourceFileName = System.IO.Path.Combine(Dir, video.VideoPath);
                            // Clearing VideoPath first goes through the element's setter, which
                            // for ucVideo may already delete the file and unloads the player; the
                            // explicit delete then covers any file still present.
                            video.VideoPath = string.Empty;

                            if (System.IO.File.Exists(SourceFileName) == true)
                            {
                                System.IO.File.Delete(SourceFileName);
                            }
                        }

                        (context.Instance as IInfoVideo).VideoPath = new System.IO.FileInfo(DestFileName).Name;
                    }
                }
                ofd.Dispose();
                ofd = null;
            }
            // The new path has already been set directly on the instance; the value it now holds
            // is returned, so the grid leaves it there.
            return (context.Instance != null ? context.PropertyDescriptor.GetValue(context.Instance) : value);
        }

        #region Private Methods
        /// <summary>
        /// Finds a free name next to FileName by inserting a space and a counter before the
        /// extension. If "clip.avi" exists, "clip 1.avi" is tried, then "clip 2.avi", and the first
        /// name that does not exist is returned. The original name itself is never returned.
        /// </summary>
        private string GetNextFileName(string FileName)
        {
            System.IO.FileInfo info = new System.IO.FileInfo(FileName);

            string Directory = info.Directory.FullName;
            string Name = System.IO.Path.GetFileNameWithoutExtension(info.Name);
            string Extension = info.Extension;

            string NewFileName = FileName;
            int Iterator = 1;
            do
            {
                NewFileName = System.IO.Path.Combine(Directory, string.Format("{0} {1}{2}", Name, Iterator, Extension));
                Iterator++;
            } while (System.IO.File.Exists(NewFileName) == true);

            return (NewFileName);
        }
        #endregion

    }
}

/*
 * Modal property grid editor that lets the user pick a slide show element's images in
 * frmSelectImages and writes the chosen paths back to that element.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace CalriVio.Elements
{
    public class ElementSlideShowPropertyEditor : UITypeEditor
    {
        public ElementSlideShowPropertyEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = null;
            if (provider != null)
            {
                edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }
            // The editor service is only checked for presence, and without one, for example when
            // no provider is given, the edit returns null.
            if (edSvc == null)
            {
                return null;
            }
            // For any other kind of instance the dialog is skipped and the current value is read
            // back unchanged.
            if (context.Instance != null && context.Instance is IInfoSlideShow)
            {
                IInfoSlideShow lElement = (IInfoSlideShow)context.Instance;
                frmSelectImages frmSelect = new frmSelectImages(lElement.ImagePaths, lElement.ModelDirectory);
                if (frmSelect.ShowDialog() == DialogResult.OK)
                {
                    // The chosen paths are written straight to the element, and the value returned
                    // is the one it now holds, so the grid leaves it there.
                    lElement.ImagePaths = frmSelect.GetImagePaths();
                }
                // The form is disposed whether or not the user confirmed.
                frmSelect.Dispose();
                frmSelect = null;
            }

			return context.Instance != null ? context.PropertyDescriptor.GetValue(context.Instance) : value;
        }
    }

}

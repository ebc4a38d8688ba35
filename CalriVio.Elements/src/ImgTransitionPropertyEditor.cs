/*
 * Lets a property grid pick an ImageTransitionEnum value from a drop-down list. GetEditStyle asks
 * for the drop-down, and EditValue fills the list with every enum member, shows it through the
 * editor service and returns the pick.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalriVio.Elements
{
    /// <summary>
    /// Drop-down editor of the image and slide show transitions: a list of the ImageTransitionEnum
    /// members; a click picks one.
    /// </summary>
    public class ImgTransitionPropertyEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService edSvc = null;
            if (provider != null)
                edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Without the editor service no list can be shown, so the value comes back unchanged.
            if (edSvc == null)
                return value;

            ListBox list = new ListBox();
            list.BorderStyle = BorderStyle.None;
            list.Height = 200;
            foreach (ImageTransitionEnum transition in Enum.GetValues(typeof(ImageTransitionEnum)))
                list.Items.Add(transition);
            if (value is ImageTransitionEnum)
                list.SelectedItem = value;
            list.Click += delegate { edSvc.CloseDropDown(); };
            // Blocks until the drop-down closes; the click handler closes it as soon as an item is
            // clicked.
            edSvc.DropDownControl(list);
            if (list.SelectedItem != null)
                value = list.SelectedItem;
            list.Dispose();
            return value;
        }
    }
}

/*
 * Defines the text element's property contract, a type-description pair that limits a ucText's
 * reported properties to those named on IInfoBaseModel, IInfoElement and IInfoText, and the modal
 * editor for the text itself. ElementTextPropertyEditor opens a frmTextEditor on the current text,
 * writes the result back through the property descriptor, and saves the model file when one is
 * set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using CalriVio.Model;
using CalriVio.Services;
using PortalBuilder.Base;

namespace CalriVio.Elements
{
    #region IInfoText Interface

    public interface IInfoText : IInfoElement
    {
        #region Properties

        /// <summary>
        /// This member has no Browsable, category or display-name attributes, so the grid lists it
        /// under its default category with the member name as its label. The editor attribute makes
        /// it open ElementTextPropertyEditor.
        /// </summary>
        [System.ComponentModel.EditorAttribute(typeof(ElementTextPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        string ElementText { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_TEXT_APPEARANCE_CATEGORY"),
        DescriptionAttribute("INFO_TEXT_FONT_DESCRIPTION"),
        DisplayNameAttribute("INFO_TEXT_FONT_DISPLAY_NAME")]
        Font ElementFont { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_TEXT_APPEARANCE_CATEGORY"),
        DescriptionAttribute("INFO_TEXT_FORECOLOR_DESCRIPTION"),
        DisplayNameAttribute("INFO_TEXT_FORECOLOR_DISPLAY_NAME")]
        Color ElementForeColor { get; set; }

        [Browsable(true),
        CategoryAttribute("INFO_TEXT_EFFECTS_CATEGORY"),
        DescriptionAttribute("INFO_TEXT_EFFECT_DESCRIPTION"),
        DisplayNameAttribute("INFO_TEXT_EFFECT_DISPLAY_NAME")]
        TextEffectEnum Effect { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_TEXT_EFFECTS_CATEGORY"),
        DescriptionAttribute("INFO_TEXT_SCROLL_DIRECTION_DESCRIPTION"),
        DisplayNameAttribute("INFO_TEXT_SCROLL_DIRECTION_DISPLAY_NAME")]
        DirectionEnum EffectDirection { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_TEXT_EFFECTS_CATEGORY"),
        DescriptionAttribute("INFO_TEXT_SCROLL_SPEED_DESCRIPTION"),
        DisplayNameAttribute("INFO_TEXT_SCROLL_SPEED_DISPLAY_NAME")]
        int ScrollSpeed { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_TEXT_EFFECTS_CATEGORY"),
        DescriptionAttribute("INFO_TEXT_EFFECT_DURATION_DESCRIPTION"),
        DisplayNameAttribute("INFO_TEXT_EFFECT_DURATION_DISPLAY_NAME")]
        int EffectDuration { get; set; }

        /// <summary>
        /// Alignment sits in its own static category, apart from the effect settings.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_TEXT_STATIC_CATEGORY"),
        DescriptionAttribute("INFO_TEXT_ALIGNMENT_DESCRIPTION"),
        DisplayNameAttribute("INFO_TEXT_ALIGNMENT_DISPLAY_NAME")]
        TextAlignmentEnum TextAlignment { get; set; }

        #endregion
    }

    #endregion

    /// <summary>
    /// Uses the same scheme as the clock provider: it wraps ucText's default provider and wraps
    /// each descriptor that provider returns.
    /// </summary>
    public class TextElementTypeDescriptorProvider : TypeDescriptionProvider
    {
        #region Constructor
        public TextElementTypeDescriptorProvider()
            : base(TypeDescriptor.GetProvider(typeof(ucText)))
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Each call creates a new descriptor, so the three interfaces are scanned again.
        /// </summary>
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor parent = base.GetTypeDescriptor(objectType, instance);
            return new TextElementTypeDescriptor(parent);
        }
        #endregion
    }

    /// <summary>
    /// The name list is filled once in the constructor and reused for every GetProperties call.
    /// </summary>
    public class TextElementTypeDescriptor : CustomTypeDescriptor
    {
        #region Fields
        protected List<String> m_ShowProperties;
        #endregion

        #region Constructor
        /// <summary>
        /// The three interfaces are read one at a time because an interface's properties do not
        /// include those of the interfaces it extends.
        /// </summary>
        public TextElementTypeDescriptor(ICustomTypeDescriptor parent)
            : base(parent)
        {
            m_ShowProperties = new List<string>();

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(IInfoBaseModel));
            foreach (PropertyDescriptor property in properties)
            {
                m_ShowProperties.Add(property.Name);
            }

            properties = TypeDescriptor.GetProperties(typeof(IInfoElement));
            foreach (PropertyDescriptor property in properties)
            {
                m_ShowProperties.Add(property.Name);
            }

            properties = TypeDescriptor.GetProperties(typeof(IInfoText));
            foreach (PropertyDescriptor property in properties)
            {
                m_ShowProperties.Add(property.Name);
            }

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Keeps, in base order, only the properties whose names are on the list. A ucText property
        /// with the same name passes even if it is not the interface member.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection oPropertyDescriptorCollection = base.GetProperties(attributes);
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);
            foreach(PropertyDescriptor p in oPropertyDescriptorCollection)
            {
                if (m_ShowProperties.Contains(p.Name))
                {
                    result.Add(p);
                }
            }

            return result;
        }
        #endregion
    }

    public class ElementTextPropertyEditor : System.Drawing.Design.UITypeEditor
    {
        public ElementTextPropertyEditor()
        {
        }

        #region Public Methods
        /// <summary>
        /// Modal makes the grid show a button that calls EditValue.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;            
        }

        /// <summary>
        /// The new text is written through the property descriptor and saved directly, and the
        /// value the property now holds is returned: the grid sets what it gets back when that
        /// differs (Mono's grid compares it with the property, not with the value passed in).
        /// Returns the value unchanged when no editor service is available.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            System.Windows.Forms.Design.IWindowsFormsEditorService oEditorService = null;
            frmTextEditor oTextEditor = null;

            // Get the editor service.
            if (provider != null)
            {
                // The service is only checked for presence; the dialog is shown with its own
                // ShowDialog, not through the service.
                oEditorService = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) 
                    as System.Windows.Forms.Design.IWindowsFormsEditorService;
            }

            // If it fails return the value unchanged.
            if (oEditorService == null)                            
                return value;

            // context itself is read without a null check, so a null context throws here, outside
            // the try.
            if (context.Instance != null)
            {
                try
                {
                    // Any other instance type is left alone, and its current property value is
                    // returned.
                    if (context.Instance is IInfoText)
                    {
                        // The dialog starts from the current value's ToString. A null value throws
                        // here and is handled by the catch below.
                        oTextEditor = new frmTextEditor(context.PropertyDescriptor.GetValue(context.Instance).ToString());
                        if (oTextEditor.ShowDialog() == DialogResult.OK)
                        {
                            // Only an OK result writes back; cancelling leaves the property as it
                            // was.
                            context.PropertyDescriptor.SetValue(context.Instance, oTextEditor.GetEditorText());
                            // An empty ModelFileName skips saving, so the change stays in memory
                            // only.
                            if ((context.Instance as IInfoText).ModelFileName != string.Empty)
                                (context.Instance as IInfoText).Save((context.Instance as IInfoText).ModelFileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the dialog, the set or the save are shown with a localized title
                    // and are not rethrown. Anything set before the failure stays set.
                    System.Windows.Forms.MessageBox.Show(ex.Message, cydeNex.Language.GetString("STR_CALRIVIO_ERROR"), 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Once the form has been created, it is disposed on every path.
                    if (oTextEditor != null)
                        oTextEditor.Dispose();
                    oTextEditor = null;
                }
            }

            return context.Instance != null ? context.PropertyDescriptor.GetValue(context.Instance) : value;
        }
        #endregion
    }
}

/*
 * Hides most inherited control properties of ucInfoSequence in the property grid and attaches a
 * modal editor for its element list. SequenceElementTypeDescriptorProvider wraps the default
 * provider for ucInfoSequence and returns a SequenceElementTypeDescriptor for each request. That
 * descriptor passes through only properties whose names appear on IInfoBaseModel, IInfoElement or
 * IInfoSequence. ElementSequencePropertyEditor opens frmSequenceCreate on the selected sequence
 * and saves the sequence to its model file when the dialog ends with OK.
 */
namespace CalriVio.Elements
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using CalriVio.Model;


    /// <summary>
    /// Registered through the TypeDescriptionProvider attribute on ucInfoSequence, so the component
    /// model asks it for that type's descriptors.
    /// </summary>
    public class SequenceElementTypeDescriptorProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// Chains to the provider that was registered for ucInfoSequence when this instance was
        /// built, so base calls still reach the default reflection-based descriptor.
        /// </summary>
        public SequenceElementTypeDescriptorProvider()
            : base(TypeDescriptor.GetProvider(typeof(ucInfoSequence)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(System.Type objectType, object instance)
        {
            // The default descriptor supplies the full property set; the wrapper below only
            // filters it.
            ICustomTypeDescriptor defaultDescriptor = base.GetTypeDescriptor(objectType, instance);
            return new SequenceElementTypeDescriptor(defaultDescriptor);
        }
    }

    /// <summary>
    /// Property filter built once per descriptor; the name list is fixed at construction and never
    /// changes afterwards.
    /// </summary>
    public class SequenceElementTypeDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// Names of the properties to keep. A name found on more than one interface is added more
        /// than once, which does not change the Contains checks.
        /// </summary>
        protected List<string> m_ShowProperties;

        public SequenceElementTypeDescriptor(ICustomTypeDescriptor parent)
            : base(parent)
        {
            m_ShowProperties = new List<string>();

            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(typeof(IInfoBaseModel));
            foreach (PropertyDescriptor descriptor in descriptors)
            {
                m_ShowProperties.Add(descriptor.Name);
            }

            descriptors = TypeDescriptor.GetProperties(typeof(IInfoElement));
            foreach (PropertyDescriptor descriptor in descriptors)
            {
                this.m_ShowProperties.Add(descriptor.Name);
            }

            descriptors = TypeDescriptor.GetProperties(typeof(IInfoSequence));
            foreach (PropertyDescriptor descriptor in descriptors)
            {
                this.m_ShowProperties.Add(descriptor.Name);
            }
        }

        /// <summary>
        /// Keeps only the base descriptors whose names are in m_ShowProperties, in their original
        /// order. Any inherited control property whose name is not on the three interfaces, for
        /// example a plain Control layout property, is left out of the returned collection.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {
            PropertyDescriptorCollection shownDescriptors = base.GetProperties(attributes);

            PropertyDescriptorCollection localDescriptors = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor descriptor in shownDescriptors)
            {
                if (m_ShowProperties.Contains(descriptor.Name))
                {
                    localDescriptors.Add(descriptor);
                }
            }

            return localDescriptors;
        }
    }

    /// <summary>
    /// Attached to ucInfoSequence.Elements through its Editor attribute.
    /// </summary>
    public class ElementSequencePropertyEditor : System.Drawing.Design.UITypeEditor
    {
        public ElementSequencePropertyEditor()
        {
        }

        /// <summary>
        /// Modal makes the property grid show a button that calls EditValue.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
        System.IServiceProvider provider, object value)
        {
            System.Windows.Forms.Design.IWindowsFormsEditorService svc = null;
            if (provider != null)
            {
                svc = (System.Windows.Forms.Design.IWindowsFormsEditorService)
                    provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            }

            // Without the editor service no dialog is shown, and the value stays.
            if (svc == null)
                return value;

            // context is dereferenced here without a null check, so this path expects a context
            // whenever an editor service exists.
            if (context.Instance != null && context.Instance is IInfoSequence)
            {
                frmSequenceCreate newFrm = null;
                try
                {
                    IInfoSequence seq = (IInfoSequence)context.Instance;

                    newFrm = new frmSequenceCreate(seq);
                    // Saving happens only when the dialog returns OK and the sequence already has
                    // a model file name; with an empty name nothing is written.
                    if (newFrm.ShowDialog() == System.Windows.Forms.DialogResult.OK && seq.ModelFileName != string.Empty)
                    {
                        seq.Save(seq.ModelFileName);
                    }

                }
                catch (System.Exception err)
                {
                    // Any exception from building the form, the dialog or the save is shown to the
                    // user rather than thrown, with a localized title.
                    System.Windows.Forms.MessageBox.Show(err.Message, Services.cydeNex.Language.GetString("STR_CALRIVIO_ERROR"));
                }
                finally
                {
                    if (newFrm != null)
                        newFrm.Dispose();
                }

                // The same value object is returned in every path, so the grid never receives a
                // replacement collection from this editor.
                return value;
            }

            return value;
        }
    }
}

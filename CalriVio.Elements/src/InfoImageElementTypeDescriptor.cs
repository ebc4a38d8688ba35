/*
 * Applies the same name filter as ElementTypeDescriptor to image elements: the property grid sees
 * only properties whose names appear on IInfoBaseModel, IInfoElement or IInfoImage. ucImage's
 * attribute attaches this provider. The provider wraps the descriptor from the provider
 * TypeDescriptor returns for ucImage when it is built, and each ImageElementTypeDescriptor
 * collects the allowed names once in its constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalriVio.Model;

namespace CalriVio.Elements
{
    public class ImageElementTypeDescriptorProvider : TypeDescriptionProvider
    {
        public ImageElementTypeDescriptorProvider() : base(TypeDescriptor.GetProvider(typeof(ucImage)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor td = base.GetTypeDescriptor(objectType, instance);
            return new ImageElementTypeDescriptor(td);
        }
    }

    public class ImageElementTypeDescriptor : CustomTypeDescriptor
    {
        protected List<string> m_ShowProperties;


        public ImageElementTypeDescriptor(ICustomTypeDescriptor parent)
            : base(parent)
        {
            m_ShowProperties = new List<string>();
            PropertyDescriptorCollection lClassProperties = TypeDescriptor.GetProperties(typeof(IInfoBaseModel));
            foreach (PropertyDescriptor lPropertyDescriptor in lClassProperties)
            {
                m_ShowProperties.Add(lPropertyDescriptor.Name);
            }
            lClassProperties = TypeDescriptor.GetProperties(typeof(IInfoElement));
            foreach (PropertyDescriptor lPropertyDescriptor in lClassProperties)
            {
                m_ShowProperties.Add(lPropertyDescriptor.Name);
            }
            // Adding IInfoImage's names widens the element filter to the image settings, so a
            // property added to that interface appears in the grid with no change here.
            lClassProperties = TypeDescriptor.GetProperties(typeof(IInfoImage));
            foreach (PropertyDescriptor lPropertyDescriptor in lClassProperties)
            {
                m_ShowProperties.Add(lPropertyDescriptor.Name);
            }

        }
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The parent applies the given attributes first and only the survivors are then
            // narrowed by name, so the result is never larger than the parent's.
            PropertyDescriptorCollection lBaseProperties = base.GetProperties(attributes);
            PropertyDescriptorCollection lMyProperties = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor lPropertyDescriptor in lBaseProperties)
            {
                if (m_ShowProperties.Contains(lPropertyDescriptor.Name))
                {
                    lMyProperties.Add(lPropertyDescriptor);
                }
            }
            return lMyProperties;
        }
    }
}

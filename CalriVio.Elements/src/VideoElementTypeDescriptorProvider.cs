/*
 * Limits what a property grid shows for ucVideo. The provider wraps the descriptor from the
 * provider TypeDescriptor reports for ucVideo in a VideoElementTypeDescriptor. That descriptor
 * collects, at construction, the property names declared on IInfoBaseModel, IInfoElement and
 * IInfoVideo. It then passes through only the base properties whose names are in that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using PortalBuilder.Base.Inercept;

using CalriVio.Model;
using CalriVio.Services;

namespace CalriVio.Elements
{
    public class VideoElementTypeDescriptorProvider : TypeDescriptionProvider
    {
        public VideoElementTypeDescriptorProvider()
            : base(TypeDescriptor.GetProvider(typeof(ucVideo)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {

            // Instance may be null; the parent descriptor is wrapped either way.
            ICustomTypeDescriptor parentDescriptor = base.GetTypeDescriptor(objectType, instance);

            return new VideoElementTypeDescriptor(parentDescriptor);
        }
    }

    public class VideoElementTypeDescriptor : CustomTypeDescriptor
    {
        protected List<string> m_ShowProperties;

        /// <summary>
        /// A name declared on more than one of these interfaces is added twice; Contains still
        /// matches it, so duplicates do not change the result.
        /// </summary>
        public VideoElementTypeDescriptor(ICustomTypeDescriptor parent)
            : base(parent)
        {
            m_ShowProperties = new List<string>();

            PropertyDescriptorCollection classPropertyCollection = TypeDescriptor.GetProperties(typeof(IInfoBaseModel));
            foreach (PropertyDescriptor descriptor in classPropertyCollection)
            {
                m_ShowProperties.Add(descriptor.Name);
            }
            classPropertyCollection = TypeDescriptor.GetProperties(typeof(IInfoElement));
            foreach (PropertyDescriptor descriptor in classPropertyCollection)
            {
                m_ShowProperties.Add(descriptor.Name);
            }
            classPropertyCollection = TypeDescriptor.GetProperties(typeof(IInfoVideo));
            foreach (PropertyDescriptor descriptor in classPropertyCollection)
            {
                m_ShowProperties.Add(descriptor.Name);
            }
        }

        public override PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {
            PropertyDescriptorCollection tempCollection = base.GetProperties(attributes);
            PropertyDescriptorCollection newCollection = new PropertyDescriptorCollection(null);
            // Filtering is by name only, so a control property that shares a name with an
            // interface property is also kept.
            foreach (PropertyDescriptor descriptor in tempCollection)
            {
                if (m_ShowProperties.Contains(descriptor.Name) == true)
                {
                    newCollection.Add(descriptor);
                }
            }

            return (newCollection);
        }
    }
}

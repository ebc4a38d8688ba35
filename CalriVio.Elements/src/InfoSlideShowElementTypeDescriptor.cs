/*
 * Name filter for slide show elements in the property grid: only properties named on
 * IInfoBaseModel, IInfoElement or IInfoSlideShow pass. The provider wraps the descriptor from the
 * provider TypeDescriptor returns for ucSlideShow at construction. Each
 * SlideShowElementTypeDescriptor gathers the allowed names in its constructor. GetProperties then
 * keeps the parent's properties whose names are in that list, in the parent's order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalriVio.Model;

namespace CalriVio.Elements
{
    public class SlideShowElementTypeDescriptorProvider : TypeDescriptionProvider
    {
        public SlideShowElementTypeDescriptorProvider() : base(TypeDescriptor.GetProvider(typeof(ucSlideShow)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor td = base.GetTypeDescriptor(objectType, instance);
            return new SlideShowElementTypeDescriptor(td);
        }
    }

    public class SlideShowElementTypeDescriptor : CustomTypeDescriptor
    {
        protected List<string> m_ShowProperties;


        public SlideShowElementTypeDescriptor(ICustomTypeDescriptor parent)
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
            // IInfoSlideShow is also the type ElementSlideShowPropertyEditor casts the edited
            // instance to, so this filter and that editor describe the same element.
            lClassProperties = TypeDescriptor.GetProperties(typeof(IInfoSlideShow));
            foreach (PropertyDescriptor lPropertyDescriptor in lClassProperties)
            {
                m_ShowProperties.Add(lPropertyDescriptor.Name);
            }

        }
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection lBaseProperties = base.GetProperties(attributes);
            PropertyDescriptorCollection lMyProperties = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor lPropertyDescriptor in lBaseProperties)
            {
                // An empty list of allowed names would leave the grid empty. A property not
                // declared on one of the three interfaces stays hidden even if it is public on
                // ucSlideShow.
                if (m_ShowProperties.Contains(lPropertyDescriptor.Name))
                {
                    lMyProperties.Add(lPropertyDescriptor);
                }
            }
            return lMyProperties;
        }
    }
}

/*
 * Hides every property of an element except those whose names appear on IInfoBaseModel or
 * IInfoElement whenever a property grid asks for them. The provider wraps the descriptor its
 * parent provider would give and passes it to ElementTypeDescriptor. That class builds the list of
 * allowed names once per descriptor and filters the parent's properties by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalriVio.Model;

namespace CalriVio.Elements
{
    public class ElementTypeDescriptorProvider : TypeDescriptionProvider
    {
        /// <summary>
        /// The parent is the provider TypeDescriptor reports for ucElementBase at construction, so
        /// everything not overridden here is answered by that provider.
        /// </summary>
        public ElementTypeDescriptorProvider() : base(TypeDescriptor.GetProvider(typeof(ucElementBase)))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor td = base.GetTypeDescriptor(objectType, instance);
            return new ElementTypeDescriptor(td);
        }
    }

    public class ElementTypeDescriptor : CustomTypeDescriptor
    {
        protected List<string> m_ShowProperties;


        public ElementTypeDescriptor(ICustomTypeDescriptor parent)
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

        }
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection lBaseProperties = base.GetProperties(attributes);
            PropertyDescriptorCollection lMyProperties = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor lPropertyDescriptor in lBaseProperties)
            {
                // Matching is by name only, so a property with the same name declared elsewhere
                // also passes. Names listed twice do no harm, and the parent's order is kept.
                if (m_ShowProperties.Contains(lPropertyDescriptor.Name))
                {
                    lMyProperties.Add(lPropertyDescriptor);
                }
            }
            return lMyProperties;
        }
    }
}

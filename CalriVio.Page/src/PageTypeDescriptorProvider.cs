/*
 * Limits the properties the component model reports for ucPage to those named on IInfoBaseModel or
 * IInfoPage. The provider wraps the default ucPage provider and wraps each descriptor it returns
 * in PageTypeDescriptor. That descriptor gathers the allowed names once in its constructor and
 * filters the base list by name on each GetProperties call.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using CalriVio.Model;
namespace CalriVio.Page
{
    public class PageTypeDescriptorProvider : TypeDescriptionProvider
    {
        public PageTypeDescriptorProvider()
            : base(TypeDescriptor.GetProvider(typeof(ucPage)))
        { 
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor baseDescriptor = base.GetTypeDescriptor(objectType, instance);
            return new PageTypeDescriptor(baseDescriptor);
        }
    }

    public class PageTypeDescriptor : CustomTypeDescriptor
    { 
        protected List<string> m_ShowProperties;
        public PageTypeDescriptor(ICustomTypeDescriptor parent)
            : base(parent)
        {
            m_ShowProperties = new List<string>();
            PropertyDescriptorCollection propColl = TypeDescriptor.GetProperties(typeof(IInfoBaseModel));
            foreach (PropertyDescriptor prop in propColl)
            {
                m_ShowProperties.Add(prop.Name);
            }

            propColl = TypeDescriptor.GetProperties(typeof(IInfoPage));
            foreach (PropertyDescriptor prop in propColl)
            {
                m_ShowProperties.Add(prop.Name);
            }
        }


        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The caller's attribute filter is applied in this base call first; the name filter
            // then drops every property not collected in the constructor.
            PropertyDescriptorCollection baseProps = base.GetProperties(attributes);
            PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor prop in baseProps)
            {
                // Only the name is compared, so a ucPage property whose name matches an interface
                // member is shown.
                if (m_ShowProperties.Contains(prop.Name))
                {
                    props.Add(prop);
                }
            }
            return props;
        }
    }
}
